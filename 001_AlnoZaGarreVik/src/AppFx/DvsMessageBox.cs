using System.Windows.Forms;
using AlnoZa.Utils;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// The program's message box, owned by its main window.
    /// </summary>
    public static class DvsMessageBox
    {
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBoxEx.Show(owner, text, caption, buttons, icon);
        }
    }
}
