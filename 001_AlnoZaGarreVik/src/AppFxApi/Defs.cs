namespace AlnoZa.AppFxApi
{
    /// <summary>
    /// Names shared by the programs: setting names, resource strings and host actions. A setting
    /// is stored under the member's name (<c>PN.OutputFolder.ToString()</c>).
    /// </summary>
    public static class Defs
    {
        /// <summary>
        /// Setting names of a program.
        /// </summary>
        public enum PN
        {
            AccelerateEncoding,
            AddArtwork,
            AppTitle,
            AppTitleWithVersion,
            AutoCompleteTags,
            AutoNumberTracks,
            AutoPasteUrl,
            AutoStart,
            Cancel,
            CheckForUpdatesIndex,
            CheckUpdateResult,
            CreateITunesPlaylist,
            CreateM3UPlaylist,
            DefaultComment,
            DesiredVideoQuality,
            DontShowSubscriptionExpiredMsg,
            EnableM3UOption,
            EnableSounds,
            ForbidAccelerateEncodingOption,
            ForbidITunesOption,
            FormSize,
            IncludeDownloadDate,
            IncludeOriginalFileName,
            IncludeUploadDate,
            IsActivated,
            LastCategoryIndex,
            LastPresetIndex,
            Logger,
            LogLevel,
            NamePostfix,
            NamePrefix,
            OutputFolder,
            ProgramTerminatedUnexpectedly,
            ProxyAddress,
            ProxyPassword,
            ProxyPort,
            ProxyUserName,
            RecentlyActivated,
            SaveOriginalFiles,
            SeparatorIndex,
            ShutDown,
            SystemProxyAddress,
            SystemProxyPassword,
            SystemProxyPort,
            SystemProxyUserName,
            TagsEditingEnabled,
            TranscoderAvailability,
            TranscoderAvailableType,
            WriteCurrentYearToTags
        }

        /// <summary>
        /// Setting names shared by all programs of the suite.
        /// </summary>
        public enum CommonPN
        {
            CookiePolicy,
            UseCookies,
            UseProxy
        }

        /// <summary>
        /// Resource string ids.
        /// </summary>
        public enum RS
        {
            RS_MAINF_PROGRESS_COMBINING
        }

        /// <summary>
        /// Actions a host program is told about through the extender.
        /// </summary>
        public enum ACT
        {
            OnShown,
            OnMainAction,
            OnPresetChanged,
            OnAllItemsComplete,
            UpdateSize
        }
    }
}
