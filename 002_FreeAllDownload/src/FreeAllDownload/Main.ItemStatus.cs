/*
 * Settles the state of entries in the download view, where an entry is either a single download or
 * a multi-item whose children sit in its DliItemInfo.SubItems. UpdateItemStatus derives a
 * multi-item's state from its children, marking waiting children Cancelled and passing them and
 * any completed parent to FinishItem, which removes the task from a download helper.
 * GetCompletedFilePaths walks downloadItems from the end and keeps only output files that exist
 * and hold a video stream. The other methods query the view for failures, preset matches among
 * selected entries or whether anything is still running, or gather unfinished entries for a
 * preset. FinishSubItems does its work while holding the pendingState lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using AlnoZa.Presets;

using DownloadQueueStore;
using DownloadTools;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        /// <summary>
        /// Takes its argument as object and does nothing with it unless it is a DliItem.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void FinishSubItems(object arg)
        {
            Log.Debug(DebugMessages.StringTable.GetString(12884));

            // Any other code that locks pendingState waits until the walk over the children has
            // ended.
            lock (pendingState)
            {
                DliItem item = arg as DliItem;

                if (item != null)
                {
                    var info = item.UserData as DliItemInfo;
                    var subItems = new List<DliItem>();
                    // Iterating a copy means that changes made to info.SubItems while FinishItem
                    // runs cannot break the foreach.
                    subItems.AddRange(info.SubItems);

                    foreach (DliItem subItem in subItems)
                    {
                        // WaitOne(0) only polls and does not block; once exit is requested, the
                        // remaining children are left unfinished.
                        if (appExitRequestedEvent.WaitOne(0)) break;

                        // This tests the parent, not the child, so if the parent leaves the view
                        // partway through, its remaining children are left unfinished.
                        if (!downloadView.Items.Contains(item)) break;

                        FinishItem(subItem);
                    }
                }
            }
            Log.Debug(DebugMessages.StringTable.GetString(12944));
        }

        /// <summary>
        /// Indexes run from last to first, so the list comes out in reverse order: with
        /// downloadItems [A, B, C], all completed and holding video, the result is [C, B, A]. A
        /// multi-item counts only when the parent itself is Completed, and then each child must
        /// also be Completed with an existing file.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private IList<string> GetCompletedFilePaths()
        {
            if (Log.IsDebugEnabled) Log.Debug(DebugMessages.StringTable.GetString(13006));
            // The format string is fetched once and reused for every omitted file.
            string strOmittingFromPlaylist = DebugMessages.StringTable.GetString(13058);

            var list = new List<string>();
            for (int i = downloadItems.Count - 1; i >= 0; i--)
            {
                DliItem item = downloadItems[i];
                DliItemInfo info;
                if (item.State == DliItem.ItemState.Completed &&
                    DownloadHelpers.TryGetInfo(item, out info))
                {
                    if (item.IsMultiItem)
                    {
                        foreach (DliItem subItem in info.SubItems)
                        {
                            DliItemInfo subInfo;
                            if (DownloadHelpers.TryGetInfo(subItem, out subInfo) &&
                                subItem.State == DliItem.ItemState.Completed &&
                                File.Exists(subInfo.OutputFileNameAfterDownloading))
                            {
                                // Files that exist but hold no video stream are only logged and
                                // left out.
                                if (VideoFunctions.containsVideoStream(subInfo.OutputFileNameAfterDownloading))
                                {
                                    list.Add(subInfo.OutputFileNameAfterDownloading);
                                }
                                else
                                {
                                    Log.Debug(string.Format(strOmittingFromPlaylist, subInfo.OutputFileNameAfterDownloading));
                                }
                            }
                        }
                    }
                    else
                    {
                        if (File.Exists(info.OutputFileNameAfterDownloading))
                        {
                            if (VideoFunctions.containsVideoStream(info.OutputFileNameAfterDownloading))
                            {
                                list.Add(info.OutputFileNameAfterDownloading);
                            }
                            else
                            {
                                Log.Debug(string.Format(strOmittingFromPlaylist, info.OutputFileNameAfterDownloading));
                            }
                        }
                    }
                }
            }
            return list;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void UpdateItemStatus(DliItem item)
        {
            if (Log.IsDebugEnabled) Log.Debug(DebugMessages.StringTable.GetString(13148));

            DliItemInfo info;
            if (!DownloadHelpers.TryGetInfo(item, out info))
            {
                return;
            }

            // A single item's state is left as it is; only multi-items derive their state from
            // their children (none yet while a playlist is being read).
            if (item.IsMultiItem && info.SubItems != null)
            {
                // Only Completed, Ready, PreReady, Opening and Failed children set these flags;
                // children in any other state, such as Downloading or Paused, are passed over.
                bool bHasCompleted = false;
                bool bHasFailed = false;
                string strMessage = "";

                foreach (DliItem child in info.SubItems)
                {
                    if (child.State == DliItem.ItemState.Completed)
                    {
                        bHasCompleted = true;
                        continue;
                    }

                    // A child that has not started yet has its StreamDefs cleared, is removed from
                    // the queue and is marked Cancelled.
                    if (child.State == DliItem.ItemState.Ready ||
                        child.State == DliItem.ItemState.PreReady ||
                        child.State == DliItem.ItemState.Opening)
                    {
                        (child.UserData as DliItemInfo).StreamDefs = null;
                        FinishItem(child);
                        child.State = DliItem.ItemState.Cancelled;
                        continue;
                    }

                    if (child.State == DliItem.ItemState.Failed)
                    {
                        var childInfo = child.UserData as DliItemInfo;
                        // When several children failed, the error and status of the last failed
                        // child in the list are the ones kept.
                        info.LastError = childInfo.LastError;
                        info.LastErrorMessage = childInfo.LastErrorMessage;
                        strMessage = child.Status;
                        bHasFailed = true;
                    }
                }

                // A failed child's status is copied only when no child completed, so one success
                // keeps the parent's own status.
                if (!bHasCompleted && bHasFailed)
                {
                    item.Status = strMessage;
                }

                // Completed beats Failed, which beats Cancelled. For children [Completed, Failed,
                // Ready] the parent becomes Completed; for [Failed, Cancelled] it becomes Failed;
                // for [Paused] it becomes Cancelled.
                item.State = bHasCompleted ? DliItem.ItemState.Completed : bHasFailed ? DliItem.ItemState.Failed : DliItem.ItemState.Cancelled;
                if (bHasCompleted)
                {
                    FinishItem(item);
                }
            }

            if (Log.IsDebugEnabled) Log.Debug(DebugMessages.StringTable.GetString(13208));
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void SetItemProgress(DliItem item, float progress, bool bIsDownload = false)
        {
            // Progress changes only while the item is active; a multi-item that is still Opening
            // also accepts it, unless the call comes from a download.
            if (item.State == DliItem.ItemState.Downloading
                || item.State == DliItem.ItemState.Converting
                || item.State == DliItem.ItemState.Processing
                || (item.State == DliItem.ItemState.Opening && item.IsMultiItem && !bIsDownload))
            {
                // Any value at or below 1.0 is raised to 1.0: 0.4 becomes 1.0, while 37.5 stays
                // 37.5.
                item.Progress = progress > 1.0f ? progress : 1.0f;
            }
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void RefreshItemProgress(DliItem item)
        {
            // Single items are skipped, so only multi-items get a combined progress.
            if (!item.IsMultiItem)
            {
                return;
            }

            float fProgress = ConvertToFloat(item, GetProvider().getBool(nameof(SettingKey.ConversionNeeded)));
            // A negative result is stored as 0, but the status text is formatted with the
            // unclamped value.
            item.Progress = fProgress > 0.0f ? fProgress : 0.0f;
            item.Status = string.Format(DebugMessages.StringTable.GetString(13268), fProgress);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void ProcessViewItems()
        {
            foreach (DliItem item in downloadView.Items)
            {
                // A single active, unpaused entry is enough to stop; an empty view goes straight
                // to ShowPausedState.
                if (item.IsInProgress && item.State != DliItem.ItemState.Paused) return;
            }

            ShowPausedState();
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void CollectItemsForDownload()
        {
            IList<DliItem> items = new List<DliItem>();
            foreach (DliItem item in downloadView.Items)
            {
                // Only entries that have not yet reached a final state get the preset.
                if (item.State != DliItem.ItemState.Completed &&
                    item.State != DliItem.ItemState.Cancelled &&
                    item.State != DliItem.ItemState.Failed)
                {
                    items.Add(item);
                }
            }

            // The preset is applied using the DesiredVideoQuality setting read here.
            int desiredVideoQuality = GetProvider().getInt(nameof(Defs.PN.DesiredVideoQuality));
            if (Log.IsDebugEnabled) Log.Debug(string.Format(DebugMessages.StringTable.GetString(13286), desiredVideoQuality));

            ApplyPresetToItems(items, desiredVideoQuality);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private bool HasSelectedItemsForPreset(Preset preset)
        {
            DliItemInfo info;

            foreach (DliItem item in this.downloadView.SelectedItems)
            {
                // Items already in the playlist store are skipped and do not affect the answer.
                if (playlistStore.Items.Contains(item))
                {
                    continue;
                }
                // One selected entry without info ends the search with false, even if a later
                // entry would have matched.
                if (!DownloadHelpers.TryGetInfo(item, out info))
                {
                    return false;
                }

                // A multi-item whose SubItems is null falls to the else branch and is matched on
                // its own info.
                if (item.IsMultiItem && info.SubItems != null)
                {
                    foreach (DliItem subItem in info.SubItems)
                    {
                        if (DownloadHelpers.TryGetInfo(subItem, out info))
                        {
                            if (StreamsMatchPreset(preset, info))
                            {
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    if (StreamsMatchPreset(preset, info))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private bool HasFailedItems()
        {
            foreach (DliItem item in downloadView.Items)
            {
                // A multi-item is judged by its children only; its own state is not checked, and
                // it is skipped when its info or SubItems is null.
                if (item.IsMultiItem)
                {
                    var info = item.UserData as DliItemInfo;
                    var subItems = info?.SubItems;
                    if (subItems != null)
                    {
                        foreach (DliItem subItem in subItems)
                        {
                            if (subItem.State == DliItem.ItemState.Failed)
                            {
                                return true;
                            }
                        }
                    }
                }
                else if (item.State == DliItem.ItemState.Failed)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Lock object that FinishSubItems holds while it finishes children.
        /// </summary>
        readonly object pendingState = new object();
        /// <summary>Items that finished downloading in this run; with the stored history they make the history window.</summary>
        readonly List<DliItem> downloadItems = new List<DliItem>();

        /// <summary>An item (or playlist entry) that has come to its end leaves the download queue.</summary>
        private void FinishItem(DliItem item)
        {
            CreateDownloadHelper().RemoveTask(item, false);
        }
    }
}
