/*
 * Handles a failed download for a single item or for one sub-item of a multi-item. It moves the
 * call onto the UI thread, then records the error code and a message on the item's DliItemInfo and
 * marks the item Failed. It deletes any partial output file, writes test-log results, optionally
 * removes the item and sends failure statistics. Error text comes from the provider's per-code
 * messages, with a generic downloading-error string as the fallback when there is none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml.XPath;
using AlnoZa.AdsHelper;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Presets;
using AlnoZa.RockIdHelper;
using AlnoZa.SubscriptionMgr2;
using AlnoZa.TroubleShooter;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HandleDownloadError(ulong itemId, ulong subItemId, int errorCode)
        {
            // When called off the UI thread, the method re-invokes itself synchronously through
            // Invoke with the same arguments and returns, so the body below only ever runs on the
            // UI thread.
            if (InvokeRequired)
            {
                VideoDownloadHelper.OnErrorEventHandler handler = new VideoDownloadHelper.OnErrorEventHandler(HandleDownloadError);
                Invoke(handler, new object[] { itemId, subItemId, errorCode });
                return;
            }

            DliItem item, subItem;

            // Ids that match no item end the handling silently: nothing is logged, counted or
            // checked for completion.
            if (!TryFindSubItem(itemId, subItemId, out item, out subItem))
                return;

            Log.Debug(string.Format(DebugMessages.StringTable.GetString(11406), errorCode));

            DliItemInfo info = item.UserData as DliItemInfo;

            // There are three cases: a multi-item whose sub-item was found, a single item, and a
            // multi-item with a null subItem, which skips both branches but still reaches the
            // shared steps below.
            if (item.IsMultiItem && subItem != null)
            {
                DliItemInfo subInfo = subItem.UserData as DliItemInfo;

                subInfo.DownloadSpeed = 0;
                subInfo.LastError = (uint)errorCode;

                // For a missing-signature error, the message already on the sub-item is parsed as
                // a URL list before any default message replaces it, and only a successful parse
                // reports the URLs.
                if (subInfo.LastError == VssErrCodes.SignatureNotFound)
                {
                    IList<string> urls;
                    if (TryParseUrlList(subInfo.LastErrorMessage, out urls))
                        ReportSignatureError(urls);
                }

                // A sub-item that already has a message keeps it.
                if (string.IsNullOrEmpty(subInfo.LastErrorMessage))
                {
                    string subMessage = GetErrorText(subInfo.LastError);
                    if (string.IsNullOrEmpty(subMessage))
                        subMessage = GetDefaultErrorText();
                    subInfo.LastErrorMessage = subMessage;
                }

                SetItemError(subItem, subInfo.LastError, GetDefaultErrorText());
                subItem.State = DliItem.ItemState.Failed;

                // The sub-item's test-log result depends on detected streams: a non-empty
                // StreamDefs gives RecordingInProgress, while a null or empty one gives
                // NoStreamsDetected.
                WriteTestLog(subItem, (subInfo.StreamDefs != null && subInfo.StreamDefs.Count != 0) ? TestResult.RecordingInProgress : TestResult.NoStreamsDetected, true);

                // The partial output is deleted, and a failed delete is only logged, so error
                // handling carries on either way.
                if (File.Exists(subInfo.OutputFileNameAfterDownloading))
                {
                    try
                    {
                        File.Delete(subInfo.OutputFileNameAfterDownloading);
                    }
                    catch (Exception Ex)
                    {
                        Log.Debug(DebugMessages.StringTable.GetString(11440) + subInfo.OutputFileNameAfterDownloading);
                        Log.Debug(Ex.ToString());
                    }
                }

                // Only the last entry of SubItems marks the parent ready and refreshes its
                // estimated size; with three sub-items, only the one at index 2 does this.
                if (info.SubItems.IndexOf(subItem) == info.SubItems.Count - 1)
                {
                    info.ItemsReadyToDownload = true;
                    DownloadTools.DownloadHelpers.UpdateEstimatedSize(item, false);
                }
            }
            else if (!item.IsMultiItem)
            {
                info.LastError = (uint)errorCode;

                if (info.LastError == VssErrCodes.SignatureNotFound)
                {
                    IList<string> urls;
                    if (TryParseUrlList(info.LastErrorMessage, out urls))
                        ReportSignatureError(urls);
                }

                info.DownloadSpeed = 0;

                if (string.IsNullOrEmpty(info.LastErrorMessage))
                {
                    string ErMes = GetErrorText(info.LastError);
                    if (string.IsNullOrEmpty(ErMes))
                        ErMes = GetDefaultErrorText();
                    info.LastErrorMessage = ErMes;
                }

                SetItemError(item, info.LastError, GetDefaultErrorText());
                item.State = DliItem.ItemState.Failed;

                if (File.Exists(info.OutputFileNameAfterDownloading))
                {
                    try
                    {
                        File.Delete(info.OutputFileNameAfterDownloading);
                    }
                    catch (Exception Ex)
                    {
                        Log.Debug("Failed to remove unsuccessfully recorded file: " + info.OutputFileNameAfterDownloading);
                        Log.Debug(Ex.ToString());
                    }
                }
            }

            // The parent's result is logged once: always for a single item, but for a multi-item
            // only when the failed sub-item is the last of CheckedSubItems. With an empty
            // CheckedSubItems, IndexOf gives -1 and Count - 1 is also -1, so this block runs as
            // well.
            if (!item.IsMultiItem || info.CheckedSubItems.IndexOf(subItem) == info.CheckedSubItems.Count - 1)
            {
                TestResult TestRes;
                if (item.IsMultiItem)
                    TestRes = TestResult.MultiItemFailed;
                else
                    TestRes = (info.StreamDefs != null && info.StreamDefs.Count != 0) ? TestResult.RecordingInProgress : TestResult.NoStreamsDetected;

                // When URLs are to be removed after processing, the item is removed before its log
                // entry is written, and a throw during removal writes the entry with false instead
                // of true.
                if (CommandLineHelper.RemoveUrlAfterProcessing)
                {
                    try
                    {
                        RemoveItems(new List<DliItem> { item });
                        WriteTestLog(item, TestRes, true);
                    }
                    catch (Exception E)
                    {
                        Log.Debug("Failed to convert media info: " + E.ToString());
                        WriteTestLog(item, TestRes, false);
                    }
                }
                else
                {
                    WriteTestLog(item, TestRes, true);
                }
            }

            // Failure statistics are sent only while CollectStatistics is set; multi-items send no URL.
            if (CollectStatistics)
            {
                if (!item.IsMultiItem)
                    statistics_onDownloadMediaItemFailed(errorCode, info.OriginalUrl);
                else
                    statistics_onDownloadMediaItemFailed(errorCode, "");
            }

            // The completion check runs after every failure, so the full-completion handling also
            // happens when the last unfinished item is the one that failed.
            if (AllItemsFinished())
                HandleFullComplete();
        }

        /// <summary>The message the settings hold for an error code; empty when there is none.</summary>
        private string GetErrorText(uint error)
        {
            return GetProvider().GetLastErrorMessage(error);
        }

        private static string GetDefaultErrorText()
        {
            return AlnoZa.YouTubeResources.Strings.DownloadingError;
        }
    }
}
