using System;
using System.IO;
using System.Text.RegularExpressions;

namespace AlnoZa.Utils
{
    /// <summary>
    /// Settings of the user's Chrome.
    /// </summary>
    public static class ChromeBrowser
    {
        /// <summary>
        /// False when Chrome's default profile blocks cookies (default content setting "cookies"
        /// 2); true otherwise, also without Chrome.
        /// </summary>
        public static bool CookiesEnabled
        {
            get
            {
                string preferences = Environment.OSVersion.Platform == PlatformID.Win32NT
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Google\Chrome\User Data\Default\Preferences")
                    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config/google-chrome/Default/Preferences");
                try
                {
                    return !File.Exists(preferences) ||
                           !Regex.IsMatch(File.ReadAllText(preferences), "\"default_content_setting_values\"\\s*:\\s*\\{[^}]*\"cookies\"\\s*:\\s*2");
                }
                catch (Exception)
                {
                    return true;
                }
            }
        }
    }
}
