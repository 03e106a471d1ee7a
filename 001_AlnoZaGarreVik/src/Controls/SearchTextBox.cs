using System;
using System.Windows.Forms;

namespace AlnoZa.Controls
{
    /// <summary>
    /// The search box of the history and playlist windows: a text box whose text filters a list.
    /// </summary>
    public class SearchTextBox : TextBox
    {
        private readonly Timer searchTimer = new Timer { Interval = 400 };

        public SearchTextBox()
        {
            searchTimer.Tick += (s, e) =>
            {
                searchTimer.Stop();
                OnSearchTimerTick?.Invoke(this, EventArgs.Empty);
            };
        }

        /// <summary>Raised once typing has paused, so a search runs once per burst of keys.</summary>
        public event EventHandler OnSearchTimerTick;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            searchTimer.Stop();
            searchTimer.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                searchTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
