using System.Windows.Forms;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// Clipboard access that waits for a clipboard held by another program.
    /// </summary>
    public static class ClipboardHelper
    {
        /// <summary>
        /// Puts the text on the clipboard, trying up to 10 times 100 ms apart while it is busy.
        /// </summary>
        public static void SetText(string text)
        {
            Clipboard.SetDataObject(text, true, 10, 100);
        }
    }
}
