using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// Shows the counts of items in the download list: single items and playlists, selected and not.
    /// </summary>
    public class StatisticsForm : Form
    {
        private readonly IWin32Window owner;

        public StatisticsForm(IWin32Window owner)
        {
            this.owner = owner;
        }

        /// <summary>Shows the given statistics until the user closes the window.</summary>
        public void ShowForm(DownloadStatistics statistics)
        {
            DialogLayout.Setup(this, "Statistics");
            TableLayoutPanel grid = new TableLayoutPanel { ColumnCount = 3, AutoSize = true };
            AddRow(grid, "", "Items", "Playlists");
            AddRow(grid, "In the list", statistics.SingleItems.ToString(), statistics.MultiItems.ToString());
            AddRow(grid, "Selected", statistics.SelectedSingleItems.ToString(), statistics.SelectedMultiItems.ToString());
            AddRow(grid, "Total", (statistics.SingleItems + statistics.SelectedSingleItems).ToString(),
                (statistics.MultiItems + statistics.SelectedMultiItems).ToString());
            FlowLayoutPanel buttons = DialogLayout.Buttons();
            AcceptButton = CancelButton = DialogLayout.AddButton(buttons, "OK", DialogResult.OK);
            DialogLayout.Stack(this, grid, buttons);
            ShowDialog(owner);
        }

        private static void AddRow(TableLayoutPanel grid, params string[] cells)
        {
            foreach (string cell in cells)
            {
                grid.Controls.Add(new Label { Text = cell, AutoSize = true, Margin = new Padding(6, 3, 12, 3) });
            }
        }
    }
}
