// Stand-in for the ads client that fetches the ads parameters and banner links from the company's
// ads server. There is no ads server here: fetching the parameters does nothing and there is never
// a link to show, so no banner appears.
namespace AlnoZa.Utils
{
    public static class AdsHelper
    {
        /// <summary>The address of one banner, as the ads server gives it.</summary>
        public class CommonAdsUrl
        {
        }

        /// <summary>Fetches the ads parameters (run on its own thread at start-up).</summary>
        public static void getAdsParams() { }

        public static CommonAdsUrl getRandomBannerLink() { return null; }

        public static CommonAdsUrl getRandomBrareniaLink() { return null; }

        public static CommonAdsUrl getRandomLinkFromWhiteList() { return null; }
    }
}
