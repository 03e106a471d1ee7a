/*
 * Edits the program options and applies them. ApplySettings first saves a few current option
 * values in locals, caps the slot and connection counts, and stores runtime values in the shared
 * provider. It then shows the options dialog modally on that same provider. Only when the dialog
 * returns OK does it push the values on to the downloader, the menus, the browser context menus,
 * the proxy and the converter, and it compares them with the saved locals so that work runs only
 * for options that changed. The remaining handlers open fixed addresses or pass them to
 * ProcessUrls, and the preset combo handler updates the quality, preset index, conversion flag and
 * size estimate.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using DownloadTools;

namespace FreeAllDownload
{
	public partial class Main : DvsMain
	{
        /// <summary>
        /// Walks the storable keys in order and appends, for each one, the key, a separator from
        /// the string table, the value as a string and a terminator. An empty key list returns an
        /// empty string.
        /// </summary>
        string SerializeSettings(PropsProvider provider)
        {
            string regStr = "";
            IList<string> keys = provider.StorableKeys;
            for (int i = 0; i < keys.Count; i++)
            {
                regStr += keys[i] + DebugMessages.StringTable.Get(14364) + provider.getAsString(keys[i]) + DebugMessages.StringTable.Get(14370);
            }
            return regStr;
        }

        void ApplySettings(object sender, EventArgs e)
        {
            if (DvsMain.Log.IsDebugEnabled)
                DvsMain.Log.Debug(DebugMessages.StringTable.Get(14376));

            // These locals hold the values from before the dialog opens. Once OK is pressed they
            // are compared with the provider, so auto-paste, the quality refresh and the context
            // menu changes run only when their option really changed.
            bool autoPasteUrl = GetProvider().getBool(Defs.PN.AutoPasteUrl.ToString());
            int desiredVideoQuality = GetProvider().getInt(Defs.PN.DesiredVideoQuality.ToString());
            GetProvider().getString(Defs.PN.OutputFolder.ToString());
            bool addToIECtxMenu = GetProvider().getBool(SettingKey.AddToIECtxMenu.ToString());
            bool addToFFCtxMenu = GetProvider().getBool(SettingKey.AddToFFCtxMenu.ToString());

            // When the registry value is absent the default is 1. Any value above zero turns
            // cookies on, and zero or a negative value turns them off.
            bool useCookies = Regedit.ReadInt(false, Programs.DVS_REG_ROOT + Programs.ID.FreeStudio.ToString(), Defs.CommonPN.UseCookies.ToString(), 1) > 0;
            GetProvider().set(Defs.CommonPN.UseCookies.ToString(), useCookies);
            new PropsBuffer(GetProvider());

            // When acceleration is off, or its key is missing, the slot count is forced to 1
            // before the cap below is applied.
            if (!GetProvider().get<bool>(SettingKey.EnableAcceleratedDownload.ToString(), false))
                GetProvider().set(SettingKey.SlotsForContentDownload.ToString(), 1);

            // The count is capped from above only. For example, a stored 12 becomes Math.Min(12,
            // 8) = 8, while 0 is left as it is.
            int connections = GetProvider().get<int>(SettingKey.SlotsForContentDownload.ToString(), DefaultSlotsForContentDownload);
            GetProvider().set(SettingKey.SlotsForContentDownload.ToString(), Math.Min(connections, MaxSlotsPerDownload));
            connections = GetProvider().getInt(SettingKey.NumberOfConnections.ToString());
            GetProvider().set(SettingKey.NumberOfConnections.ToString(), Math.Min(connections, MAX_NR_OF_CONNECTIONS_WITH_ACCELERATION));

            GetProvider().set(Defs.PN.CheckUpdateResult.ToString(), updateChecker.Result);
            // The log level is read from the registry each time and falls back to 5 when the value
            // is absent.
            GetProvider().set(Defs.PN.LogLevel.ToString(), Regedit.ReadInt(false, Programs.DVS_REG_ROOT + Defs.PN.Logger.ToString(), Defs.PN.LogLevel.ToString(), 5));
            GetProvider().set(Defs.PN.AppTitleWithVersion.ToString(), getAppTitleWithVersion());
            // The serialized settings pass through unchanged and reach the debug log only when
            // debug logging is enabled.
            RefreshRuntimeState(ReadRuntimeState(CaptureRuntimeState()));

            new StringBuilder(SerializeSettings(GetProvider()), 5000);
            new StringBuilder(5000);

            // Everything in this block runs only on OK. On any other result, only the
            // normalization and runtime values set above remain in the provider.
            if (GetSettingsDialog().ShowModal(GetProvider()) == DialogResult.OK)
            {
                // This check runs before the thread count is read, so the value 3 overrides the
                // connection count chosen in the dialog.
                if (Functions.checkForAVG() && GetProvider().getBool(SettingKey.LimitDownloadTo3threads.ToString()))
                    GetProvider().set(SettingKey.NumberOfConnections.ToString(), NR_OF_CONNECTIONS_IF_AVG_RUNNING);

                int slots = DefaultSlotsForContentDownload;
                // When the count is zero or negative, no thread count is sent and the downloader
                // keeps its previous setting.
                int threadCount = GetProvider().get<int>(SettingKey.NumberOfConnections.ToString(), DefaultConnections);
                if (threadCount > 0)
                    dlhpr.setProperty(dlhpr.s_pszConfig_downloadThreadCount, threadCount.ToString());

                ulong maxSpeed = (ulong)GetProvider().get<int>(SettingKey.DownloadMaxSpeed.ToString(), 0);
                // The speed limit is always sent as a decimal string, including the default of 0.
                dlhpr.setProperty(dlhpr.s_pszConfig_maxDownloadSpeed, maxSpeed.ToString());

                // Any slot value edited in the dialog is replaced here: it becomes
                // DefaultSlotsForContentDownload when acceleration is on and 1 when it is off.
                if (!GetProvider().get<bool>(SettingKey.EnableAcceleratedDownload.ToString(), false))
                    slots = 1;
                GetProvider().set(SettingKey.SlotsForContentDownload.ToString(), slots);

                WriteProviderValues();
                sitesMenu.Visible = GetProvider().getBool(SettingKey.ShowPopularMenu.ToString());

                string outputFolder = GetProvider().getString(Defs.PN.OutputFolder.ToString());
                ApplyOutputFolder(null, outputFolder);

                // The clipboard is processed once, right away, but only when auto-paste went from
                // off to on and the clipboard holds text.
                if (!autoPasteUrl && GetProvider().getBool(Defs.PN.AutoPasteUrl.ToString()) && Clipboard.ContainsText())
                    ProcessUrls(Clipboard.GetText(), true, false, true, false, false);

                // A new quality value refreshes the preset menu state and collects the items for
                // download again.
                if (desiredVideoQuality != GetProvider().getInt(Defs.PN.DesiredVideoQuality.ToString()))
                {
                    UpdatePresetMenuState(this, EventArgs.Empty);
                    CollectItemsForDownload();
                }

                // Each browser registration changes only when its own option flipped, and the new
                // value decides between adding and removing.
                bool addToCtxMenu = GetProvider().getBool(SettingKey.AddToIECtxMenu.ToString());
                if (addToIECtxMenu != addToCtxMenu)
                    BrowserHelper.AddOrRemoveToBrowserCtxMenu(BrowserType.IEBrowser, appAsmName, addToCtxMenu);

                addToCtxMenu = GetProvider().getBool(SettingKey.AddToFFCtxMenu.ToString());
                if (addToFFCtxMenu != addToCtxMenu)
                    BrowserHelper.AddOrRemoveToBrowserCtxMenu(BrowserType.Firefox, appAsmName, addToCtxMenu);

                ExitRequested = true;
                MinimizeToTray = GetProvider().getBool(SettingKey.MinimizeToSystemTray.ToString());

                // WaitOne(0) tests the exit event without blocking. If exit has been signalled,
                // the rest of the settings and the closing debug message are skipped.
                CheckProxy(true);
                if (appExitRequestedEvent.WaitOne(0))
                    return;

                UpdateProxySettings();
                ApplyNicoVideoCredentials();
                ApplyTagSettingsToItems();
                ConfigureHistoryTimer();
                // The tray icon shows or hides on the same option that sets MinimizeToTray.
                TrayIcon.Visible = GetProvider().getBool(SettingKey.MinimizeToSystemTray.ToString());
                SetPresetComboEnabled(true);
                EnsureMediaConverter().overrideExistingFiles = GetProvider().getBool(SettingKey.OverrideExistingFiles.ToString());
                MediaConverter.convPriority = GetProvider().getInt(SettingKey.ConversionPriority.ToString());
                // The converter stores the acceleration option as an integer, 1 for on and 0 for
                // off.
                MediaConverter.acceleratorActivated = GetProvider().getBool(Defs.PN.AccelerateEncoding.ToString()) ? 1 : 0;
            }

            if (DvsMain.Log.IsDebugEnabled)
                DvsMain.Log.Debug(DebugMessages.StringTable.Get(14420));
        }

        private void SetPresetComboEnabled(bool enabled = true)
        {
            presetComboBox.Enabled = enabled;
        }

#region Social  buttons
        /// <summary>
        /// Fills the address template with the culture name and opens it. A nonzero result from
        /// OpenUrlInBrowser counts as a failure and is logged together with the address. The other
        /// two social handlers below follow the same pattern with their own templates.
        /// </summary>
        private void OnTwitterClick(object sender, EventArgs e)
        {
            string adress;
            adress = LocaleUtils.FormatDvsStringWithCultureName(DvsUrls.TwitterRedirectUrlTemplate, true, 0);
            if (NetUtils.OpenUrlInBrowser(adress) != 0)
                DvsMain.Log.Error(DebugMessages.StringTable.Get(14464) + adress + DebugMessages.StringTable.Get(14506));
        }

        private void OnFacebookClick(object sender, EventArgs e)
        {
            string adress;
            adress = LocaleUtils.FormatDvsStringWithCultureName(DvsUrls.FacebookRedirectUrlTemplate, true, 0);
			if (NetUtils.OpenUrlInBrowser(adress) != 0)
				DvsMain.Log.Error(DebugMessages.StringTable.Get(14534) + adress + DebugMessages.StringTable.Get(14576));
        }

        private void OnGooglePlusClick(object sender, EventArgs e)
        {
            string adress;
            adress = LocaleUtils.FormatDvsStringWithCultureName(DvsUrls.GooglePlusRedirectUrlTemplate, true, 0);
            if (NetUtils.OpenUrlInBrowser(adress) != 0)
                DvsMain.Log.Error(DebugMessages.StringTable.Get(14604) + adress + DebugMessages.StringTable.Get(14646));
        }
#endregion

        void OnDonateClick(object sender, EventArgs e)
        {
            // The donate address is opened as it stands, without culture formatting. A nonzero
            // result is logged.
            string adress = DvsUrls.DonateUrl;
            if (NetUtils.OpenUrlInBrowser(adress) != 0)
                DvsMain.Log.Error(DebugMessages.StringTable.Get(14674) + adress + DebugMessages.StringTable.Get(14716));
        }

        private void OnSiteMenuClick(object sender, EventArgs e)
        {
            // Unlike OnWebsiteClick, which opens the same address in the browser, this handler
            // passes it to ProcessUrls as input to the program.
            ProcessUrls(DownloadHelpers.SiteUrlPrefix, false, false, true, false, false);
        }

        private void OnHomeMenuClick(object sender, EventArgs e)
        {
            // Passes the home page address to ProcessUrls with the same flags as OnSiteMenuClick,
            // unlike OnSupportLinkClick, which opens it in the browser.
            ProcessUrls(DownloadHelpers.HomePageUrl, false, false, true, false, false);
        }

        private void OnWebsiteClick(object sender, EventArgs e)
        {
            string adress = DownloadHelpers.SiteUrlPrefix;
            if (NetUtils.OpenUrlInBrowser(adress) != 0)
                DvsMain.Log.Error(DebugMessages.StringTable.Get(14744) + adress + DebugMessages.StringTable.Get(14786));
        }

        private void OnSupportLinkClick(object sender, EventArgs e)
        {
            string adress = DownloadHelpers.HomePageUrl;
            if (NetUtils.OpenUrlInBrowser(adress) != 0)
                DvsMain.Log.Error(DebugMessages.StringTable.Get(14814) + adress + DebugMessages.StringTable.Get(14856));
        }

        private void OnPresetComboSelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped while IsInitialized is set: the window is being built and its format list
            // is not filled yet.
            if (IsInitialized)
                return;

            if (DvsMain.Log.IsDebugEnabled)
                DvsMain.Log.Debug(DebugMessages.StringTable.Get(14884));

            // A SelectedIndex of -1, meaning nothing is selected, is treated as the first preset.
            int presetIndex = presetComboBox.SelectedIndex > -1 ? presetComboBox.SelectedIndex : 0;

            // Applies to that one program ID only. For example, with 5 presets, a stored quality
            // of 4 (Count - 1) and a newly chosen index of 2, the quality is reset to
            // DefaultPreset and the items are collected again. Index 0 never triggers the reset.
            if (Programs.GetProgramID(Id) == Programs.ID.FreeYTVDownloader && presetIndex > 0
                && GetProvider().getInt(Defs.PN.DesiredVideoQuality.ToString()) == presetCollection.Presets.Count - 1)
            {
                GetProvider().set(Defs.PN.DesiredVideoQuality.ToString(), presetCollection.DefaultPreset);
                CollectItemsForDownload();
            }

            ApplyPresetSettings();
            // The index is saved after ApplyPresetSettings, but it is the value read before that
            // call.
            GetProvider().set(Defs.PN.LastPresetIndex.ToString(), presetIndex);
            // The conversion flag is recomputed from the preset that is now selected, and the new
            // size estimate is passed to the extender with the UpdateSize action.
            GetProvider().set(SettingKey.ConversionNeeded.ToString(), IsConversionNeeded());
            appExtender.DoAction(Defs.ACT.UpdateSize, this, EstimateTotalSize(), null, null);
        }

        /// <summary>
        /// Empty event handler; wiring an event to it makes that event do nothing.
        /// </summary>
        private void HandleNoOp(object sender, EventArgs e)
        {
        }

        /// <summary>Most parallel parts of one download.</summary>
        const int MaxSlotsPerDownload = 8;
        /// <summary>Connections allowed while an AVG product is running (LimitDownloadTo3threads).</summary>
        const int NR_OF_CONNECTIONS_IF_AVG_RUNNING = 3;
        /// <summary>Closing the window hides it in the tray (MinimizeToSystemTray option).</summary>
        bool MinimizeToTray;

        // The settings as they are before the options dialog opens go to the debug log.
        string CaptureRuntimeState()
        {
            return SerializeSettings(GetProvider());
        }

        static string ReadRuntimeState(string state)
        {
            // Returns its argument unchanged.
            return state;
        }

        void RefreshRuntimeState(string state)
        {
            // The settings string is built by the caller whether or not debug logging is on; only
            // the write to the log depends on it.
            if (DvsMain.Log.IsDebugEnabled)
                DvsMain.Log.Debug(state);
        }

        /// <summary>Every preset but the original-format one converts the download.</summary>
        bool IsConversionNeeded()
        {
            // When no preset is selected, the method returns false. Otherwise the codec is
            // compared with "copy" using ordinal string equality, so the case must match.
            AlnoZa.Presets.Preset preset = GetSelectedPreset();
            return preset != null && preset.VideoCodec != "copy";
        }

        OptionsForm optionsForm;

        /// <summary>The options dialog, made once; its activation goes through ActivateSubscription.</summary>
        OptionsForm GetSettingsDialog()
        {
            // A new dialog is built only when none exists yet or the previous one was disposed.
            // Otherwise the same instance is reused each time it is shown.
            if (optionsForm == null || optionsForm.IsDisposed)
                optionsForm = new OptionsForm(this, presetCollection.Presets, ActivateSubscription);
            return optionsForm;
        }

        /// <summary>Opens the options and applies what was changed there.</summary>
        void ShowSettingsDialog()
        {
            // Shows the dialog through ApplySettings, with this form as the sender.
            ApplySettings(this, EventArgs.Empty);
        }
    }
}
