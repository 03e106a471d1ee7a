/*
 * Checks the browser's saved preference files to decide whether cookies are switched off: it walks
 * every profile under the per-user data folder and answers true unless one file holds the blocking
 * line.
 */
using System;
using System.IO;

namespace AlnoZa.Utils
{
    /// <summary>
    /// Settings of the user's Firefox.
    /// </summary>
    public static class FirefoxBrowser
    {
        /// <summary>
        /// False when a Firefox profile blocks all cookies (network.cookie.cookieBehavior 2);
        /// true otherwise, also without Firefox.
        /// </summary>
        public static bool CookiesEnabled
        {
            get
            {
                // Windows looks under roaming application data; other platforms look under the
                // home directory.
                string profiles = Environment.OSVersion.Platform == PlatformID.Win32NT
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Mozilla\Firefox\Profiles")
                    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".mozilla/firefox");
                try
                {
                    if (!Directory.Exists(profiles))
                        return true;
                    // One blocking profile among several is enough for false.
                    foreach (string prefs in Directory.GetFiles(profiles, "prefs.js", SearchOption.AllDirectories))
                    {
                        if (File.ReadAllText(prefs).Contains("\"network.cookie.cookieBehavior\", 2)"))
                            return false;
                    }
                }
                catch (Exception)
                {
                }
                // Any exception while searching or reading also lands here and counts as enabled.
                return true;
            }
        }
    }
}
