namespace FreeAllDownload
{
	using AlnoZa.AppFx;
	using AlnoZa.Controls;
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;
	
	public partial class PlaylistForm : LocalizableForm, IPlaylist
	{
		/// <summary>
		/// Builds the dialog's controls, menus and event wiring; okButton serves as both accept and
		/// cancel button.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(PlaylistForm));
			this.itemContextMenu = new global::System.Windows.Forms.ContextMenuStrip(this.components);
			this.copyTitlesMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.copyUrlsMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.openInBrowserMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.separator1 = new global::System.Windows.Forms.ToolStripSeparator();
			this.sortMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.sortByIndexMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.sortByTitleMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.sortByDurationMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.sortBySizeMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.sortByUploadDateMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.separator2 = new global::System.Windows.Forms.ToolStripSeparator();
			this.downloadSelectedMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.separator3 = new global::System.Windows.Forms.ToolStripSeparator();
			this.redownloadMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.showAllFormatsOfSelectedMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.removeMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.resetMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.separator4 = new global::System.Windows.Forms.ToolStripSeparator();
			this.openLocationMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.separator5 = new global::System.Windows.Forms.ToolStripSeparator();
			this.saveUrlsMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.separator6 = new global::System.Windows.Forms.ToolStripSeparator();
			this.editTagsMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.separator7 = new global::System.Windows.Forms.ToolStripSeparator();
			this.selectAllMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.checkAllMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.uncheckAllMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.deselectAllMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.separator8 = new global::System.Windows.Forms.ToolStripSeparator();
			this.selectSelectedMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.deselectSelectedMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.separator9 = new global::System.Windows.Forms.ToolStripSeparator();
			this.toggleCheckedMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
			this.updateTimer = new global::System.Windows.Forms.Timer(this.components);
			this.dropDownMenu = new global::System.Windows.Forms.ContextMenuStrip(this.components);
			this.saveFileDialog = new global::System.Windows.Forms.SaveFileDialog();
			this.selectAllCheckBox = new global::System.Windows.Forms.CheckBox();
			this.statusLabel = new global::System.Windows.Forms.Label();
			this.dividerLabel = new global::System.Windows.Forms.Label();
			this.okButton = new global::System.Windows.Forms.Button();
			this.playlistView = new global::AlnoZa.Controls.Dl2View();
			this.searchTextBox = new global::AlnoZa.Controls.SearchTextBox();
			this.itemListView = new global::AlnoZa.Controls.SkinListView();
			this.columnHeader1 = new global::System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new global::System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new global::System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new global::System.Windows.Forms.ColumnHeader();
			this.itemContextMenu.SuspendLayout();
			base.SuspendLayout();
			this.itemContextMenu.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[]
			{
				this.copyTitlesMenuItem,
				this.copyUrlsMenuItem,
				this.openInBrowserMenuItem,
				this.separator1,
				this.sortMenuItem,
				this.separator2,
				this.downloadSelectedMenuItem,
				this.separator3,
				this.redownloadMenuItem,
				this.showAllFormatsOfSelectedMenuItem,
				this.removeMenuItem,
				this.resetMenuItem,
				this.separator4,
				this.openLocationMenuItem,
				this.separator5,
				this.saveUrlsMenuItem,
				this.separator6,
				this.editTagsMenuItem,
				this.separator7,
				this.selectAllMenuItem,
				this.checkAllMenuItem,
				this.uncheckAllMenuItem,
				this.deselectAllMenuItem,
				this.separator8,
				this.selectSelectedMenuItem,
				this.deselectSelectedMenuItem,
				this.separator9,
				this.toggleCheckedMenuItem
			});
			this.itemContextMenu.Name = DebugMessages.StringTable.DecompressString(44580);
			componentResourceManager.ApplyResources(this.itemContextMenu, DebugMessages.StringTable.DecompressString(44610));
			this.itemContextMenu.Opening += new global::System.ComponentModel.CancelEventHandler(this.OnItemContextMenuOpening);
			this.copyTitlesMenuItem.Name = DebugMessages.StringTable.DecompressString(44640);
			componentResourceManager.ApplyResources(this.copyTitlesMenuItem, DebugMessages.StringTable.DecompressString(44668));
			this.copyTitlesMenuItem.Click += new global::System.EventHandler(this.CopyTitlesToClipboard);
			this.copyUrlsMenuItem.Name = DebugMessages.StringTable.DecompressString(44696);
			componentResourceManager.ApplyResources(this.copyUrlsMenuItem, DebugMessages.StringTable.DecompressString(44720));
			this.copyUrlsMenuItem.Click += new global::System.EventHandler(this.CopyUrlsToClipboard);
			this.openInBrowserMenuItem.Name = DebugMessages.StringTable.DecompressString(44744);
			componentResourceManager.ApplyResources(this.openInBrowserMenuItem, DebugMessages.StringTable.DecompressString(44768));
			this.openInBrowserMenuItem.Click += new global::System.EventHandler(this.OpenSelectedUrlsInBrowser);
			this.separator1.Name = DebugMessages.StringTable.DecompressString(44792);
			componentResourceManager.ApplyResources(this.separator1, DebugMessages.StringTable.DecompressString(44832));
			this.sortMenuItem.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[]
			{
				this.sortByIndexMenuItem,
				this.sortByTitleMenuItem,
				this.sortByDurationMenuItem,
				this.sortBySizeMenuItem,
				this.sortByUploadDateMenuItem
			});
			this.sortMenuItem.Name = DebugMessages.StringTable.DecompressString(44872);
			componentResourceManager.ApplyResources(this.sortMenuItem, DebugMessages.StringTable.DecompressString(44894));
			this.sortMenuItem.DropDownOpening += new global::System.EventHandler(this.OnSortMenuDropDownOpening);
			this.sortByIndexMenuItem.Name = DebugMessages.StringTable.DecompressString(44916);
			componentResourceManager.ApplyResources(this.sortByIndexMenuItem, DebugMessages.StringTable.DecompressString(44956));
			this.sortByIndexMenuItem.Click += new global::System.EventHandler(this.OnSortByIndex);
			this.sortByTitleMenuItem.Name = DebugMessages.StringTable.DecompressString(44996);
			componentResourceManager.ApplyResources(this.sortByTitleMenuItem, DebugMessages.StringTable.DecompressString(45038));
			this.sortByTitleMenuItem.Click += new global::System.EventHandler(this.OnSortByTitle);
			this.sortByDurationMenuItem.Name = DebugMessages.StringTable.DecompressString(45080);
			componentResourceManager.ApplyResources(this.sortByDurationMenuItem, DebugMessages.StringTable.DecompressString(45128));
			this.sortByDurationMenuItem.Click += new global::System.EventHandler(this.OnSortByDuration);
			this.sortBySizeMenuItem.Name = DebugMessages.StringTable.DecompressString(45176);
			componentResourceManager.ApplyResources(this.sortBySizeMenuItem, DebugMessages.StringTable.DecompressString(45216));
			this.sortBySizeMenuItem.Click += new global::System.EventHandler(this.OnSortBySize);
			this.sortByUploadDateMenuItem.Name = DebugMessages.StringTable.DecompressString(45256);
			componentResourceManager.ApplyResources(this.sortByUploadDateMenuItem, DebugMessages.StringTable.DecompressString(45296));
			this.sortByUploadDateMenuItem.Click += new global::System.EventHandler(this.OnSortByUploadDate);
			this.separator2.Name = DebugMessages.StringTable.DecompressString(45336);
			componentResourceManager.ApplyResources(this.separator2, DebugMessages.StringTable.DecompressString(45384));
			this.downloadSelectedMenuItem.Name = DebugMessages.StringTable.DecompressString(45432);
			componentResourceManager.ApplyResources(this.downloadSelectedMenuItem, DebugMessages.StringTable.DecompressString(45450));
			this.downloadSelectedMenuItem.Click += new global::System.EventHandler(this.OnDownloadSelectedClicked);
			this.separator3.Name = DebugMessages.StringTable.DecompressString(45468);
			componentResourceManager.ApplyResources(this.separator3, DebugMessages.StringTable.DecompressString(45510));
			this.redownloadMenuItem.Name = DebugMessages.StringTable.DecompressString(45552);
			componentResourceManager.ApplyResources(this.redownloadMenuItem, DebugMessages.StringTable.DecompressString(45582));
			this.redownloadMenuItem.Click += new global::System.EventHandler(this.RedownloadSelectedItems);
			this.showAllFormatsOfSelectedMenuItem.Name = DebugMessages.StringTable.DecompressString(45612);
			componentResourceManager.ApplyResources(this.showAllFormatsOfSelectedMenuItem, DebugMessages.StringTable.DecompressString(45662));
			this.showAllFormatsOfSelectedMenuItem.Click += new global::System.EventHandler(this.OnShowAllFormatsOfSelectedClicked);
			componentResourceManager.ApplyResources(this.removeMenuItem, DebugMessages.StringTable.DecompressString(45712));
			this.removeMenuItem.Name = DebugMessages.StringTable.DecompressString(45734);
			this.removeMenuItem.Click += new global::System.EventHandler(this.RemoveSelectedItems);
			componentResourceManager.ApplyResources(this.resetMenuItem, DebugMessages.StringTable.DecompressString(45756));
			this.resetMenuItem.Name = DebugMessages.StringTable.DecompressString(45784);
			this.resetMenuItem.Click += new global::System.EventHandler(this.ResetItemList);
			this.separator4.Name = DebugMessages.StringTable.DecompressString(45812);
			componentResourceManager.ApplyResources(this.separator4, DebugMessages.StringTable.DecompressString(45860));
			this.openLocationMenuItem.Name = DebugMessages.StringTable.DecompressString(45908);
			componentResourceManager.ApplyResources(this.openLocationMenuItem, DebugMessages.StringTable.DecompressString(45938));
			this.openLocationMenuItem.Click += new global::System.EventHandler(this.OpenSelectedItemLocation);
			this.separator5.Name = DebugMessages.StringTable.DecompressString(45968);
			componentResourceManager.ApplyResources(this.separator5, DebugMessages.StringTable.DecompressString(46012));
			this.saveUrlsMenuItem.Name = DebugMessages.StringTable.DecompressString(46056);
			componentResourceManager.ApplyResources(this.saveUrlsMenuItem, DebugMessages.StringTable.DecompressString(46096));
			this.saveUrlsMenuItem.Click += new global::System.EventHandler(this.SaveUrlsToFile);
			this.separator6.Name = DebugMessages.StringTable.DecompressString(46136);
			componentResourceManager.ApplyResources(this.separator6, DebugMessages.StringTable.DecompressString(46172));
			this.editTagsMenuItem.Name = DebugMessages.StringTable.DecompressString(46208);
			componentResourceManager.ApplyResources(this.editTagsMenuItem, DebugMessages.StringTable.DecompressString(46226));
			this.editTagsMenuItem.Click += new global::System.EventHandler(this.OnEditTagsClicked);
			this.separator7.Name = DebugMessages.StringTable.DecompressString(46244);
			componentResourceManager.ApplyResources(this.separator7, DebugMessages.StringTable.DecompressString(46284));
			this.selectAllMenuItem.Name = DebugMessages.StringTable.DecompressString(46324);
			componentResourceManager.ApplyResources(this.selectAllMenuItem, DebugMessages.StringTable.DecompressString(46352));
			this.selectAllMenuItem.Click += new global::System.EventHandler(this.OnSelectAllClicked);
			this.checkAllMenuItem.Name = DebugMessages.StringTable.DecompressString(46380);
			componentResourceManager.ApplyResources(this.checkAllMenuItem, DebugMessages.StringTable.DecompressString(46418));
			this.checkAllMenuItem.Click += new global::System.EventHandler(this.CheckAllItems);
			this.uncheckAllMenuItem.Name = DebugMessages.StringTable.DecompressString(46456);
			componentResourceManager.ApplyResources(this.uncheckAllMenuItem, DebugMessages.StringTable.DecompressString(46504));
			this.uncheckAllMenuItem.Click += new global::System.EventHandler(this.UncheckAllItems);
			this.deselectAllMenuItem.Name = DebugMessages.StringTable.DecompressString(46552);
			componentResourceManager.ApplyResources(this.deselectAllMenuItem, DebugMessages.StringTable.DecompressString(46582));
			this.deselectAllMenuItem.Click += new global::System.EventHandler(this.OnDeselectAllClicked);
			this.separator8.Name = DebugMessages.StringTable.DecompressString(46612);
			componentResourceManager.ApplyResources(this.separator8, DebugMessages.StringTable.DecompressString(46656));
			this.selectSelectedMenuItem.Name = DebugMessages.StringTable.DecompressString(46700);
			componentResourceManager.ApplyResources(this.selectSelectedMenuItem, DebugMessages.StringTable.DecompressString(46744));
			this.selectSelectedMenuItem.Click += new global::System.EventHandler(this.OnSelectSelectedClicked);
			this.deselectSelectedMenuItem.Name = DebugMessages.StringTable.DecompressString(46788);
			componentResourceManager.ApplyResources(this.deselectSelectedMenuItem, DebugMessages.StringTable.DecompressString(46836));
			this.deselectSelectedMenuItem.Click += new global::System.EventHandler(this.OnDeselectSelectedClicked);
			this.separator9.Name = DebugMessages.StringTable.DecompressString(46884);
			componentResourceManager.ApplyResources(this.separator9, DebugMessages.StringTable.DecompressString(46942));
			this.toggleCheckedMenuItem.Name = DebugMessages.StringTable.DecompressString(47000);
			componentResourceManager.ApplyResources(this.toggleCheckedMenuItem, DebugMessages.StringTable.DecompressString(47040));
			this.toggleCheckedMenuItem.Click += new global::System.EventHandler(this.ToggleCheckedItems);
			this.updateTimer.Tick += new global::System.EventHandler(this.OnUpdateTimerTick);
			this.dropDownMenu.Name = DebugMessages.StringTable.DecompressString(47080);
			componentResourceManager.ApplyResources(this.dropDownMenu, DebugMessages.StringTable.DecompressString(47112));
			this.dropDownMenu.Closing += new global::System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.OnDropDownClosing);
			this.saveFileDialog.DefaultExt = DebugMessages.StringTable.DecompressString(47144);
			componentResourceManager.ApplyResources(this.selectAllCheckBox, DebugMessages.StringTable.DecompressString(47154));
			this.selectAllCheckBox.Name = DebugMessages.StringTable.DecompressString(47182);
			this.selectAllCheckBox.UseVisualStyleBackColor = true;
			this.selectAllCheckBox.Click += new global::System.EventHandler(this.ToggleSelectionState);
			componentResourceManager.ApplyResources(this.statusLabel, DebugMessages.StringTable.DecompressString(47210));
			this.statusLabel.Name = DebugMessages.StringTable.DecompressString(47244);
			componentResourceManager.ApplyResources(this.dividerLabel, DebugMessages.StringTable.DecompressString(47278));
			this.dividerLabel.BackColor = global::System.Drawing.Color.FromArgb(211, 211, 212);
			this.dividerLabel.Name = DebugMessages.StringTable.DecompressString(47310);
			componentResourceManager.ApplyResources(this.okButton, DebugMessages.StringTable.DecompressString(47342));
			this.okButton.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
			this.okButton.Name = DebugMessages.StringTable.DecompressString(47362);
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new global::System.EventHandler(this.ConfirmAndClose);
			componentResourceManager.ApplyResources(this.playlistView, DebugMessages.StringTable.DecompressString(47382));
			this.playlistView.BackColor = global::System.Drawing.SystemColors.Window;
			this.playlistView.Blind = false;
			this.playlistView.CheckingMode = true;
			this.playlistView.ContextMenuStrip = this.itemContextMenu;
			this.playlistView.DisplayProgressInStatus = true;
			this.playlistView.ForeColor = global::System.Drawing.SystemColors.WindowText;
			this.playlistView.HistoryMode = false;
			this.playlistView.ItemBackgroundImage = (global::System.Drawing.Image)componentResourceManager.GetObject(DebugMessages.StringTable.DecompressString(47404));
			this.playlistView.Name = DebugMessages.StringTable.DecompressString(47466);
			this.playlistView.Position = 0f;
			this.playlistView.RefreshUpdateOnItemCountChanged = true;
			this.playlistView.TabStop = false;
			this.playlistView.RowAction += new global::System.EventHandler<global::AlnoZa.Controls.Dl2View.RowActionEventArgs>(this.OnRowAction);
			componentResourceManager.ApplyResources(this.searchTextBox, DebugMessages.StringTable.DecompressString(47488));
			this.searchTextBox.BackColor = global::System.Drawing.SystemColors.Window;
			this.searchTextBox.Name = DebugMessages.StringTable.DecompressString(47510);
			componentResourceManager.ApplyResources(this.itemListView, DebugMessages.StringTable.DecompressString(47532));
			this.itemListView.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
			this.itemListView.CheckBoxes = true;
			this.itemListView.Columns.AddRange(new global::System.Windows.Forms.ColumnHeader[]
			{
				this.columnHeader1,
				this.columnHeader2,
				this.columnHeader3,
				this.columnHeader4
			});
			this.itemListView.ContextMenuStrip = this.itemContextMenu;
			this.itemListView.DrawBackgroundImage = true;
			this.itemListView.FullRowSelect = true;
			this.itemListView.Name = DebugMessages.StringTable.DecompressString(47552);
			this.itemListView.UseCompatibleStateImageBehavior = false;
			this.itemListView.View = global::System.Windows.Forms.View.Details;
			this.itemListView.ColumnClick += new global::System.Windows.Forms.ColumnClickEventHandler(this.OnItemListColumnClick);
			this.itemListView.ItemCheck += new global::System.Windows.Forms.ItemCheckEventHandler(this.OnItemListItemCheck);
			componentResourceManager.ApplyResources(this.columnHeader1, DebugMessages.StringTable.DecompressString(47572));
			componentResourceManager.ApplyResources(this.columnHeader2, DebugMessages.StringTable.DecompressString(47598));
			componentResourceManager.ApplyResources(this.columnHeader3, DebugMessages.StringTable.DecompressString(47630));
			componentResourceManager.ApplyResources(this.columnHeader4, DebugMessages.StringTable.DecompressString(47654));
			base.AcceptButton = this.okButton;
			base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.None;
			base.CancelButton = this.okButton;
			componentResourceManager.ApplyResources(this, DebugMessages.StringTable.DecompressString(47682));
			base.Controls.Add(this.itemListView);
			base.Controls.Add(this.searchTextBox);
			base.Controls.Add(this.selectAllCheckBox);
			base.Controls.Add(this.statusLabel);
			base.Controls.Add(this.dividerLabel);
			base.Controls.Add(this.okButton);
			base.Controls.Add(this.playlistView);
			base.Name = DebugMessages.StringTable.DecompressString(47696);
			base.ShowInTaskbar = false;
			base.Activated += new global::System.EventHandler(this.OnFormActivated);
			base.FormClosing += new global::System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			base.Load += new global::System.EventHandler(this.OnFormLoad);
			base.Shown += new global::System.EventHandler(this.OnFormShown);
			this.itemContextMenu.ResumeLayout(false);
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private IContainer components;
		private ContextMenuStrip itemContextMenu, dropDownMenu;
		private ToolStripMenuItem copyTitlesMenuItem, copyUrlsMenuItem, openInBrowserMenuItem, sortMenuItem, sortByIndexMenuItem,
			sortByTitleMenuItem, sortByDurationMenuItem, sortBySizeMenuItem, sortByUploadDateMenuItem, downloadSelectedMenuItem,
			redownloadMenuItem, showAllFormatsOfSelectedMenuItem, removeMenuItem, resetMenuItem, openLocationMenuItem, saveUrlsMenuItem,
			editTagsMenuItem, selectAllMenuItem, checkAllMenuItem, uncheckAllMenuItem, deselectAllMenuItem,
			selectSelectedMenuItem, deselectSelectedMenuItem, toggleCheckedMenuItem;
		private ToolStripSeparator separator1, separator2, separator3, separator4, separator5, separator6, separator7, separator8, separator9;
		private Timer updateTimer;
		private SaveFileDialog saveFileDialog;
		private CheckBox selectAllCheckBox;
		private Label statusLabel, dividerLabel;
		private Button okButton;
		private Dl2View playlistView;
		private SearchTextBox searchTextBox;
		private SkinListView itemListView;
		private ColumnHeader columnHeader1, columnHeader2, columnHeader3, columnHeader4;
	}
}
