using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;

namespace TagAdapter
{
    /// <summary>
    /// The tag editor: shows the tags of the files to be converted, one file at a time, and
    /// hands the changed tags back when the user confirms. Artist, album and genre can be edited
    /// for TagsInfo only.
    /// </summary>
    public class TagsForm : Form
    {
        private readonly ListBox fileList = new ListBox { Width = 360, Height = 120 };
        private readonly TextBox title = Box(), artist = Box(), album = Box(), genre = Box(), year = Box(), track = Box(), comment = Box();
        private readonly CheckBox attachPicture = new CheckBox { Text = "Add artwork", AutoSize = true };
        private readonly CheckBox autoNumber = new CheckBox { Text = "Number the tracks 1, 2, 3 in list order", AutoSize = true };
        private readonly Button okButton;
        private IList<ConversionInfo> infos;
        private TagsInfo[] rows;
        private int shown = -1;

        public TagsForm()
        {
            DialogLayout.Setup(this, "Edit tags");
            TableLayoutPanel fields = new TableLayoutPanel { ColumnCount = 2, AutoSize = true };
            AddField(fields, "Title", title);
            AddField(fields, "Artist", artist);
            AddField(fields, "Album", album);
            AddField(fields, "Genre", genre);
            AddField(fields, "Year", year);
            AddField(fields, "Track", track);
            AddField(fields, "Comment", comment);

            FlowLayoutPanel buttons = DialogLayout.Buttons();
            DialogLayout.AddButton(buttons, "Cancel", DialogResult.Cancel);
            okButton = DialogLayout.AddButton(buttons, "OK", DialogResult.OK);
            AcceptButton = okButton;
            DialogLayout.Stack(this, fileList, fields, attachPicture, autoNumber, buttons);
            fileList.SelectedIndexChanged += (s, e) => ShowRow(fileList.SelectedIndex);
        }

        /// <summary>
        /// Shows the tags of the infos. On confirmation (the button says "Convert" when convert is
        /// set) the infos take the edited tags and true is returned. state returns the editor's
        /// options, starting from lastState.
        /// </summary>
        public bool ShowModal(IWin32Window owner, IList<ConversionInfo> convInfos, out TagsFormStateData state, TagsFormStateData lastState, bool convert)
        {
            shown = -1;
            infos = convInfos;
            rows = new TagsInfo[infos.Count];
            fileList.Items.Clear();
            for (int i = 0; i < infos.Count; i++)
            {
                CopyTags(infos[i], rows[i] = new TagsInfo());
                fileList.Items.Add((i + 1) + ". " + infos[i].Title);
            }
            fileList.Visible = autoNumber.Visible = infos.Count > 1;
            autoNumber.Checked = lastState != null && lastState.AutoNumberTracks;
            okButton.Text = convert ? "Convert" : "OK";
            if (infos.Count > 0)
                fileList.SelectedIndex = 0;
            ShowRow(0);

            // A form shown again keeps its last result under Mono until a button sets a new one.
            DialogResult = DialogResult.None;
            bool ok = infos.Count > 0 && ShowDialog(owner) == DialogResult.OK;
            state = new TagsFormStateData(lastState ?? new TagsFormStateData()) { AutoNumberTracks = autoNumber.Checked };
            if (!ok)
                return false;

            Store();
            for (int i = 0; i < rows.Length; i++)
            {
                if (autoNumber.Checked)
                    rows[i].Track = i + 1;
                CopyTags(rows[i], infos[i]);
            }
            return true;
        }

        /// <summary>Puts the values found by a tag lookup into the file shown; empty values leave its fields as they are.</summary>
        public void Update(TagsInfo tags)
        {
            SetIfAny(title, tags.Title);
            SetIfAny(artist, tags.Artist);
            SetIfAny(album, tags.Album);
            SetIfAny(genre, tags.Genre);
            SetIfAny(year, tags.Year);
            if (tags.Track > 0)
                track.Text = tags.Track.ToString();
        }

        private void ShowRow(int index)
        {
            if (index == shown || index < 0 || index >= rows.Length)
                return;
            Store();
            shown = index;
            TagsInfo row = rows[index];
            title.Text = row.Title;
            artist.Text = row.Artist;
            album.Text = row.Album;
            genre.Text = row.Genre;
            year.Text = row.Year;
            track.Text = row.Track > 0 ? row.Track.ToString() : "";
            comment.Text = row.Comment;
            attachPicture.Checked = row.AttachPicture;
            artist.Enabled = album.Enabled = genre.Enabled = infos[index] is TagsInfo;
        }

        private void Store()
        {
            if (shown < 0)
                return;
            TagsInfo row = rows[shown];
            int number;
            row.Title = title.Text;
            row.Artist = artist.Text;
            row.Album = album.Text;
            row.Genre = genre.Text;
            row.Year = year.Text;
            row.Track = int.TryParse(track.Text, out number) ? number : 0;
            row.Comment = comment.Text;
            row.AttachPicture = attachPicture.Checked;
        }

        /// <summary>Copies the editable tags; artist, album and genre only between two TagsInfo.</summary>
        private static void CopyTags(ConversionInfo from, ConversionInfo to)
        {
            to.Title = from.Title;
            to.Year = from.Year;
            to.Track = from.Track;
            to.Comment = from.Comment;
            to.AttachPicture = from.AttachPicture;
            TagsInfo fromTags = from as TagsInfo, toTags = to as TagsInfo;
            if (fromTags != null && toTags != null)
            {
                toTags.Artist = fromTags.Artist;
                toTags.Album = fromTags.Album;
                toTags.Genre = fromTags.Genre;
            }
        }

        private static void SetIfAny(TextBox box, string value)
        {
            if (!string.IsNullOrEmpty(value))
                box.Text = value;
        }

        private static TextBox Box()
        {
            return new TextBox { Width = 280 };
        }

        private static void AddField(TableLayoutPanel fields, string caption, TextBox box)
        {
            fields.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            fields.Controls.Add(box);
        }
    }
}
