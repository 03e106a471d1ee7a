/*
 * The settings dialog of the main window: it reads every option from the settings provider into
 * its controls when it loads, and on OK writes them back, so Cancel leaves the stored values as
 * they were. The constructor fills the fixed lists and records each yes/no check box with its
 * setting key and unset default in checkBoxSettings, which both OnFormLoad and OnOkClick walk. The
 * lists built from text are refilled by the Load*Settings methods, which keep a choice already
 * made and read the stored one only when nothing is selected, so OnFormLoad sets SelectedIndex to
 * -1 first. An activation runs in OnPerformRegistrationDoWork, a DoWork handler, and its outcome
 * is applied by AfterPerformRegistration on the form's thread. The file-name separators sit in one
 * static dictionary that is filled and read under a lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Presets;
using AlnoZa.SubscriptionMgr2;
using AlnoZa.Utils;
using static AlnoZa.AppFxApi.Defs;

namespace FreeAllDownload
{
    public partial class OptionsForm : OptionsFormBase
    {
        /// <summary>
        /// Refills the shared separator dictionary: each key is the text put between name parts and
        /// each value is the name shown in the list, in the order PN.SeparatorIndex counts, with
        /// the None entry last. It clears first because OrderedDictionary.Add throws on a duplicate
        /// key, so a second run would fail without it; for the same reason the looked-up keys must
        /// differ. Callers hold the lock on separatorLabels.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void InitializeSeparatorLabels()
        {
            separatorLabels.Clear();
            separatorLabels.Add(DebugMessages.StringTable.Get(48220), StringResources.Underline);
            separatorLabels.Add(DebugMessages.StringTable.Get(48226), StringResources.Dot);
            separatorLabels.Add(DebugMessages.StringTable.Get(48232), StringResources.Comma);
            separatorLabels.Add(DebugMessages.StringTable.Get(48238), StringResources.Dash);
            separatorLabels.Add(DebugMessages.StringTable.Get(48244), StringResources.Space);
            separatorLabels.Add("", StringResources.None);
        }

        /// <summary>
        /// Offers NicoVideo as the only site and selects it; clearing first keeps repeated loads
        /// from adding it twice.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadCookieSites()
        {
            cookiesComboBox.Items.Clear();
            cookiesComboBox.Items.Add(DownloadSite.NicoVideo.ToString());
            cookiesComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Refills the update-check list with its texts. A selection already made survives the
        /// refill, and only with nothing selected is the stored CheckForUpdatesIndex read, with 0
        /// when it is unset. The list is enabled only when IsActivated is stored as true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadUpdateSettings()
        {
            // Read before Items.Clear, which resets SelectedIndex to -1 and would lose the choice.
            int index = updateCheckComboBox.SelectedIndex;
            if (index == -1)
            {
                index = provider.get<int>(AlnoZa.AppFxApi.Defs.PN.CheckForUpdatesIndex.ToString(), 0);
            }
            updateCheckComboBox.Items.Clear();
            updateCheckComboBox.Items.Add(GetUpdateCheckFirstOptionText());
            updateCheckComboBox.Items.Add(GetUpdateCheckSecondOptionText());
            // An index outside the entries falls back to the first one; for example, a stored 5
            // with two entries selects entry 0.
            updateCheckComboBox.SelectedIndex = index >= 0 && index < updateCheckComboBox.Items.Count ? index : 0;
            updateCheckComboBox.Enabled = provider.get<bool>(AlnoZa.AppFxApi.Defs.PN.IsActivated.ToString(), false);
        }

        /// <summary>
        /// Turns a stored cookie policy into its position in the cookie policy list: 0 gives 0, 100
        /// gives 1, 1 gives 2, 2 gives 3, 3 gives 4 and 4 gives 5. Any other value, such as 7 or
        /// -1, gives entry 0. CookiePolicies holds the reverse mapping, so a stored 100 loads as
        /// entry 1 and is written back as 100.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int MapCookiePolicy(int policy)
        {
            switch (policy)
            {
                case 0:
                    return 0;
                case 1:
                    return 2;
                case 2:
                    return 3;
                case 3:
                    return 4;
                case 4:
                    return 5;
                case 100:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Uses the same keep-or-read pattern as LoadUpdateSettings for the six cookie policy
        /// entries. The stored value passes through MapCookiePolicy because the stored numbers are
        /// not list positions.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadCookiePolicy()
        {
            int index = cookiePolicyComboBox.SelectedIndex;
            if (index == -1)
            {
                index = MapCookiePolicy(provider.get<int>(AlnoZa.AppFxApi.Defs.CommonPN.CookiePolicy.ToString(), 0));
            }
            cookiePolicyComboBox.Items.Clear();
            cookiePolicyComboBox.Items.Add(DebugMessages.StringTable.Get(48250));
            cookiePolicyComboBox.Items.Add(DebugMessages.StringTable.Get(48284));
            cookiePolicyComboBox.Items.Add(DebugMessages.StringTable.Get(48326));
            cookiePolicyComboBox.Items.Add(DebugMessages.StringTable.Get(48344));
            cookiePolicyComboBox.Items.Add(DebugMessages.StringTable.Get(48360));
            cookiePolicyComboBox.Items.Add(DebugMessages.StringTable.Get(48368));
            cookiePolicyComboBox.SelectedIndex = index >= 0 && index < cookiePolicyComboBox.Items.Count ? index : 0;
        }

        /// <summary>
        /// The stored UseProxy value is the entry index itself, from 0 to 2, and OnOkClick stores
        /// SelectedIndex back unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadProxySettings()
        {
            int index = proxyTypeComboBox.SelectedIndex;
            if (index == -1)
            {
                index = provider.get<int>(AlnoZa.AppFxApi.Defs.CommonPN.UseProxy.ToString(), 0);
            }
            proxyTypeComboBox.Items.Clear();
            proxyTypeComboBox.Items.Add(GetProxyTypeFirstOptionText());
            proxyTypeComboBox.Items.Add(GetProxyTypeSecondOptionText());
            proxyTypeComboBox.Items.Add(GetProxyTypeThirdOptionText());
            proxyTypeComboBox.SelectedIndex = index >= 0 && index < proxyTypeComboBox.Items.Count ? index : 0;
        }

        /// <summary>
        /// Unlike the other lists, the value used when the setting is unset is 1, the second entry.
        /// A stored value outside 0 to 2 still falls back to 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadClearHistorySettings()
        {
            int index = clearHistoryComboBox.SelectedIndex;
            if (index == -1)
            {
                index = provider.get<int>(Main.SettingKey.ClearHistoryIndex.ToString(), 1);
            }
            clearHistoryComboBox.Items.Clear();
            clearHistoryComboBox.Items.Add(GetClearHistoryFirstOptionText());
            clearHistoryComboBox.Items.Add(GetClearHistorySecondOptionText());
            clearHistoryComboBox.Items.Add(GetClearHistoryThirdOptionText());
            clearHistoryComboBox.SelectedIndex = index >= 0 && index < clearHistoryComboBox.Items.Count ? index : 0;
        }

        /// <summary>
        /// Runs the activation off the form. An argument that is not ActivationData leaves e.Result
        /// unset, and so does a missing performRegistrationDelegate. Otherwise the delegate's
        /// return value becomes e.Result. Each failure is turned into an ActivationResult, so it
        /// reaches the completion side as a result object rather than as an exception, and its
        /// details go to the debug log.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnPerformRegistrationDoWork(object sender, DoWorkEventArgs e)
        {
            if (e.Argument == null || !(e.Argument is ActivationData))
            {
                return;
            }
            ActivationData data = (ActivationData)e.Argument;
            try
            {
                if (performRegistrationDelegate != null)
                {
                    e.Result = performRegistrationDelegate.Invoke(data);
                }
            }
            catch (SubscriptionMgrException ex)
            {
                // The subscription error keeps both of its codes, SystemError as ErrorCode and
                // CustomError as ExtendedErrorCode.
                ActivationResult result = new ActivationResult();
                result.ErrorCode = ex.SystemError;
                result.ExtendedErrorCode = ex.CustomError;
                e.Result = result;
                logWriter.Debug(string.Concat(new object[] { DebugMessages.StringTable.Get(48382), ex.SystemError, DebugMessages.StringTable.Get(48464), ex.CustomError, DebugMessages.StringTable.Get(48506), ex.ToString() }));
            }
            catch (Exception ex)
            {
                ActivationResult result = new ActivationResult();
                // Any other exception gets the fixed code 100001 in both fields.
                result.ErrorCode = 100001;
                result.ExtendedErrorCode = 100001;
                e.Result = result;
                logWriter.Debug(DebugMessages.StringTable.Get(48512) + ex.ToString());
            }
        }

        /// <summary>
        /// Applies an activation outcome, which may arrive on another thread. In that case it posts
        /// itself through BeginInvoke and returns at once, so the control changes below only run on
        /// the thread that owns the form.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AfterPerformRegistration(ActivationResult res)
        {
            if (InvokeRequired)
            {
                OptionsForm.ActivationResultHandler de = new OptionsForm.ActivationResultHandler(AfterPerformRegistration);
                BeginInvoke(de, new object[] { res });
                return;
            }
            UpdateControlValues();
            logWriter.Debug(DebugMessages.StringTable.Get(48588) + res.WebServerActivationInfo);
            // The code in effect is ErrorCode when it is nonzero and ExtendedErrorCode otherwise.
            // For example, ErrorCode 0 with ExtendedErrorCode 7 gives 7, and only when both are 0
            // does num become 0.
            int num = res.ErrorCode == 0 ? res.ExtendedErrorCode : res.ErrorCode;
            ShowActivationResult(res, this);
            SubscriptionHelper.GetRegistrationResultString(num);
            // Only a clean result that the web server reports as state 1 unlocks the
            // licence-dependent controls. The raised connection default is also stored as
            // NumberOfConnections right here, without waiting for OK.
            if (num == 0 && res.WebServerActivationState == 1)
            {
                updateCheckComboBox.Enabled = true;
                ConnectionsUpDown.Maximum = Convert.ToDecimal(Main.MAX_NR_OF_CONNECTIONS_WITH_ACCELERATION);
                ConnectionsUpDown.Value = Convert.ToDecimal(Main.DEFAULT_NR_OF_CONNECTIONS_WITH_ACCELERATION);
                provider.set(Main.SettingKey.NumberOfConnections.ToString(), (object)Main.DEFAULT_NR_OF_CONNECTIONS_WITH_ACCELERATION);
                AccelerationConnectionsUpDown.Maximum = Convert.ToDecimal(Main.MAX_NR_OF_CONNECTIONS_WITH_ACCELERATION);
                AccelerationConnectionsUpDown.Value = Convert.ToDecimal(Main.DEFAULT_NR_OF_CONNECTIONS_THROUGH_PROXY);
            }
            // Re-enabled whatever the outcome, so that another key can be entered and tried.
            activationKeyTextBox.Enabled = true;
            activateButton.Enabled = true;
        }

        #region Construction and the settings

        /// <summary>
        /// The file-name separators: the separator put between name parts (key) and its name shown
        /// in the separator list (value), in the order of PN.SeparatorIndex.
        /// </summary>
        private static readonly System.Collections.Specialized.OrderedDictionary separatorLabels = new System.Collections.Specialized.OrderedDictionary();

        /// <summary>Separator of the part ids in the NameFormatOrder setting (the one DownloadHelpers splits by).</summary>
        private static readonly string NamePartsSeparator = DebugMessages.StringTable.GetString(62850);

        /// <summary>
        /// These are the texts of the fixed lists. The stored value is the list position (the log
        /// level is the position plus 1), so the order of the entries must not change.
        /// </summary>
        private static readonly string[] LogLevelNames = { "Trace", "Debug", "Info", "Warning", "Error" };
        private static readonly string[] ConversionPriorityNames = { "Low", "Normal", "High" };
        private static readonly string[] ExtraDebugLogNames = { "Off", "Normal", "Detailed" };
        /// <summary>
        /// The first format is the default one. A stored format that is not in this list is added
        /// to the list when the dialog loads.
        /// </summary>
        private static readonly string[] DateFormats = { Main.DEFAULT_DATE_FORMAT, "dd.MM.yyyy", "MM-dd-yyyy", "yyyyMMdd" };

        /// <summary>The stored cookie policy of each entry of the cookie policy list (the reverse of MapCookiePolicy).</summary>
        private static readonly int[] CookiePolicies = { 0, 100, 1, 2, 3, 4 };

        /// <summary>The main window: it owns the dialog and knows the default output folder.</summary>
        private readonly Form parent;

        /// <summary>The presets offered as the default format, in the order of PN.DesiredVideoQuality.</summary>
        private readonly IList<Preset> presets;

        /// <summary>The check boxes that each hold one yes/no setting: the box, the setting and its value when unset.</summary>
        private readonly List<Tuple<CheckBox, string, bool>> checkBoxSettings = new List<Tuple<CheckBox, string, bool>>();

        /// <summary>The include setting of each file-name part.</summary>
        private readonly Dictionary<NamePart, string> namePartSettings = new Dictionary<NamePart, string>
        {
            { NamePart.Numbering, Main.SettingKey.EnumerateOutputFileNames.ToString() },
            { NamePart.Title, PN.IncludeOriginalFileName.ToString() },
            { NamePart.DownloadDate, PN.IncludeDownloadDate.ToString() },
            { NamePart.UploadDate, PN.IncludeUploadDate.ToString() },
            { NamePart.Author, Main.SettingKey.IncludeAuthorName.ToString() },
            { NamePart.ResolutionStandard, Main.SettingKey.IncludeResolutionStandard.ToString() }
        };

        /// <summary>The log level stored when the dialog opened.</summary>
        private int logLevel;

        /// <summary>Set by SetFocusToProxyOptions: the proxy fields get the focus once the dialog shows.</summary>
        private bool focusProxyOptions;

        /// <summary>Set by the button that turns the questions the user switched off on again.</summary>
        private bool restorePrompts;

        /// <summary>
        /// Creates the settings dialog of the main window. presets are the formats offered as the
        /// default format; performRegistration activates a licence key.
        /// </summary>
        public OptionsForm(Form parent, IList<Preset> presets, PerformRegistrationDelegate performRegistration)
        {
            // The designer setup comes first because it creates every control used below.
            InitializeComponent();
            this.parent = parent;
            // A null preset list becomes an empty one, so the format list simply stays empty.
            this.presets = presets ?? new List<Preset>();
            if (performRegistration != null)
                performRegistrationDelegate = performRegistration.Invoke;
            layoutSettings = new DpiLayoutAdjuster { OwnerForm = this };
            activationKeyTextBox.KeyPress += new KeyPressEventHandler(OnKeyPressFilter);
            proxyPasswordTextBox.UseSystemPasswordChar = true;
            nicoVideoPasswordTextBox.UseSystemPasswordChar = true;
            activationLinkLabel.Links.Clear();
            // The whole label text becomes a single link whose data is LinkType.BuySubscription.
            activationLinkLabel.Links.Add(0, activationLinkLabel.Text.Length, LinkType.BuySubscription);

            // The designer's name-part rows come in the order of NamePart.
            for (int i = 0; i < presetListView.Items.Count && i < namePartSettings.Count; i++)
                presetListView.Items[i].Tag = (NamePart)i;
            // The format entries follow the preset order, so a list index is a preset index as
            // stored in DesiredVideoQuality.
            foreach (Preset preset in this.presets)
                formatComboBox.Items.Add(preset.Name);
            // Locked because the static GetSeparatorChar fills and reads the same dictionary. The
            // list shows the values (the names), while GetSeparatorChar returns the keys, and both
            // share the position stored as SeparatorIndex.
            lock (separatorLabels)
            {
                InitializeSeparatorLabels();
                foreach (DictionaryEntry separator in separatorLabels)
                    presetComboBox.Items.Add(separator.Value);
            }
            dateFormatComboBox.Items.AddRange(DateFormats);
            logLevelComboBox.Items.AddRange(LogLevelNames);
            conversionPriorityComboBox.Items.AddRange(ConversionPriorityNames);
            extraDebugLogsComboBox.Items.AddRange(ExtraDebugLogNames);

            // Each box bound here is loaded in OnFormLoad and saved in OnOkClick; the third
            // argument is the value used when the setting is unset. A new yes/no option needs only
            // one such line.
            BindCheckBox(autoPasteUrlCheckBox, PN.AutoPasteUrl, false);
            BindCheckBox(autoDownloadCheckBox, Main.SettingKey.AutoDownload, false);
            BindCheckBox(autoStartCheckBox, PN.AutoStart, false);
            BindCheckBox(minimizeToSystemTrayCheckBox, Main.SettingKey.MinimizeToSystemTray, false);
            BindCheckBox(enableSoundsCheckBox, PN.EnableSounds, true);
            BindCheckBox(showPopularMenuCheckBox, Main.SettingKey.ShowPopularMenu, true);
            BindCheckBox(nonVisualAccessSupportCheckBox, Main.SettingKey.NonVisualAccessSupport, false);
            BindCheckBox(saveDownloadListCheckBox, Main.SettingKey.SaveDownloadList, false);
            BindCheckBox(saveHistoryCheckBox, Main.SettingKey.SaveHistory, true);
            BindCheckBox(notifyAboutRunningAvgCheckBox, Main.SettingKey.NotifyAboutRunningAvg, true);
            BindCheckBox(subOptionOneCheckBox, Main.SettingKey.AddToIECtxMenu, true);
            BindCheckBox(subOptionTwoCheckBox, Main.SettingKey.AddToFFCtxMenu, true);
            BindCheckBox(acceleratedDownloadCheckBox, Main.SettingKey.EnableAcceleratedDownload, true);
            BindCheckBox(formatEnabledCheckBox, Main.SettingKey.PreferMP4, true);
            BindCheckBox(createFolderForPlaylistCheckBox, Main.SettingKey.CreateFolderForPlaylist, true);
            BindCheckBox(overrideExistingFilesCheckBox, Main.SettingKey.OverrideExistingFiles, false);
            BindCheckBox(saveOriginalFilesCheckBox, PN.SaveOriginalFiles, false);
            BindCheckBox(limitTitleSizeCheckBox, Main.SettingKey.LimitTitleSize, false);
            BindCheckBox(downloadSubtitlesCheckBox, Main.SettingKey.DownloadSubtitles, false);
            BindCheckBox(conversionAfterDownloadCheckBox, Main.SettingKey.ConversionAfterDownload, false);
            BindCheckBox(saveCoverCheckBox, Main.SettingKey.SaveCover, false);
            BindCheckBox(createITunesPlaylistCheckBox, PN.CreateITunesPlaylist, true);
            BindCheckBox(askAboutItunesUnsupportedFilesCheckBox, Main.SettingKey.AskAboutItunesUnsupportedFiles, true);
            BindCheckBox(replaceUmlautsCheckBox, Main.SettingKey.ReplaceUmlauts, false);
            BindCheckBox(separateEnumerationCheckBox, Main.SettingKey.SeparateEnumeration, false);
            BindCheckBox(reverseEnumerationCheckBox, Main.SettingKey.ReverseEnumeration, false);
            BindCheckBox(autoNumberTracksCheckBox, PN.AutoNumberTracks, true);
            BindCheckBox(autoCompleteTagsCheckBox, PN.AutoCompleteTags, false);
            BindCheckBox(writeCurrentYearToTagsCheckBox, PN.WriteCurrentYearToTags, false);
            BindCheckBox(addArtworkCheckBox, PN.AddArtwork, true);
            BindCheckBox(useYTTitleCheckBox, Main.SettingKey.UseYTTitle, true);
            BindCheckBox(askToPastePlaylistCheckBox, Main.SettingKey.AskToPastePlaylist, true);
            BindCheckBox(askToPasteAddedUrlsCheckBox, Main.SettingKey.AskToPasteAddedUrls, true);
            BindCheckBox(pasteVideoAsPlaylistCheckBox, Main.SettingKey.PasteVideoAsPlaylist, false);
            BindCheckBox(show3DFormatsCheckBox, Main.SettingKey.Show3DFormats, false);
            BindCheckBox(simplifiedPlaylistCheckBox, Main.SettingKey.SimplifiedPlaylist, false);
            BindCheckBox(fifoProcessingCheckBox, Main.SettingKey.FIFOProcessing, false);
            BindCheckBox(parseDMPlaylistsCheckBox, Main.SettingKey.ParseDMPlaylists, true);
            BindCheckBox(limitDownloadTo3ThreadsCheckBox, Main.SettingKey.LimitDownloadTo3threads, true);
            BindCheckBox(autoRedownloadFailedVideosCheckBox, Main.SettingKey.AutoRedownloadFailedVideos, true);
            BindCheckBox(createM3UPlaylistCheckBox, PN.CreateM3UPlaylist, false);
            BindCheckBox(cookiesCheckBox, CommonPN.UseCookies, true);
        }

        /// <summary>
        /// The setting is an enum value from either key set, and its ToString() gives the key name
        /// used with the provider.
        /// </summary>
        private void BindCheckBox(CheckBox box, object setting, bool defaultValue)
        {
            checkBoxSettings.Add(Tuple.Create(box, setting.ToString(), defaultValue));
        }

        /// <summary>Opens the dialog on the given tab; Main calls this before ShowModal.</summary>
        public void SetNecessaryTab(TabType tab)
        {
            // The tab pages are in the order of TabType.
            optionsTabControl.SelectedIndex = (int)tab;
        }

        /// <summary>Opens the dialog on the proxy settings, which get the focus once it shows.</summary>
        public void SetFocusToProxyOptions()
        {
            // Selecting the tab does not move the focus; the flag lets OnFormShown do that once
            // the form is visible.
            optionsTabControl.SelectedTab = proxyTabPage;
            focusProxyOptions = true;
        }

        /// <summary>
        /// The separator put between the parts of a file name for a PN.SeparatorIndex value; the
        /// first separator for a value out of range.
        /// </summary>
        internal static string GetSeparatorChar(int index)
        {
            // Fills the dictionary on first use, so this works without an open dialog. For
            // example, index 1 returns the second key, while -1 or 9 returns the first.
            lock (separatorLabels)
            {
                if (separatorLabels.Count == 0)
                    InitializeSeparatorLabels();
                if (index < 0 || index >= separatorLabels.Count)
                    index = 0;
                // The OrderedDictionary int indexer returns a value, not a key, so the entries are
                // walked to the position to get its key.
                return (string)separatorLabels.Cast<DictionaryEntry>().ElementAt(index).Key;
            }
        }

        /// <summary>
        /// Keeps a stored list index usable: a value from 0 to count-1 stays as it is, and anything
        /// else becomes 0. For example, Clamp(3, 3) is 0, and with count 0 every value gives 0.
        /// </summary>
        private static int Clamp(int value, int count)
        {
            return value >= 0 && value < count ? value : 0;
        }

        private static void SetUpDownValue(NumericUpDown upDown, int value)
        {
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum to Maximum,
            // so the value is pulled into range first; with a range of 1 to 10, 25 becomes 10 and
            // -2 becomes 1.
            upDown.Value = Math.Max(upDown.Minimum, Math.Min(upDown.Maximum, value));
        }

        /// <summary>Fills every tab from the settings, so a dialog left with Cancel shows the stored values again.</summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            // Read first because the log controls later depend on it; 5 is used when the setting
            // is unset.
            logLevel = provider.get<int>(PN.LogLevel.ToString(), 5);
            InitControlComponents();
            // Each bound box gets its stored value, or its default when the setting is unset.
            foreach (Tuple<CheckBox, string, bool> setting in checkBoxSettings)
                setting.Item1.Checked = provider.get<bool>(setting.Item2, setting.Item3);
            UpdateParentOption(this, EventArgs.Empty);

            // Activation and connections.
            activationKeyTextBox.Enabled = activateButton.Enabled = !isActivating;
            // The maximum is raised before the stored count is applied; otherwise SetUpDownValue
            // would cut a count above the designer's maximum.
            ConnectionsUpDown.Maximum = Main.MAX_NR_OF_CONNECTIONS_WITH_ACCELERATION;
            // When the setting is unset, the control's current value is used as the default and so
            // stays.
            SetUpDownValue(ConnectionsUpDown, provider.get<int>(Main.SettingKey.NumberOfConnections.ToString(), (int)ConnectionsUpDown.Value));
            SetUpDownValue(AccelerationConnectionsUpDown, provider.get<int>(Main.SettingKey.NumberOfConnectionsThroughProxy.ToString(), Main.DEFAULT_NR_OF_CONNECTIONS_THROUGH_PROXY));
            SetUpDownValue(activationUpDown, provider.get<int>(Main.SettingKey.MaxVideoCountForPlaylist.ToString(), (int)activationUpDown.Value));
            UpdateAccelerationControls(this, EventArgs.Empty);
            // Setting -1 makes LoadUpdateSettings read the stored choice instead of keeping the
            // one from the last time the dialog was shown; the same is done for each list below
            // that is loaded this way.
            updateCheckComboBox.SelectedIndex = -1;
            LoadUpdateSettings();

            // General: a download speed limit of 0 means none.
            int maxSpeed = provider.get<int>(Main.SettingKey.DownloadMaxSpeed.ToString(), 0);
            // A stored value of 0 or less leaves the limit box off and the up-down control
            // untouched.
            limitDownloadSpeedCheckBox.Checked = maxSpeed > 0;
            if (maxSpeed > 0)
                SetUpDownValue(maxDownloadSpeedUpDown, maxSpeed);

            // Output.
            outputFolderTextBox.Text = provider.getString(PN.OutputFolder.ToString());
            // An empty stored folder is replaced through OnResetOutputFolder.
            if (string.IsNullOrEmpty(outputFolderTextBox.Text))
                OnResetOutputFolder(this, EventArgs.Empty);
            if (formatComboBox.Items.Count > 0)
                formatComboBox.SelectedIndex = Clamp(provider.getInt(PN.DesiredVideoQuality.ToString()), formatComboBox.Items.Count);
            SetUpDownValue(maxTitleLengthUpDown, provider.get<int>(Main.SettingKey.MaxTitleLength.ToString(), (int)maxTitleLengthUpDown.Value));
            conversionPriorityComboBox.SelectedIndex = Clamp(provider.get<int>(Main.SettingKey.ConversionPriority.ToString(), 1), conversionPriorityComboBox.Items.Count);
            // When ForbidITunesOption is set the box is disabled, and OnOkClick then leaves its
            // stored value alone.
            createITunesPlaylistCheckBox.Enabled = !provider.getBool(PN.ForbidITunesOption.ToString());
            OnLimitTitleSizeChanged(this, EventArgs.Empty);
            OnConversionAfterDownloadChanged(this, EventArgs.Empty);
            OnCreateITunesPlaylistChanged(this, EventArgs.Empty);

            // File naming: the parts in the stored order, then any part the order lacks. Moving a
            // part replaces its row with a copy, so the rows are taken from the list as it is.
            Dictionary<NamePart, ListViewItem> rows = new Dictionary<NamePart, ListViewItem>();
            // Rows are keyed by the NamePart in their Tag, which the constructor set.
            foreach (ListViewItem row in presetListView.Items)
                rows[(NamePart)row.Tag] = row;
            presetListView.Items.Clear();
            // A null stored order becomes empty, so every row is then only appended below. For
            // example, an order holding the ids 4 and 1 puts those two rows first; ids that do not
            // parse, have no row or repeat are skipped.
            foreach (string id in (provider.getString(Main.SettingKey.NameFormatOrder.ToString()) ?? "").Split(new[] { NamePartsSeparator }, StringSplitOptions.RemoveEmptyEntries))
            {
                ListViewItem row;
                int part;
                // The Contains check keeps a repeated id from adding the same row twice.
                if (int.TryParse(id, out part) && rows.TryGetValue((NamePart)part, out row) && !presetListView.Items.Contains(row))
                    presetListView.Items.Add(row);
            }
            foreach (ListViewItem row in rows.Values)
            {
                if (!presetListView.Items.Contains(row))
                    presetListView.Items.Add(row);
                // Every row, whether placed by the order or appended, takes its check mark from
                // its part's include setting.
                row.Checked = provider.getBool(namePartSettings[(NamePart)row.Tag]);
            }
            presetComboBox.SelectedIndex = Clamp(provider.getInt(PN.SeparatorIndex.ToString()), presetComboBox.Items.Count);
            namePrefixTextBox.Text = provider.getString(PN.NamePrefix.ToString()) ?? "";
            namePostfixTextBox.Text = provider.getString(PN.NamePostfix.ToString()) ?? "";
            string dateFormat = provider.get<string>(Main.SettingKey.DateFormat.ToString(), Main.DEFAULT_DATE_FORMAT);
            // A stored format that is not in the list is added, so it can still be selected rather
            // than lost.
            if (!dateFormatComboBox.Items.Contains(dateFormat))
                dateFormatComboBox.Items.Add(dateFormat);
            dateFormatComboBox.SelectedItem = dateFormat;

            // Tags.
            defaultCommentTextBox.Text = provider.getString(PN.DefaultComment.ToString()) ?? "";

            // Advanced.
            clearHistoryComboBox.SelectedIndex = -1;
            LoadClearHistorySettings();
            extraDebugLogsComboBox.SelectedIndex = Clamp(provider.getInt(Main.SettingKey.EnableExtraDebugLogs.ToString()), extraDebugLogsComboBox.Items.Count);
            createM3UPlaylistCheckBox.Enabled = provider.getBool(PN.EnableM3UOption.ToString());
            logLevelComboBox.SelectedIndex = -1;
            // Level 0 means logging is off, and any higher level turns the box on.
            logEnabledCheckBox.Checked = logLevel > 0;
            UpdateLogControls(this, EventArgs.Empty);
            // Cleared on each load, so a restore chosen before a Cancel does not carry over to the
            // next OK.
            restorePrompts = false;

            // Proxy and accounts.
            LoadProxyControls();
            cookiePolicyComboBox.SelectedIndex = -1;
            LoadCookiePolicy();
            LoadCookieSites();
            nicoVideoLoginTextBox.Text = provider.getString(Main.SettingKey.NicoVideoLogin.ToString()) ?? "";
            // The stored password goes through ecdc.make with false here, and with true when
            // OnOkClick stores it; a null result shows as empty.
            nicoVideoPasswordTextBox.Text = ecdc.make(provider.getString(Main.SettingKey.NicoVideoPasswd.ToString()), Main.SettingKey.NicoVideoPasswd.ToString(), false) ?? "";
            // Runs last, after every naming control has been filled.
            UpdateNamePreview();
        }

        /// <summary>Fills the proxy tab from the settings.</summary>
        private void LoadProxyControls()
        {
            proxyTypeComboBox.SelectedIndex = -1;
            LoadProxySettings();
            proxyHostTextBox.Text = provider.getString(PN.ProxyAddress.ToString()) ?? "";
            proxyPortTextBox.Text = provider.getString(PN.ProxyPort.ToString()) ?? "";
            proxyUserTextBox.Text = provider.getString(PN.ProxyUserName.ToString()) ?? "";
            proxyPasswordTextBox.Text = provider.getString(PN.ProxyPassword.ToString()) ?? "";
        }

        /// <summary>After an activation the licence-dependent controls show the settings it may have changed.</summary>
        private void UpdateControlValues()
        {
            // The dialog may already be open, so each value that is unset falls back to the
            // control's current state rather than to a fixed default.
            LoadUpdateSettings();
            acceleratedDownloadCheckBox.Checked = provider.get<bool>(Main.SettingKey.EnableAcceleratedDownload.ToString(), acceleratedDownloadCheckBox.Checked);
            SetUpDownValue(AccelerationConnectionsUpDown, provider.get<int>(Main.SettingKey.NumberOfConnectionsThroughProxy.ToString(), (int)AccelerationConnectionsUpDown.Value));
        }

        /// <summary>Stores every tab's values and closes the dialog; an output folder that takes no files keeps it open.</summary>
        private void OnOkClick(object sender, EventArgs e)
        {
            // The folder is created first and then checked. A failure to create it is only logged,
            // because the check below decides whether to go on.
            string folder = outputFolderTextBox.Text.Trim();
            try
            {
                if (folder.Length > 0)
                    CreateDirectory(folder);
            }
            catch (Exception ex)
            {
                logWriter.Debug(ex.ToString());
            }
            // An empty folder, or one that VerifyOutputFolder returns null for, switches to the
            // output tab, shows a message and returns before anything is stored, so the dialog
            // stays open with no setting changed.
            if (folder.Length == 0 || FileUtils.VerifyOutputFolder(folder, null) == null)
            {
                optionsTabControl.SelectedTab = outputTabPage;
                ShowMessageBox(GetDirectoryNotWritableText(), GetInformationText());
                return;
            }

            foreach (Tuple<CheckBox, string, bool> setting in checkBoxSettings)
            {
                // A disabled box does not apply now and keeps its stored value.
                if (setting.Item1.Enabled)
                    provider.set(setting.Item2, setting.Item1.Checked);
            }

            // Activation and connections.
            provider.set(Main.SettingKey.NumberOfConnections.ToString(), (int)ConnectionsUpDown.Value);
            provider.set(Main.SettingKey.NumberOfConnectionsThroughProxy.ToString(), (int)AccelerationConnectionsUpDown.Value);
            provider.set(Main.SettingKey.MaxVideoCountForPlaylist.ToString(), (int)activationUpDown.Value);
            // Disabled without an activation, in which case the stored choice is kept.
            if (updateCheckComboBox.Enabled)
                provider.set(PN.CheckForUpdatesIndex.ToString(), updateCheckComboBox.SelectedIndex);
            if (AccelerateEncodingCheckBox.Enabled)
                provider.set(PN.AccelerateEncoding.ToString(), AccelerateEncodingCheckBox.Checked);

            // General and output.
            provider.set(Main.SettingKey.DownloadMaxSpeed.ToString(), limitDownloadSpeedCheckBox.Checked ? (int)maxDownloadSpeedUpDown.Value : 0);
            provider.set(PN.OutputFolder.ToString(), folder);
            // Nothing is stored when no preset is selected (index -1).
            if (formatComboBox.SelectedIndex >= 0)
                provider.set(PN.DesiredVideoQuality.ToString(), formatComboBox.SelectedIndex);
            provider.set(Main.SettingKey.MaxTitleLength.ToString(), (int)maxTitleLengthUpDown.Value);
            provider.set(Main.SettingKey.ConversionPriority.ToString(), conversionPriorityComboBox.SelectedIndex);

            // File naming.
            List<string> order = new List<string>();
            // The order is stored as the NamePart numbers of the rows, top to bottom, joined with
            // NamePartsSeparator, which is the form OnFormLoad splits. Each row's check mark goes
            // to that part's include setting.
            foreach (ListViewItem row in presetListView.Items)
            {
                order.Add(((int)(NamePart)row.Tag).ToString());
                provider.set(namePartSettings[(NamePart)row.Tag], row.Checked);
            }
            provider.set(Main.SettingKey.NameFormatOrder.ToString(), string.Join(NamePartsSeparator, order));
            provider.set(PN.SeparatorIndex.ToString(), presetComboBox.SelectedIndex);
            provider.set(PN.NamePrefix.ToString(), namePrefixTextBox.Text);
            provider.set(PN.NamePostfix.ToString(), namePostfixTextBox.Text);
            // The text is saved rather than SelectedItem, so a format typed into the box is stored
            // as well.
            provider.set(Main.SettingKey.DateFormat.ToString(), dateFormatComboBox.Text);

            // Tags and advanced.
            provider.set(PN.DefaultComment.ToString(), defaultCommentTextBox.Text);
            provider.set(Main.SettingKey.ClearHistoryIndex.ToString(), clearHistoryComboBox.SelectedIndex);
            provider.set(Main.SettingKey.EnableExtraDebugLogs.ToString(), extraDebugLogsComboBox.SelectedIndex);
            // Level 0 turns the log off; the levels of the list start at 1.
            int level = logEnabledCheckBox.Checked ? logLevelComboBox.SelectedIndex + 1 : 0;
            provider.set(PN.LogLevel.ToString(), level);
            // The same level is also written to the registry under the logger key.
            Regedit.WriteValue(false, Programs.DVS_REG_ROOT + PN.Logger.ToString(), PN.LogLevel.ToString(), level);
            // This can only turn the prompt back on; nothing here switches it off.
            if (restorePrompts)
                provider.set(Main.SettingKey.DontShow3rdPartyWarning.ToString(), false);

            // Proxy and accounts.
            provider.set(CommonPN.UseProxy.ToString(), proxyTypeComboBox.SelectedIndex);
            provider.set(PN.ProxyAddress.ToString(), proxyHostTextBox.Text.Trim());
            provider.set(PN.ProxyPort.ToString(), proxyPortTextBox.Text.Trim());
            provider.set(PN.ProxyUserName.ToString(), proxyUserTextBox.Text.Trim());
            provider.set(PN.ProxyPassword.ToString(), proxyPasswordTextBox.Text);
            // The list entry goes back through CookiePolicies, so entry 1 stores 100 and entry 2
            // stores 1. With no entry selected, Clamp gives entry 0, which is stored as 0.
            provider.set(CommonPN.CookiePolicy.ToString(), CookiePolicies[Clamp(cookiePolicyComboBox.SelectedIndex, CookiePolicies.Length)]);
            provider.set(Main.SettingKey.NicoVideoLogin.ToString(), nicoVideoLoginTextBox.Text.Trim());
            // The password goes through ecdc.make with true before it is stored, the reverse of
            // the false used when loading.
            provider.set(Main.SettingKey.NicoVideoPasswd.ToString(), ecdc.make(nicoVideoPasswordTextBox.Text, Main.SettingKey.NicoVideoPasswd.ToString(), true));

            // Setting DialogResult closes the modal dialog, and this happens only after every
            // value has been stored.
            DialogResult = DialogResult.OK;
        }

        /// <summary>Closes the dialog and stores nothing, so the settings stay as they were.</summary>
        private void OnCancelClick(object sender, EventArgs e)
        {
            // The flag is cleared so the next showing of the dialog does not move the focus.
            focusProxyOptions = false;
            DialogResult = DialogResult.Cancel;
        }

        private void OnFormShown(object sender, EventArgs e)
        {
            // The flag works once: it is cleared before the focus moves, so later showings leave
            // the focus alone.
            if (focusProxyOptions)
            {
                focusProxyOptions = false;
                FocusControl(proxyTypeComboBox);
            }
        }

        /// <summary>The update options follow the licence state, which an activation may have changed.</summary>
        private void OnFormActivated(object sender, EventArgs e)
        {
            LoadUpdateSettings();
        }

        /// <summary>The dialog stays open while a licence key is being checked, so the answer reaches it.</summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (isActivating)
                SetCancelFlag(e, true);
        }

        /// <summary>F1 opens the guides.</summary>
        private void OnFormKeyUp(object sender, KeyEventArgs e)
        {
            if (GetKeyCode(e) == Keys.F1)
                OnLinkIconButtonClick(sender, e);
        }

        /// <summary>The texts of the lists rebuild in the new language; the choices made stay.</summary>
        public override void SetCulture(string culture)
        {
            // The current selections are not -1 here, so each Load method keeps the user's choice
            // while refilling the texts.
            LoadUpdateSettings();
            LoadCookiePolicy();
            LoadProxySettings();
            LoadClearHistorySettings();
        }

        private static string GetUpdateCheckFirstOptionText() { return "Check for updates automatically"; }
        private static string GetUpdateCheckSecondOptionText() { return "Do not check for updates"; }
        private static string GetProxyTypeFirstOptionText() { return "No proxy"; }
        private static string GetProxyTypeSecondOptionText() { return "Use the system proxy settings"; }
        private static string GetProxyTypeThirdOptionText() { return "Use this proxy"; }
        private static string GetClearHistoryFirstOptionText() { return "Every day"; }
        private static string GetClearHistorySecondOptionText() { return "Every week"; }
        private static string GetClearHistoryThirdOptionText() { return "Every 20 days"; }

        /// <summary>The entry of the log level list for a stored level (1 is the first entry).</summary>
        private int GetComboIndexByLogLevel(int level)
        {
            // A stored level maps to the entry one below it and is held to the list: 3 gives entry
            // 2, 0 gives 0 and 9 gives 4.
            return Math.Max(0, Math.Min(LogLevelNames.Length - 1, level - 1));
        }

        protected override void Dispose(bool disposing)
        {
            // Only an explicit dispose releases the designer components; the base class handles
            // the rest.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion
    }
}
