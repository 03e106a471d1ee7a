using Microsoft.Win32;

namespace AlnoZa.VideoUtils
{
    /// <summary>
    /// Tells whether iTunes can take playlists.
    /// </summary>
    public static class iTunesHelper
    {
        /// <summary>
        /// True when iTunes has registered its automation object (the "iTunes.Application" class).
        /// </summary>
        public static bool IsITtunesInstalled
        {
            get
            {
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey("iTunes.Application"))
                {
                    return key != null;
                }
            }
        }
    }
}
