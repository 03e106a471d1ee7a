using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace AlnoZa.Utils
{
    /// <summary>
    /// Tells that all downloads are complete (for non-visual access), with a button to open the output folder.
    /// </summary>
    public class DownloadCompleteForm : Form
    {
        private readonly IWin32Window owner;
        private readonly Label folderLabel;
        private string folder;

        public DownloadCompleteForm(IWin32Window owner)
        {
            this.owner = owner;
            DialogLayout.Setup(this, Application.ProductName);
            Label text = DialogLayout.Text("All downloads are complete.");
            folderLabel = DialogLayout.Text("");
            FlowLayoutPanel buttons = DialogLayout.Buttons();
            Button close = DialogLayout.AddButton(buttons, "Close", DialogResult.Cancel);
            Button open = DialogLayout.AddButton(buttons, "Open folder", DialogResult.OK);
            open.Click += (s, e) => SystemDialog.LaunchProcess_(new ProcessStartInfo(folder));
            AcceptButton = open;
            CancelButton = close;
            DialogLayout.Stack(this, text, folderLabel, buttons);
        }

        /// <summary>Shows the message for the given output folder until the user closes it.</summary>
        public void ShowModal(string outputFolder)
        {
            folder = outputFolder;
            folderLabel.Text = outputFolder;
            AccessibleName = Text + ". " + folderLabel.Text;
            ShowDialog(owner);
        }
    }
}
