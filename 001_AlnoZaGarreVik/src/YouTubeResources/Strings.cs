/*
 * Provides the fixed English texts for download errors, prompts and dialogs as read-only
 * properties that return the same literal on every read. Most are whole sentences or short titles.
 * A few are format patterns with a {0} slot, and a few are fragments that read correctly only when
 * joined with others.
 */
namespace AlnoZa.YouTubeResources
{
    /// <summary>Texts of the download messages and dialogs.</summary>
    public static class Strings
    {
        public static string AccessVideoWithBrowser => "Make sure you can access the video with your browser.";
        /// <summary>
        /// A plain literal: the shutdown warning takes its caption from Application.ProductName
        /// instead, so changing one does not change the other.
        /// </summary>
        public static string AppName => "FreeAllDownload";
        public static string ChooseSpecificVideos => "Choose the videos you want in the playlist window.";
        public static string CloseBrowserQuestion => "Close the browser now?";
        public static string ConfigureOurSoftware => "Configure our software";
        /// <summary>
        /// Lowercase fragment with no period. Joined with spaces, IfNetworkBehindProxy, this text
        /// and ToUseProxy give "If your network is behind a proxy, configure a proxy server to use
        /// the proxy."
        /// </summary>
        public static string ConfigureProxyServer => "configure a proxy server";
        public static string ContactInternetProvider => "Contact your Internet provider.";
        public static string ContactSupportTeam => "Contact our support team.";
        public static string ContactToSupport => "Contact support";
        /// <summary>
        /// Titles such as this one carry no final period, unlike the message sentences.
        /// </summary>
        public static string ConversionError => "Conversion error";
        public static string DescribeProblem => "Describe the problem.";
        public static string Description => "Description";
        public static string DetectionError => "Detection error";
        public static string DiscSpace => "Disk space";
        public static string DownloadingError => "Downloading error";
        public static string DownloadInProgress => "A download is in progress.";
        public static string DynUpdateApplied => "An update has been applied.";
        /// <summary>
        /// Ends in a comma, so the caller has to append the rest of the sentence.
        /// </summary>
        public static string IfNetworkBehindProxy => "If your network is behind a proxy,";
        public static string InstallFlashPlayer => "Install Flash Player.";
        public static string InternetConnectionError => "Internet connection error";
        /// <summary>
        /// Format pattern: string.Format with one argument fills {0}, so "Site" gives "Latest from
        /// Site".
        /// </summary>
        public static string LatestFrom => "Latest from {0}";
        /// <summary>
        /// Same one-slot pattern as LatestFrom; string.Format with no argument throws a
        /// FormatException.
        /// </summary>
        public static string LatestFunnyFrom => "Latest funny videos from {0}";
        public static string LoginNicoVideoAccount => "Log in to your NicoVideo account.";
        /// <summary>
        /// Open-ended fragment that forms a sentence only once a continuation is appended.
        /// </summary>
        public static string MakeSureYouCanSuccessfully => "Make sure you can successfully";
        public static string NetworkConnectionRefused => "The network connection was refused.";
        public static string NotEnoughSpaceForUrls => "There is not enough disk space for these URLs.";
        public static string NoteSome3rdPartyAcc => "Note: some third-party accounts are needed.";
        public static string NoVideoToDownload => "No video to download";
        public static string PasteAgainHint => "Paste them again to add them once more.";
        public static string PasteAgainQuestion => "Do you want to add them again?";
        public static string PasteAsPlaylistQuestion => "This link belongs to a playlist. Do you want to add the whole playlist?";
        public static string PreferVideoFormat => "Prefer video format";
        public static string ReDownloadUrl => "Download the URL again";
        public static string RePasteLink => "Paste the link again.";
        public static string RequesetedVideoNotAvailable => "The requested video is not available.";
        public static string Resolution => "Resolution";
        public static string RestartBrowser => "Restart the browser.";
        public static string RestartProgram => "Restart the program.";
        public static string RTMPSupportedInPremium => "RTMP streams are supported in the premium version.";
        public static string SetDefaultFormat => "Set as default format";
        public static string ShowAllFormatsForThisVideo => "Show all formats for this video";
        public static string SignInTouTubeAndPasteLinkAgain => "Sign in to YouTube in your browser and paste the link again.";
        public static string SignInYouTube => "Sign in to YouTube";
        public static string StopDownloadQuestion => "Stop the download?";
        public static string StopProcessQuestion => "Stop the process?";
        public static string TemporarilyDisableSoftware => "Temporarily disable security software.";
        public static string ThisVideoHasNoVideoStream => "This video has no video stream.";
        public static string ThisVideoIsNoLongerAvailable => "This video is no longer available.";
        public static string ThisVideoIsPrivate => "This video is private.";
        /// <summary>
        /// Begins lowercase with "to", so it reads only after a leading fragment.
        /// </summary>
        public static string ToDownloadSingleLink => "to download a single link.";
        public static string TooManyVideos => "The playlist has too many videos.";
        /// <summary>
        /// Closing fragment that carries the period; see ConfigureProxyServer for the joined
        /// sentence.
        /// </summary>
        public static string ToUseProxy => "to use the proxy.";
        public static string TryProxyFromOtherCountries => "Try a proxy from another country";
        public static string TryYTDownloaderLite => "Try the lite YouTube downloader.";
        public static string UrlIsProcessing => "The URL is being processed.";
        public static string URLNotSupported => "This URL is not supported.";
        public static string VerificationCodeShallBeEnteredInTheBrowser => "The verification code has to be entered in the browser.";
        public static string VerifyAgeAndRedownloadLink => "Verify your age in the browser and download the link again.";
        public static string VideoHasAgeRestrictions => "The video has age restrictions.";
        public static string VideoHasBeenRemovedByUser => "The video has been removed by the user.";
        public static string VideoMaybePartOfPlaylist => "The video may be part of a playlist.";
        public static string VideoNotAvailableInCountry => "The video is not available in your country.";
        public static string VideoRequiresVerification => "The video requires verification.";
        /// <summary>
        /// Format pattern for a day count: 30 gives "Your subscription is valid for 30 days." The
        /// plural is fixed, so 1 gives "1 days".
        /// </summary>
        public static string YourSubscriptionIsValidForDays => "Your subscription is valid for {0} days.";
        public static string YouTubeLoginIsRequired => "A YouTube login is required.";
    }
}
