namespace AlnoZa.Resources
{
    /// <summary>Texts of the main window's start-up checks.</summary>
    public static class Rsrc
    {
        public static string DO_NOT_SHOW_AGAIN => "Do not show again";

        public static string DOWNLOAD_FROM_SITE_FORMAT => "Download from {0}";

        public static string FRX_CHANGE_ENABLE_COOKIES_ON => "Change the Firefox settings to turn cookies on.";

        public static string NEED_ACCOUNT_CAPTION => "Account needed";

        public static string NEED_ACCOUNT_MESSAGE => "An account is needed to download from this site. Enter it in Options.";

        public static string THIRD_PARTY_WARNING_TEXT => "Third-party software running on this computer may interfere with downloads.";

        public static string THIRD_PARTY_WARNING_TITLE => "Third-party software warning";
    }
}
