/*
 * Handles the end of a download. The converter and the secondary download helper are created once
 * on first use and wired to this form's handlers. When a download finishes, the handler moves to
 * the UI thread and finds the item, or the playlist entry, that finished. It then either queues
 * the file for conversion or marks it completed, and adds test logging and usage statistics.
 * Separately, the web proxy is built from the proxy settings.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;

using AlnoZa.AppFx;
using AlnoZa.Resources;
using AlnoZa.Controls;
using AlnoZa.Utils;
using AlnoZa.YouTubeResources;
using AlnoZa.VideoUtils;
using AlnoZa.Presets;
using AlnoZa.AdsHelper;
using AlnoZa.dlhpr_extern;

using TagAdapter;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        /// <summary>
        /// Creates the converter once and reuses it. The override and priority settings are read
        /// only at creation, so later changes to them do not reach a converter that already exists.
        /// The handlers assigned here send the converter's events back to this form.
        /// </summary>
        MediaConverter EnsureMediaConverter()
        {
            if (mediaConverter != null)
            {
                return mediaConverter;
            }

            mediaConverter = new MediaConverter(DvsMain.Log);

            mediaConverter.overrideExistingFiles = GetProvider().getBool(SettingKey.OverrideExistingFiles.ToString());

            // convPriority is set on the type rather than on the instance, so it applies to the
            // converter class as a whole.
            MediaConverter.convPriority = GetProvider().getInt(SettingKey.ConversionPriority.ToString());

            mediaConverter.outputNameChanged = OnOutputNameChanged;
            mediaConverter.conversionStartEventHandler = OnConversionStarted;
            mediaConverter.completedEventHandler = OnConversionCompleted;
            mediaConverter.errorEventHandler = OnConversionError;
            mediaConverter.progressEventHandler = OnConversionProgress;

            return mediaConverter;
        }

        /// <summary>
        /// addTaskInfo is the user data object handed to addTask further down, a DliItemInfo for
        /// either an item or a playlist entry, so the converter's final output name is stored on
        /// that object.
        /// </summary>
        void OnOutputNameChanged(object addTaskInfo, string outputName)
        {
            DliItemInfo userData;

            userData = addTaskInfo as DliItemInfo;

            userData.OutputFileNameAfterConversion = outputName;
        }

        /// <summary>
        /// Stores the converter's id for this task and the time conversion began on the item's
        /// info.
        /// </summary>
        void OnConversionStarted(ulong conversionID, object addTaskInfo)
        {
            DliItemInfo userData;

            userData = addTaskInfo as DliItemInfo;

            if (userData != null)
            {
                userData.ConversionId = conversionID;
            }

            userData.StartConversionTime = DateTime.Now;
        }

        /// <summary>
        /// Creates the helper once and reuses it. The file extension is taken from the preset
        /// selected at creation, or an empty string when none is selected, so a later preset change
        /// does not reach an existing helper.
        /// </summary>
        VideoDownloadHelper EnsureVideoDownloadHelper()
        {
            if (secondaryDownloader != null)
            {
                return secondaryDownloader;
            }

            secondaryDownloader = new VideoDownloadHelper(GetProvider(), GetSelectedPreset() != null ? GetSelectedPreset().Extension : "", DvsMain.Log);

            secondaryDownloader.errorEventHandler = HandleDownloadError;
            secondaryDownloader.detectCompletedEventHandler = HandleDetectCompleted;
            secondaryDownloader.playlistDetectCompletedEventHandler = RaisePlaylistCompleted;

            return secondaryDownloader;
        }
        
        /// <summary>
        /// Runs when an item or a playlist entry finishes downloading. Depending on settings, it
        /// either queues the file for conversion or marks it completed, then logs the test result
        /// and reports statistics.
        /// </summary>
        void OnDownloadCompleted(ulong itemID, ulong subItemID)
        {
            VideoDownloadHelper.OnCompletedEventHandler afterDownloadHandler;
            DliItem downloadSubItem, downloadItem;
            DliItemInfo subItemInfo, itemInfo;
            string convertedFileName;
            string outputFolder;
            TestResult testResult;

            // The completion can be raised off the UI thread. Invoke runs this same method
            // synchronously on the UI thread with the same ids, and the return keeps the body from
            // running twice.
            if (InvokeRequired)
            {
                afterDownloadHandler = new VideoDownloadHelper.OnCompletedEventHandler(OnDownloadCompleted);

                Invoke(afterDownloadHandler, new object[] { itemID, subItemID });

                return;
            }

            // Ids that no longer match a listed item are ignored.
            if (!TryFindSubItem(itemID, subItemID, out downloadItem, out downloadSubItem))
            {
                return;
            }

            itemInfo = downloadItem.UserData as DliItemInfo;

            // There are three cases: a playlist entry, a single item, and a multi item with a null
            // sub-item. The last skips both branches and goes straight to the shared tail.
            if (downloadItem.IsMultiItem && downloadSubItem != null)
            {
                subItemInfo = downloadSubItem.UserData as DliItemInfo;

                // Elapsed download time is taken from the stored start time. Speed is reset to
                // zero because the transfer has ended.
                subItemInfo.DownloadTime = DateTime.Now - subItemInfo.StartDownloadTime;

                subItemInfo.DownloadSpeed = 0;

                // For a playlist entry the counter rises before the skip check, so skipped,
                // converted and plain entries are all counted. For a single item it rises only in
                // the skip and no-conversion outcomes.
                processedCount++;

                if (CollectStatistics)
                {
                    // MaxItemDuration is 3600, so a 5000-second entry is reported as long and a
                    // 3000-second one is not.
                    ReportMediaItemDownloadedState(downloadSubItem.Duration > MaxItemDuration);
                }

                // With SkipDownloading on and the converted file already on disk, the entry is
                // completed without conversion. The early return also skips the test log and the
                // statistics below.
                if (GetProvider().getBool(SettingKey.SkipDownloading.ToString()) && File.Exists(subItemInfo.OutputFileNameAfterConversion))
                {
                    downloadSubItem.State = DliItem.ItemState.Completed;

                    NotifyItemCompleted(downloadSubItem);

                    m_bShowOfferScreen = true;

                    return;
                }

                if (NeedsConversion())
                {
                    // Playlist entries pass the playlist's IndexToAddToFileName into the name. The
                    // single-item path passes -1 instead.
                    convertedFileName = DownloadTools.DownloadHelpers.BuildOutputFileName(GetProvider(), downloadSubItem, GetSelectedPreset() != null ? GetSelectedPreset().Extension : "", itemInfo.IndexToAddToFileName, true);

                    // A folder stored on the item takes precedence over the global output folder
                    // setting.
                    if (String.IsNullOrEmpty(itemInfo.OutputFolder))
                    {
                        outputFolder = GetProvider().getString(AlnoZa.AppFxApi.Defs.PN.OutputFolder.ToString());
                    }
                    else
                    {
                        outputFolder = itemInfo.OutputFolder;
                    }

                    convertedFileName = Path.Combine(outputFolder, convertedFileName);

                    // When overriding is off and the target already exists, a name with an index
                    // appended is used, so the existing file is kept.
                    if ((!GetProvider().getBool(SettingKey.OverrideExistingFiles.ToString())) && File.Exists(convertedFileName))
                    {
                        convertedFileName = FileUtils.AppendIndexToFileName(convertedFileName);
                    }

                    // This stored path is where the converter writes, and it is also the path the
                    // SkipDownloading check tests.
                    subItemInfo.OutputFileNameAfterConversion = FileUtils.MakeCorrectPathLenght(convertedFileName);

                    // Preset settings are applied before the task is queued. Completion is then
                    // reported through the converter handlers wired in EnsureMediaConverter, not
                    // here. The fourth argument is true when the preset keeps the original audio
                    // format.
                    ApplyPresetSettings();
                    EnsureMediaConverter().addTask(subItemInfo.OutputFileNameAfterDownloading, subItemInfo.OutputFileNameAfterConversion, subItemInfo, GetSelectedPreset().AudioFormat == Preset.AudioFormatOriginal, !GetProvider().getBool(SettingKey.ConversionAfterDownload.ToString()));
                }
                else
                {
                    // Without conversion, the entry is finished right away: optional subtitles,
                    // completed state, artwork, the offer flag, and a per-entry test log.
                    WriteExtraDebugLog(downloadSubItem);

                    if (GetProvider().getBool(SettingKey.DownloadSubtitles.ToString()))
                    {
                        DownloadSubtitleFile(downloadSubItem);
                    }

                    downloadSubItem.State = DliItem.ItemState.Completed;

                    NotifyItemCompleted(downloadSubItem);

                    ApplyArtworkToConversion(downloadSubItem);

                    m_bShowOfferScreen = true;

                    WriteTestLog(downloadSubItem, TestResult.DownloadingSuccess, true);
                }
            }
            else if (!downloadItem.IsMultiItem)
            {
                // Single item: the same timing and statistics steps as a playlist entry.
                itemInfo.DownloadTime = DateTime.Now - itemInfo.StartDownloadTime;

                itemInfo.DownloadSpeed = 0;

                if (CollectStatistics)
                {
                    ReportMediaItemDownloadedState(downloadItem.Duration > MaxItemDuration);
                }

                // Same skip rule as for playlist entries, but here the counter rises and the row
                // view is refreshed before returning.
                if (GetProvider().getBool(SettingKey.SkipDownloading.ToString()) && File.Exists(itemInfo.OutputFileNameAfterConversion))
                {
                    m_bShowOfferScreen = true;

                    processedCount++;

                    downloadItem.State = DliItem.ItemState.Completed;

                    NotifyItemCompleted(downloadItem);

                    UpdateItemView(downloadItem);

                    return;
                }

                // Instagram photos and videos are never converted, even when the preset calls for
                // conversion.
                if (NeedsConversion() && itemInfo.UrlType != (int)UrlType.k_INSTAGRAM_PHOTO && itemInfo.UrlType != (int)UrlType.k_INSTAGRAM_VIDEO)
                {
                    convertedFileName = DownloadTools.DownloadHelpers.BuildOutputFileName(GetProvider(), downloadItem, GetSelectedPreset() != null ? GetSelectedPreset().Extension : "", -1, true);

                    if (String.IsNullOrEmpty(itemInfo.OutputFolder))
                    {
                        outputFolder = GetProvider().getString(AlnoZa.AppFxApi.Defs.PN.OutputFolder.ToString());
                    }
                    else
                    {
                        outputFolder = itemInfo.OutputFolder;
                    }

                    convertedFileName = Path.Combine(outputFolder, convertedFileName);

                    if ((!GetProvider().getBool(SettingKey.OverrideExistingFiles.ToString())) && File.Exists(convertedFileName))
                    {
                        convertedFileName = FileUtils.AppendIndexToFileName(convertedFileName);
                    }

                    itemInfo.OutputFileNameAfterConversion = FileUtils.MakeCorrectPathLenght(convertedFileName);

                    ApplyPresetSettings();
                    EnsureMediaConverter().addTask(itemInfo.OutputFileNameAfterDownloading, itemInfo.OutputFileNameAfterConversion, itemInfo, GetSelectedPreset().AudioFormat == Preset.AudioFormatOriginal, !GetProvider().getBool(SettingKey.ConversionAfterDownload.ToString()));
                }
                else
                {
                    WriteExtraDebugLog(downloadItem);

                    if (GetProvider().getBool(SettingKey.DownloadSubtitles.ToString()))
                    {
                        DownloadSubtitleFile(downloadItem);
                    }

                    m_bShowOfferScreen = true;

                    processedCount++;

                    downloadItem.State = DliItem.ItemState.Completed;

                    NotifyItemCompleted(downloadItem);

                    ApplyArtworkToConversion(downloadItem);

                    UpdateItemView(downloadItem);
                }
            }

            // Runs only when no conversion is needed. For a playlist, only the entry in the last
            // position of SubItems writes the playlist-level result. That test uses position, not
            // how many entries have completed.
            if (!NeedsConversion())
            {
                if (!downloadItem.IsMultiItem || itemInfo.SubItems.IndexOf(downloadSubItem) == itemInfo.SubItems.Count - 1)
                {
                    testResult = downloadItem.IsMultiItem ? TestResult.PlaylistDownloadingSuccess : TestResult.DownloadingSuccess;

                    // With RemoveUrlAfterProcessing set, the whole item is removed from the list.
                    // If removal throws, the test result is logged as failed instead of passed.
                    if (CommandLineHelper.RemoveUrlAfterProcessing)
                    {
                        try
                        {
                            RemoveItems(new List<DliItem> { downloadItem });

                            WriteTestLog(downloadItem, testResult, true);
                        }
                        catch (Exception)
                        {
                            WriteTestLog(downloadItem, testResult, false);
                        }
                    }
                    else
                    {
                        WriteTestLog(downloadItem, testResult, true);
                    }
                }
            }

            // Usage statistics are sent only while CollectStatistics is set.
            if (!CollectStatistics)
            {
                return;
            }

            // A playlist reports per sub-item, with size. While CollectStatisticsExtMethod is set the original URL
            // is included as well.
            if (downloadItem.IsMultiItem)
            {
                // Playlist statistics use the finished entry's info, with TotalSize cast to long.
                subItemInfo = downloadSubItem.UserData as DliItemInfo;

                if (CollectStatisticsExtMethod)
                {
                    ReportMediaItemDownloadedDetailed(subItemInfo.UrlType, (long)subItemInfo.TotalSize, subItemInfo.OriginalUrl);
                }
                else
                {
                    statistics_onMediaItemDownloaded(subItemInfo.UrlType, (long)subItemInfo.TotalSize);
                }
            }
            else
            {
                // A single item is reported with its original URL only, without size.
                ReportMediaItemDownloadedPath(itemInfo.UrlType, itemInfo.OriginalUrl);
            }
        }

        /// <summary>
        /// Builds the proxy for web requests from settings. UseProxy defaults to 1 when unset. The
        /// system and manual modes read separate setting keys, and any other mode returns null.
        /// </summary>
        protected override WebProxy GetWebProxy()
        {
            string proxyAddress;
            int proxyPort;
            string proxyUserName;
            string proxyPassword;

            AlnoZa.Utils.NetUtils.ProxyConfiguration systemProxyConfig;

            // Clears the cached proxy first, so a call that ends with no address or with an
            // exception never returns a proxy left from an earlier call.
            webProxy = null;

            systemProxyConfig = (AlnoZa.Utils.NetUtils.ProxyConfiguration)GetProvider().get<int>(AlnoZa.AppFxApi.Defs.CommonPN.UseProxy.ToString(), 1);

            if (systemProxyConfig == NetUtils.ProxyConfiguration.SystemProxy)
            {
                proxyAddress = GetProvider().get<string>(AlnoZa.AppFxApi.Defs.PN.SystemProxyAddress.ToString(), "");

                // 80 is passed as the fallback when the stored port text is not a number.
                proxyPort = AlnoZa.Utils.FormattingFunctions.StrToIntDef(GetProvider().getString(AlnoZa.AppFxApi.Defs.PN.SystemProxyPort.ToString()), 80);

                proxyUserName = GetProvider().getString(AlnoZa.AppFxApi.Defs.PN.SystemProxyUserName.ToString());

                proxyPassword = GetProvider().getString(AlnoZa.AppFxApi.Defs.PN.SystemProxyPassword.ToString());
            }
            else if (systemProxyConfig == NetUtils.ProxyConfiguration.ManualProxy)
            {
                proxyAddress = GetProvider().getString(AlnoZa.AppFxApi.Defs.PN.ProxyAddress.ToString());

                proxyPort = AlnoZa.Utils.FormattingFunctions.StrToIntDef(GetProvider().getString(AlnoZa.AppFxApi.Defs.PN.ProxyPort.ToString()), 80);

                proxyUserName = GetProvider().getString(AlnoZa.AppFxApi.Defs.PN.ProxyUserName.ToString());

                proxyPassword = GetProvider().getString(AlnoZa.AppFxApi.Defs.PN.ProxyPassword.ToString());
            }
            else
            {
                webProxy = null;

                return null;
            }

            try
            {
                // An empty address leaves the proxy null, which means no proxy.
                if (!(String.IsNullOrEmpty(proxyAddress)))
                {
                    webProxy = new WebProxy(AlnoZa.Utils.NetUtils.MakeFullAdress(proxyAddress, proxyPort + ""));

                    // Credentials are attached only when a user name is set. The password may be
                    // empty.
                    if (!String.IsNullOrEmpty(proxyUserName))
                    {
                        webProxy.Credentials = new NetworkCredential(proxyUserName, proxyPassword);
                    }
                }
            }
            catch (Exception e)
            {
                // Logs the mode, address and port of the configuration that failed, followed by
                // the exception. The proxy built before the failure, if any, is still returned.
                DvsMain.Log.Debug("Szuc6sqAMJ0a9OgRALU" + systemProxyConfig.ToString() + "_" + proxyAddress + "_" + proxyPort);
                DvsMain.Log.Debug(e.ToString());
            }

            return webProxy;
        }

        /// <summary>
        /// Both objects are created lazily by the Ensure methods above and shared by every download
        /// and conversion.
        /// </summary>
        MediaConverter mediaConverter;
        VideoDownloadHelper secondaryDownloader;
        /// <summary>Items downloaded or converted in this run.</summary>
        int processedCount;
        /// <summary>Set when an item completes: the offer screen may be shown afterwards.</summary>
        bool m_bShowOfferScreen;
        /// <summary>Length in seconds above which a downloaded item counts as long in the statistics.</summary>
        const int MaxItemDuration = 3600;

        /// <summary>The selected preset needs the download converted.</summary>
        bool NeedsConversion()
        {
            // Called several times per completion, so the result reflects the preset and settings
            // at the moment of each call.
            return IsConversionNeeded();
        }

        /// <summary>
        /// A finished item or playlist entry shows a full bar and gets its download date (the
        /// history's order); a finished row joins the downloaded list that the history shows.
        /// </summary>
        void NotifyItemCompleted(DliItem item)
        {
            item.Progress = 100f;
            MarkItemDownloaded(item);
            // Only rows shown in downloadView are added, and a row already in downloadItems is not
            // added twice.
            if (downloadView.Items.Contains(item) && !downloadItems.Contains(item))
                downloadItems.Add(item);
        }
    }
}
