/*
 * Reacts to media-converter progress, completion and error events for the download list, and
 * lazily builds the download and playlist helpers that feed that list. Each converter handler
 * first re-enters itself on the UI thread through Invoke, then finds the list item, and for
 * multi-part items the sub-item, by conversion id. A single item is updated directly. For a
 * multi-part item, the sub-item is updated, and the parent's view refresh, test log and removal
 * happen only when that sub-item is the last entry in the parent's CheckedSubItems. After a
 * completion or an error, AllItemsFinished decides whether the finishing actions run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

using AlnoZa.AppFx;
using AlnoZa.Utils;
using AlnoZa.DialogForms;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.SlibPinv;

using UserPreferences = AlnoZa.AppFxApi.Defs.PN;
using Res = AlnoZa.AppFxApi.Defs.RS;
using VideoUtils = AlnoZa.VideoUtils;

using AlnoZa.Locale;


using FreeAllDownload;
using AlnoZa.YouTubeResources;

namespace FreeAllDownload
{
    public partial class Main: DvsMain
    {
        /// <summary>
        /// Builds the helper on the first call, caches it in downloadHelper and returns that same
        /// instance afterwards. The provider and preset extension are therefore passed only once,
        /// when it is first built.
        /// </summary>
        private VideoDownloadHelper CreateDownloadHelper()
        {
            if (downloadHelper == null)
            {
                // With no preset selected, an empty extension is passed.
                downloadHelper = new VideoDownloadHelper(GetProvider(), GetSelectedPreset() != null ? GetSelectedPreset().Extension : "", Log);
                // The callbacks are wired only at creation, so the cached helper keeps reporting
                // to these handlers of this form.
                downloadHelper.detectCompletedEventHandler = new VideoDownloadHelper.OnDetectCompletedEventHandler(this.HandleDetectCompleted);

                downloadHelper.downloadCompletedEventHandler = new VideoDownloadHelper.OnCompletedEventHandler(OnDownloadCompleted);
                downloadHelper.playlistDownloadCompletedEventHandler = new VideoDownloadHelper.OnPlaylistCompletedEventHandler(ProcessPlaylistItem);
                downloadHelper.fullCompleteEventHandler = new VideoDownloadHelper.OnFullCompleteEventHandler(this.HandleFullComplete);
                downloadHelper.progressEventHandler = new VideoDownloadHelper.OnProgressEventHandler(this.HandleProgress);
                downloadHelper.calcDownloadSpeedEventHandler = new VideoDownloadHelper.OnCalcDownloadSpeedEventHandler(this.HandleDownloadSpeed);
                downloadHelper.errorEventHandler = new VideoDownloadHelper.OnErrorEventHandler(this.HandleDownloadError);
            }
            return downloadHelper;
        }

        /// <summary>
        /// Builds the parser once and caches it in playlistParser. Its completion is routed to
        /// ProcessUrlsCompleted.
        /// </summary>
        private PlaylistParser GetPlaylistParser()
        {
            if (playlistParser == null)
            {
                playlistParser = new PlaylistParser(Log);
                playlistParser.completedEventHandler = new PlaylistParser.OnCompletedEventHandler(this.ProcessUrlsCompleted);
            }
            return playlistParser;
        }

        /// <summary>
        /// Accepts only percent values in (0, 100]. For example, 0 and 100.5 are dropped, while 100
        /// is applied.
        /// </summary>
        private void OnConversionProgress(ulong conversionId, double percent)
        {
            // Invoke runs the same handler synchronously on the UI thread, where InvokeRequired is
            // false, so the item updates below only happen there.
            if (InvokeRequired)
            {
                VideoUtils.MediaConverter.OnProgressEventHandler handler = new VideoUtils.MediaConverter.OnProgressEventHandler(OnConversionProgress);
                Invoke(handler, new object[] { conversionId, percent });
                return;
            }

            // While the download button is visible, incoming progress is dropped and no item state
            // is changed.
            if (downloadButton.Visible)
                return;

            if (percent <= 0)
                return;

            if (percent > 100)
                return;

            DliItem item;
            DliItem subItem;
            // Conversion ids that match no list item are ignored.
            if (!TryFindConversionItem(conversionId, out item, out subItem))
                return;

            if (item.IsMultiItem)
            {
                subItem.State = DliItem.ItemState.Converting;
                subItem.Progress = (float)percent;

                // The parent's progress is derived by ConvertToFloat from the whole item, given
                // the ConversionNeeded setting. It does not come from this sub-item's percent.
                float fProgressValue = ConvertToFloat(item, GetProvider().getBool(SettingKey.ConversionNeeded.ToString()));

                // The bar is clamped at 0 for non-positive results, but the status text below
                // formats the unclamped value.
                if (fProgressValue > 0) 
                    item.Progress = fProgressValue;
                else 
                    item.Progress = 0;

                item.Status = String.Format(RL.GetResString(Res.RS_MAINF_PROGRESS_COMBINING), fProgressValue);
                item.State = DliItem.ItemState.Processing;
            }
            else
            {
                item.State = DliItem.ItemState.Converting;
                item.Progress = (float)percent;
                // Only the single-item branch recomputes the total progress.
                RefreshTotalProgress(false);
            }
        }

        private void OnConversionCompleted(ulong conversionId)
        {
            if (InvokeRequired)
            {
                VideoUtils.MediaConverter.OnCompletedEventHandler handler = new VideoUtils.MediaConverter.OnCompletedEventHandler(OnConversionCompleted);
                Invoke(handler, new object[] { conversionId });
                return;
            }

            DliItem item;
            DliItem subItem;
            DliItemInfo itemInfo;
            DliItemInfo subItemInfo;
            if (!TryFindConversionItem(conversionId, out item, out subItem))
                return;

            // UserData is expected to hold a DliItemInfo, because the as-cast result is used below
            // without a null check.
            itemInfo = item.UserData as DliItemInfo;

            if (!item.IsMultiItem)
            {
                // Conversion time is measured by the provider from StartConversionTime to the
                // current timestamp.
                itemInfo.ConversionTime = GetProvider().calculateTime(GetProvider().GetCurrentTimeStamp(), itemInfo.StartConversionTime);

                WriteExtraDebugLog(item);

                if (GetProvider().getBool(SettingKey.DownloadSubtitles.ToString()))
                    DownloadSubtitleFile(item);

                // processedCount is incremented here only for single items. Sub-item completions
                // do not add to it.
                processedCount++;
                UpdateItemView(item);
                item.State = DliItem.ItemState.Completed;
                NotifyItemCompleted(item);
                ApplyArtworkToConversion(item);

                // Unless SaveOriginalFiles is set, the downloaded source file is deleted. A failed
                // delete is only logged, so completion continues.
                if (!GetProvider().getBool(UserPreferences.SaveOriginalFiles.ToString()))
                {
                    try
                    {
                        File.Delete(itemInfo.OutputFileNameAfterDownloading);
                    }
                    catch (Exception exc)
                    {
                        Log.Debug("Failed to delete original file (" + itemInfo.OutputFileNameAfterDownloading + ")." + " Error: " + exc.ToString());
                    }
                }
            }
            else
            {
                subItemInfo = subItem.UserData as DliItemInfo;
                subItemInfo.ConversionTime = GetProvider().calculateTime(GetProvider().GetCurrentTimeStamp(), subItemInfo.StartConversionTime);
                WriteExtraDebugLog(subItem);

                if (GetProvider().getBool(SettingKey.DownloadSubtitles.ToString()))
                    DownloadSubtitleFile(subItem);

                subItem.State = DliItem.ItemState.Completed;
                NotifyItemCompleted(subItem);

                if (!GetProvider().getBool(UserPreferences.SaveOriginalFiles.ToString()))
                {
                    try
                    {
                        File.Delete(subItemInfo.OutputFileNameAfterDownloading);
                    }
                    catch (Exception exc)
                    {
                        Log.Debug("Failed to delete original file (" + subItemInfo.OutputFileNameAfterDownloading + ")." + " Error: " + exc.ToString());
                    }
                }

                ApplyArtworkToConversion(subItem);
                WriteTestLog(subItem, TestResult.ConversionSuccess, true);

                // The parent view refreshes only for the sub-item at the last index of
                // CheckedSubItems. With three checked parts, only index 2 triggers it, whichever
                // part actually finishes last.
                int SubItemIndex = itemInfo.CheckedSubItems.IndexOf(subItem);

                if (SubItemIndex == itemInfo.CheckedSubItems.Count - 1)
                    UpdateItemView(item);
            }

            // Set on every successful conversion, for single items and sub-items alike.
            m_bShowOfferScreen = true;

            // This block runs once for a single item. For a multi-part item it runs only on the
            // call for its last checked sub-item, so the parent is logged and removed once.
            if (!item.IsMultiItem || itemInfo.CheckedSubItems.IndexOf(subItem) == itemInfo.CheckedSubItems.Count - 1)
            {
                TestResult testResult;

                if (item.IsMultiItem)
                    testResult = TestResult.MultipleItems;
                else
                    testResult = TestResult.ConversionSuccess;

                // When removal is requested, the test log records whether RemoveItems threw
                // instead of reporting success unconditionally.
                if (CommandLineHelper.RemoveUrlAfterProcessing)
                {
                    try
                    {
                        RemoveItems(new List<DliItem>() { item });
                        WriteTestLog(item, testResult, true);
                    }
                    catch (Exception ex)
                    {
                        Log.Debug("Update test system error: " + ex.ToString());
                        WriteTestLog(item, testResult, false);
                    }
                }
                else
                {
                    WriteTestLog(item, testResult, true);
                }
            }

            // Checked after every completion, so the last item to finish triggers
            // HandleFullComplete.
            if (AllItemsFinished())
                HandleFullComplete();
        }
        
        /// <summary>
        /// Marks the failing item or sub-item as Failed, stores the error code and a message, and
        /// then follows the same last-sub-item, removal and finish rules as completion.
        /// </summary>
        private void OnConversionError(ulong conversionId, int errorCode)
        {
            if (InvokeRequired)
            {
                VideoUtils.MediaConverter.OnErrorEventHandler handler = new VideoUtils.MediaConverter.OnErrorEventHandler(OnConversionError);
                Invoke(handler, new object[] { conversionId, errorCode });
                return;
            }

            DliItem item;
            DliItem subItem;
            
            string lastErrorMessage;
            if (!TryFindConversionItem(conversionId, out item, out subItem))
                return;
            
            DliItemInfo itemInfo;
            DliItemInfo subItemInfo;
            itemInfo = item.UserData as DliItemInfo;
            TestResult testResult;

            if (item.IsMultiItem)
            {
                subItemInfo = subItem.UserData as DliItemInfo;
                subItem.State = DliItem.ItemState.Completed;

                subItemInfo.LastError = (uint)errorCode;
                // The stored message prefers the provider's text for the code and falls back to
                // the converter's description when that is empty. SetError below is always given
                // the converter's description.
                lastErrorMessage = GetProvider().GetLastErrorMessage(subItemInfo.LastError);
                if (String.IsNullOrEmpty(lastErrorMessage))
                {
                    lastErrorMessage = VideoUtils.MediaConverter.GetErrorDescription(VideoUtils.MediaConverter.GetErrorDescriptionType.Converter, subItemInfo.LastError);
                }
                subItemInfo.LastErrorMessage = lastErrorMessage;

                subItem.SetError(subItemInfo.LastError, VideoUtils.MediaConverter.GetErrorDescription(VideoUtils.MediaConverter.GetErrorDescriptionType.Converter, subItemInfo.LastError));
                subItem.State = DliItem.ItemState.Failed;
                WriteTestLog(subItem, TestResult.ConversionFailed, true);

                // The parent view refreshes when its last checked part fails.
                if (itemInfo.CheckedSubItems.IndexOf(subItem) == itemInfo.CheckedSubItems.Count - 1)
                    UpdateItemView(item);

                // A sub-item that is not last in CheckedSubItems reports statistics, checks for
                // overall completion and returns. This skips the parent's test log and removal.
                int SubItemIndex = itemInfo.CheckedSubItems.IndexOf(subItem);

                if (SubItemIndex != itemInfo.CheckedSubItems.Count - 1)
                {
                    if (CollectStatistics)
                        statistics_onConvertMediaItemFailed(errorCode);

                    if (AllItemsFinished())
                        HandleFullComplete();
                    return;
                }

                // Only the last checked sub-item falls through, and it logs the parent as
                // MultipleItems.
                testResult = TestResult.MultipleItems;
            }
            else
            {
                itemInfo.LastError = (uint)errorCode;
                lastErrorMessage = GetProvider().GetLastErrorMessage(itemInfo.LastError);
                if (string.IsNullOrEmpty(lastErrorMessage))
                {
                    lastErrorMessage = VideoUtils.MediaConverter.GetErrorDescription(VideoUtils.MediaConverter.GetErrorDescriptionType.Converter, itemInfo.LastError);
                }
                itemInfo.LastErrorMessage = lastErrorMessage;

                item.SetError(itemInfo.LastError, VideoUtils.MediaConverter.GetErrorDescription(VideoUtils.MediaConverter.GetErrorDescriptionType.Converter, itemInfo.LastError));
                item.State = DliItem.ItemState.Failed;

                testResult = TestResult.ConversionFailed;
            }

            // As in completion, removal failures are logged and reflected as FAILED in the test
            // log.
            if (CommandLineHelper.RemoveUrlAfterProcessing)
            {
                try
                {
                    RemoveItems(new List<DliItem>() { item });
                    WriteTestLog(item, testResult, true);
                }
                catch (Exception ex)
                {
                    Log.Debug("Update test system error: " + ex.ToString());
                    WriteTestLog(item, testResult, false);
                }
            }
            else
            {
                WriteTestLog(item, testResult, true);
            }

            // Statistics are reported once per failing conversion, on both the single-item and
            // last-sub-item paths.
            if (CollectStatistics)
                statistics_onConvertMediaItemFailed(errorCode);

            if (AllItemsFinished())
                HandleFullComplete();
        }

        /// <summary>
        /// Both start null and are created on demand by CreateDownloadHelper and GetPlaylistParser.
        /// </summary>
        VideoDownloadHelper downloadHelper;
        PlaylistParser playlistParser;

        /// <summary>
        /// Every item has reached its end (downloaded, converted, failed or cancelled): the
        /// finishing actions run.
        /// </summary>
        private void HandleFullComplete()
        {
            // Delegates to OnItemsFinish, which is shared by the conversion handlers and the
            // download helper's full-complete callback.
            OnItemsFinish();
        }

        /// <summary>
        /// With test logs on (EnableTestLogs 1, set for command-line test runs) the item's result is
        /// written to the log: its link, the result and whether the step itself went through.
        /// </summary>
        private void WriteTestLog(DliItem item, TestResult result, bool success)
        {
            // Any value other than 1 disables these lines. The second argument 0 is passed as the
            // default for an unset key.
            if (GetProvider().get<int>(SettingKey.EnableTestLogs.ToString(), 0) != 1)
                return;
            DliItemInfo info = item.UserData as DliItemInfo;
            // The original URL is preferred over item.Url when one is recorded, giving lines such
            // as "TEST <url> ConversionSuccess OK".
            Log.Info(string.Format("TEST {0} {1} {2}", info != null && !string.IsNullOrEmpty(info.OriginalUrl) ? info.OriginalUrl : item.Url, result, success ? "OK" : "FAILED"));
        }
    }
}
