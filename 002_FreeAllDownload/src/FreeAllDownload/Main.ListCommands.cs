/*
 * Runs the download list's menu and toolbar commands on the main form: copying titles or links,
 * opening URLs or downloaded files, starting, stopping, removing, importing and exporting rows,
 * and clearing the history. Most handlers read downloadView.SelectedItems and pass the work on to
 * form methods such as ProcessUrls, RemoveItems or StartSelectedItems. playlistStore is the shared
 * state. ClearHistory empties, resets and saves it, while ApplyRefreshState and ReloadDownloadList
 * refresh or load it and then add its ready URLs back through ReloadViewItems. Several paths end
 * in UpdateMainDownloadControlButtons so the buttons match the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

using AlnoZa.Utils;
using AlnoZa.AppFx;
using DownloadQueueStore;
using DownloadTools;

namespace FreeAllDownload
{
	public partial class Main : DvsMain
	{
		#region Service

		[MethodImpl(MethodImplOptions.NoInlining)]
		void ApplyRefreshState(bool reloadItems = true)
		{
			if(Log.IsInfoEnabled)
				Log.Info(DebugMessages.StringTable.GetString(13438));
			// The playlist store is synchronized before the reload so ReloadViewItems sees the
			// current selection.
			SyncSelectionState(playlistStore);
			// Item-count refreshes stay off while ReloadViewItems adds rows and are turned back on
			// just before the single forced Refresh(true).
			downloadView.RefreshUpdateOnItemCountChanged = false;
			if(reloadItems)
				ReloadViewItems();
			downloadView.RefreshUpdateOnItemCountChanged = true;
			downloadView.Refresh(true);
			if(Log.IsInfoEnabled)
				Log.Info(DebugMessages.StringTable.GetString(13472));
		}
		#endregion

		#region Event handling

		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnClearHistoryClicked(object sender, EventArgs e)
		{
			ClearHistory();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void ClearHistory()
		{
			DliItem item = default(DliItem);
			using(List<DliItem>.Enumerator it = playlistStore.Items.GetEnumerator())
			{
				while(it.MoveNext())
				{
					item = it.Current;
					DetachItem(item);
					if(downloadView.Items.IndexOf(item) < 0)
						continue;
					ReleaseItem(item);
					downloadView.Items.Remove(item, false);
					downloadItems.Remove(item);
					processingItems.Remove(item);
				}
			}
			// Store items are cleared only after the loop has removed each item from the view,
			// downloadItems and processingItems.
			ClearStoreItems(playlistStore);
			using(List<DliItem>.Enumerator it = playlistStore.PendingItems.GetEnumerator())
			{
				while(it.MoveNext())
				{
					DetachItem(it.Current);
				}
			}
			// The clear time is stored as local DateTime ticks under LastClearHistoryTme before
			// ConfigureHistoryTimer runs.
			GetProvider().set(SettingKey.LastClearHistoryTme.ToString(), DateTime.Now.Ticks);
			ConfigureHistoryTimer();
			downloadView.Refresh();
			ResetStore(playlistStore);
			playlistStore.SaveItems(true);
			UpdateMainDownloadControlButtons();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnItemContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The row under the mouse is selected first, so UpdateItemMenus works on the row that
			// was right-clicked.
			downloadView.SelectItemAtPoint(WinApi.GetCursorPos());
			UpdateItemMenus();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnSettingsClicked(object sender, System.EventArgs e)
		{
			ShowSettingsDialog();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnAddUrlsAgainClicked(Object sender, System.EventArgs e)
		{
			if(0 == downloadView.SelectedItems.Count)
			{
				return;
			}
			// The URLs are joined with a separator from the string table. For example, selected
			// rows A and B give "A", the separator, then "B". All of ProcessUrls' flags are false
			// here, while ReloadViewItems passes true first.
			string urls = string.Empty;
			using(IEnumerator<DliItem> it = downloadView.SelectedItems.GetEnumerator())
			{
				while(it.MoveNext())
				{
					if(!string.IsNullOrEmpty(urls))
					{
						urls = urls + DebugMessages.StringTable.GetString(13506);
					}
					urls += it.Current.Url;
				}
			}
			ProcessUrls(urls, false, false, false, false, false);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnCopyTitlesClicked(Object sender, System.EventArgs e)
		{
			if(0 == downloadView.SelectedItems.Count)
			{
				return;
			}
			// Any exception from building the text or from the clipboard is swallowed, so a failed
			// copy gives no message. If every title is empty, SetText gets an empty string,
			// throws, and is caught here.
			try
			{
				string clipboardText = "";
				using(IEnumerator<DliItem> it = downloadView.SelectedItems.GetEnumerator())
				{
					while(it.MoveNext())
					{
						if(!string.IsNullOrEmpty(clipboardText))
						{
							clipboardText = clipboardText + DebugMessages.StringTable.GetString(13514);
						}
						clipboardText += it.Current.Title;
					}
				}
				Clipboard.SetText(clipboardText);
			}
			catch { }
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnCopyLinksClicked(Object sender, System.EventArgs e)
		{
			if(0 == downloadView.SelectedItems.Count)
			{
				return;
			}
			// The same join-and-copy steps as the titles command, using each row's Url and its own
			// separator string.
			try
			{
				string clipboardText = "";
				using(IEnumerator<DliItem> it = downloadView.SelectedItems.GetEnumerator())
				{
					while(it.MoveNext())
					{
						if(!string.IsNullOrEmpty(clipboardText))
						{
							clipboardText = clipboardText + DebugMessages.StringTable.GetString(13522);
						}
						clipboardText += it.Current.Url;
					}
				}
				Clipboard.SetText(clipboardText);
			}
			catch { }
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnOpenInBrowserClicked(Object sender, System.EventArgs e)
		{
			if(0 == downloadView.SelectedItems.Count)
			{
				return;
			}
			using(IEnumerator<DliItem> it = downloadView.SelectedItems.GetEnumerator())
			{
				DliItem item;
				string url;
				// The loop returns at the first selected item with an empty URL, so items after it
				// are not opened. A non-zero result from OpenUrlInBrowser is logged together with
				// the URL.
				while(it.MoveNext())
				{
					item = it.Current;
					url = item.Url;
					if(string.IsNullOrEmpty(url))
					{
						return;
					}
					if(0 != NetUtils.OpenUrlInBrowser(url))
					{
						Log.Error(DebugMessages.StringTable.GetString(13530) + url + DebugMessages.StringTable.GetString(13572));
					}
				}//for
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnOpenDownloadedFileClicked(Object sender, System.EventArgs e)
		{
			DliItem item;
			string fileName = null;
			if(0 == downloadView.SelectedItems.Count)
			{
				return;
			}

			using(IEnumerator<DliItem> it = downloadView.SelectedItems.GetEnumerator())
			{
				while(it.MoveNext())
				{
					item = it.Current;
					// The name comes from the row's DliItemInfo. The loop stops at the first item
					// that has no output file name.
					fileName = (item.UserData as DliItemInfo).OutputFileNameAfterDownloading;
					if(string.IsNullOrEmpty(fileName))
						return;
					var psi = new ProcessStartInfo(fileName);
					psi.WindowStyle = ProcessWindowStyle.Maximized;
					Process.Start(psi);
				}
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnListKeyAction(Object sender, System.EventArgs e)
		{
			int i = -1;
			// While a row is being edited, the key does nothing.
			if(downloadView.IsEditing)
			{
				return;
			}
			if(0 != downloadView.SelectedItems.Count)
			{
				// With a selection, all selected rows are removed and the method returns before
				// UpdateMainDownloadControlButtons.
				RemoveItems(downloadView.SelectedItems);
				return ;
			}
			i = downloadView.FocusedIndex;
			if(-1 != i)
			{
				// With no selection, only the focused row, if any, is removed.
				RemoveItem(downloadView.Items[i], false);
			}
			UpdateMainDownloadControlButtons();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnClearListClicked(Object sender, System.EventArgs e)
		{
			RemoveItems(null);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnStartClicked(System.Object sender, System.EventArgs e)
		{
			// With no selection, ResumePausedItem gets null and ProcessViewItems then works on the
			// list. With a selection, only the selected rows are started.
			if(0 == downloadView.SelectedItems.Count)
			{
				ResumePausedItem(null);
				ProcessViewItems();
			}
			else
			{
				StartSelectedItems(sender, e);
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnStopClicked(System.Object sender, System.EventArgs e)
		{
			// Stop mirrors start: null when nothing is selected, otherwise the selected rows.
			if(0 == downloadView.SelectedItems.Count)
			{
				StopDownloadingItem(null);
			}
			else
			{
				StopSelectedItems(sender, e);
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnExportListClicked(object sender, System.EventArgs e)
		{
			int i;
			StringBuilder fileContents ;
			int len ;
			System.IO.StreamWriter fileToWrite;
			if(DialogResult.OK != saveFileDialog.ShowDialog(this))
			{
				return;
			}
			len = downloadView.Items.Count;
			fileContents = new StringBuilder();
			// Rows are written from last to first, so rows A, B, C end up in the file as C, B, A,
			// each line shaped by a string-table format.
			for(i = len - 1; i >= 0; i--)
			{
				fileContents.AppendFormat(DebugMessages.StringTable.GetString(13600), downloadView.Items[i].Url);
			}
			fileToWrite = new System.IO.StreamWriter(saveFileDialog.FileName);
			fileToWrite.Write(fileContents.ToString());
			fileToWrite.Close();
			// After the writer is closed, the builder's length and capacity are set to zero.
			fileContents.Length = 0;
			fileContents.Capacity = 0;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnImportListClicked(object sender, System.EventArgs e)
		{
			if(DialogResult.OK==openFileDialog.ShowDialog(this))
			{
				// The chosen file's path, not its contents, is passed to ProcessUrl.
				ProcessUrl(openFileDialog.FileName, false, false);
			}
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnRefreshEnabled(object sender, System.EventArgs e)
		{
			ApplyRefreshState(true);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnReloadRequested(object sender, System.EventArgs e)
		{
			ReloadDownloadList();
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		void OnRetryAfterVerificationClicked(object sender, System.EventArgs e)
		{
			// An empty list has no first row to retry.
			if(downloadView.Items.Count == 0)
			{
				return;
			}
			// Only row 0 is retried, and only after the user confirms.
			DliItem item = downloadView.Items[0];
			if(!ConfirmRetryDownload())
			{
				return;
			}
			// The URL is kept in pollTimer.Tag before the row is removed, so it is still available
			// after removal.
			pollTimer.Tag = item.Url;
			pollTimer.Start();
			RemoveItems(new List<DliItem>() { item });
			ShowWaitDialog();
		}
		#endregion

		/// <summary>The store's Items follow the finished rows of the list (the history of this run).</summary>
		void SyncSelectionState(PlaylistStore store)
		{
			store.RefreshItems();
		}

		void ClearStoreItems(PlaylistStore store)
		{
			store.Items.Clear();
		}

		void ResetStore(PlaylistStore store)
		{
			store.Reset();
		}

		/// <summary>An item leaving the history loses its cover file.</summary>
		void DetachItem(DliItem item)
		{
			DownloadHelpers.DeleteItemFiles(item);
		}

		/// <summary>The row's thumbnail is freed before the row leaves the view.</summary>
		void ReleaseItem(DliItem item)
		{
			// The null check lets this run more than once on the same item. Setting Thumbnail to
			// null afterwards keeps later code from reaching the disposed image.
			if (item.Thumbnail == null)
				return;
			item.Thumbnail.Dispose();
			item.Thumbnail = null;
		}

		/// <summary>Reads the saved list again and adds its links.</summary>
		void ReloadDownloadList()
		{
			playlistStore.Load();
			ReloadViewItems();
		}

		/// <summary>
		/// The links saved with the list (items not yet downloaded) are added again and detected
		/// anew, each at the top: the store lists them bottom row first, so the rows come back in
		/// their order. Finished items stay in the history.
		/// </summary>
		void ReloadViewItems()
		{
			// The URLs are joined one per line, with ProcessUrls' first flag set to true. An empty
			// list makes no call.
			IList<string> urls = playlistStore.GetReadyUrls();
			if (urls.Count > 0)
				ProcessUrls(string.Join(Environment.NewLine, urls), true, false, false, false, false);
		}

		void UpdateMainDownloadControlButtons()
		{
			// Called after removals and history clearing so the control states follow the list.
			UpdateControlStates();
		}
	}
}
