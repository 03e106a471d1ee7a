using System;
using System.Diagnostics;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// Opens files and addresses with the program the system has for them.
    /// </summary>
    public static class UrlLauncher
    {
        /// <summary>
        /// Opens path (a media file or an address) with its default program. When the system has
        /// none for it, nothing opens and the caller goes on.
        /// </summary>
        public static void Launch(string path)
        {
            try
            {
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true })?.Dispose();
            }
            catch (Exception)
            {
            }
        }
    }
}
