using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.VideoUtils;
using AlnoZa.Utils;
using AlnoZa.AppFxApi;
using DownloadTools;

namespace FreeAllDownload
{
	public partial class PlaylistForm : LocalizableForm, IPlaylist
	{
		#region Methods
		
		/// <summary>
		/// Inverts the check on each item that ShouldItemBeChecked allows. Active items may prompt
		/// the user, one dialog per item.
		/// </summary>
		private void ToggleCheckedItems(object sender, EventArgs e)
		{
			foreach (DliItem diChild in playlistInfo.SubItems)
			{
				if (ShouldItemBeChecked(diChild) == false)
				{
					continue;
				}
				diChild.Checked = !diChild.Checked;
			}
			GetActiveView().Invalidate();
			UpdateVideosInfo();
			UpdateButtonsState();
		}

		/// <summary>
		/// This walks playlistView.Items, while the other bulk methods walk playlistInfo.SubItems.
		/// </summary>
		private void CheckAllItems(object sender, EventArgs e)
		{
			foreach (DliItem child in playlistView.Items)
			{
				if (ShouldItemBeChecked(child) == false)
				{
					continue;
				}
				child.Checked = true;
			}
			GetActiveView().Invalidate();
			UpdateVideosInfo();
			UpdateButtonsState();
		}

		private void SetItemsChecked(bool state, bool selectedOnly = false)
		{
			// The ItemChecked handler is detached for the bulk change so it does not fire once per
			// item, and it is attached again below. Both steps depend on the same Visible check,
			// so that check must not change while this method runs.
			if (itemListView.Visible)
			{
				itemListView.ItemChecked -= new ItemCheckedEventHandler(OnItemListViewItemChecked);
			}

			IList<DliItem> items;
			if (selectedOnly)
			{
				items = GetSelectedVideoItems();
			}
			else
			{
				items = playlistInfo.SubItems;
			}

			foreach (DliItem diChild in items)
			{
				if (ShouldItemBeChecked(diChild) == false)
				{
					continue;
				}
				diChild.Checked = state;
			}
			GetActiveView().Invalidate();

			if (itemListView.Visible)
			{
				itemListView.ItemChecked += new ItemCheckedEventHandler(OnItemListViewItemChecked);
			}
			UpdateVideosInfo();
			UpdateButtonsState();
		}

		private void OnRowAction(object sender, Dl2View.RowActionEventArgs e)
		{
			DliItemInfo info;
			switch (e.ActionType)
			{
				case ListItemActionType.CheckClicked:
					SetItemChecked(e.Item, (bool)e.Param);
					UpdateButtonsState();
					break;
				case ListItemActionType.OutputFolderButtonClicked:
					OpenItemLocation(e.Item);
					break;
				case ListItemActionType.FormatButtonClicked:
					ChangeItemFormat(e.Item);
					break;
				case ListItemActionType.LearnMoreButtonClicked:
					if (removeItemHandler != null)
					{
						removeItemHandler(e.Item, 0);
					}
					break;
				case ListItemActionType.PlayButtonClicked:
					if (!DownloadHelpers.GetRelatedDliItemInfo(e.Item, out info))
					{
						return;
					}
					// The converted file is preferred. If it is not on disk, the downloaded file
					// is launched instead.
					string fileName = info.OutputFileNameAfterConversion;
					if (!File.Exists(fileName))
					{
						fileName = info.OutputFileNameAfterDownloading;
					}
					UrlLauncher.Launch(fileName);
					break;
				case ListItemActionType.StartButtonClicked:
					if (!DownloadHelpers.GetRelatedDliItemInfo(e.Item, out info))
					{
						return;
					}
					// startItemHandler is called without a null check, unlike pauseItemHandler
					// below. The current playlist item is passed with the child's Id.
					startItemHandler(currentItem, info.Id);
					break;
				case ListItemActionType.PauseButtonClicked:
					if (!DownloadHelpers.GetRelatedDliItemInfo(e.Item, out info))
					{
						return;
					}
					if (pauseItemHandler != null)
					{
						pauseItemHandler(currentItem, info.Id);
					}
					break;
			}
		}

