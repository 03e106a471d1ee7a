/*
 * Sets up the main download window's settings at start-up, and handles its closing and command
 * lines passed on by a second running copy. The constructor first reads slot, connection and
 * detection values from propman. It then registers a default for each stored option through
 * GetPropsSaver and copies the bundled feature flags straight into GetProvider. Only after that
 * does it build the window, menus and statistics. Several defaults use fields that LoadSettings
 * fills, so LoadSettings must run first. Closing either hides the window or shuts the downloads
 * down once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DownloadQueueStore;
using AlnoZa.Utils;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Presets;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        #region Init

        /// <summary>
        /// Registers the starting value of each stored option. ForbidITunesOption, NeedAccount,
        /// EnableM3UOption and TagsEditingEnabled are different: they are set directly on the
        /// provider from propman on every run, not kept as stored choices. Each flag key is a
        /// string-table prefix joined to the enum name. A missing key, or a value that IsTrueValue
        /// rejects, gives false.
        /// </summary>
        void WriteDefaultSettings()
        {
            // The title comes from propman and is written into the provider on every start rather
            // than registered as a stored value.
            GetProvider().set(Defs.PN.AppTitle.ToString(), this.propman[DvsMain.App_Title_PN.ToString()]);

            var storer = GetPropsSaver();
            storer.addStorableValue(Defs.PN.DontShowSubscriptionExpiredMsg.ToString(), false);
            storer.addStorableValue(Defs.PN.AutoPasteUrl.ToString(), false);
            storer.addStorableValue(SettingKey.AutoDownload.ToString(), false);
            storer.addStorableValue(Defs.PN.AutoStart.ToString(), false);
            storer.addStorableValue(Defs.PN.OutputFolder.ToString(), "");
            storer.addStorableValue(Defs.PN.ShutDown.ToString(), false);
            storer.addStorableValue(SettingKey.ConversionAfterDownload.ToString(), false);
            storer.addStorableValue(Defs.PN.CheckForUpdatesIndex.ToString(), 0);
            storer.addStorableValue(SettingKey.StartViewMode.ToString(), 0);
            storer.addStorableValue(SettingKey.ConversionPriority.ToString(), 1);
            storer.addStorableValue(SettingKey.NameFormatOrder.ToString(), "");
            storer.addStorableValue(SettingKey.PreferMP4.ToString(), true);
            storer.addStorableValue(SettingKey.MaxVideoCountForPlaylist.ToString(), DEFAULT_MAX_VIDEO_COUNT_FOR_PLAYLIST);
            storer.addStorableValue(SettingKey.FullDetection.ToString(), false);
            storer.addStorableValue(SettingKey.MaxTitleLength.ToString(), DEFAULT_MAX_TITLE_SIZE);
            storer.addStorableValue(SettingKey.LimitTitleSize.ToString(), false);
            storer.addStorableValue(SettingKey.FIFOProcessing.ToString(), false);
            storer.addStorableValue(SettingKey.DownloadMaxSpeed.ToString(), 0);
            storer.addStorableValue(Defs.PN.SaveOriginalFiles.ToString(), false);
            storer.addStorableValue(SettingKey.OverrideExistingFiles.ToString(), false);
            storer.addStorableValue(SettingKey.AddArtWork.ToString(), true);
            storer.addStorableValue(SettingKey.NonVisualAccessSupport.ToString(), false);
            storer.addStorableValue(Defs.PN.EnableSounds.ToString(), true);
            storer.addStorableValue(SettingKey.AddToIECtxMenu.ToString(), true);
            storer.addStorableValue(SettingKey.AddToFFCtxMenu.ToString(), true);
            storer.addStorableValue(SettingKey.SaveCover.ToString(), false);
            storer.addStorableValue(SettingKey.SaveDownloadList.ToString(), false);
            storer.addStorableValue(SettingKey.SaveHistory.ToString(), true);
            storer.addStorableValue(SettingKey.ClearHistoryIndex.ToString(), 1);
            // The default for the last history clear is the current time in ticks when this line
            // runs.
            storer.addStorableValue(SettingKey.LastClearHistoryTme.ToString(), DateTime.Now.Ticks);
            storer.addStorableValue(SettingKey.Show3DFormats.ToString(), false);
            storer.addStorableValue(SettingKey.NotifyAboutRunningAvg.ToString(), true);
            storer.addStorableValue(SettingKey.SimplifiedPlaylist.ToString(), false);
            storer.addStorableValue(SettingKey.EnableAcceleratedDownload.ToString(), true);
            // DefaultSlotsForContentDownload and DefaultConnections are filled by LoadSettings, so
            // without activation these two defaults are 1 and DEFAULT_NR_OF_CONNECTIONS (4).
            storer.addStorableValue(SettingKey.SlotsForContentDownload.ToString(), DefaultSlotsForContentDownload);
            storer.addStorableValue(SettingKey.LimitDownloadTo3threads.ToString(), true);
            storer.addStorableValue(SettingKey.NumberOfConnections.ToString(), DefaultConnections);
            storer.addStorableValue(SettingKey.NumberOfConnectionsThroughProxy.ToString(), DEFAULT_NR_OF_CONNECTIONS_THROUGH_PROXY);
            storer.addStorableValue(SettingKey.CreateFolderForPlaylist.ToString(), true);
            storer.addStorableValue(SettingKey.DownloadSubtitles.ToString(), false);
            storer.addStorableValue(SettingKey.EnableExtraDebugLogs.ToString(), 0);
            storer.addStorableValue(SettingKey.AskToPastePlaylist.ToString(), true);
            storer.addStorableValue(SettingKey.AskToPasteAddedUrls.ToString(), true);
            storer.addStorableValue(SettingKey.PasteAddedUrls.ToString(), false);
            storer.addStorableValue(SettingKey.PasteVideoAsPlaylist.ToString(), false);
            storer.addStorableValue(SettingKey.SkipDownloading.ToString(), false);
            storer.addStorableValue(SettingKey.DontShow3rdPartyWarning.ToString(), false);
            storer.addStorableValue(SettingKey.ShowPopularMenu.ToString(), true);
            storer.addStorableValue(SettingKey.MinimizeToSystemTray.ToString(), false);
            storer.addStorableValue(Defs.PN.AutoNumberTracks.ToString(), true);
            storer.addStorableValue(Defs.PN.AutoCompleteTags.ToString(), false);
            storer.addStorableValue(Defs.PN.WriteCurrentYearToTags.ToString(), false);
            storer.addStorableValue(Defs.PN.DefaultComment.ToString(), DvsUrls.CompanyWwwRoot);
            storer.addStorableValue(Defs.PN.AddArtwork.ToString(), true);
            storer.addStorableValue(SettingKey.UseYTTitle.ToString(), true);
            storer.addStorableValue(SettingKey.AskAboutItunesUnsupportedFiles.ToString(), true);
            storer.addStorableValue(SettingKey.AutoRedownloadFailedVideos.ToString(), true);

            var forbidITunesKey = DebugMessages.StringTable.GetString(1770) + Defs.PN.ForbidITunesOption.ToString();
            var forbidITunes = this.propman.ContainsKey(forbidITunesKey) && FormattingFunctions.IsTrueValue(this.propman[forbidITunesKey]);
            GetProvider().set(Defs.PN.ForbidITunesOption.ToString(), forbidITunes);

            var needAccountKey = DebugMessages.StringTable.GetString(1782) + SettingKey.NeedAccount.ToString();
            var needAccount = this.propman.ContainsKey(needAccountKey) && FormattingFunctions.IsTrueValue(this.propman[needAccountKey]);
            GetProvider().set(SettingKey.NeedAccount.ToString(), needAccount);

            // The iTunes playlist option starts switched on unless the bundled settings forbid
            // iTunes, in which case it starts off.
            storer.addStorableValue(Defs.PN.CreateITunesPlaylist.ToString(), !forbidITunes);

            var enableM3UKey = DebugMessages.StringTable.GetString(1794) + Defs.PN.EnableM3UOption.ToString();
            var enableM3U = this.propman.ContainsKey(enableM3UKey) && FormattingFunctions.IsTrueValue(this.propman[enableM3UKey]);
            GetProvider().set(Defs.PN.EnableM3UOption.ToString(), enableM3U);

            storer.addStorableValue(Defs.PN.CreateM3UPlaylist.ToString(), false);

            var tagsEditingKey = DebugMessages.StringTable.GetString(1806) + Defs.PN.TagsEditingEnabled.ToString();
            var tagsEditingEnabled = this.propman.ContainsKey(tagsEditingKey) && FormattingFunctions.IsTrueValue(this.propman[tagsEditingKey]);
            GetProvider().set(Defs.PN.TagsEditingEnabled.ToString(), tagsEditingEnabled);

            storer.addStorableValue(SettingKey.NicoVideoLogin.ToString(), "");
            storer.addStorableValue(SettingKey.NicoVideoPasswd.ToString(), "");

            // IndexOf returns -1 when the default category is not in the list; that case falls
            // back to 0, the first category.
            var categoryIndex = presets.Categories.IndexOf(presets.DefaultCategory);
            storer.addStorableValue(Defs.PN.LastCategoryIndex.ToString(), (categoryIndex < 0) ? 0 : categoryIndex);
            storer.addStorableValue(Defs.PN.LastPresetIndex.ToString(), presets.DefaultPreset);
            storer.addStorableValue(Defs.PN.DesiredVideoQuality.ToString(), presetCollection.DefaultPreset);

            // A quality index already held below zero, such as -1, is replaced by
            // presetCollection.DefaultPreset; zero and positive values are kept as they are.
            if (GetProvider().containsKey(Defs.PN.DesiredVideoQuality.ToString()))
            {
                var desiredVideoQuality = GetProvider().get<int>(Defs.PN.DesiredVideoQuality.ToString());
                if (desiredVideoQuality < 0)
                {
                    GetProvider().set(Defs.PN.DesiredVideoQuality.ToString(), presetCollection.DefaultPreset);
                }
            }

            storer.addStorableValue(Defs.PN.IncludeDownloadDate.ToString(), false);
            storer.addStorableValue(Defs.PN.IncludeUploadDate.ToString(), false);
            storer.addStorableValue(SettingKey.IncludeAuthorName.ToString(), false);
            storer.addStorableValue(SettingKey.IncludeResolutionStandard.ToString(), false);
            storer.addStorableValue(SettingKey.EnumerateOutputFileNames.ToString(), false);
            storer.addStorableValue(SettingKey.SeparateEnumeration.ToString(), false);
            storer.addStorableValue(SettingKey.DateFormat.ToString(), DEFAULT_DATE_FORMAT);
            storer.addStorableValue(SettingKey.ReverseEnumeration.ToString(), false);
            storer.addStorableValue(SettingKey.ReplaceUmlauts.ToString(), false);
            storer.addStorableValue(Defs.PN.IncludeOriginalFileName.ToString(), true);
            storer.addStorableValue(Defs.PN.NamePrefix.ToString(), "");
            storer.addStorableValue(Defs.PN.NamePostfix.ToString(), "");
            storer.addStorableValue(Defs.PN.SeparatorIndex.ToString(), 0);
            // The default size text is a string-table prefix followed by Size.ToString(). The size
            // is read at this point, after InitializeComponent and before InitializeMainWindow.
            storer.addStorableValue(Defs.PN.FormSize.ToString(), DebugMessages.StringTable.GetString(1818) + GetDefaultFormSize().ToString());
            storer.addStorableValue(SettingKey.HistoryFormHeight.ToString(), -1);
            storer.addStorableValue(SettingKey.CollectStatisticsExtMethod.ToString(), CollectStatisticsExtMethod);
            storer.addStorableValue(SettingKey.CollectStatistics.ToString(), CollectStatistics);
        }

        #endregion Init

        #region Properties

        /// <summary>
        /// Fills the slot, connection and detection fields from propman, each key being a
        /// string-table prefix plus a setting name. It must run before WriteDefaultSettings, which
        /// registers DefaultSlotsForContentDownload and DefaultConnections as defaults.
        /// </summary>
        void LoadSettings()
        {
            // Here `as string` turns a non-string value into null, whereas the casts on the lines
            // below throw InvalidCastException for one.
            slotsForInfoDownload = CTypeHelper.StringAsInt(this.propman.GetObject(DebugMessages.StringTable.GetString(1826) + SettingKey.SlotsForInfoDownload.ToString()) as string);
            slotsForConversion = CTypeHelper.StringAsInt((string)this.propman.GetObject(DebugMessages.StringTable.GetString(1848) + SettingKey.SlotsForConversion.ToString()));

            // Without activation, content download is held to one slot and connections to
            // DEFAULT_NR_OF_CONNECTIONS, whatever propman holds.
            if (this.m_bActivated)
            {
                DefaultSlotsForContentDownload = CTypeHelper.StringAsInt((string)this.propman.GetObject(DebugMessages.StringTable.GetString(1870) + SettingKey.SlotsForContentDownload.ToString()));
            }
            else
            {
                DefaultSlotsForContentDownload = 1;
            }

            // The flag is reset to false first, so it stays false when propman has no such key. A
            // present key sets it to whatever IsTrueValue makes of its text.
            GetProvider().set(SettingKey.AudioOnlyOptimizedDetection.ToString(), false);

            var audioOnlyDetectionProp = DebugMessages.StringTable.GetString(1892) + SettingKey.AudioOnlyOptimizedDetection.ToString();

            if (this.propman.ContainsKey(audioOnlyDetectionProp))
            {
                var audioOnlyAsString = this.propman.GetObject(audioOnlyDetectionProp) as string;
                GetProvider().set(SettingKey.AudioOnlyOptimizedDetection.ToString(), FormattingFunctions.IsTrueValue(audioOnlyAsString));
            }

            if (this.m_bActivated)
            {
                DefaultConnections = CTypeHelper.StringAsInt((string)this.propman.GetObject(DebugMessages.StringTable.GetString(1914) + SettingKey.NumberOfConnections.ToString()));
            }
            else
            {
                DefaultConnections = DEFAULT_NR_OF_CONNECTIONS;
            }

            // This key is the string-table entry alone, with no setting name added. The parsed
            // integer is cast straight to DetectionMode.
            detectionMode = (DetectionMode)CTypeHelper.StringAsInt((string)this.propman.GetObject(DebugMessages.StringTable.GetString(1936)));
        }

        /// <summary>
        /// Returns the Preset behind the selected combo item, or null when nothing is selected.
        /// Items are either ComboBoxItem&lt;Preset&gt; or
        /// ComboBoxItem&lt;CustomListItem&lt;CustomListItemRow&gt;&gt;, where the latter holds a
        /// Preset in Object.
        /// </summary>
        Preset GetSelectedPreset()
        {
            if (this.presetComboBox.SelectedItem == null)
            {
                return null;
            }

            Preset selPreset = null;
            try
            {
                // For an item of the other type, `as` gives null and reading Value throws, which
                // sends control to the second form.
                selPreset = (this.presetComboBox.SelectedItem as ComboBoxItem<Preset>).Value;
            }
            catch
            {
                try
                {
                    selPreset = (this.presetComboBox.SelectedItem as ComboBoxItem<CustomListItem<CustomListItemRow>>).Value.Object as Preset;
                }
                catch
                {
                }
            }
            // Null is returned when both forms throw (the second exception is swallowed) or when
            // Object is not a Preset.
            return selPreset;
        }

        #endregion Properties

        #region Construction

        /// <summary>Date format of file names when the settings hold none.</summary>
        public const string DEFAULT_DATE_FORMAT = "yyyy-MM-dd";
        /// <summary>
        /// Registered as the default for MaxTitleLength.
        /// </summary>
        const int DEFAULT_MAX_TITLE_SIZE = 100;
        /// <summary>
        /// Registered as the default for MaxVideoCountForPlaylist.
        /// </summary>
        const int DEFAULT_MAX_VIDEO_COUNT_FOR_PLAYLIST = 200;
        /// <summary>
        /// Connection count used whenever m_bActivated is false.
        /// </summary>
        const int DEFAULT_NR_OF_CONNECTIONS = 4;
        public const int DEFAULT_NR_OF_CONNECTIONS_THROUGH_PROXY = 2;
        public const int DEFAULT_NR_OF_CONNECTIONS_WITH_ACCELERATION = 8;
        public const int MAX_NR_OF_CONNECTIONS_WITH_ACCELERATION = 16;

        /// <summary>
        /// Set by LoadSettings from propman on each start; none of them is registered with the
        /// saver here.
        /// </summary>
        int slotsForInfoDownload;
        int slotsForConversion;
        int DefaultSlotsForContentDownload;
        int DefaultConnections;
        DetectionMode detectionMode;

        /// <summary>
        /// Set while the window is built until its format list is filled; the preset handler skips
        /// the changes made before then.
        /// </summary>
        bool IsInitialized;

        /// <summary>
        /// Builds the window and runs the set-up routines: the bundled settings are read before the
        /// defaults that use them are registered.
        /// </summary>
        public Main()
        {
            IsInitialized = true;
            InitializeComponent();
            // this_ is assigned right after InitializeComponent, before any of the set-up routines
            // run.
            this_ = this;
            // The store is built over downloadView.Items, so it needs the view that
            // InitializeComponent creates.
            playlistStore = new PlaylistStore(downloadView.Items, FileUtils.GetBrareniaPath(FileUtils.BrareniaFolderType.AppData));
            // Settings stored by an earlier run hold the last preset index; a first run has none.
            m_bRunningFirstTimeAfterInstallation = !GetProvider().containsKey(Defs.PN.LastPresetIndex.ToString());
            layoutSettings = new DpiLayoutAdjuster(this);
            LoadSettings();
            WriteDefaultSettings();
            InitializeMainWindow();
            // Cleared right after InitializeMainWindow, so the action combo, banner, menus and
            // statistics set-up run with the flag off.
            IsInitialized = false;
            InitializeActionCombo();
            InitializeBanner();
            BuildDownloadMenu();
            BuildOptionsMenu();
            InitializeStatManager();
            // The closing handler is attached only after every set-up routine has finished.
            FormClosing += OnMainFormClosing;
        }

        /// <summary>
        /// Returns the window's current size; during construction this is the size
        /// InitializeComponent set.
        /// </summary>
        Size GetDefaultFormSize()
        {
            return Size;
        }

        /// <summary>
        /// With MinimizeToTray the close box only hides the window (Exit clears the flag first);
        /// otherwise the list and settings are saved once on the way out.
        /// </summary>
        void OnMainFormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user is turned into hiding. Closes caused by Windows shutdown,
            // Application.Exit or the task manager carry on to the shutdown below.
            if (MinimizeToTray && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
                return;
            }
            // shutdownStarted keeps ShutdownDownloads from running a second time once shutdown has
            // already begun.
            if (!shutdownStarted)
                ShutdownDownloads();
        }

        /// <summary>
        /// A second copy of the program sends its command line (the arguments joined by the
        /// launcher's separator, the executable path first) in a WM_COPYDATA message; its links are
        /// added to the list.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WinApi.WM_COPYDATA)
            {
                WinApi.COPYDATASTRUCT cds = (WinApi.COPYDATASTRUCT)m.GetLParam(typeof(WinApi.COPYDATASTRUCT));
                // dwData 100 marks this kind of message; other WM_COPYDATA messages, and those
                // without text, pass straight to the base handler.
                if (cds.dwData == (IntPtr)100 && cds.lpData != null)
                {
                    // Empty pieces are dropped and the first piece, the executable path, is
                    // skipped. For example, the pieces path, url1, url2 become url1 and url2 on
                    // separate lines. A message holding only the path adds nothing.
                    string[] args = cds.lpData.Split(new[] { DebugMessages.StringTable.GetString(47880) }, StringSplitOptions.RemoveEmptyEntries);
                    if (args.Length > 1)
                        ProcessUrls(string.Join(Environment.NewLine, args, 1, args.Length - 1), true, false, true, false, false);
                }
            }
            // The base handler runs for every message, including a WM_COPYDATA already handled
            // above.
            base.WndProc(ref m);
        }

        #endregion Construction
    }
}
