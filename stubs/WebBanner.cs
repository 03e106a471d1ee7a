// Stand-in for the web banner control, which shows an ad page from the ads server under the
// download list. There is no ad to show here: a banner asked to show hides itself again and
// loading one fails with a message, so the list keeps its place.
using System;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;

namespace AlnoZa.AppFx
{
    public class WebBanner : Control
    {
        public WebBanner(ILogWriter log)
        {
        }

        public event EventHandler<EventArgs> onBannerReady;

        public event EventHandler<EventArgs> onCloseBanner;

        public event EventHandler<LinkLabelLinkClickedEventArgs> onLinkClicked;

        public event VoidStringDelegate onPageLoaded;

        public event VoidDelegate onBlackLinkNavigation;

        /// <summary>The text of the banner's link.</summary>
        public string LinkText { get; set; }

        /// <summary>Shows the banner at link after delayInMs; with no ad to show it hides itself.</summary>
        public void showBanner(Utils.AdsHelper.CommonAdsUrl link, int delayInMs, int reserved)
        {
            Visible = false;
        }

        /// <summary>Loads the banner at link; 0 on success, otherwise an error with its text.</summary>
        public int UpdateBanner(Utils.AdsHelper.CommonAdsUrl link, out string error, bool showAfterLoad)
        {
            error = "No ad to show";
            return 1;
        }

        /// <summary>Hides the banner and tells onCloseBanner.</summary>
        public void CloseBanner()
        {
            Visible = false;
            onCloseBanner?.Invoke(this, EventArgs.Empty);
        }
    }
}
