/*
 * Keeps the language menu's check marks in step with the UI culture, rebuilds popular-list
 * tooltips for that culture, and fills tags for converted output files. StartTagLookup starts a
 * worker thread and then shows a modal GettingTagsForm. On the worker, RunTagAnalysis has
 * RockIdHelper analyze the output file into a DictHelper. LookupTagsForItem then moves to the UI
 * thread, where ApplyTagsToDict and FillTagsFromEntries copy the non-empty entries and the
 * downloaded artwork into a TagsInfo. The gettingTagsForm field links the two threads: the UI
 * thread assigns it and the worker closes it when analysis ends.
 */
using System;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Resources;
using AlnoZa.DialogForms;
using AlnoZa.RockIdHelper;
using AlnoZa.Utils;


namespace FreeAllDownload
{
	public partial class Main : DvsMain
	{
        #region Language Menu

        /// <summary>
        /// Unchecks the item tagged with the current culture and checks the one tagged with the
        /// requested culture. For example, switching from "en-US" to "de-DE" unchecks the en-US
        /// item and checks the de-DE item. If a culture has no tagged item, its index stays -1 and
        /// that item is left alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckLanguageMenuItem(string culture)
        {
            if (Log.IsTraceEnabled)
                Log.Trace(Res.GetString(PM_UI.JbOPZ9B9hsjYNnrZ8ne) + culture);

            // This is read before UpdatePopularListMenu applies the new culture, so it still names
            // the old one when the loop looks for the item to uncheck.
            string currentCulture = Thread.CurrentThread.CurrentUICulture.Name;
            if (string.Equals(culture, currentCulture))
                return;

            int oldItem = -1;
            int checkItem = -1;
            for (int i = 0; i < languageMenu.DropDownItems.Count; ++i)
            {
                if (string.Equals(languageMenu.DropDownItems[i].Tag as string, currentCulture))
                    oldItem = i;

                if (string.Equals(languageMenu.DropDownItems[i].Tag as string, culture))
                    checkItem = i;
            }

            if (oldItem != -1)
                (languageMenu.DropDownItems[oldItem] as ToolStripMenuItem).Checked = false;
            if (checkItem != -1)
                (languageMenu.DropDownItems[checkItem] as ToolStripMenuItem).Checked = true;

            UpdatePopularListMenu(culture);
            // The culture is saved only after UpdatePopularListMenu has applied it.
            locMgr.WriteCurrentCulture();
        }

        #endregion Language Menu

        #region Popular List Menu

        /// <summary>
        /// Items in the sites menu whose Tag is not a PopularListItem keep their tooltip unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdatePopularListMenu(string culture)
        {
            // Runs before the loop so the tooltip format strings are fetched after the culture has
            // been applied.
            locMgr.ApplyCultureForAll(culture);

            foreach (ToolStripItem item in sitesMenu.DropDownItems)
            {
                AlnoZa.Utils.MediaFormatHelper.PopularListItem pli = item.Tag as AlnoZa.Utils.MediaFormatHelper.PopularListItem;
                if (pli != null)
                {
                    string tooltipFormat;
                    // LatestFunny and Latest each have their own format, and every other category
                    // uses a string-table entry.
                    if (pli.Category == AlnoZa.Utils.MediaFormatHelper.PopularListCategory.LatestFunny)
                        tooltipFormat = Res.GetString(PM_JR.tQSewN6XDZfjsMRU709);
                    else if (pli.Category == AlnoZa.Utils.MediaFormatHelper.PopularListCategory.Latest)
                        tooltipFormat = Res.GetString(PM_JR.ydhCNtlGUcFNaowbwLQ);
                    else
                        tooltipFormat = DebugMessages.StringTable.GetString(16884);
                    // The item's Title is the single format argument.
                    item.ToolTipText = string.Format(tooltipFormat, pli.Title);
                }
            }
        }

        #endregion Popular List Menu

        #region MetaData & filling

