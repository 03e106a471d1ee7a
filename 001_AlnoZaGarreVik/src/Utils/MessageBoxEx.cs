/*
 * Shows a message box owned by a window, on that window's thread; the shorter overloads pass no
 * icon and the first button as default, so every call ends in the six-argument version.
 */
using System.Windows.Forms;

namespace AlnoZa.Utils
{
    /// <summary>
    /// Message boxes owned by a window; a call from another thread is shown on the owner's thread.
    /// </summary>
    public static class MessageBoxEx
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons,
            MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            Control control = owner as Control;
            // A null owner, or one that is not a Control, skips marshalling and shows the box on
            // the calling thread.
            if (control != null && control.InvokeRequired)
            {
                // Invoke blocks until the box closes and returns the DialogResult as object, hence
                // the cast.
                return (DialogResult)control.Invoke(new System.Func<DialogResult>(
                    () => MessageBox.Show(owner, text, caption, buttons, icon, defaultButton)));
            }
            return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            return Show(owner, text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
        }
    }
}
