using Microsoft.Win32;

namespace AlnoZa.Utils
{
    /// <summary>
    /// Settings of the user's Internet Explorer.
    /// </summary>
    public static class IEBrowser
    {
        /// <summary>
        /// False when the Internet zone disallows cookies (URL action 1A10 set to 3); true
        /// otherwise, also without the setting.
        /// </summary>
        public static bool CookiesEnabled
        {
            get
            {
                object policy = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Internet Settings\Zones\3", "1A10", null);
                return !(policy is int value && value == 3);
            }
        }
    }
}
