/*
 * Handles resuming, pausing and removing download items in the main window, and turns a parsed
 * playlist's URL lines into sub-items. RemoveItems does the removal. For a null list it first
 * clears every helper and converter task and collects the view items missing from
 * playlistStore.Items. It then calls RemoveItem on each item while the view is hidden, and
 * restores a selection near the removed range afterwards. RemoveItem takes one item out of the
 * helper and converter queues, the view, playlistStore and the three item lists, deleting files
 * first as the settings allow. ProcessPlaylistUrls adds sub-items to a playlist's info, starts
 * FinishSubItems on a new thread, and then writes a test log or queues each sub-item for
 * detection.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Presets;
using AlnoZa.Resources;
using AlnoZa.RockIdHelper;
using AlnoZa.Utils;
using AlnoZa.YouTubeResources;
using DownloadTools;
using DownloadQueueStore;
using TagAdapter;

#endregion

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {

        #region Обработчики событий

        /// <summary>
        /// A null item resumes every paused item in the view. A non-null item is resumed only if it
        /// is paused, so for any other state the only effect is the sleep re-check below.
        /// </summary>
        private void ResumePausedItem(DliItem item)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug(DebugMessages.StringTable.GetString(12476));
            }

            LogItemDebugInfo(DebugMessages.StringTable.GetString(12510), item);

            if (item == null)
            {
                foreach (DliItem i in downloadView.Items)
                {
                    if (i.State == DliItem.ItemState.Paused)
                    {
                        ResumeSingleItem(i);
                    }
                }
            }
            else if (item.State == DliItem.ItemState.Paused)
            {
                ResumeSingleItem(item);
            }

            // Re-checked after the states change: if no active item is left outside the paused
            // state, system sleep is enabled again.
            _UpdateSleepMode();

            if (!Log.IsDebugEnabled) {
                return;
            }

            Log.Debug(DebugMessages.StringTable.GetString(12526));
        }

        /// <summary>
        /// Works like ResumePausedItem in reverse. Null pauses every item in the Downloading state,
        /// and a given item is paused only when it is Downloading. Items in any other state,
        /// Opening included, are left alone.
        /// </summary>
        private void StopDownloadingItem(DliItem item)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug(DebugMessages.StringTable.GetString(12560));
            }

            LogItemDebugInfo(DebugMessages.StringTable.GetString(12592), item);

            if (item == null)
            {
                foreach (DliItem i in downloadView.Items)
                {
                    if (i.State == DliItem.ItemState.Downloading)
                    {
                        PauseSingleItem(i);
                    }
                }
            }
            else if (item.State == DliItem.ItemState.Downloading)
            {
                PauseSingleItem(item);
            }

            _UpdateSleepMode();
            UpdateControlStates();

            if (Log.IsDebugEnabled)
            {
                Log.Debug(DebugMessages.StringTable.GetString(12606));
            }
        }

        #endregion

        #region Item remove methods

        /// <summary>
        /// Removes one item from every place it is tracked. It stops parsing, deletes files and
        /// drops queued tasks first, then removes the item from the view, playlistStore and the
        /// item lists, and last may restart queued conversion. isMulti is passed on to
        /// downloadView.Items.Remove; RemoveItems sets it to true for each item in a batch.
        /// </summary>
        private void RemoveItem(DliItem item, bool isMulti = false)
        {
            LogItemDebugInfo(DebugMessages.StringTable.GetString(12638), item);

            DliItemInfo _info;
            // A playlist still in the Opening state has its parsing stopped through dlhpr before
            // its files and tasks are touched. The call passes null, not the item.
            if (DownloadHelpers.TryGetInfo(item, out _info)
                && item.Kind == DliItem.ItemKind.Playlist
                && item.State == DliItem.ItemState.Opening)
            {
                dlhpr.stopParsingPlaylist(null);
            }

            // With SaveCover on, the item's files stay on disk; only the partial-download cleanup
            // below still runs.
            if (!GetProvider().getBool(SettingKey.SaveCover.ToString()))
            {
                DownloadHelpers.DeleteItemFiles(item);
            }

            // Runs whatever SaveCover is set to; it deletes only the in-progress output of an item
            // that did not complete.
            _DeleteTempFiles(item);

            // The item's helper and converter tasks are dropped, in a batch too (isMulti true).
            // When RemoveItems is called with null, it has already cleared all tasks, and the
            // finished helpers are skipped here.
            {
                if (!CreateDownloadHelper().IsFinished)
                {
                    CreateDownloadHelper().RemoveTask(item, false);
                }

                if (!EnsureVideoDownloadHelper().IsFinished)
                {
                    EnsureVideoDownloadHelper().RemoveTask(item, false);
                }

                if (!EnsureMediaConverter().isFinished)
                {
                    // A multi item's converter tasks are keyed by the UserData of its checked
                    // sub-items, so all of them are dropped in one removeTasks call. start is then
                    // called on the converter, which the single-item path does not do.
                    if (item.IsMultiItem)
                    {
                        IList<object> _tasks = new List<object>();
                        foreach (DliItem i in _info.CheckedSubItems)
                        {
                            _tasks.Add(i.UserData);
                        }

                        EnsureMediaConverter().removeTasks(_tasks);
                        EnsureMediaConverter().start();
                    }
                    else
                    {
                        EnsureMediaConverter().removeTask(item.UserData);
                    }
                }
            }

            // A second, per-item stop for the Opening state; unlike the check above, it applies to
            // items of any kind, not only playlists.
            if (item.State == DliItem.ItemState.Opening)
            {
                StopPlaylistParsing(item);
            }

            downloadView.Items.Remove(item, isMulti);
            downloadView.Refresh(true);

            // The item is taken out of both the full list and its pending part, so neither keeps a
            // reference to it.
            playlistStore.Items.Remove(item);
            playlistStore.PendingItems.Remove(item);

            // The current item becomes the last entry in playlistStore.Items, or null when that
            // list is empty. It is then cleared if the view no longer holds it.
            playlistStore.CurrentItem = playlistStore.Items.Count == 0 ? null : playlistStore.Items[playlistStore.Items.Count - 1];
            if (!downloadView.Items.Contains(playlistStore.CurrentItem))
            {
                playlistStore.CurrentItem = null;
            }

            // readyItems is a List, whose Remove returns false and leaves the list as it was when
            // the item is absent.
            readyItems.Remove(item);
            downloadItems.Remove(item);
            pendingItems.Remove(item);

            // Conversions left queued are started only when all four hold: the downloader has
            // finished, the converter is idle, conversion after download is enabled and the
            // converter has queued tasks.
            if (CreateDownloadHelper().IsFinished
                && _CanStartConversion()
                && GetProvider().getBool(SettingKey.ConversionAfterDownload.ToString())
                && EnsureMediaConverter().isQueuedTasks())
            {
                EnsureMediaConverter().start();
            }
        }

        /// <summary>
        /// Null means every view item not found in playlistStore.Items is removed, after all helper
        /// and converter tasks are cleared. An empty list, whether given or gathered, returns
        /// before the view is touched.
        /// </summary>
        private void RemoveItems(IList<DliItem> itemsToRemove)
        {
            Log.Debug(DebugMessages.StringTable.GetString(12654));
            if (itemsToRemove == null)
            {
                LogItemDebugInfo(DebugMessages.StringTable.GetString(12688), null);
                if (!CreateDownloadHelper().IsFinished)
                {
                    CreateDownloadHelper().RemoveAllTasks();
                }

                if (!EnsureVideoDownloadHelper().IsFinished)
                {
                    EnsureVideoDownloadHelper().RemoveAllTasks();
                }

                if (!EnsureMediaConverter().isFinished)
                {
                    EnsureMediaConverter().removeAllTasks();
                }

                // With null input, every item in the view that is not in playlistStore.Items is
                // removed.
                itemsToRemove = new List<DliItem>();

                foreach (DliItem i in downloadView.Items)
                {
                    if (!playlistStore.Items.Contains(i))
                    {
                        itemsToRemove.Add(i);
                    }
                }
            }

            // With null input this is reached when every view item is also in playlistStore.Items.
            // The tasks have then been cleared, but no item is removed.
            if (itemsToRemove.Count == 0)
            {
                return;
            }

            // The value -1 means no selection is restored. It is set when several items go, or
            // when the single item is selected, and it then holds the view index of the last item
            // in the list. Example: removing [item 2, item 5] from an 8-item view saves 5. Six
            // items remain, so index 5 then selects what was item 7.
            int _firstSelectedItemIndex = -1;
            if (itemsToRemove.Count > 1 || downloadView.SelectedItems.Contains(itemsToRemove[0]))
            {
                _firstSelectedItemIndex = downloadView.Items.IndexOf(itemsToRemove[itemsToRemove.Count - 1]);
            }

            downloadView.ShowItems(false);

            // isMulti is true for every item here, and the view stays hidden until the whole loop
            // is done.
            foreach (DliItem i in itemsToRemove)
            {
                RemoveItem(i, true);
            }

            downloadView.ShowItems(true);
            downloadView.Refresh(true);

            // A focused view with a valid focus index keeps selecting its focused item; only
            // otherwise is the saved index used.
            if (downloadView.Focused && downloadView.FocusedIndex >= 0)
            {
                downloadView.SelectItem(downloadView.Items[downloadView.FocusedIndex]);
            }
            else if (downloadView.Items.Count != 0 && _firstSelectedItemIndex >= 0)
            {
                // The saved index can point past the end after removal, so it is clamped. Example:
                // a saved 5 with 4 items left selects index 3.
                if (_firstSelectedItemIndex >= downloadView.Items.Count)
                {
                    _firstSelectedItemIndex = downloadView.Items.Count - 1;
                }

                downloadView.SelectItem(downloadView.Items[_firstSelectedItemIndex]);
            }

            UpdateControlStates();

            // finishPending follows whether cancelAllButton is visible. System sleep is re-enabled
            // only when nothing is pending.
            finishPending = cancelAllButton.Visible;
            if (!finishPending)
            {
                int _sleepResult = SysUtils.ActivateSystemSleep();
                Log.Debug(DebugMessages.StringTable.GetString(12704) + _sleepResult);
            }

            _UpdateConvertMenuEnabled();
            UpdateMenuState(this, EventArgs.Empty);

            // refreshTimer2 is enabled only when the removal leaves the view empty.
            if (downloadView.Items.Count == 0)
            {
                refreshTimer2.Enabled = true;
            }

            // A full garbage collection is forced once per call, after all items have been
            // removed.
            GC.Collect();

            Log.Debug(DebugMessages.StringTable.GetString(12768));
        }

        #endregion

        /// <summary>
        /// The sender is passed on as the timer to stop. A sender that is not a Windows Forms Timer
        /// becomes null, so no timer is stopped and the update result is still checked.
        /// </summary>
        private void OnRefreshTimerTick(object sender, EventArgs e)
        {
            _ShowUpdateMessage(sender as System.Windows.Forms.Timer, false);

            _ShowAnnouncementMessage();
        }

        #region Methods

        /// <summary>
        /// Only the view entry is removed. Unlike RemoveItem, this leaves tasks, files,
        /// playlistStore and the item lists untouched. An unknown id returns without changing
        /// anything.
        /// </summary>
        private void RemoveItemById(ulong id)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug(DebugMessages.StringTable.GetString(12802));
            }

            DliItem _item;
            if (!TryFindItemById(id, out _item))
            {
                return;
            }

            downloadView.Items.Remove(_item, false);

            _UpdateConvertMenuEnabled();
        }

        /// <summary>
        /// Runs once per item: an existing ConvItem is kept, so later setting changes do not
        /// overwrite it. The year is the current one only when the setting asks for it, and is
        /// empty otherwise. Track is always 1, and the title is the item's own title only when the
        /// title setting is on.
        /// </summary>
        private void ApplyConversionSettings(DliItem item)
        {
            if ((item.UserData as DliItemInfo).ConvItem != null)
            {
                return;
            }

            ConversionInfo _conversionInfo = new ConversionInfo();
            _conversionInfo.Year = GetProvider().getBool(AlnoZa.AppFxApi.Defs.PN.WriteCurrentYearToTags.ToString()) ? DateTime.Now.Year.ToString() : "";
            _conversionInfo.Track = 1;
            _conversionInfo.Comment = GetProvider().getString(AlnoZa.AppFxApi.Defs.PN.DefaultComment.ToString());
            _conversionInfo.Title = GetProvider().getBool(SettingKey.UseYTTitle.ToString()) ? item.Title : "";
            _conversionInfo.AttachPicture = GetProvider().getBool(AlnoZa.AppFxApi.Defs.PN.AddArtwork.ToString());

            TagsFormStateData _tagsState = new TagsFormStateData();
            ConversionItem _conversionItem = new ConversionItem("", "", _conversionInfo, (TrackSet)null, _tagsState);

            (item.UserData as DliItemInfo).ConvItem = _conversionItem;
        }

        /// <summary>
        /// Each URL line is split on a string-table separator into up to four fields: URL or id,
        /// title, duration and thumbnail URL. Fields missing from a line are left unset on the
        /// sub-item. Returns at once when the item has no info.
        /// </summary>
        private void ProcessPlaylistUrls(DliItem item, IList<string> urls, Image thumbnail)
        {
            DliItemInfo _info;
            if (!DownloadHelpers.TryGetInfo(item, out _info))
            {
                return;
            }

            int _quality = GetProvider().getInt(AlnoZa.AppFxApi.Defs.PN.DesiredVideoQuality.ToString());
            _info.DefaultFormatForPlaylist = _quality;

            string _folderName = FileUtils.MakeSafeName(item.Title);
            // The playlist title is made safe as a folder name, and then trailing characters from
            // a string-table set are trimmed off.
            _folderName = _folderName.TrimEnd(DebugMessages.StringTable.GetString(12850).ToCharArray());

            // With CreateFolderForPlaylist on, sub-items go into a subfolder of the output folder
            // named after the playlist. Otherwise they go straight into the output folder.
            _info.OutputFolder = GetProvider().getBool(SettingKey.CreateFolderForPlaylist.ToString())
                ? Path.Combine(GetProvider().getString(AlnoZa.AppFxApi.Defs.PN.OutputFolder.ToString()), _folderName)
                : GetProvider().getString(AlnoZa.AppFxApi.Defs.PN.OutputFolder.ToString());

            ApplyConversionSettings(item);

            DliItemInfo _parentInfo = (DliItemInfo)item.UserData;
            for (int index = 0; index < urls.Count; index++)
            {
                string _line = urls[index];
                List<string> _separators = new List<string> { DebugMessages.StringTable.GetString(12858) };
                List<string> _parts = new List<string>(_line.Split(_separators.ToArray(), StringSplitOptions.None));

                DliItem _subItem = new DliItem(DliItem.ItemKind.Video);
                // For these three playlist URL types the first field is used as the URL unchanged;
                // for any other type it is passed through yt.makeVideoUrl.
                if (_parentInfo.UrlType == (int)AlnoZa.dlhpr_extern.UrlType.k_INSTAGRAM_PLIST
                    || _parentInfo.UrlType == (int)AlnoZa.dlhpr_extern.UrlType.k_COUB_PLIST
                    || _parentInfo.UrlType == (int)AlnoZa.dlhpr_extern.UrlType.k_DM_URL_PLIST)
                {
                    _subItem.Url = _parts[0];
                }
                else
                {
                    _subItem.Url = yt.makeVideoUrl(_parts[0], false);
                }

                if (_parts.Count > 1)
                {
                    _subItem.Title = _parts[1];
                }

                int _duration;
                // Duration is set only when the third field parses as a positive integer. Values
                // such as "0", "-5" or text leave it at its default.
                if (_parts.Count > 2 && int.TryParse(_parts[2], out _duration) && _duration > 0)
                {
                    _subItem.Duration = _duration;
                }

                if (_parts.Count > 3)
                {
                    // When the fourth field starts with one string-table value, a second
                    // string-table value is put in front of it; otherwise it is used as is.
                    _subItem.ThumbnailUrl = (_parts[3].StartsWith(DebugMessages.StringTable.GetString(12864)) ? DebugMessages.StringTable.GetString(12870) : "") + _parts[3];
                }

                _subItem.State = DliItem.ItemState.Ready;
                _subItem.Thumbnail = null;

                DliItemInfo _subInfo = new DliItemInfo(0u, (List<DliItem>)null);
                _subItem.UserData = _subInfo;
                _subItem.Checked = true;
                _subInfo.BelongsToPlaylist = true;
                _subInfo.FullDownloadMode = true;
                _subInfo.InfoDetectedSuccessfully = true;
                _subInfo.OutputFolder = _info.OutputFolder;
                // VideoIndex is 1-based, so the first line gets 1. ParentId ties the sub-item back
                // to the playlist's info.
                _subInfo.VideoIndex = index + 1;
                _subInfo.ParentId = _info.Id;

                _info.AddSubItem(_subItem);
                ApplyConversionSettings(_subItem);
            }

            // VideoCount is 0 when SubItems is still null. Every sub-item above starts checked, so
            // the checked count equals the total.
            item.VideoCount = _info.SubItems == null ? 0 : _info.SubItems.Count;
            item.CheckedVideoCount = item.VideoCount;
            item.Duration = (int)_info.SelectedVideosDuration;
            (item.UserData as DliItemInfo).ItemsReadyToDownload = false;

            // The parent is handed to FinishSubItems on a separate thread, so this method goes
            // on without waiting for it.
            Thread _removeThread = new Thread(new ParameterizedThreadStart(FinishSubItems));
            _removeThread.Start(item);

            // Test mode needs the test-log setting at 1 and the Fast flag. In that mode the item
            // is logged and possibly removed, and no detection tasks are queued for its sub-items.
            if (GetProvider().get<int>(SettingKey.EnableTestLogs.ToString(), 0) == 1 && CommandLineHelper.Fast)
            {
                TestResult _result = TestResult.DetectionSuccess;
                if (CommandLineHelper.RemoveUrlAfterProcessing)
                {
                    try
                    {
                        // An exception while removing is recorded as a failed test-log entry and
                        // is not rethrown.
                        RemoveItems(new List<DliItem> { item });
                        WriteTestLog(item, _result, true);
                    }
                    catch (Exception)
                    {
                        WriteTestLog(item, _result, false);
                    }
                }
                else
                {
                    WriteTestLog(item, _result, true);
                }

                // The application exits only once nothing is pending and the Exit flag is set.
                if (!HasPendingItems() && CommandLineHelper.Exit)
                {
                    Application.Exit();
                    return;
                }
            }
            else if (_info.SubItems != null)
            {
                // Outside test mode, each sub-item is queued for detection with -1 as the last
                // argument.
                foreach (DliItem i in _info.SubItems)
                {
                    EnsureVideoDownloadHelper().AddTask(i, VideoDownloadHelper.Mode.Detect, -1);
                }
            }
        }

        #endregion

        /// <summary>The download list as kept on disk: restored at start, saved on exit.</summary>
        PlaylistStore playlistStore;
        readonly List<DliItem> readyItems = new List<DliItem>();

        /// <summary>Queued conversions may start only while the converter is idle.</summary>
        private bool _CanStartConversion()
        {
            return EnsureMediaConverter().isFinished;
        }

        /// <summary>A removed item that never completed leaves no partial download behind.</summary>
        private void _DeleteTempFiles(DliItem item)
        {
            // Nothing is deleted for a completed item, for an item without info, or when the
            // output file does not exist.
            DliItemInfo info;
            if (item.State == DliItem.ItemState.Completed || !DownloadHelpers.TryGetInfo(item, out info) || !File.Exists(info.OutputFileNameAfterDownloading))
                return;
            try
            {
                File.Delete(info.OutputFileNameAfterDownloading);
            }
            catch (Exception ex)
            {
                // A failed delete is logged and ignored, so the removal that called this carries
                // on.
                Log.Debug("Failed to delete " + info.OutputFileNameAfterDownloading + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Offers the update that the last update check found; with force, its result is shown
        /// whatever it was. The timer that asked is stopped, so the offer comes once.
        /// </summary>
        private void _ShowUpdateMessage(System.Windows.Forms.Timer timer, bool force)
        {
            if (timer != null)
                timer.Stop();
            if (force || updateChecker.Result == UpdateCheckResult.UpdateIsAvailable)
                OnUpdateCheckerComplete(updateChecker.Result, updateChecker.sWhatsNew);
        }

        /// <summary>Shows the "what's new" text that came with the last update check, if any.</summary>
        private void _ShowAnnouncementMessage()
        {
            if (!string.IsNullOrEmpty(updateChecker.sWhatsNew))
                MessageBox.Show(this, updateChecker.sWhatsNew, GetAppTitle(), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>Converting (tag lookup) is offered while the list holds a completed item.</summary>
        private void _UpdateConvertMenuEnabled()
        {
            bool completed = false;
            foreach (DliItem item in downloadView.Items)
                completed |= item.State == DliItem.ItemState.Completed;
            convertMenuItem.Enabled = completed;
        }

        /// <summary>The computer may sleep again once no item is downloading or converting.</summary>
        private void _UpdateSleepMode()
        {
            foreach (DliItem item in downloadView.Items)
            {
                // A single active item that is not paused is enough to leave the sleep state
                // unchanged. An empty view re-enables sleep.
                if (DownloadHelpers.IsItemActive(item) && item.State != DliItem.ItemState.Paused)
                    return;
            }
            SysUtils.ActivateSystemSleep();
        }
    }
}
