/*
 * Menu, toolbar and timer handlers for the main download window. They reorder, restart, stop or
 * re-detect the rows selected in the download list, and they write checked menu options to the
 * settings provider and read them back when the menus open. They also open the online guide, the
 * store, the feedback page and the output folder. Row moves happen while the stateHandle lock is
 * held. Each setting key is an enum name turned into a string, so a Save handler and
 * UpdateMenuChecks must use the same key for a checkbox to keep its state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Presets;
using AlnoZa.Controls;
using System.Resources;
using AlnoZa.Resources;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using AlnoZa.AppFxApi;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        /// <summary>
        /// Selects the preset's entry in the format combo box. When the entry is not listed, the
        /// preset's category is selected first, and the list is searched again because that
        /// selection can change the listed entries. A preset that is not in presets.Presets leaves
        /// the selection unchanged.
        /// </summary>
        private void SelectPreset(Preset preset)
        {
            int index = -1;

            index = IndexOfPreset(preset);

            if (index == -1)
            {
                index = presets.Presets.IndexOf(preset);

                if (index == -1)
                {
                    return;
                }

                // If the category is not among the items, IndexOf gives -1, which clears the
                // selection.
                presetComboBox.SelectedIndex = presetComboBox.Items.IndexOf(preset.Category);

                // If this second search also fails, index stays -1, and the assignment below
                // clears the selection instead of choosing a wrong entry.
                index = IndexOfPreset(preset);
            }

            presetComboBox.SelectedIndex = index;

            presetComboBox.Refresh();
        }

        private void MoveSelectedUp(Object sender, EventArgs e)
        {
            int firstIndex = 0;

            lock (stateHandle)
            {
                if (downloadView.SelectedItems.Count != 0)
                {
                    // Only the first selected row is checked: if it is already at the top, nothing
                    // moves. For example, with rows 0 and 3 selected, the method returns and row 3
                    // stays where it is.
                    firstIndex = downloadView.Items.IndexOf(downloadView.SelectedItems[0]);

                    if (firstIndex < 1)
                    {
                        downloadView.Refresh();
                        return;
                    }
                }

                // Selected rows move first to last with offset -1, and the guard above ensures the
                // first of them has a row above it.
                for (int x = 0; x < downloadView.SelectedItems.Count; x++)
                {
                    downloadView.Items.Move(downloadView.SelectedItems[x], -1);
                }
            }

            // Called after the lock is released, so the repaint does not run under stateHandle.
            downloadView.Refresh(true);
        }

        private void MoveSelectedDown(Object sender, EventArgs e)
        {
            int lastIndex = 0;

            lock (stateHandle)
            {
                if (downloadView.SelectedItems.Count != 0)
                {
                    // The last selected row decides whether a move is possible. With 5 rows, a
                    // last index of 4 is greater than 5 - 2 = 3, so nothing moves.
                    lastIndex = downloadView.Items.IndexOf(downloadView.SelectedItems[downloadView.SelectedItems.Count - 1]);

                    if (lastIndex > (downloadView.Items.Count - 2))
                    {
                        downloadView.Refresh();
                        return;
                    }
                }

                // Rows move last to first, mirroring MoveSelectedUp, so the lowest selected row is
                // moved before the rows above it.
                for (int x = downloadView.SelectedItems.Count - 1; x >= 0; x--)
                {
                    downloadView.Items.Move(downloadView.SelectedItems[x], 1);
                }
            }

            downloadView.Refresh(true);
        }

        private void RedetectSelected(Object sender, EventArgs e)
        {
            // Only single items in the Ready state are queued for re-detection. Items in any other
            // state and multi-items are skipped.
            foreach (DliItem openItem in downloadView.SelectedItems)
            {
                if (openItem.State != DliItem.ItemState.Ready)
                {
                    continue;
                }
                else if (openItem.IsMultiItem)
                {
                    continue;
                }

                EnsureVideoDownloadHelper().AddTask(openItem, VideoDownloadHelper.Mode.ReDetect, 0);
            }
        }

        private void SaveAutoDownloadSetting(Object sender, EventArgs e)
        {
            GetProvider().set(Main.SettingKey.AutoDownload.ToString(), autoDownloadMenuItem.Checked);
        }

        private void SaveSkipDownloadingSetting(Object sender, EventArgs e)
        {
            GetProvider().set(Main.SettingKey.SkipDownloading.ToString(), skipDownloadingMenuItem.Checked);
        }

        private void SaveShutDownSetting(Object sender, EventArgs e)
        {
            GetProvider().set(Defs.PN.ShutDown.ToString(), shutDownMenuItem.Checked);
        }

        private void BrowseOutputFolder(Object sender, EventArgs e)
        {
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();

            String folder = null;

            folderDialog.SelectedPath = getOutputFolder();

            if (folderDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // The chosen path is checked together with the stored folder. The result is saved and
            // applied only when it names the same folder the user picked, compared without case
            // and ignoring trailing backslashes, so "C:\Videos\" matches "C:\videos".
            folder = AlnoZa.Utils.FileUtils.VerifyOutputFolder(folderDialog.SelectedPath, GetProvider().getString(Defs.PN.OutputFolder.ToString()));

            if (String.Compare(folder.TrimEnd('\\'), folderDialog.SelectedPath.TrimEnd('\\'), true) == 0)
            {
                GetProvider().set(Defs.PN.OutputFolder.ToString(), folder);

                ApplyOutputFolder(null, folder);
            }
        }

        private void CheckForUpdates(Object sender, EventArgs e)
        {
            updateChecker.checkForUpdate(true,true);
        }

        /// <summary>
        /// Builds the guide URL from the site template, the guides part, the product name with
        /// spaces turned into hyphens ("Video Tool" becomes "Video-Tool") and a trailing slash, and
        /// then formats it for the current culture.
        /// </summary>
        private void OpenOnlineGuide()
        {
            String url = null;
            String[] parts = new String[5];

            url = DvsUrls.CompanyWwwRootUrlLangTemplate;

            // The http prefix is removed before the parts are joined and is put back in front
            // after formatting. Any http prefix inside the formatted text is changed to the https
            // prefix.
            if (url.StartsWith(DvsUrls.kHttpPrefix))
            {
                url = url.Remove(0, DvsUrls.kHttpPrefix.Length);
            }

            parts[0] = url;
            parts[1] = "";
            parts[2] = DvsUrls.GuidesUrlPart;
            parts[3] = Programs.GetHumanName(Id).Replace(' ', '-');
            parts[4] = "/";

            url = String.Concat(parts);

            url = DvsUrls.kHttpPrefix + LocaleUtils.FormatDvsStringWithCultureID(url, false, 0, false).Replace(AlnoZa.Utils.DvsUrls.kHttpPrefix, AlnoZa.Utils.DvsUrls.kHttpsPrefix);

            // A nonzero result from OpenUrlInBrowser means the browser could not be opened, and
            // the URL is logged.
            if (NetUtils.OpenUrlInBrowser(url) != 0)
            {
                DvsMain.Log.Error("Can\'t open " + url + ", due to unexpected url format");
            }
        }

        private void OnGuideClicked(Object sender, EventArgs e)
        {
            OpenOnlineGuide();
        }

        /// <summary>
        /// Refreshes the five checkboxes from the same keys their Save handlers write, so each
        /// checkbox shows the stored value whenever the menu is shown.
        /// </summary>
        private void UpdateMenuChecks(Object sender, EventArgs e)
        {
            autoDownloadMenuItem.Checked = GetProvider().getBool(Main.SettingKey.AutoDownload.ToString());

            shutDownMenuItem.Checked = GetProvider().getBool(Defs.PN.ShutDown.ToString());

            downloadSubtitlesMenuItem.Checked = GetProvider().getBool(Main.SettingKey.DownloadSubtitles.ToString());

            fullDetectionMenuItem.Checked = GetProvider().getBool(Main.SettingKey.FullDetection.ToString());

            skipDownloadingMenuItem.Checked = GetProvider().getBool(Main.SettingKey.SkipDownloading.ToString());
        }

        private void OpenStore(Object sender, EventArgs e)
        {
            if (NetUtils.OpenStoreUrl() != 0)
            {
                DvsMain.Log.Error("Can\'t open store url");
            }
        }

        private void OpenFeedbackPage(Object sender, EventArgs e)
        {
            this.ProcessUrls("showAbout.html", false, false, false, false, false);
        }

        private void OnExitClick(Object sender, EventArgs e)
        {
            // MinimizeToTray is turned off before Application.Exit closes the forms.
            MinimizeToTray = false;

            Application.Exit();
        }

        private void OpenOutputFolder(Object sender, EventArgs e)
        {
            AlnoZa.Utils.FileUtils.OpenDirectory(getOutputFolder());
        }

        private void UpdateMenuState(Object sender, EventArgs e)
        {
            // Activation is shown as a disabled, checked item once the copy is activated, and the
            // Activate command is hidden at that point.
            activationMenuItem.Enabled = !m_bActivated;

            activationMenuItem.Checked = m_bActivated;

            activateMenuItem.Visible = !m_bActivated;

            // Export is offered only while the list holds at least one item.
            exportListMenuItem.Enabled = (downloadView.Items.Count > 0);
        }

        private void StartSelectedItems(Object sender, EventArgs e)
        {
            foreach (DliItem openItem in downloadView.SelectedItems)
            {
                ResumePausedItem(openItem);
            }
        }

        private void StopSelectedItems(Object sender, EventArgs e)
        {
            foreach (DliItem openItem in downloadView.SelectedItems)
            {
                StopDownloadingItem(openItem);
            }
        }

        /// <summary>
        /// Returns true as soon as one selected item is Completed. With an empty selection, it
        /// returns false.
        /// </summary>
        private Boolean HasCompletedItems()
        {
            foreach (DliItem openItem in downloadView.SelectedItems)
            {
                if (openItem.State == DliItem.ItemState.Completed)
                {
                    return true;
                }
            }

            return false;
        }

        private void UpdateActionMenuState(Object sender, EventArgs e)
        {
            // The playlist store has to be synchronized before the history items read CanShowHistory
            // and CanClearHistory.
            SyncSelectionState(playlistStore);

            // Clearing the list depends on HasPendingItems, while removal needs at least one
            // selected row.
            clearListMenuItem.Enabled = HasPendingItems();

            removeSelectedMenuItem.Enabled = (downloadView.SelectedItems.Count > 0);

            clearHistoryMenuItem.Enabled = playlistStore.CanClearHistory;

            historyMenuItem.Enabled = playlistStore.CanShowHistory;
        }

        private void OnDropDownClosing(Object sender, ToolStripDropDownClosingEventArgs e)
        {
            // When a menu drop-down closes, the download view is told it is active again.
            downloadView.NotifyParentEvent(Dl2View.ParentEvent.Activated);
        }

        /// <summary>
        /// Lock object held while selected rows are moved, so a reorder runs as one step.
        /// </summary>
        readonly object stateHandle = new object();

        /// <summary>Index of the preset's entry in the format list, or -1.</summary>
        private int IndexOfPreset(Preset preset)
        {
            // Entries that are not ComboBoxItem<Preset> are skipped. The first entry whose Value
            // equals the preset under == wins.
            for (int i = 0; i < presetComboBox.Items.Count; i++)
            {
                ComboBoxItem<Preset> item = presetComboBox.Items[i] as ComboBoxItem<Preset>;
                if (item != null && item.Value == preset)
                    return i;
            }
            return -1;
        }

        private void SaveFullDetectionSetting(Object sender, EventArgs e)
        {
            GetProvider().set(Main.SettingKey.FullDetection.ToString(), fullDetectionMenuItem.Checked);
        }

        private void SaveDownloadSubtitlesSetting(Object sender, EventArgs e)
        {
            GetProvider().set(Main.SettingKey.DownloadSubtitles.ToString(), downloadSubtitlesMenuItem.Checked);
        }

        /// <summary>File, Activate: the options open at the Premium tab, where the key is entered.</summary>
        private void OnActivateClick(Object sender, EventArgs e)
        {
            // The Premium tab is chosen before ApplySettings runs, so the options open on that
            // tab.
            GetSettingsDialog().SetNecessaryTab(OptionsForm.TabType.Premium);
            ApplySettings(this, EventArgs.Empty);
        }

        /// <summary>A click on the update panel offers the new version again.</summary>
        private void OnBannerClick(Object sender, EventArgs e)
        {
            // The stored result is passed back to the completion handler only when an update is
            // available. Without a checker or an available update, the click does nothing.
            if (updateChecker != null && updateChecker.Result == UpdateCheckResult.UpdateIsAvailable)
                OnUpdateCheckerComplete(updateChecker.Result, null);
        }

        /// <summary>The update panel's menu closes the panel, as a click on its logo does.</summary>
        private void OnBannerMenuItemClick(Object sender, EventArgs e)
        {
            OnCloseBannerClick(sender, e);
        }

        private void OnHelpLabelLinkClicked(Object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenOnlineGuide();
        }

        /// <summary>The row menu's format command: the stream menu of a video, the entries of a playlist.</summary>
        private void OnContextCommandClick(Object sender, EventArgs e)
        {
            // The format command acts only when exactly one row is selected. With none or several
            // selected, it does nothing.
            if (downloadView.SelectedItems.Count != 1)
                return;
            DliItem item = downloadView.SelectedItems[0];
            if (item.IsMultiItem)
                PL_Edit(item);
            else
                ShowStreamMenu(item);
        }

        /// <summary>
        /// Tag 0: the banner closed in a copy that is not activated comes back. Tag 1: the failed
        /// downloads (error 4001) are tried again.
        /// </summary>
        private void OnRetryTimerTick(Object sender, EventArgs e)
        {
            // The timer is stopped first, so each start gives a single tick. A null Tag converts
            // to 0 and takes the banner branch.
            retryTimer.Stop();
            if (Convert.ToInt32(retryTimer.Tag) == 1)
                RetryFailedDownloads(false);
            else
                getBannerParamsAndShowBannerInThread(100);
        }
    }
}
