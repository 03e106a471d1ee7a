namespace AlnoZa.Properties
{
    /// <summary>Texts of the link-pasting messages.</summary>
    public class Resources
    {
        protected Resources()
        {
        }

        public static string strNoURLs => "No URL found.";

        public static string cption_NoURL_pasted => "No URL pasted";

        public static string cptn_adult_upload => "Adult upload";

        public static string cptn_adult_website => "from an adult website";

        public static string cptn_cookiesIsFound => "Cookies are found.";

        public static string strRetryDownload => "Retry the download?";
    }
}
