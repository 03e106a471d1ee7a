/*
 * Handles the actions raised on rows of the download list, plus the toolbar commands that sit
 * alongside them. HandleRowAction switches on the action type and hands each event to a helper:
 * error display, playlist editing, the stream menu, start, stop, pause, play, or opening the
 * item's URL. BuildFormatMenu fills the shared contextMenu and stores the item info in its Tag and
 * each StreamDef in its entry's Tag. FormatMenuItemClick reads those tags back and calls
 * SelectFormat, so it only acts after the menu has been built. OnDownloadClicked sets the shared
 * autoDownloadEnabled flag and OnCancelAllClicked clears it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.dlhpr_extern;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using DownloadTools;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        /// <summary>
        /// Every branch returns, so each event triggers at most one action. Click, selection, check
        /// and combo events fall through to a plain return.
        /// </summary>
        private void HandleRowAction(object sender, Dl2View.RowActionEventArgs e)
        {
            if (Log.IsTraceEnabled)
            {
                Log.Trace(DebugMessages.StringTable.Get(13840) + e.ActionType.ToString());
            }
            switch (e.ActionType)
            {
                case ListItemActionType.DoubleClick:
                    // Double-click checks in priority order. A failed item shows its error first.
                    // Otherwise a multi item that is not still opening goes to the playlist
                    // editor. Only a completed single item opens its output; any other state does
                    // nothing.
                    if (e.Item.State == DliItem.ItemState.Failed)
                    {
                        HandleDownloadError(e.Item);
                    }
                    else if (e.Item.IsMultiItem && e.Item.State != DliItem.ItemState.Opening)
                    {
                        PL_Edit(e.Item);
                    }
                    else if (e.Item.State == DliItem.ItemState.Completed)
                    {
                        OnOpenOutputClick(sender, null);
                    }
                    return;
                case ListItemActionType.RemoveButtonClicked:
                    if (e.Item == null)
                    {
                        return;
                    }
                    // Totals and control states are recomputed after removal so that overall
                    // progress and enabled buttons no longer count the removed row.
                    RemoveItem(e.Item, false);
                    RefreshTotalProgress();
                    UpdateControlStates();
                    return;
                case ListItemActionType.FormatButtonClicked:
                    {
                        // Multi items have no per-stream menu, so the format button opens the
                        // editor for them instead.
                        if (e.Item.IsMultiItem)
                        {
                            PL_Edit(e.Item);
                            return;
                        }
                        DliItemInfo dliItemInfo;
                        // The stream menu is offered only when there are at least two streams and
                        // at least one has a known video format. For example, three streams that
                        // are all MEDIA_FORMAT_TYPE_UNKNOWN leave allFormatsUnknown true, so the
                        // view is only notified as activated.
                        if (DownloadHelpers.TryGetInfo(e.Item, out dliItemInfo) && dliItemInfo.StreamDefs != null && dliItemInfo.StreamDefs.Count > 1)
                        {
                            // The flag is seeded from the first stream and then ANDed with every
                            // stream, the first one included, so a single known format makes it
                            // false.
                            bool allFormatsUnknown = dliItemInfo.StreamDefs[0].VideoFormat == WebMediaFormatType.MEDIA_FORMAT_TYPE_UNKNOWN;
                            foreach (VssHelpers.StreamDef streamDef in dliItemInfo.StreamDefs)
                            {
                                allFormatsUnknown &= (streamDef.VideoFormat == WebMediaFormatType.MEDIA_FORMAT_TYPE_UNKNOWN);
                            }
                            if (!allFormatsUnknown)
                            {
                                ShowStreamMenu(e.Item);
                                return;
                            }
                        }
                        // Reached for single items with fewer than two streams, no info, or only
                        // unknown formats.
                        downloadView.NotifyParentEvent(Dl2View.ParentEvent.Activated);
                        return;
                    }
                case ListItemActionType.StartButtonClicked:
                    // For FreeYouTubeToDVDConverter with cancelAllButton disabled, start goes
                    // through OnDownloadClicked, which also honours the cancel state and starts
                    // with no specific item.
                    if (Programs.GetProgramID(Id) == Programs.ID.FreeYouTubeToDVDConverter && !cancelAllButton.Enabled)
                    {
                        OnDownloadClicked(sender, null);
                        return;
                    }
                    // The banner is requested before the download starts, the same way
                    // OnDownloadClicked does it.
                    getBannerParamsAndShowBannerInThread(100);
                    // Passing the row starts that item alone; OnDownloadClicked passes null
                    // instead.
                    StartDownload(e.Item);
                    return;
                case ListItemActionType.StopButtonClicked:
                    // Stop tears the single item down through CleanUp; cancel-all calls the same
                    // method with null.
                    CleanUp(e.Item);
                    return;
                case ListItemActionType.CancelOpeningClick:
                    // Any answer other than Yes leaves parsing running.
                    if (MessageBoxEx.Show(this, DebugMessages.StringTable.Get(13956), Application.ProductName, MessageBoxButtons.YesNo) != DialogResult.Yes)
                    {
                        return;
                    }
                    StopPlaylistParsing(e.Item);
                    return;
                case ListItemActionType.OutputFolderButtonClicked:
                    OpenOutputFolder();
                    return;
                case ListItemActionType.LearnMoreButtonClicked:
                    HandleDownloadError(e.Item);
                    return;
                case ListItemActionType.TitleChanged:
                    if (e.Item.IsMultiItem)
                    {
                        // For a renamed multi item, PrepareOutputFolder is re-run with the current
                        // output folder from getOutputFolder. Renaming a single item has no effect
                        // here.
                        PrepareOutputFolder(e.Item, getOutputFolder());
                        return;
                    }
                    return;
                case ListItemActionType.PauseButtonClicked:
                    // Pause goes through StopDownloadingItem, unlike Stop, which calls CleanUp.
                    StopDownloadingItem(e.Item);
                    return;
                case ListItemActionType.PlayButtonClicked:
                    {
                        if (e.Item.IsMultiItem)
                        {
                            return;
                        }
                        // The converted file is preferred. If it does not exist on disk, the
                        // downloaded file's path is used instead, and Process.Start opens it with
                        // the associated application.
                        string fileName = (e.Item.UserData as DliItemInfo).OutputFileNameAfterConversion;
                        if (!File.Exists(fileName))
                        {
                            fileName = (e.Item.UserData as DliItemInfo).OutputFileNameAfterDownloading;
                        }
                        Process.Start(fileName);
                        return;
                    }
                case ListItemActionType.DoubleClickCtrl:
                    {
                        string url = e.Item.Url;
                        if (string.IsNullOrEmpty(url))
                        {
                            return;
                        }
                        // A non-zero result from OpenUrlInBrowser is only logged; nothing is shown
                        // to the user.
                        if (NetUtils.OpenUrlInBrowser(url) != 0)
                        {
                            Log.Error(DebugMessages.StringTable.Get(13886) + url + DebugMessages.StringTable.Get(13928));
                        }
                        return;
                    }
                case ListItemActionType.Click:
                case ListItemActionType.MouseRightButtonClicked:
                case ListItemActionType.ComboIndexChanged:
                case ListItemActionType.SelectedStateChanged:
                case ListItemActionType.CheckClicked:
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Only playlist items have parsing to stop. The shared playlistParser is stopped without
        /// reference to the item passed in. Exceptions from Stop are caught and not rethrown.
        /// </summary>
        private void StopPlaylistParsing(DliItem item)
        {
            if (item.Kind != DliItem.ItemKind.Playlist)
            {
                return;
            }
            if (playlistParser != null)
            {
                try
                {
                    playlistParser.Stop();
                }
                catch (Exception e)
                {
                    e.ToString();
                }
            }
        }

        private void BuildFormatMenu(DliItemInfo itm)
        {
            // The menu is rebuilt from scratch on each call, so entries from a previous item never
            // remain.
            contextMenu.Items.Clear();
            contextMenu.Tag = itm;
            VssHelpers.StreamDef selectedStream = itm.GetSelectedFormat();
            VssHelpers.StreamDef bestAudioStream = itm.GetBestAudioStream();
            // The best audio stream's size, or 0 when there is none, is passed into every label.
            ulong audioSize = (bestAudioStream != null) ? bestAudioStream.Size : 0UL;
            foreach (VssHelpers.StreamDef stream in itm.StreamDefs)
            {
                string label = VssHelpers.StreamDefToLongString(stream, audioSize);
                ToolStripMenuItem item = new ToolStripMenuItem(label);
                item.Click += this.FormatMenuItemClick;
                item.Tag = stream;
                // The entry matching the currently selected stream is shown checked.
                if (selectedStream.Equals(stream))
                {
                    item.Checked = true;
                }
                contextMenu.Items.Add(item);
            }
            // The fixed tail of the menu is a separator, the download entry, another separator,
            // and the best-audio entry.
            contextMenu.Items.Add(new ToolStripSeparator());
            contextMenu.Items.Add(downloadMenuItem);
            contextMenu.Items.Add(new ToolStripSeparator());
            contextMenu.Items.Add(bestAudioMenuItem);
        }

        private void FormatMenuItemClick(object sender, EventArgs e)
        {
            // The event is ignored unless BuildFormatMenu has set the menu's Tag and the sender is
            // a menu item carrying a StreamDef. Only the stream's Id is passed on to SelectFormat.
            DliItemInfo dliItemInfo = contextMenu.Tag as DliItemInfo;
            if (dliItemInfo == null)
            {
                return;
            }
            if (!(sender is ToolStripMenuItem))
            {
                return;
            }
            if ((sender as ToolStripMenuItem).Tag == null)
            {
                return;
            }
            ulong id = ((sender as ToolStripMenuItem).Tag as VssHelpers.StreamDef).Id;
            SelectFormat(dliItemInfo, id);
        }

        private void OnDownloadClicked(object sender, EventArgs e)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug(DebugMessages.StringTable.Get(14092));
            }
            bool cancelled;
            // When the cancel state reads true the click does nothing. Otherwise
            // autoDownloadEnabled is set, the banner is requested, and StartDownload(null) starts
            // without a specific item.
            ReadCancelState(out cancelled);
            if (cancelled)
            {
                return;
            }
            autoDownloadEnabled = true;
            getBannerParamsAndShowBannerInThread(100);
            StartDownload(null);
        }

        private void PasteUrlsFromClipboard(object sender, EventArgs e)
        {
            // A paste is refused whenever the paste button is disabled, whichever control raised
            // the event.
            if (!pasteButton.Enabled)
            {
                return;
            }
            // Only text is accepted from the clipboard; it is passed to ProcessUrls unchanged.
            if (!Clipboard.ContainsText())
            {
                return;
            }
            string text = Clipboard.GetText();
            Trace.WriteLine(text);
            ProcessUrls(text, false, false, true, false, false);
        }

        private void OnCancelAllClicked(object sender, EventArgs e)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug(DebugMessages.StringTable.Get(14148));
            }
            // Clearing the flag stops automatic downloads after detection. The progress display is
            // reset before CleanUp(null) tears everything down.
            autoDownloadEnabled = false;
            changeProgressState(UIProgressState.NoProgress);
            CleanUp(null);
        }

        private void SelectFormat(DliItemInfo itm, ulong streamDefId)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug(DebugMessages.StringTable.Get(14196));
            }
            DliItem dliItem;
            // The item is looked up among top-level rows by the info's Id; if it is missing,
            // nothing changes.
            if (!TryFindTopItem(itm.Id, out dliItem))
            {
                return;
            }
            VssHelpers.StreamDef bestAudioStream = itm.GetBestAudioStream();
            ulong audioSize = (bestAudioStream != null) ? bestAudioStream.Size : 0UL;
            // Multi items keep their formats unchanged.
            if (dliItem.IsMultiItem)
            {
                return;
            }
            // The new id is stored first so that GetSelectedFormat returns the chosen stream. That
            // stream then refreshes the row's format label and estimated size, both computed with
            // the best audio size.
            itm.SelectedItemFileId = streamDefId;
            dliItem.SelectedFormat = VssHelpers.StreamDefToLongString(itm.GetSelectedFormat(), audioSize);
            dliItem.EstimatedSize = VssHelpers.GetStreamSizeStr(itm.GetSelectedFormat(), audioSize);
            if (Log.IsDebugEnabled)
            {
                Log.Debug(DebugMessages.StringTable.Get(14274));
            }
        }

        private string BuildArgumentString(string first, string second, string third)
        {
            // first and second are joined directly, and third is placed between two string-table
            // pieces.
            return string.Concat(new string[]
            {
                first,
                second,
                DebugMessages.StringTable.Get(14352),
                third,
                DebugMessages.StringTable.Get(14358)
            });
        }

        /// <summary>Set by the Download button: items are downloaded as soon as their detection ends.</summary>
        bool autoDownloadEnabled;
    }
}
