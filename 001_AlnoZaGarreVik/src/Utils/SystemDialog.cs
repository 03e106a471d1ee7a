using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace AlnoZa.Utils
{
    /// <summary>
    /// Starts programs, folders and documents through the shell.
    /// </summary>
    public static class SystemDialog
    {
        /// <summary>Starts the process; when the shell cannot, the reason is shown in a message box.</summary>
        public static void LaunchProcess_(ProcessStartInfo startInfo)
        {
            try
            {
                Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                MessageBox.Show(startInfo.FileName + Environment.NewLine + ex.Message, Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
