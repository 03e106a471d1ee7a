/*
 * Shows download history in a tool window owned by the main window. ShowHistory takes the caller's
 * list, sorts it newest first and marks where the day changes, then hands it to the list view.
 * Searching, removal and clearing all rebuild the view from that same list. Removal changes the
 * shared list in place and records the dropped items in ItemsToRemove, while redownload, export
 * and clear are passed out through events for the owner to carry out. Closing only hides the
 * window after saving its height and position, and the next show restores them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics;

using AlnoZa.AppFx;
using AlnoZa.Resources;

using AlnoZa.AppFxApi;
using AlnoZa.Utils;
using AlnoZa.Presets;
using AlnoZa.Controls;

using DownloadTools;

namespace FreeAllDownload
{
	#region class HistoryForm
	/// <summary>
	/// A search box above a Dl2View list, with a context menu for redownload, removal, clearing and
	/// export.
	/// </summary>
	public class HistoryForm : LocalizableForm
	{
		private System.ComponentModel.IContainer components;

		Dl2View listView;
		ContextMenuStrip listMenu;
		ToolStripMenuItem miExport;
		ToolStripSeparator miSeparator2;
		ToolStripMenuItem miRedownload;
		ToolStripMenuItem miRemoveFromHistory;
		Label headerLabel;
		Panel topLine;
		LinkLabel descLinkLabel;
		Label updateOnChangeLabel;
		SearchTextBox searchTextBox;
		ToolStripSeparator miSeparator1;
		ToolStripMenuItem miClearHistory;
		/// <summary>
		/// Owner window, used to place this window and passed to Show as its owner.
		/// </summary>
		Form fMainForm;

		/// <summary>
		/// Multicast handlers behind the three public events; each stays null until something
		/// subscribes, which is why every raise checks for null first.
		/// </summary>
		VoidStringDelegate onRedownloadAction;
		VoidDelegate onExportHistory, onClearHistory;

		/// <summary>
		/// historyItems is the caller's list itself, so removals here change it for the owner as
		/// well; historyItemsToRemove is replaced, not filled, on each removal.
		/// </summary>
		IList<DliItem> historyItems, historyItemsToRemove;
		/// <summary>
		/// Flags used by OnSearch: programmaticSearch is set while a filter pass runs, and
		/// queuedSearch makes a running pass stop its loop early.
		/// </summary>
		bool programmaticSearch = false, queuedSearch = false;

		PropsProvider propsProvider;

		/// <summary>
		/// Creates the history window of the main window, which it is placed beside and shown over.
		/// </summary>
		public HistoryForm(Form mainForm)
		{
			InitializeComponent();
			// The least height WM_GETMINMAXINFO gives on Windows (OnGetMinMaxInfo), which other
			// systems do not ask for; the window opens at its minimum height.
			MinimumSize = new Size(MinimumSize.Width, 385);
			fMainForm = mainForm;
			historyItemsToRemove = new List<DliItem>();
			// Filtering runs on the search box's timer tick rather than on each keystroke.
			searchTextBox.OnSearchTimerTick += new EventHandler(searchTextBox_OnSearchTimerTick);
		}

		/// <summary>
		/// Raised once per selected row, with that row's URL, when Redownload is chosen.
		/// </summary>
		public event VoidStringDelegate RedownloadActionClick
		{
			add { onRedownloadAction = (VoidStringDelegate)Delegate.Combine(onRedownloadAction, value); }
			remove { onRedownloadAction = (VoidStringDelegate)Delegate.Remove(onRedownloadAction, value); }
		}

		public event VoidDelegate ExportHistory
		{
			add { onExportHistory = (VoidDelegate)Delegate.Combine(onExportHistory, value); }
			remove { onExportHistory = (VoidDelegate)Delegate.Remove(onExportHistory, value); }
		}

		public event VoidDelegate ClearHistory
		{
			add { onClearHistory = (VoidDelegate)Delegate.Combine(onClearHistory, value); }
			remove { onClearHistory = (VoidDelegate)Delegate.Remove(onClearHistory, value); }
		}

		public IList<DliItem> HistoryItems
		{
			get { return historyItems; }
		}

		/// <summary>
		/// Items dropped by the last removal, for the owner to read afterwards.
		/// </summary>
		public IList<DliItem> ItemsToRemove
		{
			get { return historyItemsToRemove; }
		}

		/// <summary>
		/// WM_GETMINMAXINFO is handled here alone and not passed to the base class, so the limits
		/// written by OnGetMinMaxInfo are the ones Windows uses.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				case WinApi.WM_GETMINMAXINFO:
					OnGetMinMaxInfo(m.HWnd, m.LParam);
					break;
				default:
					base.WndProc(ref m);
					break;
			}
		}

		/// <summary>
		/// Rewrites the MINMAXINFO that lParam points to. The window maximizes at the top of the
		/// screen, at Main's left edge and width, and at the primary screen's height less 36 pixels
		/// (1080 gives 1044). It can be resized between 385 and 1280 pixels high at that fixed
		/// width. If no monitor is found, the structure is written back unchanged.
		/// </summary>
		private static void OnGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
		{
			var minmaxinfo = (MINMAXINFO) Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));
			IntPtr monitor = WinApiGraphics.MonitorFromWindow(hwnd, WinApiGraphics.MONITOR_DEFAULTTONEAREST);
			if (monitor != IntPtr.Zero)
			{
				WinApiGraphics.MONITORINFO monitorInfo = new WinApiGraphics.MONITORINFO();
				WinApiGraphics.GetMonitorInfo(monitor, ref monitorInfo);
				minmaxinfo.ptMaxPosition.Y = 0;
				minmaxinfo.ptMaxPosition.X = Main.MaximizedModeLeft;
				minmaxinfo.ptMaxSize.X = Main.MaximizedModeMaxWidth;
				minmaxinfo.ptMaxSize.Y = Screen.PrimaryScreen.Bounds.Height - 36;
				minmaxinfo.ptMaxTrackSize = new POINT(Main.MaximizedModeMaxWidth, 1280);
				minmaxinfo.ptMinTrackSize = new POINT(Main.MaximizedModeMaxWidth, 385);
			}

			Marshal.StructureToPtr(minmaxinfo, lParam, true);
		}

		/// <summary>
		/// Clears the view first; a null or empty list then returns without showing the window.
		/// Otherwise the list is sorted in place and shown 50 pixels right of and 120 below the
		/// main window's corner, at minimum height.
		/// </summary>
		public void ShowHistory(IList<DliItem> historyItems, PropsProvider provider)
		{
			propsProvider = provider;
			this.historyItems = historyItems;

			listView.Items.Clear();
			if (this.historyItems == null || this.historyItems.Count == 0)
				return;

			SortHistoryItemByDownloadDate(historyItems);

			listView.SetItems(historyItems);

			Location = new Point(fMainForm.Left + 50, fMainForm.Top + 120);
			Height = MinimumSize.Height;
			adjustDescLabelPosition();
			Show(fMainForm);
		}

		private IList<DliItem> getCompletedItems(IList<DliItem> historyItems)
		{
			IList<DliItem> completedItems = new List<DliItem>();
			foreach (DliItem item in historyItems)
			{
				if (item.State == DliItem.ItemState.Completed)
					completedItems.Add(item);
			}
			return completedItems;
		}

		/// <summary>
		/// Sorts in place, newest first. The cast means the list must be a List&lt;DliItem&gt;, and
		/// every UserData must be a DliItemInfo.
		/// </summary>
		private void SortHistoryItemByDownloadDate(IList<DliItem> historyItems)
		{
			if (historyItems == null || historyItems.Count < 1)
				return;

			DliSorting.DliItemComparer comparer = new DliSorting.DliItemComparer();
			comparer.SortDirection = SortOrder.Descending;
			comparer.SortKey = MediaFormatHelper.SortType.ByDownloadDate;

			(historyItems as List<DliItem>).Sort(comparer);

			// Marks the first item, and each item whose calendar day differs from the item before
			// it, so one date header is painted per day. For day 5 at 14:00, day 5 at 09:00 and
			// day 4 at 20:00, the first and third items are marked.
			DateTime currentDate = (historyItems[0].UserData as DliItemInfo).DownloadDate;
			DateTime itemDate;
			foreach (DliItem item in historyItems)
			{
				itemDate = (item.UserData as DliItemInfo).DownloadDate;
				(item.UserData as DliItemInfo).DownloadDateShouldBePainted = (historyItems.IndexOf(item) == 0) || (currentDate.Date != itemDate.Date);
				currentDate = itemDate;
			}
		}

		void searchTextBox_OnSearchTimerTick(object sender, EventArgs e)
		{
			OnSearch();
			// Puts typing focus back in the search box after the list is rebuilt.
			searchTextBox.Focus();
		}

		/// <summary>
		/// The owner clears its data through the event; here only the view is emptied, and
		/// historyItems itself is left as it is.
		/// </summary>
		private void OnClearHistoryClick(object sender, EventArgs e)
		{
			if (onClearHistory != null)
				onClearHistory();

			listView.ShowItems(false);
			listView.Items.Clear();
			listView.ShowItems(true);
			listView.Refresh(true);
		}

		private void menuItemRedownload_Click(object sender, EventArgs e)
		{
			foreach (DliItem item in listView.SelectedItems)
			{
				if (onRedownloadAction != null)
					onRedownloadAction(item.Url);
			}
		}

		private void menuItemRemove_Click(object sender, EventArgs e)
		{
			List<DliItem> selectedItems = new List<DliItem>();
			foreach (DliItem item in listView.SelectedItems)
			{
				selectedItems.Add(item);
			}

			removeItemsFromHistory(selectedItems);
		}

		private void menuItemExport_Click(object sender, EventArgs e)
		{
			if (onExportHistory != null)
				onExportHistory();
		}

		/// <summary>
		/// Removes the given rows from both the view and historyItems, or every row in the view
		/// when null is passed. When the SaveCover setting is off, each item's files are deleted
		/// too. The list is then re-sorted and bound to the view again.
		/// </summary>
		private void removeItemsFromHistory(IList<DliItem> itemsToRemove)
		{
			historyItemsToRemove.Clear();
			if (itemsToRemove == null)
			{
				itemsToRemove = new List<DliItem>();
				foreach (DliItem item in listView.Items)
				{
					itemsToRemove.Add(item);
				}
			}

			historyItemsToRemove = itemsToRemove;

			// When more than one row is removed, the view index of the last one is kept so that a
			// nearby row can be selected afterwards; removing a single row leaves it at -1.
			int indexToSelect = -1;
			if (itemsToRemove.Count > 1)
				indexToSelect = listView.Items.IndexOf(itemsToRemove[itemsToRemove.Count - 1]);

			listView.ShowItems(false);
			foreach (DliItem item in itemsToRemove)
			{
				listView.Items.Remove(item, true);
				historyItems.Remove(item);
				if (!propsProvider.getBool(Main.SettingKey.SaveCover.ToString()))
					DownloadHelpers.DeleteItemFiles(item);
			}

			SortHistoryItemByDownloadDate(historyItems);
			listView.SetItems(historyItems);
			listView.ShowItems(true);
			listView.Refresh(true);

			// The focused row is preferred. Otherwise the kept index is clamped to the new last
			// row: removing rows 3 to 5 of 8 keeps index 5, which five remaining rows clamp to 4.
			if ((listView.Focused) && (listView.FocusedIndex >= 0))
				listView.SelectItem(listView.Items[listView.FocusedIndex]);
			else if ((listView.Items.Count != 0) && (indexToSelect >= 0))
			{
				if (indexToSelect >= listView.Items.Count)
					indexToSelect = listView.Items.Count - 1;
				listView.SelectItem(listView.Items[indexToSelect]);
			}
		}

		private void listView_RowAction(object sender, Dl2View.RowActionEventArgs e)
		{
			switch (e.ActionType)
			{
				case ListItemActionType.RemoveButtonClicked:
					removeItemsFromHistory(new List<DliItem>(new DliItem[] { e.Item }));
					return;
				case ListItemActionType.LearnMoreButtonClicked:
					return;
				case ListItemActionType.OutputFolderButtonClicked:
					DliItemInfo info;
					if (!DownloadHelpers.TryGetInfo(e.Item, out info))
						return;
					FileUtils.OpenContainingFolder(info.OutputFileNameAfterDownloading);
					return;
				// A multi-item row has no single output file to open.
				case ListItemActionType.PlayButtonClicked:
					if (e.Item.IsMultiItem)
						return;
					string fileName = (e.Item.UserData as DliItemInfo).OutputFileNameAfterDownloading;
					DownloadHelpers.OpenFileOrUrl(fileName);
					return;
			}
		}

		/// <summary>
		/// Skipped while minimized, when the client height can be 0 and would give the list a
		/// negative height.
		/// </summary>
		private void History_Resize(object sender, EventArgs e)
		{
			if (WindowState == FormWindowState.Minimized)
				return;

			listView.Height = ClientSize.Height - listView.Top;
			listView.Refresh();
		}

		/// <summary>
		/// Keeps the items whose lowercased title contains the lowercased search text, so an empty
		/// search matches every item. The matches go into a new list that is sorted and bound to
		/// the view, which leaves historyItems unchanged.
		/// </summary>
		private void OnSearch()
		{
			if (programmaticSearch)
				queuedSearch = true;

			lock (searchTextBox)
			{
				List<DliItem> newHistoryItems = new List<DliItem>();
				programmaticSearch = true;

				int i = 0;
				int count = listView.VisibleCount;
				foreach (DliItem item in this.historyItems)
				{
					string currentText = item.Title.ToLower();
					string searchText = searchTextBox.Text.ToLower();
					if (currentText.IndexOf(searchText) >= 0)
					{
						newHistoryItems.Add(item);
						i++;
					}

					if (queuedSearch)
						break;
				}

				listView.ShowItems(false);
				SortHistoryItemByDownloadDate(newHistoryItems);
				listView.SetItems(newHistoryItems);
				listView.ShowItems(true);
				listView.Refresh(true);

				programmaticSearch = false;
				queuedSearch = false;
			}
		}

		/// <summary>
		/// Restores the saved height, never below the minimum, and the saved position. A saved
		/// top-left point that lies off the primary screen falls back to the offset from the main
		/// window. The first row is then selected.
		/// </summary>
		private void HistoryForm_Shown(object sender, EventArgs e)
		{
			int height = propsProvider.getInt(Main.SettingKey.HistoryFormHeight.ToString());
			Height = height <= MinimumSize.Height ? MinimumSize.Height : height;
			listView.Height = ClientSize.Height - listView.Top;

			int x = 0;
			int y = 0;
			FormattingFunctions.ParseSizeString(propsProvider.getString(Main.SettingKey.HistoryFormLocation.ToString()), ref x, ref y);
			Rectangle screenBounds = Screen.PrimaryScreen.Bounds;
			if (!screenBounds.Contains(new Point(x, y)))
			{
				x = fMainForm.Left + 50;
				y = fMainForm.Top + 120;
			}
			Location = new Point(x, y);

			if (listView.Items.Count != 0)
				listView.SelectItem(listView.Items[0]);
			listView.Refresh();

			FormClosing += new FormClosingEventHandler(HistoryForm_FormClosing);
		}

		private void descLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (onClearHistory != null)
				onClearHistory();

			listView.ShowItems(false);
			listView.Items.Clear();
			listView.ShowItems(true);
			listView.Refresh(true);
		}

		private void outputFolderLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string folder = propsProvider.getString(Defs.PN.OutputFolder.ToString());
			if (!Directory.Exists(folder))
				folder = FileUtils.GetMyVideoFolderPath();

			ProcessStartInfo startInfo = new ProcessStartInfo(folder);
			Process.Start(startInfo);
		}

		/// <summary>
		/// KeyPreview lets Escape reach this handler from any child control.
		/// </summary>
		private void OnKeyUpHandler(object sender, KeyEventArgs e)
		{
			if (e.KeyCode != Keys.Escape)
				return;

			Close();
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Closing is cancelled and the window only hidden, so the same instance survives for the
		/// next ShowHistory. Height and position are saved first; the position is stored as text
		/// that HistoryForm_Shown parses back with ParseSizeString.
		/// </summary>
		private void HistoryForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			FormClosing -= new FormClosingEventHandler(HistoryForm_FormClosing);
			propsProvider.set(Main.SettingKey.HistoryFormHeight.ToString(), Height);
			propsProvider.set(Main.SettingKey.HistoryFormLocation.ToString(), string.Format(DebugMessages.StringTable.GetString(69986), Left, Top));
			e.Cancel = true;
			Hide();
		}

		/// <summary>
		/// Right-clicking first selects the row under the cursor, so the menu actions apply to that
		/// row.
		/// </summary>
		private void listMenu_Opening(object sender, CancelEventArgs e)
		{
			listView.SelectItemAtPoint(WinApi.GetCursorPos());
		}

		/// <summary>
		/// Keeps the link 20 pixels from the right edge. SetCulture calls it again because
		/// translated text can change the link's width.
		/// </summary>
		private void adjustDescLabelPosition()
		{
			descLinkLabel.Left = ClientSize.Width - descLinkLabel.Width - 20;
		}

		public override void SetCulture(string culture)
		{
			// Passes the thread's current UI culture name to the list view so that it redraws its
			// text.
			listView.OnCultureChanged(Thread.CurrentThread.CurrentUICulture.Name);
			adjustDescLabelPosition();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls and menu from resources and wires every handler above, including
		/// Resize, Shown, FormClosing and KeyUp.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistoryForm));
			this.listView = new AlnoZa.Controls.Dl2View();
			this.listMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.miRemoveFromHistory = new System.Windows.Forms.ToolStripMenuItem();
			this.miExport = new System.Windows.Forms.ToolStripMenuItem();
			this.miRedownload = new System.Windows.Forms.ToolStripMenuItem();
			this.miSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.miSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.miClearHistory = new System.Windows.Forms.ToolStripMenuItem();
			this.headerLabel = new System.Windows.Forms.Label();
			this.descLinkLabel = new System.Windows.Forms.LinkLabel();
			this.topLine = new System.Windows.Forms.Panel();
			this.updateOnChangeLabel = new System.Windows.Forms.Label();
			this.searchTextBox = new AlnoZa.Controls.SearchTextBox();
			this.listMenu.SuspendLayout();
			this.topLine.SuspendLayout();
			this.SuspendLayout();
			// 
			// listMenu
			// 
			resources.ApplyResources(this.listMenu, "listMenu");
			this.listMenu.Items.AddRange(new ToolStripItem[] {
					this.miRedownload,
					this.miSeparator2,
					this.miRemoveFromHistory,
					this.miClearHistory,
					this.miSeparator1,
					this.miExport});
			this.listMenu.Name = "listMenu";
			this.listMenu.Opening += new CancelEventHandler(this.listMenu_Opening);
			// 
			// miRedownload
			// 
			this.miRedownload.Name = "miRedownload";
			resources.ApplyResources(this.miRedownload, "miOpenFolder");
			this.miRedownload.Click += new EventHandler(this.menuItemRedownload_Click);
			// 
			// miSeparator2
			// 
			this.miSeparator2.Name = "miSeparator2";
			resources.ApplyResources(this.miSeparator2, "miSeparator2");
			// 
			// miRemoveFromHistory
			// 
			this.miRemoveFromHistory.Name = "miRemoveFromHistory";
			resources.ApplyResources(this.miRemoveFromHistory, "miRemoveFromHistory");
			this.miRemoveFromHistory.Click += new EventHandler(this.menuItemRemove_Click);
			// 
			// miClearHistory
			// 
			this.miClearHistory.Name = "miClearHistory";
			resources.ApplyResources(this.miClearHistory, "miClearHistory");
			this.miClearHistory.Click += new EventHandler(this.OnClearHistoryClick);
			// 
			// miSeparator1
			// 
			this.miSeparator1.Name = "miSeparator1";
			resources.ApplyResources(this.miSeparator1, "miSeparator1");
			// 
			// miExport
			// 
			this.miExport.Name = "miExport";
			resources.ApplyResources(this.miExport, "miPlay");
			this.miExport.Click += new EventHandler(this.menuItemExport_Click);
			// 
			// headerLabel
			// 
			this.headerLabel.BackColor = Color.FromArgb(156, 194, 239);
			resources.ApplyResources(this.headerLabel, "headerLabel");
			this.headerLabel.Name = "headerLabel";
			// 
			// topLine
			// 
			this.topLine.BackColor = Color.FromArgb(235, 239, 249);
			resources.ApplyResources(this.topLine, "topLine");
			this.topLine.Controls.Add(this.updateOnChangeLabel);
			this.topLine.Name = "topLine";
			// 
			// updateOnChangeLabel
			// 
			resources.ApplyResources(this.updateOnChangeLabel, "updateOnChangeLabel");
			this.updateOnChangeLabel.Name = "updateOnChangeLabel";
			// 
			// descLinkLabel
			// 
			this.descLinkLabel.ActiveLinkColor = Color.FromArgb(17, 88, 206);
			this.descLinkLabel.BackColor = Color.FromArgb(0, 0, 0, 0);

			resources.ApplyResources(this.descLinkLabel, "descLinkLabel");
			this.descLinkLabel.LinkColor = Color.FromArgb(17, 88, 206);
			this.descLinkLabel.Name = "descLinkLabel";
			this.descLinkLabel.TabStop = true;
			this.descLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.descLinkLabel_LinkClicked);
			// 
			// listView
			// 
			resources.ApplyResources(this.listView, "listView");
			this.listView.Blind = false;
			this.listView.CheckingMode = false;
			this.listView.ContextMenuStrip = this.listMenu;
			this.listView.DisplayProgressInStatus = true;
			this.listView.HistoryMode = false;
			this.listView.ItemBackgroundImage = null;
			this.listView.BackColor = SystemColors.Window;
			this.listView.Name = "listView";
			this.listView.Position = 0f;
			this.listView.RefreshUpdateOnItemCountChanged = true;
			this.listView.TabStop = false;
			this.listView.RowAction += new EventHandler<Dl2View.RowActionEventArgs>(this.listView_RowAction);
			// 
			// searchTextBox
			// 
			this.searchTextBox.BackColor = Color.White;
			resources.ApplyResources(this.searchTextBox, "searchTextBox");
			this.searchTextBox.Name = "searchTextBox";
			// 
			// HistoryForm
			// 
			resources.ApplyResources(this, "$this");

			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.White;
			this.Controls.Add(this.descLinkLabel);
			this.Controls.Add(this.topLine);
			this.Controls.Add(this.headerLabel);
			this.Controls.Add(this.listView);
			this.Controls.Add(this.searchTextBox);
			this.KeyPreview = true;
			this.Name = "HistoryForm";
			this.ShowInTaskbar = false;
			this.FormClosing += new FormClosingEventHandler(this.HistoryForm_FormClosing);
			this.Shown += new EventHandler(this.HistoryForm_Shown);
			this.KeyUp += new KeyEventHandler(this.OnKeyUpHandler);
			this.Resize += new EventHandler(this.History_Resize);
			this.listMenu.ResumeLayout(false);
			this.topLine.ResumeLayout(false);
			this.topLine.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
	#endregion class HistoryForm
}
