/*
 * Runs a modal countdown. ShowModal resets the counter to thirty seconds and starts a one-second
 * timer. Each tick lowers the counter and rewrites the label, and at zero the tick sets
 * DialogResult to OK, which closes the dialog. Cancel, or Escape through CancelButton, returns
 * Cancel earlier.
 */
using System;
using System.Windows.Forms;
using AlnoZa.Utils;

namespace AlnoZa.VideoUtils
{
    /// <summary>
    /// Warns that the computer shuts down after the downloads: counts down and answers OK unless the user cancels.
    /// </summary>
    public class ShutDownWarningForm : Form
    {
        private const int CountdownSeconds = 30;

        private readonly IWin32Window owner;
        private readonly Label text;
        private readonly Timer timer = new Timer { Interval = 1000 };
        /// <summary>
        /// Set only by ShowModal, so each showing starts from the full countdown.
        /// </summary>
        private int secondsLeft;

        public ShutDownWarningForm(IWin32Window owner)
        {
            this.owner = owner;
            DialogLayout.Setup(this, Application.ProductName);
            text = DialogLayout.Text("");
            FlowLayoutPanel buttons = DialogLayout.Buttons();
            CancelButton = DialogLayout.AddButton(buttons, "Cancel", DialogResult.Cancel);
            DialogLayout.AddButton(buttons, "Shut down now", DialogResult.OK);
            DialogLayout.Stack(this, text, buttons);
            // A Windows Forms timer raises Tick on the UI thread, so the handler may change the
            // label and DialogResult directly.
            timer.Tick += (s, e) =>
            {
                secondsLeft--;
                ShowSecondsLeft();
                if (secondsLeft <= 0)
                {
                    timer.Stop();
                    DialogResult = DialogResult.OK;
                }
            };
        }

        /// <summary>OK: shut down (now or when the countdown ends); Cancel: the user stopped it.</summary>
        public DialogResult ShowModal()
        {
            secondsLeft = CountdownSeconds;
            ShowSecondsLeft();
            timer.Start();
            DialogResult result = ShowDialog(owner);
            // Stopping here also covers an early close, so no tick arrives after the dialog has
            // returned.
            timer.Stop();
            return result;
        }

        private void ShowSecondsLeft()
        {
            text.Text = string.Format("All downloads are complete. The computer will shut down in {0} seconds.", secondsLeft);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
