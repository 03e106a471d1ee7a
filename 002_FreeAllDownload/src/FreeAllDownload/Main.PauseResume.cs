/*
 * Checks disk space, then queues, pauses and resumes download items for the main window, keeping
 * each item's state and its checked sub-items' states in step with the download helper. QueueItem
 * first compares free space with the selected video size, then either enqueues a ready item and
 * adds a download task or resumes a paused one. Pause and resume requests act on one sub-item when
 * a non-zero id is given for a multi-item, else on the item itself. The state is set before the
 * helper is called.
 */
namespace FreeAllDownload {
    using DownloadTools;
    using AlnoZa.AppFx;
    using AlnoZa.AppFxApi;
    using AlnoZa.Controls;
    using AlnoZa.Utils;
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public partial class Main : DvsMain {
        /// <summary>
        /// With a null item, sums the selected video size of every listed item not Completed,
        /// Failed or Cancelled and checks the configured output folder's drive; with an item, uses
        /// that item's size and output folder. Items without info add nothing, and a given item
        /// without info counts as fitting. Free space must strictly exceed the need: 5 GB free
        /// against 5 GB needed returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool HasEnoughDiskSpace(DliItem item, out ulong requiredSize) {
            requiredSize = 0UL;
            DliItemInfo info = null;
            ulong freeSpace;
            if (item == null) {
                foreach (DliItem listItem in downloadView.Items) {
                    if (listItem.State == DliItem.ItemState.Completed
                        || listItem.State == DliItem.ItemState.Failed
                        || listItem.State == DliItem.ItemState.Cancelled) {
                        continue;
                    }
                    if (DownloadHelpers.TryGetInfo(listItem, out info)) {
                        requiredSize = requiredSize + info.SelectedVideosSize;
                    }
                }
                freeSpace = FileUtils.GetFreeSpaceOnDriveEx(getOutputFolder());
            }
            else {
                if (!DownloadHelpers.TryGetInfo(item, out info)) {
                    return true;
                }
                requiredSize = info.SelectedVideosSize;
                freeSpace = FileUtils.GetFreeSpaceOnDriveEx(info.OutputFolder);
            }
            // Zero free space makes the output folder setting reset to the default, then free
            // space is read again from the newly configured folder.
            if (freeSpace == 0UL) {
                GetProvider().set(Defs.PN.OutputFolder.ToString(), defaultOutputFolder);
                freeSpace = FileUtils.GetFreeSpaceOnDriveEx(getOutputFolder());
            }
            return freeSpace > requiredSize;
        }

