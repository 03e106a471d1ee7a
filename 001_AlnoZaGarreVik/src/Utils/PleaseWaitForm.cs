using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlnoZa.Utils
{
    /// <summary>
    /// A modal "please wait" box without buttons; it closes through <see cref="CloseForm"/> or after a time limit.
    /// </summary>
    public class PleaseWaitForm : Form
    {
        private readonly IWin32Window owner;
        private readonly Timer timeout = new Timer();

        public PleaseWaitForm(IWin32Window owner)
        {
            this.owner = owner;
            DialogLayout.Setup(this, Application.ProductName);
            ControlBox = false;
            StartPosition = FormStartPosition.Manual;
            Label text = DialogLayout.Text("Please wait...");
            text.MinimumSize = new Size(220, 40);
            text.TextAlign = ContentAlignment.MiddleCenter;
            DialogLayout.Stack(this, text);
            timeout.Tick += (s, e) => CloseForm();
        }

        /// <summary>Shows the box at a screen point until closed, at most timeoutMs milliseconds.</summary>
        public void ShowModal(int timeoutMs, Point location)
        {
            Location = location;
            timeout.Interval = Math.Max(1, timeoutMs);
            timeout.Start();
            ShowDialog(owner);
        }

        /// <summary>Closes the box; may be called from any thread.</summary>
        public void CloseForm()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(CloseForm));
                return;
            }
            timeout.Stop();
            if (Visible)
            {
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timeout.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
