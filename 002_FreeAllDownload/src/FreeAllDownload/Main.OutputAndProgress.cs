/*
 * Handles the main window's actions on the selected download items: editing tags, opening output
 * files or folders, choosing an output folder, showing statistics, drawing the preset list and
 * keeping the status line's progress text current. Tag editing collects conversion data from the
 * selection, shows the shared tag editor modally and, when it is confirmed, writes the metadata on
 * a separate thread. Progress goes from RefreshTotalProgress through changeProgressState or
 * displayProgress, which share the progressState field and statusLabel. LayoutControls applies
 * preset settings, either directly or through the application extender, and then positions the
 * footer controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.Presets;
using AlnoZa.Resources;
using AlnoZa.YouTubeResources;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using AlnoZa.DialogForms;
using DownloadTools;
using TagAdapter;
using Application = System.Windows.Forms.Application;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        #region YouTubeAndCo logic
        /// <summary>
        /// Runs on the worker thread started by OnEditTagsClick, with the list of edited items as
        /// its argument. Only items that carry a ConversionItem are saved; the rest are skipped.
        /// </summary>
        private void SaveItemsConversionMetadata(object arg)
        {
            IList<DliItem> items = arg as IList<DliItem>;
            Log.Debug("ConvertDownloadedItems: started");
            foreach (DliItem downloadedItem in items)
            {
                // A multi-item keeps its real conversions on its sub-items, so those are saved and
                // the parent itself is not.
                if (downloadedItem.IsMultiItem)
                {
                    foreach (DliItem item in (downloadedItem.UserData as DliItemInfo).SubItems)
                    {
                        ConversionItem conv = (item.UserData as DliItemInfo).ConvItem;
                        if (conv != null)
                        {
                            SaveConversionMetadata(conv);
                        }
                    }
                }
                else
                {
                    ConversionItem conv = (downloadedItem.UserData as DliItemInfo).ConvItem;
                    if (conv != null)
                    {
                        SaveConversionMetadata(conv);
                    }
                }
            }
            Log.Debug("ConvertDownloadedItems: finished");
        }

        private void OnEditTagsClick(object sender, EventArgs e)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug("Button \"Edit tags\" is clicked");
            }
            // An empty selection leaves this true, so the editor still opens, with no conversion
            // data.
            bool allCompleted = true;
            foreach (DliItem item in downloadView.SelectedItems)
            {
                if (item.State != DliItem.ItemState.Completed)
                {
                    allCompleted = false;
                    break;
                }
            }
            // Tags are only edited when every selected item has finished downloading; a single
            // unfinished one cancels the whole action.
            if (!allCompleted)
            {
                MessageBox.Show(ResMgr.ErrorNoFilesToConvert, Strings.AppName, MessageBoxButtons.OK);
                return;
            }

            TagsFormStateData lastState;
            TagsFormStateData newState;
            // Also returns the editor's last saved state, so the form can start from it.
            IList<ConversionInfo> convInfos = CollectConversionInfos(downloadView.SelectedItems, out lastState);
            // Changes are applied and saved only when the editor is confirmed. The save runs on
            // its own thread, so this handler returns without waiting for the writes.
            if (GetTagEditor().ShowModal(this, convInfos, out newState, lastState, true))
            {
                AssignConversionInfos(convInfos, newState);
                Thread thrd = new Thread(new ParameterizedThreadStart(SaveItemsConversionMetadata));
                thrd.Start(downloadView.SelectedItems);
            }
        }

        private void OnOpenOutputClick(object sender, EventArgs e)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug("Button \"Converted file\" is clicked");
            }
            // With nothing selected, the configured default output folder is opened instead.
            if (downloadView.SelectedItems.Count == 0)
            {
                FileUtils.OpenDirectory(GetProvider().getString(AlnoZa.AppFxApi.Defs.PN.OutputFolder.ToString()));
                return;
            }
            // Only the first selected item is used, even when several are selected.
            DliItem item = downloadView.SelectedItems[0];

            DliItemInfo dlInfo;
            if (!DownloadHelpers.TryGetInfo(item, out dlInfo))
            {
                return;
            }
            string outputFileName = dlInfo.OutputFileNameAfterConversion;
            // Prefers the converted file and falls back to the downloaded file when no converted
            // one exists.
            if (!IsConversionResultExists(outputFileName))
            {
                outputFileName = dlInfo.OutputFileNameAfterDownloading;
            }
            bool fileExists = IsConversionResultExists(outputFileName);
            if (fileExists)
            {
                try
                {
                    FileUtils.OpenContainingFolder(outputFileName);
                }
                catch (Exception ex)
                {
                    Log.Error("Can't open containing folder of downloaded file " + "\"" + outputFileName + "\"" + ": " + ex.ToString());
                    // A failed open is treated like a missing file, so the folder fallback below
                    // still runs.
                    fileExists = false;
                }
            }
            if (!fileExists)
            {
                String path = null;
                // Uses the item's own output folder if it still exists, otherwise the configured
                // default folder.
                if (IsDownloadFolderExists(dlInfo.OutputFolder))
                {
                    path = dlInfo.OutputFolder;
                }
                else
                {
                    path = GetProvider().getString(AlnoZa.AppFxApi.Defs.PN.OutputFolder.ToString());
                }
                FileUtils.OpenDirectory(path);
            }
        }

        private void OnChooseFolderClick(object sender, EventArgs e)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug("Button \"Head to folder\" is clicked");
            }
            IList<DliItem> items;
            items = downloadView.SelectedItems;
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();
            // The dialog starts at the first selected item's output folder, but only if that
            // folder exists.
            if (items.Count > 0)
            {
                DliItemInfo dlInfo = items[0].UserData as DliItemInfo;
                if (dlInfo != null && IsDownloadFolderExists(dlInfo.OutputFolder))
                {
                    folderDialog.SelectedPath = dlInfo.OutputFolder;
                }
            }
            // Cancelling the dialog leaves every item's folder unchanged.
            if (folderDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            ApplyOutputFolder(downloadView.SelectedItems, folderDialog.SelectedPath);
        }

        private void OnShowStatisticsClick(object sender, EventArgs e)
        {
            // The statistics form is modal and is disposed as soon as ShowForm returns.
            using (StatisticsForm frmStat = new StatisticsForm(this))
            {
                frmStat.ShowForm(ComputeDownloadStatistics());
            }
        }

        private void OnDrawPresetItem(object sender, DrawItemEventArgs e)
        {
            // The list is offset by one from the preset collection: row 0 shows Presets[1], row 1
            // shows Presets[2], and so on. The text is the category and the name joined by one
            // space.
            string presetName = String.Format("{1}{0}{2}", " ",
                                       presets.Presets[e.Index + 1].Category,
                                       presets.Presets[e.Index + 1].Name);

            e.DrawBackground();
            e.DrawFocusRectangle();

            using (SolidBrush brush = new SolidBrush(SystemColors.WindowText))
                e.Graphics.DrawString(presetName, Font, brush, e.Bounds);
        }

        private void OnMeasurePresetItem(object sender, MeasureItemEventArgs e)
        {
            // Every preset row gets a fixed height of 21 pixels.
            e.ItemHeight = 21;
        }

        private void OnGuideLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenOnlineGuide();
        }

        private void RefreshTotalProgress(bool resetProgressIndicator = false)
        {
            float currentCompletedProgress = CalculateWeightedProgress();

            // A hidden cancel-all button means no run is in progress, so the status line is
            // cleared.
            if (!cancelAllButton.Visible)
            {
                changeProgressState(UIProgressState.NoProgress);
                return;
            }

            // Written as a negation so that NaN, as well as negative values, also clears the
            // status.
            if (!(currentCompletedProgress >= 0))
            {
                changeProgressState(UIProgressState.NoProgress);
                return;
            }

            int currentCompletedItemsCnt = 0;
            int totalItemCnt = 0;

            foreach (DliItem it in downloadView.Items)
            {
                // Only checked items, or items currently being processed, count toward the totals.
                if (!it.Checked && !processingItems.Contains(it))
                {
                    continue;
                }

                if (it.IsMultiItem)
                {
                    // A multi-item counts its checked sub-items instead of itself. Failed
                    // sub-items count as done, just like completed ones. Example: three checked
                    // sub-items, one completed, one failed and one running, add 3 to the total and
                    // 2 to the done count.
                    if (it.UserData is DliItemInfo dlInfoForMultiItem && dlInfoForMultiItem.CheckedSubItems != null)
                    {
                        totalItemCnt += dlInfoForMultiItem.CheckedSubItems.Count;
                        foreach (DliItem dliSub in dlInfoForMultiItem.CheckedSubItems)
                        {
                            if (dliSub.State == DliItem.ItemState.Completed)
                            {
                                ++currentCompletedItemsCnt;
                                continue;
                            }
                            if (dliSub.State != DliItem.ItemState.Failed)
                            {
                                continue;
                            }
                            ++currentCompletedItemsCnt;
                        }
                    }
                    // A multi-item without info or checked sub-items adds nothing to either count.
                    continue;
                }
                ++totalItemCnt;
                if (it.State == DliItem.ItemState.Completed || it.State == DliItem.ItemState.Failed)
                {
                    ++currentCompletedItemsCnt;
                }
            }

            // A value above 100 is not shown, and the previous status text stays in place.
            if (currentCompletedProgress <= 100)
            {
                displayProgress(currentCompletedProgress, currentCompletedItemsCnt, totalItemCnt);
            }
        }

        private void ApplyOutputFolder(IEnumerable<DliItem> items, string folder)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug("ApplyOutputFolder: started, folder = " + folder);
            }
            // A null list means the folder is applied to every item in the view, not just the
            // selected ones.
            IEnumerable targetItems = items;
            if (items == null)
            {
                targetItems = downloadView.Items;
            }
            foreach (DliItem item in targetItems)
            {
                PrepareOutputFolder(item, folder);
            }
            if (Log.IsDebugEnabled)
            {
                Log.Debug("ApplyOutputFolder: finished");
            }
        }

        private void LayoutControls()
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug("LayoutControls");
            }
            // With the placeholder extender the presets are applied here; any other extender is
            // handed the preset-change action instead.
            if (appExtender is DummyExtender)
            {
                ApplyPresetSettings();
            }
            else
            {
                appExtender.DoAction(AlnoZa.AppFxApi.Defs.ACT.OnPresetChanged, this, presets, null, null);
            }
            cancelAllButton.Size = downloadButton.Size;
            // Icons are laid out right to left from the window edge: a 17-pixel margin, then 17
            // pixels before the Google+ icon, then 6 pixels between the remaining icons. For
            // example, a 600-pixel client width and an 80-pixel link give a link Left of 503.
            companyLink.Left = ClientSize.Width - companyLink.Width - 17;
            googlePlusButton.Left = companyLink.Left - googlePlusButton.Width - 17;
            twitterButton.Left = googlePlusButton.Left - twitterButton.Width - 6;
            facebookButton.Left = twitterButton.Left - facebookButton.Width - 6;
            // The account link takes over the info link's position.
            accountLinkLabel.Location = infoLinkLabel.Location;
        }

        private void ShowPausedState()
        {
            changeProgressState(UIProgressState.Paused);
        }

        private void OnWebsiteLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string linkPart = "download-youtube";
            // The culture-specific suffix is added only for cultures the site supports. It is
            // looked up with the current UI culture's name.
            if (LocaleUtils.CulturesSupportedOnSite.Contains(locMgr.CurrentCulture))
            {
                linkPart = String.Concat(linkPart,
                        LocaleUtils.FormatDvsStringWithCultureID(
                            "DvsURLs_downloadYouTube_linkNameExtPart_{0}",
                            Thread.CurrentThread.CurrentUICulture.Name,
                            false, 0, false));
            }
            string path = String.Concat(DvsUrls.CompanyWwwRoot, linkPart, DvsUrls.FromDvsAppPart);
            // A non-zero result from the browser call is treated as a failure and logged.
            if (NetUtils.OpenUrlInBrowser(path) != 0)
            {
                Log.Error(String.Concat("Unable to open url \"", path, "\" in browser"));
            }
        }
        #endregion YouTubeAndCo logic

        /// <summary>The tag editor window (tag adapter); made once.</summary>
        TagsForm tagsForm;

        private TagsForm GetTagEditor()
        {
            // The same editor is reused while it is alive and recreated only once it has been
            // disposed.
            if (tagsForm == null || tagsForm.IsDisposed)
                tagsForm = new TagsForm();
            return tagsForm;
        }

        private static bool IsConversionResultExists(string path)
        {
            // Null or empty paths return false without touching the file system.
            return !string.IsNullOrEmpty(path) && System.IO.File.Exists(path);
        }

        private static bool IsDownloadFolderExists(string folder)
        {
            return !string.IsNullOrEmpty(folder) && System.IO.Directory.Exists(folder);
        }

        /// <summary>How the overall progress of a run is shown in the status line.</summary>
        private enum UIProgressState
        {
            NoProgress,
            Normal,
            Paused
        }

        /// <summary>
        /// Written by changeProgressState and displayProgress.
        /// </summary>
        private UIProgressState progressState;

        /// <summary>
        /// NoProgress clears the text, and Normal only records the state. Paused appends " ||"
        /// once, and the EndsWith check stops repeated pauses from stacking markers, e.g. "42%
        /// 3/10" becomes "42%  3/10 ||".
        /// </summary>
        private void changeProgressState(UIProgressState state)
        {
            progressState = state;
            if (state == UIProgressState.NoProgress)
                statusLabel.Text = "";
            else if (state == UIProgressState.Paused && !statusLabel.Text.EndsWith(" ||"))
                statusLabel.Text += " ||";
        }

        /// <summary>Shows the overall percentage and how many of the counted items are done.</summary>
        private void displayProgress(float progress, int completedItems, int totalItems)
        {
            progressState = UIProgressState.Normal;
            // The percentage is rounded to a whole number, so 42.6 with 3 of 10 items done shows
            // "43%  3/10".
            statusLabel.Text = string.Format("{0:0}%  {1}/{2}", progress, completedItems, totalItems);
        }
    }
}
