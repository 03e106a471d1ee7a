using System.Collections.Generic;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// Lets the user reorder and remove the entries of the popular-lists menu, or ask for the default list back.
    /// </summary>
    public class ConfigurePopularListForm : Form
    {
        private readonly IWin32Window owner;
        private readonly ListBox listBox = new ListBox { Width = 320, Height = 200 };
        private readonly List<MediaFormatHelper.PopularListItem> current = new List<MediaFormatHelper.PopularListItem>();

        public ConfigurePopularListForm(IWin32Window owner)
        {
            this.owner = owner;
            DialogLayout.Setup(this, "Configure popular lists");
            FlowLayoutPanel edit = new FlowLayoutPanel { AutoSize = true };
            AddEditButton(edit, "Move up", () => MoveSelected(-1));
            AddEditButton(edit, "Move down", () => MoveSelected(1));
            AddEditButton(edit, "Remove", RemoveSelected);
            AddEditButton(edit, "Reset to default", () => ResetToDefaultClick?.Invoke());
            FlowLayoutPanel buttons = DialogLayout.Buttons();
            CancelButton = DialogLayout.AddButton(buttons, "Cancel", DialogResult.Cancel);
            AcceptButton = DialogLayout.AddButton(buttons, "OK", DialogResult.OK);
            DialogLayout.Stack(this, listBox, edit, buttons);
        }

        /// <summary>Raised by the reset button; the owner answers with <see cref="UpdatePopularList"/>.</summary>
        public event VoidDelegate ResetToDefaultClick;

        /// <summary>Shows the list for editing; returns the edited list on OK, a copy of the given one otherwise.</summary>
        public IList<MediaFormatHelper.PopularListItem> ShowModal(IList<MediaFormatHelper.PopularListItem> items)
        {
            UpdatePopularList(items);
            return ShowDialog(owner) == DialogResult.OK ? new List<MediaFormatHelper.PopularListItem>(current)
                : new List<MediaFormatHelper.PopularListItem>(items);
        }

        /// <summary>Replaces the list being edited.</summary>
        public void UpdatePopularList(IList<MediaFormatHelper.PopularListItem> items)
        {
            current.Clear();
            current.AddRange(items);
            Fill(0);
        }

        private void Fill(int selectedIndex)
        {
            listBox.Items.Clear();
            foreach (MediaFormatHelper.PopularListItem item in current)
            {
                listBox.Items.Add(item.Title);
            }
            if (current.Count > 0)
            {
                listBox.SelectedIndex = System.Math.Max(0, System.Math.Min(selectedIndex, current.Count - 1));
            }
        }

        private void MoveSelected(int offset)
        {
            int index = listBox.SelectedIndex;
            if (index < 0 || index + offset < 0 || index + offset >= current.Count)
            {
                return;
            }
            MediaFormatHelper.PopularListItem item = current[index];
            current.RemoveAt(index);
            current.Insert(index + offset, item);
            Fill(index + offset);
        }

        private void RemoveSelected()
        {
            int index = listBox.SelectedIndex;
            if (index >= 0)
            {
                current.RemoveAt(index);
                Fill(index);
            }
        }

        private static void AddEditButton(FlowLayoutPanel row, string text, MethodInvoker action)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += (s, e) => action();
            row.Controls.Add(button);
        }
    }
}
