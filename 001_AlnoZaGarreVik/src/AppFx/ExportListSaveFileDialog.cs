using System.Windows.Forms;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// Asks where to save an exported list of links (a text file).
    /// </summary>
    public static class ExportListSaveFileDialog
    {
        /// <summary>The file chosen by the last ShowDialog that returned OK.</summary>
        public static string FileName { get; private set; }

        public static DialogResult ShowDialog(IWin32Window owner)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
                dialog.DefaultExt = "txt";
                dialog.AddExtension = true;
                dialog.OverwritePrompt = true;
                DialogResult result = dialog.ShowDialog(owner);
                if (result == DialogResult.OK)
                {
                    FileName = dialog.FileName;
                }
                return result;
            }
        }
    }
}
