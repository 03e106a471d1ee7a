using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFxApi;

namespace AlnoZa
{
    /// <summary>
    /// The panel shown in the empty download list at start-up. Its close link appears while the
    /// mouse is over the panel.
    /// </summary>
    public class StartupControl : UserControl
    {
        /// <summary>
        /// What the panel offers.
        /// </summary>
        public enum ViewMode
        {
            /// <summary>
            /// Only the premium version.
            /// </summary>
            OnlyPremium
        }

        readonly Label textLabel;
        readonly LinkLabel closeLink;
        Point globalOrigin;

        public event VoidDelegate onClose;

        public StartupControl(ViewMode mode)
        {
            Size = new Size(360, 90);
            textLabel = new Label
            {
                Text = "The premium version downloads several videos at once and whole playlists of any length.",
                Location = new Point(10, 25),
                Size = new Size(340, 50),
                TextAlign = ContentAlignment.MiddleCenter
            };
            closeLink = new LinkLabel { Text = "Close", AutoSize = true, Location = new Point(310, 5), Visible = false };
            closeLink.LinkClicked += (sender, e) => onClose?.Invoke();
            Controls.Add(textLabel);
            Controls.Add(closeLink);
        }

        /// <summary>
        /// Records the screen position of the parent's client area, so the mouse can be found over
        /// the panel while the parent receives the mouse moves.
        /// </summary>
        public void UpdateGlobalControlsLocation(int x, int y)
        {
            globalOrigin = new Point(x, y);
        }

        /// <summary>
        /// Shows the close link while the mouse is over the panel.
        /// </summary>
        public void OnMouseMove()
        {
            Rectangle screenBounds = new Rectangle(globalOrigin.X + Left, globalOrigin.Y + Top, Width, Height);
            closeLink.Visible = screenBounds.Contains(Cursor.Position);
        }
    }
}