		/// <summary>
		/// Returns true only for items the caller may set freely, meaning items with related info
		/// that are neither active nor finished. For a Downloading or Converting item it pauses the
		/// item and asks the user, and on No it restarts the item. A Paused item is asked about but
		/// not paused or restarted. In both cases it sets Checked itself and returns false, so
		/// callers must not overwrite it.
		/// </summary>
		private bool ShouldItemBeChecked(DliItem fi)
		{
			DliItemInfo info;
			bool isPaused;

			if (!DownloadHelpers.GetRelatedDliItemInfo(fi, out info))
			{
				return false;
			}

			if (fi.State == DliItem.ItemState.Downloading ||
				fi.State == DliItem.ItemState.Converting ||
				fi.State == DliItem.ItemState.Paused)
			{
				if (fi.State == DliItem.ItemState.Paused)
				{
					isPaused = true;
				}
				else
				{
					isPaused = false;
				}

				// A running item is paused first so it makes no progress while the dialog is open.
				if (!isPaused && pauseItemHandler != null)
				{
					pauseItemHandler(currentItem, info.Id);
				}

				string _msMessageBoxText = CoreUtils.StringFormat(
					StringResourcesHelper.GetString("AreYouSureYouWantRemoveVideoFile"),
					StringResourcesHelper.GetString("Video"),
					StringResourcesHelper.GetString("Audio"));

				if (MessageBox.Show(this, _msMessageBoxText, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// Yes means the user agreed to drop the item, so it is unchecked. The item
					// stays paused if this method paused it.
					fi.Checked = false;
					return false;
				}

				// Only an item this method paused is restarted. An item that was already paused
				// stays paused.
				if (!isPaused && startItemHandler != null)
				{
					startItemHandler(currentItem, info.Id);
				}
				fi.Checked = true;
				return false;
			}

			// Finished items keep their check state, and every toggle or select-all call skips
			// them.
			if (fi.State == DliItem.ItemState.Completed || fi.State == DliItem.ItemState.Failed ||
				fi.State == DliItem.ItemState.Cancelled)
			{
				return false;
			}

			return true;
		}

		private void SetItemChecked(DliItem di, bool value)
		{
			if (ShouldItemBeChecked(di))
			{
				di.Checked = value;
				// A Ready item checked while the parent download is in progress is marked Ready if
				// the parent is paused and Completed otherwise.
				if (di.State == DliItem.ItemState.Ready && di.Checked && currentItem.IsInProgress)
				{
					di.State = (currentItem.State == DliItem.ItemState.Paused) ? DliItem.ItemState.Ready : DliItem.ItemState.Completed;
				}
			}
			// This runs even when ShouldItemBeChecked refused the change, so the duration and info
			// stay in step with the dialog's outcome.
			UpdateSelection(value);
		}

		private void UpdateSelection(bool state)
		{
			// The cast drops any fractional part of SelectedVideosDuration.
			currentItem.Duration = (int)playlistInfo.SelectedVideosDuration;

			bool hasActive = false;
			bool hasCompleted = false;
			foreach (DliItem di in playlistInfo.SubItems)
			{
				if (di.IsInProgress)
				{
					hasActive = true;
				}
				else if (di.State == DliItem.ItemState.Completed)
				{
					hasCompleted = true;
				}
				// Both flags are all that is needed, so the scan stops early.
				if (hasActive && hasCompleted)
				{
					break;
				}
			}

			// This runs on an uncheck when nothing is in progress and at least one item is
			// completed. It passes 0 to batchActionHandler and leaves the download state inactive.
			if (!hasActive && !state && hasCompleted)
			{
				if (batchActionHandler != null)
				{
					batchActionHandler(currentItem, 0);
				}
				UpdateDownloadState(false);
			}

			UpdateVideosInfo();
		}

		private void OnSelectAllClicked(object sender, EventArgs e)
		{
			SetItemsChecked(true, false);
		}

		private void OnDeselectAllClicked(object sender, EventArgs e)
		{
			SetItemsChecked(false, false);
		}

		private void OnSelectAllMenuClicked(object sender, EventArgs e)
		{
			SetItemsChecked(true, false);
		}

		private void OnDeselectAllMenuClicked(object sender, EventArgs e)
		{
			SetItemsChecked(false, false);
		}

		private void OnSearchTextChanged(object sender, EventArgs e)
		{
			lock (searchTextBox)
			{
				UpdateSearchResults();
			}
		}

		private void _searchTermTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Back)
			{
				RemoveLastLetter(searchTextBox);
			}
		}

		private void _mediaFormatsListView_SortById(object sender, EventArgs e)
		{
			_playlistMediaItemDLSort(MediaFormatHelper.SortType.ById);
		}

		private void OnSortByTitle(object sender, EventArgs e)
		{
			_playlistMediaItemDLSort(MediaFormatHelper.SortType.ByTitle);
		}

		private void OnSortByDuration(object sender, EventArgs e)
		{
			_playlistMediaItemDLSort(MediaFormatHelper.SortType.ByDuration);
		}

		private void OnSortBySize(object sender, EventArgs e)
		{
			_playlistMediaItemDLSort(MediaFormatHelper.SortType.BySize);
		}

		private void OnSortByUploadDate(object sender, EventArgs e)
		{
			_playlistMediaItemDLSort(MediaFormatHelper.SortType.ByUploadDate);
		}

		private void OnSelectSelectedClicked(object sender, EventArgs e)
		{
			SetItemsChecked(true, true);
		}
		
		private void OnDeselectSelectedClicked(object sender, EventArgs e)
		{
			SetItemsChecked(false, true);
		}
		
		private bool HasFailedItems()
		{
			foreach (DliItem subItem in playlistInfo.SubItems)
			{
				if (subItem.State == DliItem.ItemState.Failed)
				{
					return true;
				}
			}
			return false;
		}

		#endregion
    }
}