        /// <summary>
        /// Accepts every info.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AcceptInfo(DliItemInfo info) {
            return true;
        }

        /// <summary>
        /// With too little space, shows the needed size and the output drive root, calls
        /// CleanUp(null) and returns. Otherwise PreReady or Ready items are enqueued and given a
        /// download task, Paused items are resumed, and the item is added to processingItems and
        /// its progress redrawn.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void QueueItem(DliItem item) {
            if (Log.IsDebugEnabled) {
                Log.Debug(DebugMessages.StringTable.GetString(17116));
            }
            ulong requiredSize;
            if (!HasEnoughDiskSpace(item, out requiredSize)) {
                ShowMessageBox(string.Format(GetLocalizedText(GetLocalizer(), DebugMessages.StringTable.GetString(17150), DebugMessages.StringTable.GetString(17158)), FormatFileSize(requiredSize, false), GetDirectoryRootPath(getOutputFolder())), GetMessageCaption(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                CleanUp(null);
                return;
            }
            if (item.State == DliItem.ItemState.PreReady || item.State == DliItem.ItemState.Ready) {
                EnqueueItems(item);
                AddDownloadTask(item, false);
            }
            else if (item.State == DliItem.ItemState.Paused) {
                ResumePausedItem(item);
            }
            processingItems.Add(item);
            RefreshItemProgress(item);
        }

        /// <summary>
        /// For a multi-item with sub-items, each checked sub-item in Ready also becomes Enqueued;
        /// other sub-items keep their state.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnqueueItems(DliItem item) {
            if (Log.IsDebugEnabled) {
                Log.Debug(DebugMessages.StringTable.GetString(17164));
            }
            item.State = DliItem.ItemState.Enqueued;
            if (!item.IsMultiItem) {
                return;
            }
            DliItemInfo info;
            if (!DownloadHelpers.TryGetInfo(item, out info) || info.SubItems == null) {
                return;
            }
            foreach (DliItem subItem in info.CheckedSubItems) {
                if (subItem.State == DliItem.ItemState.Ready) {
                    subItem.State = DliItem.ItemState.Enqueued;
                }
            }
        }

        /// <summary>
        /// A zero result from the helper counts as success and leads to MarkItemPaused; any other
        /// result skips it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PauseSingleItem(DliItem item) {
            if (Log.IsDebugEnabled) {
                Log.Debug(DebugMessages.StringTable.GetString(17224));
            }
            int result = CreateDownloadHelper().PauseItem(item);
            if (result == 0) {
                MarkItemPaused(item);
            }
        }

        /// <summary>
        /// With a non-zero id on a multi-item, only a matching Downloading sub-item is paused, and
        /// the method returns even when none matches, leaving the parent as it is. Otherwise the
        /// item is paused only when Downloading.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PauseItemOrSubItem(DliItem item, ulong itemId) {
            if (Log.IsDebugEnabled) {
                Log.Debug(DebugMessages.StringTable.GetString(17276));
            }
            DliItemInfo info;
            if (itemId > 0UL && DownloadHelpers.TryGetInfo(item, out info) && item.IsMultiItem) {
                DliItem subItem;
                if (DownloadHelpers.FindItemById(itemId, info.SubItems, out subItem)
                    && subItem.State == DliItem.ItemState.Downloading) {
                    subItem.State = DliItem.ItemState.Paused;
                    PauseSingleItem(subItem);
                }
                return;
            }
            if (item.State == DliItem.ItemState.Downloading) {
                item.State = DliItem.ItemState.Paused;
                PauseSingleItem(item);
            }
        }

        /// <summary>
        /// Downloading, Processing and Enqueued become Paused. For non-single items, checked
        /// Downloading sub-items become Paused and checked Enqueued ones go back to Ready, so
        /// StartItem later moves them on again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MarkItemPaused(DliItem item) {
            if (Log.IsDebugEnabled) {
                Log.Debug(DebugMessages.StringTable.GetString(17342));
            }
            if (item.State == DliItem.ItemState.Downloading
                || item.State == DliItem.ItemState.Processing
                || item.State == DliItem.ItemState.Enqueued) {
                item.State = DliItem.ItemState.Paused;
            }
            if (item.Kind == DliItem.ItemKind.Single) {
                return;
            }
            DliItemInfo info;
            if (!DownloadHelpers.TryGetInfo(item, out info) || info.SubItems == null) {
                return;
            }
            foreach (DliItem subItem in info.CheckedSubItems) {
                if (subItem.State == DliItem.ItemState.Downloading) {
                    subItem.State = DliItem.ItemState.Paused;
                }
                else if (subItem.State == DliItem.ItemState.Enqueued) {
                    subItem.State = DliItem.ItemState.Ready;
                }
            }
        }

        /// <summary>
        /// StartItem runs whatever the helper returns; a non-zero result is only logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResumeSingleItem(DliItem item) {
            if (Log.IsDebugEnabled) {
                Log.Debug(DebugMessages.StringTable.GetString(17396));
            }
            int result = CreateDownloadHelper().ResumeItem(item);
            StartItem(item);
            if (result != 0) {
                Log.Debug(DebugMessages.StringTable.GetString(17450) + result);
            }
        }

        /// <summary>
        /// Mirrors PauseItemOrSubItem: with a non-zero id on a multi-item, only a matching Paused
        /// sub-item is resumed; otherwise the item is resumed only when Paused.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResumeItemOrSubItem(DliItem item, ulong itemId) {
            if (Log.IsDebugEnabled) {
                Log.Debug(DebugMessages.StringTable.GetString(17500));
            }
            DliItemInfo info;
            if (itemId > 0UL && DownloadHelpers.TryGetInfo(item, out info) && item.IsMultiItem) {
                DliItem subItem;
                if (DownloadHelpers.FindItemById(itemId, info.SubItems, out subItem)
                    && subItem.State == DliItem.ItemState.Paused) {
                    // Set to Downloading before ResumeSingleItem, so StartItem sees Downloading and
                    // leaves a single item's state unchanged.
                    subItem.State = DliItem.ItemState.Downloading;
                    ResumeSingleItem(subItem);
                }
                return;
            }
            if (item.State == DliItem.ItemState.Paused) {
                item.State = DliItem.ItemState.Downloading;
                ResumeSingleItem(item);
            }
        }

        /// <summary>
        /// Single items go Paused to Downloading or Ready to Enqueued; other kinds become
        /// Processing, and their checked sub-items advance the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void StartItem(DliItem item) {
            if (Log.IsDebugEnabled) {
                Log.Debug(DebugMessages.StringTable.GetString(17568));
            }
            if (item.Kind == DliItem.ItemKind.Single) {
                if (item.State == DliItem.ItemState.Paused) {
                    item.State = DliItem.ItemState.Downloading;
                }
                else if (item.State == DliItem.ItemState.Ready) {
                    item.State = DliItem.ItemState.Enqueued;
                }
                return;
            }
            item.State = DliItem.ItemState.Processing;
            DliItemInfo info;
            if (!DownloadHelpers.TryGetInfo(item, out info) || info.SubItems == null) {
                return;
            }
            foreach (DliItem subItem in info.CheckedSubItems) {
                if (subItem.State == DliItem.ItemState.Paused) {
                    subItem.State = DliItem.ItemState.Downloading;
                }
                else if (subItem.State == DliItem.ItemState.Ready) {
                    subItem.State = DliItem.ItemState.Enqueued;
                }
            }
        }

        /// <summary>Where downloads go when the settings name no folder: the user's video folder.</summary>
        readonly string defaultOutputFolder = FileUtils.GetMyVideoFolderPath();

        /// <summary>
        /// Reads the setting on each call, so the reset in HasEnoughDiskSpace is seen at once; null
        /// or empty gives the default folder.
        /// </summary>
        private string getOutputFolder()
        {
            string folder = GetProvider().getString(Defs.PN.OutputFolder.ToString());
            return string.IsNullOrEmpty(folder) ? defaultOutputFolder : folder;
        }

        /// <summary>The localized text for the key, or the default text when there is none.</summary>
        private string GetLocalizedText(object localizer, string key, string defaultText)
        {
            string text = LocalizationManager.Instance.GetString(key);
            return string.IsNullOrEmpty(text) ? defaultText : text;
        }

        /// <summary>
        /// The window's title is the caption of its message boxes.
        /// </summary>
        private string GetMessageCaption()
        {
            return Text;
        }

        /// <summary>
        /// Text and caption are cast to string, so they must be strings or null.
        /// </summary>
        private DialogResult ShowMessageBox(object text, object caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(this, (string)text, (string)caption, buttons, icon);
        }
    }
}
