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
using AlnoZa.Presets;
using AlnoZa.Resources;
using AlnoZa.YouTubeResources;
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
					if (learnMoreHandler != null)
					{
						learnMoreHandler(e.Item, 0);
					}
					break;
				case ListItemActionType.PlayButtonClicked:
					if (!DownloadHelpers.TryGetInfo(e.Item, out info))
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
					if (!DownloadHelpers.TryGetInfo(e.Item, out info))
					{
						return;
					}
					// The current playlist item is passed with the child's Id.
					if (startItemHandler != null)
					{
						startItemHandler(currentItem, info.Id);
					}
					break;
				case ListItemActionType.PauseButtonClicked:
					if (!DownloadHelpers.TryGetInfo(e.Item, out info))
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

			if (!DownloadHelpers.TryGetInfo(fi, out info))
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
			// completed. It passes 0 to cancelActionHandler and leaves the download state inactive.
			if (!hasActive && !state && hasCompleted)
			{
				if (cancelActionHandler != null)
				{
					cancelActionHandler(currentItem, 0);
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

		private void UncheckAllItems(object sender, EventArgs e)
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

		private void OnSearchTextBoxKeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Back)
			{
				RemoveLastLetter(searchTextBox);
			}
		}

		private void OnSortByIndex(object sender, EventArgs e)
		{
			ApplySort(MediaFormatHelper.SortType.ById);
		}

		private void OnSortByTitle(object sender, EventArgs e)
		{
			ApplySort(MediaFormatHelper.SortType.ByTitle);
		}

		private void OnSortByDuration(object sender, EventArgs e)
		{
			ApplySort(MediaFormatHelper.SortType.ByDuration);
		}

		private void OnSortBySize(object sender, EventArgs e)
		{
			ApplySort(MediaFormatHelper.SortType.BySize);
		}

		private void OnSortByUploadDate(object sender, EventArgs e)
		{
			ApplySort(MediaFormatHelper.SortType.ByUploadDate);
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

		#region Construction and IPlaylist

		/// <summary>The playlist item shown, and its info with the videos.</summary>
		private DliItem currentItem;
		private DliItemInfo playlistInfo;
		private PropsProvider propsProvider;
		/// <summary>The presets, in the order of Defs.PN.DesiredVideoQuality, and the one chosen in the main window.</summary>
		private IList<Preset> presetList;
		private Preset defaultPreset;
		private string outputFolder;
		private readonly List<Preset> selectedPresets = new List<Preset>();
		private DliSorting.DliItemComparer sortComparer;
		private readonly object syncRoot = new object();
		private readonly ILogWriter logger = DvsMain.Log;
		private ToolStripMenuItem showAllFormatsMenuItem, qualityMenu;
		/// <summary>True while the check marks of the simplified list are set from the videos, which is no change by the user.</summary>
		private bool syncingChecks;

		private TaskActionClickDelegate showAllFormatsClickHandler, learnMoreHandler, cancelActionHandler, startItemHandler, pauseItemHandler;
		private VoidStringDelegate redownloadHandler;
		private VoidDelegate setDefaultFormatHandler;
		private TagsClickDelegate tagsClickHandler;

		private static string ShowAllFormatsText
		{
			get { return Strings.ShowAllFormatsForThisVideo; }
		}

		public PlaylistForm(PropsProvider provider)
		{
			InitializeComponent();
			propsProvider = provider;
			updateTimer.Interval = 1000;
			itemListView.ItemChecked += new ItemCheckedEventHandler(OnItemListViewItemChecked);
			searchTextBox.TextChanged += new EventHandler(OnSearchTextChanged);
		}

		/// <summary>The "learn more" of a video's error.</summary>
		public event TaskActionClickDelegate LearnMoreActionClick
		{
			add { learnMoreHandler += value; }
			remove { learnMoreHandler -= value; }
		}

		/// <summary>Ends the playlist's download when the videos left unchecked leave nothing to download.</summary>
		public event TaskActionClickDelegate CancelActionClick
		{
			add { cancelActionHandler += value; }
			remove { cancelActionHandler -= value; }
		}

		/// <summary>Puts a video's link into the download list again.</summary>
		public event VoidStringDelegate RedownloadActionClick
		{
			add { redownloadHandler += value; }
			remove { redownloadHandler -= value; }
		}

		/// <summary>A new default format was chosen from a video's format list.</summary>
		public event VoidDelegate setDefaultFormatClick
		{
			add { setDefaultFormatHandler += value; }
			remove { setDefaultFormatHandler -= value; }
		}

		/// <summary>Edits the tags of the selected videos.</summary>
		public event TagsClickDelegate TagsButtonClick
		{
			add { tagsClickHandler += value; }
			remove { tagsClickHandler -= value; }
		}

		/// <summary>Plain rows for screen readers.</summary>
		public bool Blind
		{
			get { return playlistView.Blind; }
			set { playlistView.Blind = value; }
		}

		/// <summary>
		/// Shows the videos of a playlist item to be checked. The output folder gives the free disk
		/// space; the presets fill the default-format list, with selectedPreset as the current one.
		/// </summary>
		public DialogResult ShowDialog(DliItem item, string outputFolder, IList<Preset> presets, Preset selectedPreset)
		{
			currentItem = item;
			playlistInfo = item.UserData as DliItemInfo;
			// A playlist not opened yet has no videos to choose from.
			if (playlistInfo == null || playlistInfo.SubItems == null)
			{
				return DialogResult.Cancel;
			}
			this.outputFolder = outputFolder;
			presetList = presets ?? new List<Preset>();
			defaultPreset = selectedPreset;
			Text = item.Title;
			return ShowDialog();
		}

		/// <summary>
		/// The row of the video with this id follows its new state: its format list closes once the
		/// video is being worked on, and the view and the counts are brought up to date.
		/// </summary>
		public void DisableControls(ulong id)
		{
			if (InvokeRequired)
			{
				BeginInvoke(new Action<ulong>(DisableControls), id);
				return;
			}
			if (playlistInfo == null || !Visible)
			{
				return;
			}
			DliItemInfo shown = dropDownMenu.Tag as DliItemInfo;
			DliItem item;
			if (dropDownMenu.Visible && shown != null && shown.Id == id && !TryGetEditableItem(shown, 0, out item))
			{
				dropDownMenu.Close();
			}
			GetActiveView().Invalidate();
			UpdateVideosInfo();
			UpdateButtonsState();
		}

		/// <summary>The selected videos of the view shown.</summary>
		public IList<DliItem> GetSelectedVideoItems()
		{
			if (!IsPlaylistFilterDisabled())
			{
				return playlistView.SelectedItems;
			}
			List<DliItem> items = new List<DliItem>();
			foreach (ListViewItem row in itemListView.SelectedItems)
			{
				items.Add((DliItem)row.Tag);
			}
			return items;
		}

		/// <summary>The simplified list is shown, which has no search.</summary>
		private bool IsPlaylistFilterDisabled()
		{
			return GetActiveView() == itemListView;
		}

		private bool MatchesSearch(DliItem item)
		{
			return IsPlaylistFilterDisabled() || searchTextBox.Text.Length == 0
				|| (item.Title ?? "").ToLower().Contains(searchTextBox.Text.ToLower());
		}

		private ListViewItem FindItemListRow(DliItem item)
		{
			foreach (ListViewItem row in itemListView.Items)
			{
				if (row.Tag == item)
				{
					return row;
				}
			}
			return null;
		}

		/// <summary>Fills the simplified list: title, duration, size and upload date (the orders of its columns).</summary>
		private void FillItemList(IList<DliItem> items)
		{
			syncingChecks = true;
			itemListView.BeginUpdate();
			itemListView.Items.Clear();
			foreach (DliItem item in items)
			{
				DliItemInfo info = item.UserData as DliItemInfo;
				ListViewItem row = new ListViewItem(item.Title);
				row.Tag = item;
				row.Checked = item.Checked;
				row.SubItems.Add(TimeSpan.FromSeconds(Math.Round(item.Duration)).ToString());
				row.SubItems.Add(item.EstimatedSize ?? "");
				row.SubItems.Add(info == null ? "" : (info.UploadDateStr ?? info.UploadDate.ToShortDateString()));
				itemListView.Items.Add(row);
			}
			itemListView.EndUpdate();
			syncingChecks = false;
		}

		private void UpdateSearchResults()
		{
			if (playlistInfo == null || IsPlaylistFilterDisabled())
			{
				return;
			}
			playlistView.SetItems(playlistInfo.SubItems.FindAll(MatchesSearch));
			UpdateButtonsState();
		}

		private void RemoveLastLetter(TextBox textBox)
		{
			if (textBox.Text.Length > 0)
			{
				textBox.Text = textBox.Text.Substring(0, textBox.Text.Length - 1);
			}
		}

		/// <summary>Shows the videos in the order given (after sorting).</summary>
		private void UpdateItemsOrder(List<DliItem> items)
		{
			playlistView.SetItems(items.FindAll(MatchesSearch));
			FillItemList(items);
		}

		/// <summary>The counts, duration and size of the checked videos, in the status line and on the playlist's row.</summary>
		private void UpdateVideosInfo()
		{
			List<DliItem> checkedItems = playlistInfo.CheckedSubItems;
			currentItem.VideoCount = playlistInfo.SubItems.Count;
			currentItem.CheckedVideoCount = checkedItems.Count;
			currentItem.Duration = (int)playlistInfo.SelectedVideosDuration;
			DownloadHelpers.UpdateEstimatedSize(currentItem);
			statusLabel.Text = string.Format("{0} {1} {2} {3}, {4}, {5}. {6}: {7}", checkedItems.Count, CommonData.Of,
				playlistInfo.SubItems.Count, CommonData.Videos, TimeSpan.FromSeconds(Math.Round(playlistInfo.SelectedVideosDuration)),
				GuiUtils.FormatFileSize(playlistInfo.SelectedVideosSize, !playlistInfo.CheckedItemsReadyToDownload),
				Strings.DiscSpace, GuiUtils.FormatFileSize(FileUtils.GetFreeSpaceOnDriveEx(outputFolder), false));
		}

		/// <summary>The simplified list's check marks follow the videos; the select-all box shows whether all, none or some are checked.</summary>
		private void UpdateButtonsState()
		{
			syncingChecks = true;
			foreach (ListViewItem row in itemListView.Items)
			{
				DliItem item = (DliItem)row.Tag;
				if (row.Checked != item.Checked)
				{
					row.Checked = item.Checked;
				}
			}
			syncingChecks = false;

			int checkedCount = playlistInfo.CheckedSubItems.Count;
			selectAllCheckBox.CheckState = checkedCount == 0 ? CheckState.Unchecked
				: checkedCount == playlistInfo.SubItems.Count ? CheckState.Checked : CheckState.Indeterminate;
			selectAllCheckBox.Enabled = playlistInfo.SubItems.Count > 0;
		}

		/// <summary>
		/// After rows were removed: the videos removed from the view leave the playlist (videos the
		/// search hides stay), and the controls follow what is left.
		/// </summary>
		private void UpdateControlsState()
		{
			List<DliItem> shown = new List<DliItem>();
			if (IsPlaylistFilterDisabled())
			{
				foreach (ListViewItem row in itemListView.Items)
				{
					shown.Add((DliItem)row.Tag);
				}
			}
			else
			{
				shown.AddRange(playlistView.Items);
			}
			if (playlistInfo.SubItems.RemoveAll(item => MatchesSearch(item) && !shown.Contains(item)) > 0)
			{
				UpdateVideosInfo();
			}
			searchTextBox.Enabled = !IsPlaylistFilterDisabled() && playlistInfo.SubItems.Count > 0;
			UpdateButtonsState();
		}

		/// <summary>While the playlist downloads, the timer keeps the rows and counts up to date.</summary>
		private void UpdateDownloadState(bool active)
		{
			updateTimer.Enabled = active;
		}

		private void OnUpdateTimerTick(object sender, EventArgs e)
		{
			GetActiveView().Invalidate();
			UpdateVideosInfo();
			if (!currentItem.IsInProgress)
			{
				UpdateDownloadState(false);
			}
		}

		/// <summary>
		/// The format list of a video, at its format field: its streams, "show all formats", and the
		/// presets to choose the default format from (those no video offers are disabled).
		/// </summary>
		private void ChangeItemFormat(DliItem item)
		{
			DliItemInfo info = item.UserData as DliItemInfo;
			if (info == null || info.StreamDefs == null)
			{
				return;
			}
			playlistView.SelectItem(item);
			dropDownMenu.Items.Clear();
			dropDownMenu.Tag = info;
			foreach (VssHelpers.StreamDef stream in info.StreamDefs)
			{
				ToolStripMenuItem streamItem = new ToolStripMenuItem(VssHelpers.StreamDefToLongString(stream, 0));
				streamItem.Tag = stream;
				streamItem.Checked = stream.Id == info.SelectedItemFileId;
				streamItem.Click += new EventHandler(OnStreamMenuItemClick);
				dropDownMenu.Items.Add(streamItem);
			}
			dropDownMenu.Items.Add(new ToolStripSeparator());
			dropDownMenu.Items.Add(CreateShowAllFormatsMenuItem());

			qualityMenu = new ToolStripMenuItem(Strings.SetDefaultFormat);
			selectedPresets.Clear();
			if (presetList.Count > 0)
			{
				LoadSelectedPresets();
			}
			int desired = propsProvider.getInt(Defs.PN.DesiredVideoQuality.ToString());
			for (int i = 0; i < presetList.Count; i++)
			{
				ToolStripMenuItem presetItem = new ToolStripMenuItem(presetList[i].Name);
				presetItem.Checked = defaultPreset != null ? presetList[i] == defaultPreset : i == desired;
				presetItem.Enabled = selectedPresets.Contains(presetList[i]);
				qualityMenu.DropDownItems.Add(presetItem);
			}
			qualityMenu.DropDownItemClicked += new ToolStripItemClickedEventHandler(HandleQualityMenuClick);
			dropDownMenu.Items.Add(qualityMenu);
			dropDownMenu.Show(playlistView.GetRowSpecialPoint(item));
		}

		private void OnFormLoad(object sender, EventArgs e)
		{
			// The simplified list shows the videos without a search; the full view can be searched.
			bool simplified = IsPlaylistFilterDisabled();
			itemListView.Visible = simplified;
			playlistView.Visible = !simplified;
			searchTextBox.Text = "";
			searchTextBox.Enabled = !simplified;
			playlistView.SetItems(playlistInfo.SubItems);
			FillItemList(playlistInfo.SubItems);
			UpdateVideosInfo();
			UpdateButtonsState();
			UpdateDownloadState(currentItem.IsInProgress);
		}

		private void OnFormShown(object sender, EventArgs e)
		{
			GetActiveView().Focus();
			if (playlistView.Visible && playlistView.Items.Count > 0)
			{
				playlistView.SelectItem(playlistView.Items[0]);
			}
		}

		/// <summary>Tells the view its window is active again.</summary>
		private void OnFormActivated(object sender, EventArgs e)
		{
			playlistView.NotifyParentEvent(Dl2View.ParentEvent.Activated);
		}

		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			UpdateDownloadState(false);
			dropDownMenu.Close();
			// Confirmed choices number the checked videos for their file names.
			if (DialogResult == DialogResult.OK)
			{
				NumerateFiles();
			}
		}

		/// <summary>A check changed by the user in the simplified list goes through the same rules as in the full view.</summary>
		private void OnItemListItemCheck(object sender, ItemCheckEventArgs e)
		{
			DliItem item = itemListView.Items[e.Index].Tag as DliItem;
			if (syncingChecks || item == null)
			{
				return;
			}
			SetItemChecked(item, e.NewValue == CheckState.Checked);
			// The rules may refuse the change or settle it themselves; the row shows the outcome.
			e.NewValue = item.Checked ? CheckState.Checked : CheckState.Unchecked;
		}

		private void OnItemListViewItemChecked(object sender, ItemCheckedEventArgs e)
		{
			if (!syncingChecks)
			{
				UpdateButtonsState();
			}
		}

		/// <summary>The columns of the simplified list sort by title, duration, size and upload date.</summary>
		private void OnItemListColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (e.Column < (int)MediaFormatHelper.SortType.ByUploadDate)
			{
				ApplySort((MediaFormatHelper.SortType)(e.Column + 1));
			}
		}

		/// <summary>Downloads the selected videos: they are checked and the choice is confirmed.</summary>
		private void OnDownloadSelectedClicked(object sender, EventArgs e)
		{
			SetItemsChecked(true, true);
			ConfirmAndClose(sender, e);
		}

		/// <summary>Detects the selected videos again, with all their formats.</summary>
		private void OnShowAllFormatsOfSelectedClicked(object sender, EventArgs e)
		{
			foreach (DliItem item in GetSelectedVideoItems())
			{
				if (showAllFormatsClickHandler != null)
				{
					showAllFormatsClickHandler(currentItem, (item.UserData as DliItemInfo).Id);
				}
			}
		}

		/// <summary>Edits the tags of the selected videos.</summary>
		private void OnEditTagsClicked(object sender, EventArgs e)
		{
			IList<DliItem> items = GetSelectedVideoItems();
			if (items.Count > 0 && tagsClickHandler != null)
			{
				tagsClickHandler(items);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
    }
}
