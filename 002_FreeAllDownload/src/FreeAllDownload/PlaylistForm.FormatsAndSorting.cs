/*
 * Handles the playlist window's format and ordering menus. A quality click stores the chosen index
 * and calls the default-format handler. A stream click applies the chosen stream to an editable
 * sub-item. A sort click reorders the sub-items. Sub-items are found by the Id of the DliItemInfo
 * in their UserData, and several methods cast that UserData with no null check, so each sub-item
 * is expected to carry one. Sorting reuses one lazily created comparer whose key and direction
 * persist between calls, and presets are chosen by matching extension and height against the
 * sub-items' streams.
 */
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Presets;
using AlnoZa.Resources;
using AlnoZa.Utils;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace FreeAllDownload
{
    public partial class PlaylistForm : LocalizableForm, IPlaylist
    {
        /// <summary>
        /// The accessors change the backing delegate with a compare-and-swap loop. Each combines or
        /// removes the handler against a snapshot and retries if another thread replaced the field
        /// meanwhile, so concurrent subscriptions are not lost.
        /// </summary>
        public event TaskActionClickDelegate showAllFormatsClick
        {
            add
            {
                TaskActionClickDelegate current = showAllFormatsClickHandler;
                TaskActionClickDelegate previous;
                do
                {
                    previous = current;
                    TaskActionClickDelegate combined = (TaskActionClickDelegate)Delegate.Combine(previous, value);
                    // CompareExchange returns the field's value before the swap. If that differs
                    // from the snapshot, nothing was written and the loop retries with the newer
                    // value.
                    current = Interlocked.CompareExchange(ref showAllFormatsClickHandler, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                TaskActionClickDelegate current = showAllFormatsClickHandler;
                TaskActionClickDelegate previous;
                do
                {
                    previous = current;
                    TaskActionClickDelegate reduced = (TaskActionClickDelegate)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref showAllFormatsClickHandler, reduced, previous);
                }
                while (current != previous);
            }
        }

        private void HandleQualityMenuClick(object sender, ToolStripItemClickedEventArgs e)
        {
            // Clicking the quality that is already checked does nothing, so the setting is not
            // stored and the handler is not called again.
            if ((e.ClickedItem as ToolStripMenuItem).Checked)
            {
                return;
            }

            // The stored value is the clicked item's position in the drop-down, e.g. the third
            // entry stores 2. Nothing is stored when no handler is set.
            if (setDefaultFormatHandler != null)
            {
                // save some settings
                propsProvider.set(Defs.PN.DesiredVideoQuality.ToString(), qualityMenu.DropDownItems.IndexOf(e.ClickedItem));

                setDefaultFormatHandler();
            }
        }

        private ToolStripMenuItem CreateShowAllFormatsMenuItem()
        {
            // The item is kept in a field as well as returned to the caller.
            showAllFormatsMenuItem = new ToolStripMenuItem(ShowAllFormatsText);
            showAllFormatsMenuItem.Click += new EventHandler(this.OnShowAllFormatsMenuClick);
            return showAllFormatsMenuItem;
        }

        private void OnShowAllFormatsMenuClick(object sender, EventArgs e)
        {
            if (showAllFormatsClickHandler != null)
            {
                // Passes the current playlist item and the Id of the first selected row, so at
                // least one row must be selected.
                showAllFormatsClickHandler(currentItem, (playlistView.SelectedItems[0].UserData as DliItemInfo).Id);
            }
        }

        private void OnStreamMenuItemClick(object sender, EventArgs e)
        {
            // The drop-down's Tag holds the main item the menu was opened for. The clicked entry's
            // Tag holds the stream definition whose Id becomes the file id.
            DliItemInfo dliMainItemInfo = dropDownMenu.Tag as DliItemInfo;
            if (dliMainItemInfo != null)
            {
                ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
                if (menuItem != null && menuItem.Tag != null)
                {
                    ulong fileId = (menuItem.Tag as VssHelpers.StreamDef).Id;
                    ApplySelectedStream(dliMainItemInfo, fileId);
                }
            }
        }

        /// <summary>
        /// Returns true only when a sub-item with the main item's Id exists and is not downloading,
        /// converting or paused. The found item is still returned through dliItem when the state
        /// check fails.
        /// </summary>
        private bool TryGetEditableItem(DliItemInfo mainItemInfo, ulong fileId, out DliItem dliItem)
        {
            if (!TryFindSubItemById(mainItemInfo.Id, out dliItem))
            {
                return false;
            }

            return dliItem.State != DliItem.ItemState.Downloading &&
                   dliItem.State != DliItem.ItemState.Converting &&
                   dliItem.State != DliItem.ItemState.Paused;
        }

        private void ApplySelectedStream(DliItemInfo mainItemInfo, ulong fileId)
        {
            DliItem dliItem;
            if (TryGetEditableItem(mainItemInfo, fileId, out dliItem))
            {
                // A fileId of 0 keeps the current selection, but the format text and estimated
                // size are still recomputed from it.
                if (fileId > 0)
                {
                    mainItemInfo.SelectedItemFileId = fileId;
                }
                dliItem.SelectedFormat = VssHelpers.StreamDefToLongString(mainItemInfo.GetSelectedFormat(), 0);
                dliItem.EstimatedSize = VssHelpers.GetStreamSizeStr(mainItemInfo.GetSelectedFormat(), 0);
            }

            // The duration and the info refresh run even when the item could not be edited, taking
            // the playlist's selected-videos duration truncated to int.
            currentItem.Duration = (int)playlistInfo.SelectedVideosDuration;

            UpdateVideosInfo();
        }

        /// <summary>
        /// Linear search for the first sub-item whose UserData Id equals id. dliItem stays null
        /// when none matches.
        /// </summary>
        private bool TryFindSubItemById(ulong id, out DliItem dliItem)
        {
            dliItem = null;
            foreach (DliItem di in playlistInfo.SubItems)
            {
                if ((di.UserData as DliItemInfo).Id == id)
                {
                    dliItem = di;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True as soon as any stream of any sub-item has both the video format for the preset's
        /// extension and the standard derived from the preset's height. Sub-items without info or
        /// streams are skipped.
        /// </summary>
        private bool HasMatchingStream(Preset preset)
        {
            foreach (DliItem item in playlistInfo.SubItems)
            {
                DliItemInfo info = item.UserData as DliItemInfo;
                if (info != null && info.StreamDefs != null)
                {
                    foreach (var stream in info.StreamDefs)
                    {
                        if (MediaFormatHelper.GetFormatByExt(preset.Extension) == stream.VideoFormat &&
                            VssHelpers.GetDRStandard((uint)preset.VideoHeight) == stream.DRStandard)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        #region Sorting
        /// <summary>
        /// Created on first use and then reused, so its key and direction survive between sorts.
        /// </summary>
        private DliSorting.DliItemComparer GetSortComparer()
        {
            if (sortComparer == null)
            {
                sortComparer = new DliSorting.DliItemComparer();
            }
            return sortComparer;
        }

        private void ApplySort(MediaFormatHelper.SortType sortType)
        {
            foreach (ToolStripMenuItem m in sortMenuItem.DropDownItems)
            {
                // Checks only the entry whose position equals the numeric sort type, so the menu
                // order must follow the enum order.
                m.Checked = sortMenuItem.DropDownItems.IndexOf(m) == (int)sortType;
            }

            (currentItem.UserData as DliItemInfo).LastSortType = sortType;

            lock (syncRoot)
            {
                // Choosing the active key again flips the direction, e.g. ascending to descending.
                // ById never toggles, and any new key, like ById, resets to ascending.
                if (GetSortComparer().SortKey == sortType && sortType != MediaFormatHelper.SortType.ById)
                {
                    GetSortComparer().SortDirection = GetSortComparer().SortDirection == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
                }
                else
                {
                    GetSortComparer().SortKey = sortType;
                    GetSortComparer().SortDirection = SortOrder.Ascending;
                }

                logger.Debug("PlaylistForm sortingBy" + sortType.ToString() + " previous sort order " + GetSortComparer().SortDirection.ToString());

                // A sorted copy goes to UpdateItemsOrder. Then SubItems and CheckedSubItems are
                // sorted in place with the same comparer, all while holding syncRoot.
                List<DliItem> subItemsSorted = GetSubItemsCopy();
                subItemsSorted.Sort(GetSortComparer());
                UpdateItemsOrder(subItemsSorted);

                playlistInfo.SubItems.Sort(GetSortComparer());
                playlistInfo.CheckedSubItems.Sort(GetSortComparer());
            }
        }

        private List<DliItem> GetSubItemsCopy()
        {
            List<DliItem> items = new List<DliItem>();
            foreach (DliItem item in playlistInfo.SubItems)
            {
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// Assigns 0, 1, 2 and so on to checked sub-items in current list order, skipping unchecked
        /// ones. For example, checked, unchecked, checked gives 0 and 1.
        /// </summary>
        private void NumerateFiles()
        {
            int idx = 0;
            foreach (DliItem di in playlistInfo.SubItems)
            {
                if (!di.Checked)
                {
                    continue;
                }

                (di.UserData as DliItemInfo).IndexToAddToFileName = idx++;
            }
        }

        private void OnSortMenuDropDownOpening(object sender, EventArgs e)
        {
            foreach (ToolStripMenuItem m in sortMenuItem.DropDownItems)
            {
                // Restores the check mark from the sort type stored on the current item.
                m.Checked = sortMenuItem.DropDownItems.IndexOf(m) == (int)(currentItem.UserData as DliItemInfo).LastSortType;
            }

            // Duration sorting and downloading the selection are enabled only when items are ready
            // to download.
            sortByDurationMenuItem.Enabled = playlistInfo.ItemsReadyToDownload;
            downloadSelectedMenuItem.Enabled = playlistInfo.ItemsReadyToDownload;
        }
        #endregion Sorting

        #region Presets
        private bool LoadSelectedPresets()
        {
            // The first preset is added whether or not any stream matches it, so presetList needs
            // at least one entry and the result is true.
            selectedPresets.Add(presetList[0]);

            foreach (Preset preset in presetList)
            {
                // Skips presets already selected, including the first. Those with a matching
                // stream are then added in presetList order.
                if (selectedPresets.IndexOf(preset) >= 0)
                {
                    continue;
                }

                if (!HasMatchingStream(preset))
                {
                    continue;
                }
                selectedPresets.Add(preset);
            }
            return selectedPresets.Count != 0;
        }
        #endregion Presets
    }
}
