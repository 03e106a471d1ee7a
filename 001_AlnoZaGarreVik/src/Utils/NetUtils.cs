using System;
using System.Diagnostics;
using System.Net;

namespace AlnoZa.Utils
{
    /// <summary>
    /// Network helpers: the proxy for web requests, proxy addresses and opening web pages.
    /// </summary>
    public static class NetUtils
    {
        /// <summary>
        /// Results of OpenUrlInBrowser and OpenStoreUrl.
        /// </summary>
        public static class ErrorCodes
        {
            public const int NO_ERROR = 0;

            /// <summary>The system could not open the address (no browser or handler for it).</summary>
            public const int OPEN_FAILED = 1;
        }

        /// <summary>
        /// Where the proxy settings come from (the stored UseProxy setting).
        /// </summary>
        public enum ProxyConfiguration
        {
            NoProxy,
            SystemProxy,
            ManualProxy
        }

        /// <summary>The proxy address for host and port, e.g. "http://proxy:8080".</summary>
        public static string MakeFullAdress(string address, string port)
        {
            return (address.Contains("://") ? address : "http://" + address) + ":" + port;
        }

        /// <summary>Sets the proxy of the program's web requests; null means none.</summary>
        public static void setProxy(WebProxy proxy)
        {
            WebRequest.DefaultWebProxy = proxy;
        }

        /// <summary>
        /// Opens url in the default browser (on Linux through the desktop's opener, xdg-open).
        /// Returns ErrorCodes.NO_ERROR, or OPEN_FAILED when the system cannot open it.
        /// </summary>
        public static int OpenUrlInBrowser(string url)
        {
            try
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true })?.Dispose();
                return ErrorCodes.NO_ERROR;
            }
            catch (Exception)
            {
                return ErrorCodes.OPEN_FAILED;
            }
        }

        /// <summary>Opens the company's store page in the default browser; as OpenUrlInBrowser.</summary>
        public static int OpenStoreUrl()
        {
            return OpenUrlInBrowser(DvsUrls.StoreUrl);
        }
    }
}
