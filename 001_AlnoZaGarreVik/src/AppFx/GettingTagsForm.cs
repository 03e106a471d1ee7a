using System.Windows.Forms;
using AlnoZa.Utils;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// A modal progress box shown while tags are looked up; a worker thread reports the file it scans and closes it.
    /// </summary>
    public class GettingTagsForm : Form
    {
        private readonly IWin32Window owner;
        private readonly Label fileLabel;
        private volatile bool closeRequested;

        public GettingTagsForm(IWin32Window owner)
        {
            this.owner = owner;
            DialogLayout.Setup(this, "Getting tags");
            fileLabel = DialogLayout.Text("");
            fileLabel.MinimumSize = new System.Drawing.Size(300, 0);
            DialogLayout.Stack(this, DialogLayout.Text("Looking up tags for:"), fileLabel);
        }

        /// <summary>True: the box only closes by itself (CloseForm), the user cannot close it.</summary>
        public bool IsAutoClosing
        {
            get { return !ControlBox; }
            set { ControlBox = !value; }
        }

        /// <summary>Shows the box for the first file until <see cref="CloseForm"/> is called.</summary>
        public void ShowModal(string fileName)
        {
            fileLabel.Text = fileName;
            if (!closeRequested)
            {
                ShowDialog(owner);
            }
        }

        /// <summary>Shows the name of the file being scanned; may be called from any thread.</summary>
        public void SetScannedFileName(string fileName)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetScannedFileName(fileName)));
                return;
            }
            fileLabel.Text = fileName;
        }

        /// <summary>Closes the box; may be called from any thread, also before the box has appeared.</summary>
        public void CloseForm()
        {
            closeRequested = true;
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(Close));
            }
            else if (IsHandleCreated)
            {
                Close();
            }
        }

        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            if (closeRequested)
            {
                Close();
            }
        }
    }
}
