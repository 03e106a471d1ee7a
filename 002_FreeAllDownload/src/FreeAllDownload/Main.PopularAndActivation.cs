/*
 * Builds the popular-sites dropdown from parallel lists of titles, links and image names, and
 * hands a clicked entry's link to ProcessUrls. Subscription activation sends the key to the
 * activation server through whatever proxy the settings select. On success it writes a
 * RecentlyActivated registry value, which HandleActivationResult uses as a one-shot flag: it
 * applies the premium settings and then deletes the value. ShutdownDownloads stops the downloaders
 * and background work, saves the playlist store and settings, and removes log and temp files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AlnoZa.AdsHelper;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.SlibPinv;
using AlnoZa.SubscriptionMgr2;
using AlnoZa.TroubleShooter;
using AlnoZa.Utils;
using AlnoZa.Presets;
using DownloadQueueStore;
using DownloadTools;
using YouTubeResources = AlnoZa.YouTubeResources;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        #region members

        /// <summary>
        /// Each item is built from the same index in six parallel lists, so every list must have at
        /// least as many entries as title, or the indexer throws. The loop follows title's order,
        /// so the menu shows items in the order listed here.
        /// </summary>
        private List<MediaFormatHelper.PopularListItem> CreateTopsList()
        {
            // These strings become the items' Title values and drive the loop, so adding an entry
            // here needs a matching entry in each list below.
            List<string> title = new List<string>
                                     {
                                         "mnuTop10_1",
                                         "mnuTop10_2",
                                         "mnuTopWeekly_2",
                                         "mnuTop10Different_1",
                                         "mnuTop10Different_2",
                                         "mnuTop10Different_3"
                                     };
            string.Concat("mnuTopWeekly_1",
                          YouTubeHelper.GetYouTubeTopListsDateString(YouTubeHelper.YoutubeTopListType.WeeklyTop));
            string.Concat("mnuTopWeekly_3",
                          YouTubeHelper.GetYouTubeTopListsDateString(YouTubeHelper.YoutubeTopListType.Billboard20));
            // url[i] is the link handed to ProcessUrls when the item with title[i] is clicked.
            List<string> url = new List<string>
                                   {
                                       "Top10_1_Link",
                                       "Top10_2_Link",
                                       "mnuTopWeekly_2Link",
                                       "mnuTop10Different_1Link",
                                       "mnuTop10Different_2Link",
                                       "mnuTop10Different_3Link"
                                   };

            // An empty name here would make PopulatePopularMenu leave the menu item without an
            // image.
            List<string> imageResourceName = new List<string>
                {
                    "strTop10_1_image", "strTop10_2_image", "strTopWeekly_2_image",
                    "strTop10Different_1_image", "strTop10Different_2_image", "strTop10Different_3_image"
                };
            // All six share group 0, so PopulatePopularMenu puts no separator between them. The
            // category value 0 is cast to PopularListCategory below.
            List<uint> groupId = new List<uint> { 0, 0, 0, 0, 0, 0 };
            List<int> categories = new List<int> { 0, 0, 0, 0, 0, 0 };

            List<MediaFormatHelper.PopularListItem> popularItems = new List<MediaFormatHelper.PopularListItem>();
            // Selects which of the two exclusion sets the loop applies.
            bool isYouTube = Programs.GetProgramID(Id) == Programs.ID.FreeYouTubeToMP3Converter;

            // Example: with the six titles above and none excluded, six items come back in this
            // order, with group 0 and category 0.
            for (int i = 0; i < title.Count; ++i)
            {
                if (title[i] == "mnuTopWeekly_3_Playlist_Link")
                    continue; //skip the playlist link
                if (title[i] == "mnuTopWeekly_3_Playlist_Link")
                    continue; //skip the playlist link
                if (isYouTube)
                {
                    // For the program whose id is FreeYouTubeToMP3Converter, a title equal to any
                    // of these keys produces no item.
                    if (title[i] == "mnuTopComedyRomantic_1"
                        ||
                        title[i].Equals("mnuTopWeekly_LatestRomantic") ||
                        title[i].Equals("mnuTopWeekly_Latest_Funny") ||
                        title[i].Equals("mnuTopWeekly_Latest_100") ||
                        title[i].Equals("mnuTopWeekly_Latest_50_Songst") ||
                        title[i].Equals("mnuTopWeekly_Latest_Songst") ||
                        title[i].Equals("mnuTopWeekly_Latest_Songsy") ||
                        title[i].Equals("mnuTopWeekly_Latest_Greek") ||

                        title[i].Equals("mnuTopWeekly_SmashHits_90s") ||
                        title[i].Equals("mnuTopWeekly_SmashHits_70s") ||
                        title[i].Equals("mnuTopWeekly_SmashHits_80s") ||
                        title[i].Equals("mnuTopExcluded_12") ||
                        title[i].Equals("mnuTopExcluded_13") ||
                        title[i].Equals("mnuTopExcluded_14")
                        )
                        continue;
                }
                else
                {
                    // Every other program skips a different, shorter set of keys.
                    if (title[i].Equals("mnuTopWeekly_Latest_100") ||
                        title[i].Equals("mnuTopWeekly_Latest_Classical") ||
                        title[i].Equals("mnuTopWeekly_Latest_50_Songst") ||
                        title[i].Equals("mnuTopWeekly_Latest_Songst")
                        )
                        continue;
                }

                MediaFormatHelper.PopularListItem item =
                    new MediaFormatHelper.PopularListItem(url[i], title[i], groupId[i],
                                                          (MediaFormatHelper.PopularListCategory)categories[i],
                                                          imageResourceName[i]);
                popularItems.Add(item);
            }

            return popularItems;
        }

        /// <summary>
        /// Rebuilds the dropdown from scratch. Clearing first keeps repeated calls from adding the
        /// items twice.
        /// </summary>
        private void PopulatePopularMenu(IList<MediaFormatHelper.PopularListItem> items)
        {
            sitesMenu.DropDownItems.Clear();
            // A null or empty list leaves only the configure item in the menu.
            if (items == null || items.Count == 0)
            {
                sitesMenu.DropDownItems.Add(configurePopularListMenuItem);
                return;
            }

            // Starting from the first item's group means no separator comes before the first item.
            // Example: groups 0,0,1,1,2 give separators before the third and fifth items. A lower
            // group id adds none and leaves gid where it is.
            uint gid = items[0].GroupId;

            try
            {
                foreach (MediaFormatHelper.PopularListItem item in items)
                {
                    var menuItem = new ToolStripMenuItem();
                    // Latest and LatestFunny items put their title into a format string from the
                    // resources. Any other category shows the title unchanged.
                    menuItem.Text =
                        (item.Category == MediaFormatHelper.PopularListCategory.Latest
                             ? string.Format(YouTubeResources.Strings.LatestFrom, item.Title)
                             : item.Category == MediaFormatHelper.PopularListCategory.LatestFunny
                                   ? string.Format(YouTubeResources.Strings.LatestFunnyFrom, item.Title)
                                   : item.Title);
                    // OnPopularItemClick reads the item back from Tag to get its link.
                    menuItem.Tag = item;
                    if (!string.IsNullOrEmpty(item.ImageResourceName))
                    {
                        menuItem.Image = DownloadHelpers.GetImage(item.ImageResourceName);
                    }
                    menuItem.Click += OnPopularItemClick;

                    // Checking before the Add places the separator above the first item of a
                    // higher group.
                    if (gid < item.GroupId)
                    {
                        sitesMenu.DropDownItems.Add(new ToolStripSeparator());
                        gid = item.GroupId;
                    }

                    sitesMenu.DropDownItems.Add(menuItem);
                }
            }
            catch (Exception)
            {
            }

            // The footer separator and configure item are appended after the list, even if building
            // an item threw partway through.
            sitesMenu.DropDownItems.Add(menuSeparator);
            sitesMenu.DropDownItems.Add(configurePopularListMenuItem);
        }

        /// <summary>
        /// The sender is cast directly, so this handler throws if it is attached to anything but a
        /// ToolStripMenuItem. A Tag that is not a PopularListItem is ignored.
        /// </summary>
        private void OnPopularItemClick(object sender, EventArgs e)
        {
            var menuItem = (ToolStripMenuItem) sender;

            var item = (menuItem.Tag as MediaFormatHelper.PopularListItem);
            if (item != null)
                ProcessUrls(item.Url, false, false, false, false, false);
            return;
        }

        /// <summary>
        /// The dialog's checkbox stores the opposite of NotifyAboutRunningAvg. Example: the setting
        /// is true, so false goes in; if the user ticks the box, true comes back and false is
        /// saved, which turns the notice off.
        /// </summary>
        private void ShowRunningAvgPrompt()
        {
            AVGDialogForm dlg = CreateAvgDialogForm();
            bool rememberChoice = !GetProvider().getBool(SettingKey.NotifyAboutRunningAvg.ToString());
            dlg.ShowModal(ref rememberChoice);
            GetProvider().set(SettingKey.NotifyAboutRunningAvg.ToString(), !rememberChoice);
        }


        /// <summary>
        /// Does nothing once m_bActivated is set. Otherwise it does nothing unless the
        /// RecentlyActivated value is present. If ReadSubscriptionInfo throws, the catch swallows
        /// it, and the value and the settings stay untouched for a later call.
        /// </summary>
        private void HandleActivationResult(ActivationResult result)
        {
            if (m_bActivated)
                return;
            if (Log.IsDebugEnabled)
                Log.Debug("HandleActivationResult");
            try
            {
                // Opens the program's key under HKEY_CURRENT_USER, where ActivateSubscription
                // writes RecentlyActivated.
                Regedit regedit = new Regedit(Regedit.HKEY.HKEY_CURRENT_USER, Programs.DVS_REG_KEY, true);
                regedit.Open(true);
                if (!regedit.IsValueExists(Defs.PN.RecentlyActivated.ToString()))
                    return;
                ReadSubscriptionInfo();
                GetProvider().set(SettingKey.EnableAcceleratedDownload.ToString(), true);
                GetProvider().set(SettingKey.NumberOfConnectionsThroughProxy.ToString(), DEFAULT_NR_OF_CONNECTIONS_THROUGH_PROXY);
                // Deleting only after the settings are written means a failure before this point
                // leaves the flag in place. Once it is deleted, another call stops at the
                // IsValueExists check.
                regedit.DeleteValue(Defs.PN.RecentlyActivated.ToString(), false);
                // CloseStartupBanners acts only if m_bActivated is true by this point.
                CloseStartupBanners();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Closes the web banner and the startup control only if each one exists and is showing.
        /// </summary>
        private void CloseStartupBanners()
        {
            if (!m_bActivated)
                return;
            if (webBanner != null && webBanner.Visible)
                webBanner.CloseBanner();
            if (startupControl != null && startupControl.Visible)
                HandleClose();
        }

        /// <summary>
        /// Calls from other threads are run again on the UI thread through Invoke, and the caller
        /// gets that call's result.
        /// </summary>
        private ActivationResult ActivateSubscription(ActivationData data)
        {
            if (InvokeRequired)
                return (ActivationResult)Invoke(new ActivationHandler(ActivateSubscription), new object[] { data });

            string proxyAddress = "";
            string proxyPortStr = "";
            string proxyUser = "";
            string proxyPassword = "";
            // The stored int picks one of three proxy paths. SystemProxy reads the system-proxy
            // keys, any other non-default value reads the manual proxy keys, and the default value
            // leaves all four strings empty.
            NetUtils.ProxyConfiguration proxyUsage = (NetUtils.ProxyConfiguration)GetProvider().getInt(Defs.CommonPN.UseProxy.ToString());

            // The server writes the new subscription file here. ReadSubscriptionInfo and the
            // HidLimit branch build the same path.
            string newSubscriptionFilePath = Path.Combine(FileUtils.GetDvsPath(FileUtils.DvsFolderType.AppData), SubscriptionHelper.NewSubscriptionFileName);

            if (proxyUsage == NetUtils.ProxyConfiguration.SystemProxy)
            {
                proxyAddress = GetProvider().getString(Defs.PN.SystemProxyAddress.ToString());
                proxyPortStr = GetProvider().getString(Defs.PN.SystemProxyPort.ToString());
                proxyUser = GetProvider().getString(Defs.PN.SystemProxyUserName.ToString());
                proxyPassword = GetProvider().getString(Defs.PN.SystemProxyPassword.ToString());
            }
            else if (proxyUsage != default(NetUtils.ProxyConfiguration))
            {
                proxyAddress = GetProvider().getString(Defs.PN.ProxyAddress.ToString());
                proxyPortStr = GetProvider().getString(Defs.PN.ProxyPort.ToString());
                proxyUser = GetProvider().getString(Defs.PN.ProxyUserName.ToString());
                proxyPassword = GetProvider().getString(Defs.PN.ProxyPassword.ToString());
            }

            // Int32.TryParse sets proxyPort to 0 when parsing fails. An empty port string gives 0,
            // and "8080" gives 8080.
            int proxyPort = 80;
            Int32.TryParse(proxyPortStr, out proxyPort);

            ActivationResult result = getSSManager().activateSubscriptionOnServer(SubscriptionHelper.ActivationAddress,
                                                               data.sActivationKey, "",
                                                               data.sHardwareId, data.sProductId,
                                                               "", newSubscriptionFilePath, proxyAddress, proxyPort,
                                                               proxyUser, proxyPassword);

            // ErrorCode takes priority, and ExtendedErrorCode is used only when ErrorCode is 0.
            // Example: 0 and 5 give 5; 3 and 5 give 3.
            int errorCode = result.ErrorCode != 0 ? result.ErrorCode : result.ExtendedErrorCode;
            if (errorCode == 0)
            {
                // State 1 sets RecentlyActivated to 1 before calling HandleActivationResult,
                // because that method returns early unless the value exists.
                if (result.WebServerActivationState == 1)
                {
                    try
                    {
                        Regedit.WriteValue(false, Programs.DVS_REG_KEY, Defs.PN.RecentlyActivated.ToString(), 1);
                        HandleActivationResult(result);
                    }
                    catch (Exception)
                    {
                    }
                }
                else if (result.WebServerActivationState == 0 &&
                         (SubscriptionMgrDefs.SActivationInfo)result.WebServerActivationInfo == SubscriptionMgrDefs.SActivationInfo.HidLimit)
                {
                    // Error code 0 with state 0 and HidLimit info deletes the newly written
                    // subscription file. A failure to delete is ignored.
                    try
                    {
                        string subscriptionFilePath = Path.Combine(FileUtils.GetDvsPath(FileUtils.DvsFolderType.AppData), SubscriptionHelper.NewSubscriptionFileName);
                        File.Delete(subscriptionFilePath);
                    }
                    catch { }
                }
            }

            // The result dialog is shown only when the settings dialog is hidden.
            if (!GetActivationForm().Visible)
                SubscriptionHelper.ShowActivationResult(result, this);

            Log.Info(string.Format("Result.ErrorCode = {0};   Result.ExtendedErrorCode = {1};   Result.WebServerActivationState = {2};   Result.WebServerActivationInfo = {3};   Result.WebServerErrorCode = {4}",
                                   result.ErrorCode, result.ExtendedErrorCode, result.WebServerActivationState,
                                   result.WebServerActivationInfo, result.WebServerErrorCode));
            // This logs the failure case, where either the error code is nonzero or the server
            // state is not 1.
            if (errorCode != 0 || result.WebServerActivationState != 1)
                Log.Info("Subscription activation was not completed");

            return result;
        }

        public string GetDefaultOutputFolder()
        {
            return defaultOutputFolder;
        }

        #endregion member methods

        #region event handlers

        /// <summary>
        /// Setting shutdownStarted first marks that the shutdown sequence has run. The downloaders
        /// close and the timer stops before any state is saved. The background thread is aborted
        /// only while it is alive.
        /// </summary>
        private void ShutdownDownloads()
        {
            if (Log.IsTraceEnabled)
                Log.Trace("OnExit");
            shutdownStarted = true;

            if (downloadHelper != null)
                downloadHelper.Close();

            if (secondaryDownloader != null) secondaryDownloader.Close();

            refreshTimer2.Stop();

            if (backgroundThread != null && backgroundThread.IsAlive)
                backgroundThread.Abort();

            // The playlist store is saved before it is disposed, together with the queue state.
            playlistStore.Save();
            SaveQueueState();
            playlistStore.Dispose();

            // Log and temp files are both removed from the folder that the OutputFolder setting
            // names.
            DownloadHelpers.DeleteLogFiles(GetProvider().getString(Defs.PN.OutputFolder.ToString()), true);
            DownloadHelpers.DeleteTempFiles(GetProvider().getString(Defs.PN.OutputFolder.ToString()), true);
            CleanupSession();

            // The call's return value is only logged, so a nonzero result does not stop the
            // shutdown.
            int sleepResult = SysUtils.ActivateSystemSleep();
            Log.Debug("ActivateSystemSleep: " + sleepResult);
        }
        #endregion //event handlers


        /// <summary>Set when ShutdownDownloads has run, so closing the window saves only once.</summary>
        bool shutdownStarted;

        private AVGDialogForm CreateAvgDialogForm()
        {
            return new AVGDialogForm(this);
        }

        /// <summary>Activation happens on the Premium tab of the options.</summary>
        private Form GetActivationForm()
        {
            // ActivateSubscription checks this form's Visible to decide whether to show the result
            // itself.
            return GetSettingsDialog();
        }

        /// <summary>
        /// Checks the subscription file that the activation server wrote. The activation state
        /// itself is the licence's: nothing read here activates the program.
        /// </summary>
        private void ReadSubscriptionInfo()
        {
            // The exception for a missing file reaches HandleActivationResult's catch, which
            // leaves RecentlyActivated set.
            string path = Path.Combine(FileUtils.GetDvsPath(FileUtils.DvsFolderType.AppData), SubscriptionHelper.NewSubscriptionFileName);
            if (!File.Exists(path))
                throw new FileNotFoundException("No subscription file", path);
            Log.Debug("ReadSubscriptionInfo: " + path + ", " + new FileInfo(path).Length + " bytes");
        }

        /// <summary>The settings (choices, window size, last preset) are kept for the next start.</summary>
        private void SaveQueueState()
        {
            // Writes the current provider values.
            WriteProviderValues();
        }

        /// <summary>The last statistics go out and the tray icon is taken away.</summary>
        private void CleanupSession()
        {
            // Statistics are flushed before the tray icon is hidden.
            statistics_flushStatistics();
            TrayIcon.Visible = false;
        }
    }
}
