/*
 * Runs the playlist window's item context menu and a few of its buttons. The menu entries are
 * enabled according to the current selection. The handlers copy titles or URLs to the clipboard,
 * open URLs in a browser, export every URL to a text file, redownload, remove or clear items, and
 * open a completed download's location. Most handlers read the selection through
 * GetSelectedVideoItems, and removal works on itemListView or playlistView depending on
 * IsPlaylistFilterDisabled. After items change, UpdateVideosInfo and UpdateControlsState refresh
 * the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.RockIdHelper;
using AlnoZa.Utils;
using AlnoZa.YouTubeResources;
using AlnoZa.VideoUtils;
using AlnoZa.AppFxApi;
using DownloadTools;

namespace FreeAllDownload;

public partial class PlaylistForm : LocalizableForm, IPlaylist
{
  [MethodImpl(MethodImplOptions.NoInlining)]
  private void OnItemContextMenuOpening(object sender, CancelEventArgs e)
  {
    // The row under the cursor is selected before counting, so a right-click on an unselected row
    // makes the menu act on that row.
    playlistView.SelectItemAtPoint(WinApi.GetCursorPos());

    int selectedItemsCount = GetSelectedVideoItems().Count;

    removeMenuItem.Enabled = (selectedItemsCount > 0);

    copyUrlsMenuItem.Enabled = (selectedItemsCount > 0);

    openInBrowserMenuItem.Enabled = (selectedItemsCount > 0);

    // Select all depends on the playlist having any items at all, not on the selection.
    selectAllMenuItem.Enabled = (playlistInfo.SubItems.Count > 0);

    // Open location is offered only when exactly one item is selected and that item is Completed.
    openLocationMenuItem.Enabled = IsSingleItemCompleted();
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private bool HasNoCancelledSelection()
  {
    // Returns false as soon as any selected item is Completed, Failed or Cancelled, and returns
    // true when nothing is selected.
    foreach (DliItem item in GetSelectedVideoItems())
    {
      DliItem.ItemState state = item.State;

      if (state == DliItem.ItemState.Completed || state == DliItem.ItemState.Failed ||
          state == DliItem.ItemState.Cancelled)
      {
        return false;
      }
    }

    return true;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private bool IsSingleItemCompleted()
  {
    if (GetSelectedVideoItems().Count != 1)
    {
      return false;
    }

    return GetSelectedVideoItems()[0].State == DliItem.ItemState.Completed;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void CopyTitlesToClipboard(object sender, EventArgs e)
  {
    if (GetSelectedVideoItems().Count == 0)
    {
      return;
    }

    // Any exception from building or setting the clipboard text is swallowed, so a failed copy has
    // no visible effect.
    try
    {
      string msg = "";

      foreach (DliItem item in GetSelectedVideoItems())
      {
        // Entries are joined with CR LF, and a separator is added only once msg holds text, so
        // titles "A" and "B" give "A\r\nB".
        if (!String.IsNullOrEmpty(msg))
        {
          msg += '\x0d';
          msg += '\x0a';
        }

        msg += item.Title;
      }

      ClipboardHelper.SetText(msg);
    }
    catch (Exception) { }
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void CopyUrlsToClipboard(object sender, EventArgs e)
  {
    if (GetSelectedVideoItems().Count == 0)
    {
      return;
    }

    try
    {
      // Builds the same CR LF joined text as the title copy, here from each item's Url.
      string msg = "";

      foreach (DliItem item in GetSelectedVideoItems())
      {
        if (!String.IsNullOrEmpty(msg))
        {
          msg += '\x0d';
          msg += '\x0a';
        }

        msg += item.Url;
      }

      ClipboardHelper.SetText(msg);
    }
    catch (Exception) { }
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void OpenSelectedUrlsInBrowser(object sender, EventArgs e)
  {
    if (GetSelectedVideoItems().Count == 0)
    {
      return;
    }

    foreach (DliItem item in GetSelectedVideoItems())
    {
      string url = item.Url;

      // The loop ends at the first selected item with an empty URL, and later items are not
      // opened.
      if (String.IsNullOrEmpty(url))
      {
        return;
      }

      // A failed open is only logged, and the loop goes on to the next item.
      if (NetUtils.OpenUrlInBrowser(url) != NetUtils.ErrorCodes.NO_ERROR)
      {
        logger.Error("Error opening URL " + url + ". Try to open URL manually.");
      }
    }
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void SaveUrlsToFile(object sender, EventArgs e)
  {
    // Cancelling the dialog writes nothing.
    if (ExportListSaveFileDialog.ShowDialog(this) != DialogResult.OK)
    {
      return;
    }

    StringBuilder urlString = new StringBuilder();

    // Every playlist item is exported, not just the selection, with each URL followed by CR LF.
    for (int i = 0; i < playlistInfo.SubItems.Count; ++i)
    {
      urlString.AppendFormat("{0}\r\n", playlistInfo.SubItems[i].Url);
    }

    // StreamWriter creates the chosen file or overwrites it if it exists.
    StreamWriter fileStream = new StreamWriter(ExportListSaveFileDialog.FileName);

    fileStream.Write(urlString.ToString());
    fileStream.Close();
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void RedownloadSelectedItems(object sender, EventArgs e)
  {
    foreach (DliItem item in GetSelectedVideoItems())
    {
      // Each selected URL is passed to redownloadHandler, and nothing happens when no handler is
      // set.
      redownloadHandler?.Invoke(item.Url);
    }
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void RemoveSelectedItems(object sender, EventArgs e)
  {
    if (GetSelectedVideoItems().Count == 0)
    {
      // With no selection, the focused row is removed instead, and -1 means there is no focused
      // row. The index comes from itemListView when the filter is disabled and from playlistView
      // otherwise.
      int focusedIndex = IsPlaylistFilterDisabled() ? (itemListView.FocusedItem == null ? -1 : itemListView.FocusedItem.Index) : playlistView.FocusedIndex;

      if (focusedIndex != -1)
      {
        if (IsPlaylistFilterDisabled())
        {
          itemListView.Items.RemoveAt(focusedIndex);
        }
        else
        {
          playlistView.Items.Remove(playlistView.Items[focusedIndex], false);
        }
      }
    }

    else
    {
      foreach (DliItem item in GetSelectedVideoItems())
      {
        for (int i = 0; i < GetSelectedVideoItems().Count; ++i)
        {
          if (IsPlaylistFilterDisabled())
          {
            // The row is found by the item it holds, as earlier removals shift the row indexes.
            itemListView.Items.Remove(FindItemListRow(GetSelectedVideoItems()[i]));
          }
          else
          {
            playlistView.Items.Remove(GetSelectedVideoItems()[i], false);
          }
        }
      }
    }

    // Counts and control states are refreshed after any removal.
    UpdateVideosInfo();
    UpdateControlsState();
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void ResetItemList(object sender, EventArgs e)
  {
    // An empty playlist returns early, with no clearing and no refresh.
    if (playlistInfo.SubItems.Count == 0)
    {
      return;
    }

    // Both views are cleared so that neither keeps rows the other has lost.
    playlistView.Items.Clear();
    itemListView.Items.Clear();

    UpdateControlsState();
    UpdateVideosInfo();
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void OpenSelectedItemLocation(object sender, EventArgs e)
  {
    if (GetSelectedVideoItems().Count == 0)
    {
      return;
    }

    OpenItemLocation(GetSelectedVideoItems()[0]);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void OpenItemLocation(DliItem item)
  {
    // If the item's info cannot be read, no window is opened.
    if (!DownloadHelpers.TryGetInfo(item, out DliItemInfo dliItemInfo))
    {
      return;
    }

    // The converted file is preferred and the downloaded file is the fallback. If either exists,
    // its containing folder is opened.
    String outputFile = dliItemInfo.OutputFileNameAfterConversion;

    if (!File.Exists(outputFile))
    {
      outputFile = dliItemInfo.OutputFileNameAfterDownloading;
    }

    if (File.Exists(outputFile))
    {
      FileUtils.OpenContainingFolder(outputFile);

      return;
    }

    String outputFolder;

    // With no output file, the item's output folder is used if it exists, then outputFile if it is
    // a directory, and otherwise the configured OutputFolder setting.
    if (Directory.Exists(dliItemInfo.OutputFolder))
    {
      outputFolder = dliItemInfo.OutputFolder;
    }
    else if (Directory.Exists(outputFile))
    {
      outputFolder = outputFile;
    }
    else
    {
      outputFolder = SettingValues.getString(Defs.PN.OutputFolder.ToString());
    }

    FileUtils.OpenDirectory(outputFolder);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void OnDropDownClosing(object sender, ToolStripDropDownClosingEventArgs e)
  {
    // Closing the drop-down tells playlistView it is active again.
    playlistView.NotifyParentEvent(Dl2View.ParentEvent.Activated);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void ToggleSelectionState(object sender, EventArgs e)
  {
    // Applies the checkbox's state to the checked state of the items.
    SetItemsChecked(selectAllCheckBox.Checked, false);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private void ConfirmAndClose(object sender, EventArgs e)
  {
    // Setting DialogResult closes the form when it is shown modally, with OK as the result.
    DialogResult = DialogResult.OK;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  private Control GetActiveView()
  {
    // With the SimplifiedPlaylist setting on, itemListView is the active view, and otherwise it is
    // playlistView.
    if (SettingValues.getBool(Main.SettingKey.SimplifiedPlaylist.ToString()))
    {
      return itemListView;
    }

    return playlistView;
  }
}
