/*
 * Turns per-item download state into one weighted overall percentage, updates list items when a
 * download fails or finishes, saves a few settings to the registry, and runs an ad banner placed
 * above the status label. The banner handlers work as a pair: when the banner is ready the list
 * shrinks by the banner's height, and when it closes the list grows back by the same amount. Calls
 * that arrive from other threads are re-posted to the UI thread with BeginInvoke before any
 * control is touched. A folder helper sends audio-only presets from the video folder to the music
 * folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Controls;
using AlnoZa.Presets;
using AlnoZa.Utils;
using DownloadTools;
using Timer = System.Windows.Forms.Timer;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        #region Progress

        /// <summary>
        /// Sums each counted item's percent times its share of the selected duration. Example: with
        /// a selected duration of 300 s, a 100 s item at 60% and a 200 s item still in
        /// processingItems but no longer running give 60×(100/300) + 100×(200/300) = 20 + 66.7 =
        /// 86.7.
        /// </summary>
        private float CalculateWeightedProgress()
        {
            float fPercentSum = 0;

            try
            {
                // Computed once before the loop, this is the denominator for every item's weight.
                float fSelectedDuration = (float) GetSelectedDuration();

                foreach (DliItem dli in downloadView.Items)
                {
                    // Items that are neither running nor in processingItems add nothing. Those in the
                    // set that are no longer running count as 100%.
                    if (!dli.IsInProgress && !processingItems.Contains(dli))
                    {
                        continue;
                    }

                    double weight;
                    // A multi-item is weighted by the duration of only its selected videos, read
                    // from the DliItemInfo in UserData, rather than by its own Duration.
                    if (dli.IsMultiItem)
                    {
                        weight = (dli.UserData as DliItemInfo).SelectedVideosDuration;
                    }
                    else
                    {
                        weight = dli.Duration;
                    }
                    weight /= fSelectedDuration;

                    float percent = 0;

                    if (!dli.IsInProgress)
                    {
                        percent = 100f;
                    }
                    else if (dli.IsMultiItem)
                    {
                        percent = dli.Progress;
                    }
                    else if (GetProvider().getBool(SettingKey.ConversionNeeded.ToString()))
                    {
                        // When conversion is on, a single item's run is split into two halves:
                        // downloading maps Progress 0–100 to 0–50, and converting maps it to
                        // 50–100. Example: Converting at Progress 40 gives 50×(1+0.4) = 70, while
                        // downloading at 40 gives 50×0.4 = 20.
                        percent = 50*((dli.State == DliItem.ItemState.Converting ? 1 : 0) +
                                      dli.Progress/100f);
                    }
                    else
                    {
                        percent = dli.Progress;
                    }

                    fPercentSum += (float) (percent * weight);
                }
            }
            catch (Exception e)
            {
                // An exception ends the loop early, and the partial sum built so far is still
                // returned.
                Log.Error("duration catch" + e.StackTrace);
            }

            return fPercentSum;
        }
        #endregion

        #region Callbacks processing

        private void SetItemFailed(DliItem item, string error)
        {
            // Re-posts itself to the UI thread asynchronously, so a caller on a worker thread
            // returns before the item is changed.
            if (InvokeRequired)
            {
                BeginInvoke(new Main.DliErrorHandler(SetItemFailed), item, error);
                return;
            }

            // The error code stored in the item's DliItemInfo goes with the message; a null or
            // empty message falls back to the localized default text.
            var errorCode = (item.UserData as DliItemInfo).LastError;
            item.SetNonSelectable(errorCode,
                string.IsNullOrEmpty(error)
                    ? ResourcesManager.GetString("csDefaultError")
                    : error);
            item.State = DliItem.ItemState.Failed;
        }


        private void SetDownloadDate(DliItem item, DateTime date)
        {
            (item.UserData as DliItemInfo).DownloadDate = date;
        }

        private void MarkItemDownloaded(DliItem item)
        {
            (item.UserData as DliItemInfo).DownloadDate = DateTime.UtcNow;
            // The stored time is UTC, and the status column shows it in kUserDataDateFormat
            // without converting it to local time.
            item.Status = (item.UserData as DliItemInfo).DownloadDate.ToString(kUserDataDateFormat);
        }

        /// <summary>
        /// Reads the MP4 preference and the desired quality from settings and passes them, with the
        /// preset list, to SelectStreamForPreset, which chooses the item's stream.
        /// </summary>
        private void ApplyItemPreset(DliItem item)
        {
            bool needMp4 = GetProvider().getBool(SettingKey.PreferMP4.ToString());

            if (Log.IsDebugEnabled)
            {
                Log.Debug("processYoutubeDownloadItem(downloadListView.GetDliItem(nIndex), presets, quality, needMp4); [START]");
            }

            int quality = GetProvider().getInt(AlnoZa.AppFxApi.Defs.PN.DesiredVideoQuality.ToString());

            DownloadHelpers.SelectStreamForPreset(presetCollection.Presets, quality, item, needMp4);
        }

        private void OpenOutputFolder()
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug("Monitored path: ");
            }

            int selectedItemsCount = downloadView.SelectedItems.Count;

            // With exactly one item selected, the item-specific handler runs instead; with zero or
            // several selected, the configured output folder is opened.
            if (selectedItemsCount == 1)
            {
                OnOpenOutputClick(null, null);
                return;
            }
            try
            {
                string monitoredPath = GetProvider().getString(AlnoZa.AppFxApi.Defs.PN.OutputFolder.ToString());
                // CreateDirectory makes the folder if it is absent and does nothing if it already
                // exists. Any failure in this block, such as an invalid path, is swallowed.
                Directory.CreateDirectory(monitoredPath);
                if (Directory.Exists(monitoredPath))
                {
                    // Starting a process with a directory path opens that folder through the
                    // shell.
                    ProcessStartInfo processStartInfo = new ProcessStartInfo(monitoredPath);
                    Process.Start(processStartInfo);
                }
            }
            catch
            {
            }
        }

        protected override void WriteProviderValues()
        {
            // The stored values are read with a default of 1, so a missing value counts as true;
            // the provider values also default to true. Each registry value is rewritten only when
            // it differs from the stored one.
            bool oldUseCookies = AlnoZa.Utils.Regedit.ReadInt(false, Programs.DVS_REG_ROOT + Programs.ID.FreeStudio, Defs.CommonPN.UseCookies.ToString(), 1) > 0;

            bool oldParseplaylists = AlnoZa.Utils.Regedit.ReadInt(false, Programs.DVS_REG_ROOT + Programs.ID.FreeStudio, SettingKey.ParseDMPlaylists.ToString(), 1) > 0;

            bool useCookies = GetProvider().get<bool>(Defs.CommonPN.UseCookies.ToString(), true);

            if (oldUseCookies != useCookies)
            {
                AlnoZa.Utils.Regedit.WriteValue(false, Programs.GetRegKey(Programs.ID.FreeStudio), Defs.CommonPN.UseCookies.ToString(), useCookies ? 1 : 0);
            }

            bool parseplaylists = GetProvider().get<bool>(SettingKey.ParseDMPlaylists.ToString(), true);

            if (parseplaylists != oldParseplaylists)
            {
                AlnoZa.Utils.Regedit.WriteValue(false, Programs.GetRegKey(Programs.ID.FreeStudio), SettingKey.ParseDMPlaylists.ToString(), parseplaylists ? 1 : 0);
            }

            WriteProxySettingsToRegistry();

            base.WriteProviderValues();

            // Written last, after the base class has saved its values.
            AlnoZa.Utils.Regedit.WriteValue(false, Programs.GetRegKey(Programs.ID.FreeStudio), Defs.PN.ProgramTerminatedUnexpectedly.ToString(), 0);
        }

        private void InitializeBanner()
        {
            // The banner is created hidden with its events wired; it becomes visible only in
            // showBanner.
            webBanner = new WebBanner(DvsMain.Log);
            webBanner.Parent = this;
            webBanner.Visible = false;
            webBanner.Font = new System.Drawing.Font(Font, FontStyle.Regular);
            webBanner.onLinkClicked += new EventHandler<LinkLabelLinkClickedEventArgs>(OnBannerLinkClicked);
            webBanner.onCloseBanner += new EventHandler<EventArgs>(OnBannerClosed);
            webBanner.onBannerReady += new EventHandler<EventArgs>(OnBannerReady);
            webBanner.onPageLoaded += new VoidStringDelegate(OnBannerPageLoaded);
            webBanner.onBlackLinkNavigation += new VoidDelegate(HandleBlackLinkNavigation);
        }

        private void HandleBlackLinkNavigation()
        {
            // Stopping and then starting the timer around the layout update restarts its interval.
            bannerTimer.Stop();
            UpdateBannerLayout(true, false);
            bannerTimer.Start();
        }

        private void OnBannerPageLoaded(string inPage)
        {
            // Any loaded page other than ExpectedPageUrl is reported; if ExpectedPageUrl is null,
            // every non-null page counts as unexpected.
            if (inPage != ExpectedPageUrl)
            {
                ReportAdsShowError("Unexpected banner page");
            }
        }
        #endregion
        #region HTTP Request
        private void ShowPremiumOfferForm(bool premiumOnly = false)
        {
            int formResult = -1;
            string curLang = LocaleUtils.CpLangToCsharpLang(LocaleUtils.LCIDtoCodePage(System.Globalization.CultureInfo.CurrentCulture.LCID));

            try
            {
                // Shows the offer dialog owned by this window, in the language of the current
                // culture.
                formResult = dlforms.showPremiumOfferForm(Methods.SafeWin32FromHandle(Handle), LocaleUtils.csharpLangToQtLang(curLang));
            }
            catch (Exception ex) { throw ex; }

            // Only results 4 and 5 go on to open the store; any other result returns without
            // action.
            if (formResult != 4 && formResult != 5)
            {
                return;
            }

            // The localized store URL has its http prefix stripped and one path segment replaced,
            // then the prefix is put back. The premiumOnly flag appends the #premium anchor, and
            // only that case sends the analytics event; a failed browser launch is ignored.
            string storeToOpen = DvsUrls.kHttpPrefix + LocaleUtils.FormatDvsStringWithCultureID(DvsUrls.StoreUrl, false, 0, false).Replace(DvsUrls.kHttpPrefix, "").Replace("convert-youtube-to...", "premium");

            if (premiumOnly)
                storeToOpen += "#premium";

            try
            {
                ProcessStartInfo si = new ProcessStartInfo(storeToOpen);
                si.WindowStyle = ProcessWindowStyle.Maximized;
                Process.Start(si);
                if (premiumOnly)
                    sendDvsAnalyticsEvent(new List<string> { "Premium", "Store", "Open" });
            }
            catch (Exception) { }
        }
        #endregion
        #region Banner Control
        private void OnBannerReady(object sender, EventArgs e)
        {
            // Places the banner just above the status label and shrinks the list by the banner's
            // height; OnBannerClosed adds the same height back.
            webBanner.Location = new Point(0, statusLabel.Top - webBanner.Height);
            downloadView.Height -= webBanner.Height;
        }

        private void OnBannerClosed(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<EventArgs>(OnBannerClosed), sender, e);
                return;
            }

            // While the form is not activated, closing is put off: retryTimer gets tag 0 and is
            // started, and the list height is left unchanged.
            if (!m_bActivated)
            {
                retryTimer.Tag = 0;
                retryTimer.Start();
                return;
            }

            bannerTimer.Stop();
            downloadView.Height += webBanner.Height;
            LayoutStartupControls();
        }

        private void OnBannerLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenStore(sender, null);
        }

        protected override void showBanner(AlnoZa.Utils.AdsHelper.CommonAdsUrl lnk, int delayInMs = 100)
        {
            // Isn't in UI thread
            if (this.InvokeRequired)
            {
                BeginInvoke(new Main.AdShowHandler(showBanner), lnk, delayInMs);

                return;
            }

            // Returns early when there is no banner, when one is already visible, or when no link
            // is given, so a second call cannot show the banner twice.
            if (webBanner == null)
            {
                return;
            }
            if (webBanner.Visible)
            {
                return;
            }
            if (lnk == null)
            {
                return;
            }

            // Fills the template's placeholder with SUBSCRIPTION_PRICE.
            webBanner.LinkText = string.Format(kShowVideoconverterBannerLinkText, SUBSCRIPTION_PRICE);
            webBanner.Parent = this;
            webBanner.Visible = true;
            webBanner.showBanner(lnk, delayInMs, 0);
            // The timer starts and the layout is redone only after the banner has been made
            // visible.
            bannerTimer.Start();
            LayoutStartupControls();
        }
      
        #endregion     

        #region Common methods

        /// <summary>
        /// Adds a trailing backslash, then swaps the video folder for the music folder only when a
        /// preset is selected, it is not in the Custom category, and it is audio-only. Example:
        /// with an audio-only preset, a directory that equals GetMyVideoFolderPath() exactly
        /// (case-sensitive, after the backslash is added) returns the music folder path; any other
        /// folder comes back unchanged apart from the added backslash.
        /// </summary>
        private string ResolveDownloadFolder(string directory)
        {
            // A null or empty directory is returned as is, without a backslash.
            if (string.IsNullOrEmpty(directory))
            {
                return directory;
            }

            if (!directory.EndsWith(@"\"))
            {
                directory = directory + @"\";
            }

            if (GetSelectedPreset() == null)
            {
                return directory;
            }

            if (GetSelectedPreset().Category.ToString() == "Custom")
            {
                return directory;
            }

            if (!GetSelectedPreset().IsAudioOnly())
            {
                return directory;
            }

            if (string.Equals(FileUtils.GetMyVideoFolderPath(), directory))
            {
                return FileUtils.GetMyMusicFolderPath();
            }

            return directory;
        }
        #endregion

        /// <summary>Date and time shown in the status of a downloaded item.</summary>
        const string kUserDataDateFormat = "yyyy-MM-dd HH:mm";
        /// <summary>
        /// Template for the banner link text; showBanner formats it with SUBSCRIPTION_PRICE.
        /// </summary>
        static readonly string kShowVideoconverterBannerLinkText = AlnoZa.Resources.CommonData.BuyJustFor_template;
        const string SUBSCRIPTION_PRICE = "$19";
        /// <summary>The page the banner is meant to show; another loaded page is reported as an ads error.</summary>
        string ExpectedPageUrl;
    }
}
