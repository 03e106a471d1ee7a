using Microsoft.Win32;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// Addresses of the company's servers.
    /// </summary>
    public static class BrareniaUrls
    {
        /// <summary>
        /// The update directory (ending with a slash): it holds the versions answer and the
        /// installers. It is the setting "UpdateDirectoryUrl" under HKCU\SOFTWARE\AlnoZa\FreeAllDownload
        /// when present (e.g. http://127.0.0.1:8000/), otherwise UpdateDirectoryStandIn.Url, a local
        /// folder whose answer offers no newer version.
        /// </summary>
        public static string UpdateDirectoryUrl
        {
            get
            {
                string url = Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\AlnoZa\FreeAllDownload", "UpdateDirectoryUrl", null) as string;
                return string.IsNullOrEmpty(url) ? UpdateDirectoryStandIn.Url : url;
            }
        }

        /// <summary>
        /// The name of the versions answer "min|new#dyn" in the update directory (a hidden string
        /// of the program, which reads the same answer).
        /// </summary>
        internal static string VersionsAnswerName => DebugMessages.StringTable.GetString(17938);
    }
}
