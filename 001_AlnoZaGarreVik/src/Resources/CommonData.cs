using System.Resources;

namespace AlnoZa.Resources
{
    /// <summary>
    /// Texts shared by the AlnoZa programs. They live in the embedded resources
    /// "AlnoZa.Resources.CommonData" (CommonData.resx), which the program also reads by name.
    /// </summary>
    public static class CommonData
    {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager =>
            resourceManager ?? (resourceManager = new ResourceManager("AlnoZa.Resources.CommonData", typeof(CommonData).Assembly));

        /// <summary>The text under the key in the current UI culture, or the key itself when there is none.</summary>
        internal static string GetString(string key)
        {
            return ResourceManager.GetString(key) ?? key;
        }

        public static string Action_DownloadVideo => ResourceManager.GetString(nameof(Action_DownloadVideo));
        public static string Action_DownloadVideoFrom => ResourceManager.GetString(nameof(Action_DownloadVideoFrom));
        public static string Action_ExtractAudioOriginal => ResourceManager.GetString(nameof(Action_ExtractAudioOriginal));
        public static string ANewVersionIsAvailable => ResourceManager.GetString(nameof(ANewVersionIsAvailable));
        public static string BeAbleSetTagsAfterDownloadComplete => ResourceManager.GetString(nameof(BeAbleSetTagsAfterDownloadComplete));
        public static string BuyJustFor_template => ResourceManager.GetString(nameof(BuyJustFor_template));
        public static string CantFindTags => ResourceManager.GetString(nameof(CantFindTags));
        public static string ConnectionError => ResourceManager.GetString(nameof(ConnectionError));
        public static string CopyLinkPasteHere => ResourceManager.GetString(nameof(CopyLinkPasteHere));
        public static string DirectoryNotWritable => ResourceManager.GetString(nameof(DirectoryNotWritable));
        public static string DontAskAgain_EnableInOptions => ResourceManager.GetString(nameof(DontAskAgain_EnableInOptions));
        public static string DownloadItNow => ResourceManager.GetString(nameof(DownloadItNow));
        public static string Information => ResourceManager.GetString(nameof(Information));
        public static string InternetExplorerHasToBeClosed => ResourceManager.GetString(nameof(InternetExplorerHasToBeClosed));
        public static string LicenseHasExpired => ResourceManager.GetString(nameof(LicenseHasExpired));
        public static string Of => ResourceManager.GetString(nameof(Of));
        public static string PlayDownloadedAudioFile => ResourceManager.GetString(nameof(PlayDownloadedAudioFile));
        public static string PlayDownloadedVideo => ResourceManager.GetString(nameof(PlayDownloadedVideo));
        public static string Playlist => ResourceManager.GetString(nameof(Playlist));
        public static string PremiumMembership => ResourceManager.GetString(nameof(PremiumMembership));
        public static string RegistrationIsComplete => ResourceManager.GetString(nameof(RegistrationIsComplete));
        public static string RegLimitExceeded => ResourceManager.GetString(nameof(RegLimitExceeded));
        public static string SystemError => ResourceManager.GetString(nameof(SystemError));
        public static string ThereIsNewVersion => ResourceManager.GetString(nameof(ThereIsNewVersion));
        public static string UpdateCheckFailed => ResourceManager.GetString(nameof(UpdateCheckFailed));
        public static string VersionIsUpToDate => ResourceManager.GetString(nameof(VersionIsUpToDate));
        public static string Video => ResourceManager.GetString(nameof(Video));
        public static string VideoAlreadyInList => ResourceManager.GetString(nameof(VideoAlreadyInList));
        public static string Videos => ResourceManager.GetString(nameof(Videos));
        public static string Warning => ResourceManager.GetString(nameof(Warning));
        public static string WrongActivationKey => ResourceManager.GetString(nameof(WrongActivationKey));
    }
}