        /// <summary>
        /// Analyzes the output file and fills its tags.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RunTagAnalysis(ConversionItem item)
        {
            if (!File.Exists(item.OutFilePath))
                return;

            DictHelper rockIdDictHelper = new DictHelper();
            RockIdHelper rockId = new RockIdHelper();

            // Analyze fills rockIdDictHelper and returns a code. LookupTagsForItem stays silent
            // for code 0 and reports any other code.
            int sdkCode = rockId.Analyze(item.OutFilePath, rockIdDictHelper);

            // Exceptions from the lookup are swallowed, for example an unparseable release date or
            // a failed artwork load, so the close below still runs.
            try
            {
                LookupTagsForItem(item.Info as TagsInfo, sdkCode, rockIdDictHelper, false);
            }
            catch (Exception)
            {
            }

            // Closes the form that StartTagLookup shows while the worker runs.
            if (gettingTagsForm != null)
                gettingTagsForm.CloseForm();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TagAnalysisThreadProc(object arg)
        {
            Log.Debug(Res.GetString(PM_Presets.FDkOooqfZxvI7zG5OSa));
            // If arg is not a ConversionItem, RunTagAnalysis receives null.
            RunTagAnalysis(arg as ConversionItem);
            Log.Debug(Res.GetString(PM_Presets.OYKX47gVE4RReFmpptF));
        }

        /// <summary>
        /// Returns without starting a thread or showing a form when the output file is missing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartTagLookup(ConversionItem item)
        {
            if (!File.Exists(item.OutFilePath))
                return;

            // The analysis runs off the UI thread while this thread shows the modal form.
            Thread thread = new Thread(new ParameterizedThreadStart(TagAnalysisThreadProc));
            thread.Start(item);

            gettingTagsForm = new GettingTagsForm(TagEditor);
            gettingTagsForm.ShowModal(Path.GetFileName(item.OutFilePath));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LookupTagsForItem(TagsInfo tags, int code, DictHelper ARockIdDict, bool silent)
        {
            // Invoke is synchronous, so the worker waits here until the UI thread has finished.
            // Exceptions raised there reach RunTagAnalysis's catch.
            if (InvokeRequired)
            {
                Invoke(new LookupTagsCallback(LookupTagsForItem), new object[] { tags, code, ARockIdDict, silent });
                return;
            }

            // Runs even for a nonzero code, so any entries that were found are still applied.
            ApplyTagsToDict(tags, ARockIdDict);

            // When silent or the code is 0, nothing is shown and nothing is logged.
            if (code == 0 || silent)
                return;

            // Code 1287 shows one message. Codes 1288 and 1289 show none, and any other nonzero
            // code shows a second message. Every nonzero, non-silent code is logged with the title
            // and the code, so 1288, for example, is logged without a message box.
            if (code == 1287)
                MessageBox.Show(TagEditor, GetString(PM_UI.hORJvGbvISMdCDfnAW7), GetString(PM_UI.BJ7Ss6VYGPdCsoO3j7N));
            else if (code != 1289 && code != 1288)
                MessageBox.Show(TagEditor, GetString(PM_UI.TEiWIindq3KwXT8Q3Sk), GetString(PM_UI.BJ7Ss6VYGPdCsoO3j7N));

            Log.Error(Res.GetString(PM_UI.kUQQjZt02iYO) + tags.Title + Res.GetString(PM_UI.Gh8F4HWnOzydHKRjA15) + code);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyTagsToDict(TagsInfo tags, DictHelper ARockIdDict)
        {
            if (null == ARockIdDict)
            {
                return;
            }

            if (tags == null)
            {
                return;
            }

            // While the editor is open, a new TagsInfo built from tags is filled instead of the
            // item's own instance, and FillTagsFromEntries passes it to TagEditor.Update.
            if (TagEditor.Visible)
                tags = new TagsInfo(tags);

            FillTagsFromEntries(ARockIdDict, tags);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FillTagsFromEntries(DictHelper ARockIdDict, TagsInfo ATagsInfo)
        {
            if (null == ARockIdDict)
            {
                return;
            }

            string artist, title, album, artworkURI, trackStr, releaseDateStr, releaseGenre;
            PictureBox releasePictureBox;
            string artworkFilePath;
            DateTime releaseDate;
            int track;

            {
                // Each entry is found by the enum member's name. A non-empty value replaces the
                // existing tag, and an empty one keeps it.
                artist = ARockIdDict.FindEntry(AlnoZa.RockId_EXTERN.RockIdEntryIds.Artist.ToString()).GetValue();
                if (!string.IsNullOrEmpty(artist))
                    ATagsInfo.Artist = artist;

                title = ARockIdDict.FindEntry(AlnoZa.RockId_EXTERN.RockIdEntryIds.Track.ToString()).GetValue();
                if (!string.IsNullOrEmpty(title))
                    ATagsInfo.Title = title;

                album = ARockIdDict.FindEntry(AlnoZa.RockId_EXTERN.RockIdEntryIds.Release.ToString()).GetValue();
                if (!string.IsNullOrEmpty(album))
                    ATagsInfo.Album = album;

                releaseGenre = ARockIdDict.FindEntry(AlnoZa.RockId_EXTERN.RockIdEntryIds.ReleaseGenre.ToString()).GetValue();
                if (!string.IsNullOrEmpty(releaseGenre))
                    ATagsInfo.Genre = releaseGenre;

                releaseDateStr = ARockIdDict.FindEntry(AlnoZa.RockId_EXTERN.RockIdEntryIds.ReleaseDate.ToString()).GetValue();
                if (!string.IsNullOrEmpty(releaseDateStr))
                {
                    // Only the year is kept, so "2010-05-01" gives "2010". An unparseable string
                    // throws, which skips every later field.
                    releaseDate = Convert.ToDateTime(releaseDateStr);
                    ATagsInfo.Year = releaseDate.Year.ToString();
                }

                trackStr = ARockIdDict.FindEntry(AlnoZa.RockId_EXTERN.RockIdEntryIds.TrackNumber.ToString()).GetValue();
                // "7" sets Track to 7, while "0", a negative value or non-numeric text leaves
                // Track unchanged.
                if (int.TryParse(trackStr, out track))
                    if (track > 0)
                        ATagsInfo.Track = track;

                artworkURI = ARockIdDict.FindEntry(AlnoZa.RockId_EXTERN.RockIdEntryIds.ReleaseArtworkUrl.ToString()).GetValue();
                if (!string.IsNullOrEmpty(artworkURI))
                {
                    releasePictureBox = new PictureBox();
                    // Downloads the image synchronously, on the UI thread, because this code runs
                    // under Invoke.
                    releasePictureBox.Load(artworkURI);

                    artworkFilePath = SaveArtworkToFile(releasePictureBox.Image);
                    // The artwork is registered as Original, made the usable artwork and recorded
                    // as the file name only when the saved file exists.
                    if (File.Exists(artworkFilePath))
                    {
                        ATagsInfo.Artworks.Add(ArtworkType.Original, artworkFilePath);

                        ATagsInfo.Artworks.UsableArtwork = ArtworkType.Original;

                        ATagsInfo.ArtworkFileName = artworkFilePath;
                    }
                }

                // Pushes the filled instance, which may be the new one from ApplyTagsToDict, into
                // the open editor.
                if (TagEditor.Visible)
                    TagEditor.Update(ATagsInfo);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private TagsInfo FindTagsForFile(string path)
        {
            // Returns the first match's Info as TagsInfo, which is null if Info is another type.
            // For a multi-item only its sub-items are compared, never its own ConvItem.
            foreach (DliItem item in downloadView.Items)
            {
                DliItemInfo info = item.UserData as DliItemInfo;

                if (item.IsMultiItem)
                {

                    foreach (DliItem subItem in info.SubItems)
                    {
                        DliItemInfo subInfo = subItem.UserData as DliItemInfo;
                        // string.Equals is ordinal and case-sensitive, so paths that differ only
                        // in case do not match.
                        if (subInfo.ConvItem != null && string.Equals(subInfo.ConvItem.OutFilePath, path))
                        {
                            return subInfo.ConvItem.Info as TagsInfo;
                        }
                    }

                }
                else
                {

                    if (info.ConvItem != null && string.Equals(info.ConvItem.OutFilePath, path))
                    {
                        return info.ConvItem.Info as TagsInfo;
                    }

                }
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string SaveArtworkToFile(Image image)
        {
            string path, fileName, ret;

            if (image == null)
                return null;

            // Artwork is saved in the configured output folder, which is created if it is missing.
            path = GetProvider().getString(Defs.PN.OutputFolder.ToString());

            try
            {
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
            }
            catch
            {
                // If checking or creating the folder throws, the My Videos folder is used instead.
                path = AlnoZa.Utils.FileUtils.GetMyVideoFolderPath();
            }

            if (string.IsNullOrEmpty(path))
                return null;

            if (!Directory.Exists(path))
                return null;

            // The resource format receives the folder path as its only argument.
            fileName = string.Format(Res.GetString(PM_Utils.RT8C8csMz4GYM115Lcy), path);

            fileName = AlnoZa.Utils.FileUtils.AppendIndexToFileName(fileName);

            // A failed save yields null, which FillTagsFromEntries treats as having no artwork.
            try
            {
                image.Save(fileName);
                ret = fileName;
            }
            catch
            {
                ret = null;
            }

            return ret;
        }
        #endregion MetaData & filling


        /// <summary>
        /// Assigned on the UI thread in StartTagLookup and closed from the worker in
        /// RunTagAnalysis.
        /// </summary>
        GettingTagsForm gettingTagsForm;

        /// <summary>The tag editor, owner of the tag lookup windows.</summary>
        TagAdapter.TagsForm TagEditor
        {
            // Each access calls GetTagEditor again instead of caching the editor.
            get { return GetTagEditor(); }
        }
    }
}
