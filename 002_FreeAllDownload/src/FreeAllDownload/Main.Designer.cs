using System;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Controls;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.itemContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pasteItem = new System.Windows.Forms.ToolStripMenuItem();
            this.itemSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.addAgainItem = new System.Windows.Forms.ToolStripMenuItem();
            this.retryItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sharedCommandItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sharedCommandItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.itemSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.copyTitlesItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editTitleItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyLinksItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openInBrowserItem = new System.Windows.Forms.ToolStripMenuItem();
            this.itemSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.moveSelectedUpItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveSelectedDownItem = new System.Windows.Forms.ToolStripMenuItem();
            this.itemSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.removeSelectedItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearListItem = new System.Windows.Forms.ToolStripMenuItem();
            this.itemSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.redetectItem = new System.Windows.Forms.ToolStripMenuItem();
            this.presetsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.itemSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.editTagsItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openOutputItem = new System.Windows.Forms.ToolStripMenuItem();
            this.playDownloadedItem = new System.Windows.Forms.ToolStripMenuItem();
            this.itemSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.noOpItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextCommandItem = new System.Windows.Forms.ToolStripMenuItem();
            this.itemSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.chooseFolderItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reloadItem = new System.Windows.Forms.ToolStripMenuItem();
            this.retryAfterVerificationItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spareMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.theToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.gridColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridColumn6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gridColumn7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pollTimer = new System.Windows.Forms.Timer(this.components);
            this.historyTimer = new System.Windows.Forms.Timer(this.components);
            this.refreshTimer2 = new System.Windows.Forms.Timer(this.components);
            this.googlePlusButton = new AlnoZa.Controls.IconButton();
            this.twitterButton = new AlnoZa.Controls.IconButton();
            this.facebookButton = new AlnoZa.Controls.IconButton();
            this.contentPanel2 = new System.Windows.Forms.Panel();
            this.accountLinkLabel = new System.Windows.Forms.LinkLabel();
            this.infoLinkLabel = new System.Windows.Forms.LinkLabel();
            this.siteLabel = new System.Windows.Forms.Label();
            this.donateButton = new AlnoZa.Controls.IconButton();
            this.statusLabel = new System.Windows.Forms.Label();
            this.hintLabel = new System.Windows.Forms.Label();
            this.companyLink = new System.Windows.Forms.LinkLabel();
            this.pasteButton = new System.Windows.Forms.Button();
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.feedbackMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.openFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.importListMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportListMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.activationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.activateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.actionsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.startMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stopMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.actionsSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.sharedCommandMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sharedCommandMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.actionsSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.removeSelectedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearListMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.actionsSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.historyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearHistoryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.actionsSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.extraActionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editTagsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.convertMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sitesMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem24 = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem25 = new System.Windows.Forms.ToolStripMenuItem();
            this.extraSiteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem28 = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem29 = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem26 = new System.Windows.Forms.ToolStripMenuItem();
            this.sitesSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.siteMenuItem01 = new System.Windows.Forms.ToolStripMenuItem();
            this.weeklyTopMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.billboardTopMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem03 = new System.Windows.Forms.ToolStripMenuItem();
            this.sitesSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.siteMenuItem05 = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem04 = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem06 = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem08 = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem07 = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem09 = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem12 = new System.Windows.Forms.ToolStripMenuItem();
            this.sitesSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.siteMenuItem14 = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem13 = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem15 = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem16 = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem17 = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem19 = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem20 = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem21 = new System.Windows.Forms.ToolStripMenuItem();
            this.siteMenuItem22 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.configurePopularListMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.autoDownloadMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.skipDownloadingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fullDetectionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadSubtitlesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shutDownMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.outputFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.languageMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.troubleshooterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.guideMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.companyPageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.homePageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.statisticsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.checkUpdatesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.supportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reportLogMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sysReportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpNavigateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.presetComboBox = new System.Windows.Forms.ComboBox();
            this.downloadButton = new System.Windows.Forms.Button();
            this.cancelAllButton = new System.Windows.Forms.Button();
            this.downloadView = new AlnoZa.Controls.Dl2View();
            this.bannerTimer = new System.Windows.Forms.Timer(this.components);
            this.TrayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.trayContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.trayMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.bannerContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.bannerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpLinkLabel = new System.Windows.Forms.LinkLabel();
            this.logoBox = new System.Windows.Forms.PictureBox();
            this.productLabel = new System.Windows.Forms.Label();
            this.downloadProgressBar = new AlnoZa.Controls.AdvancedProgressBar();
            this.updateStatusLabel = new System.Windows.Forms.Label();
            this.retryTimer = new System.Windows.Forms.Timer(this.components);
            this.itemContextMenu.SuspendLayout();
            this.contentPanel2.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.trayContextMenu.SuspendLayout();
            this.contentPanel.SuspendLayout();
            this.bannerContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logoBox)).BeginInit();
            this.SuspendLayout();
            // 
            // itemContextMenu
            // 
            this.itemContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pasteItem,
            this.itemSeparator1,
            this.addAgainItem,
            this.retryItem,
            this.sharedCommandItem,
            this.sharedCommandItem2,
            this.itemSeparator2,
            this.copyTitlesItem,
            this.editTitleItem,
            this.copyLinksItem,
            this.openInBrowserItem,
            this.itemSeparator3,
            this.moveSelectedUpItem,
            this.moveSelectedDownItem,
            this.itemSeparator4,
            this.removeSelectedItem,
            this.clearListItem,
            this.itemSeparator5,
            this.redetectItem,
            this.presetsMenu,
            this.itemSeparator6,
            this.editTagsItem,
            this.openOutputItem,
            this.playDownloadedItem,
            this.itemSeparator7,
            this.noOpItem,
            this.contextCommandItem,
            this.itemSeparator8,
            this.chooseFolderItem,
            this.refreshItem,
            this.reloadItem,
            this.retryAfterVerificationItem});
            this.itemContextMenu.Name = DebugMessages.StringTable.GetString(31004);
            resources.ApplyResources(this.itemContextMenu, DebugMessages.StringTable.GetString(31034));
            this.itemContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.OnItemContextMenuOpening);
            this.itemContextMenu.Opened += new System.EventHandler(this.OnSettingsClicked);
            // 
            // pasteItem
            // 
            this.pasteItem.Name = DebugMessages.StringTable.GetString(31062);
            resources.ApplyResources(this.pasteItem, DebugMessages.StringTable.GetString(31088));
            this.pasteItem.Click += new System.EventHandler(this.PasteUrlsFromClipboard);
            // 
            // itemSeparator1
            // 
            this.itemSeparator1.Name = DebugMessages.StringTable.GetString(31114);
            resources.ApplyResources(this.itemSeparator1, DebugMessages.StringTable.GetString(31144));
            // 
            // addAgainItem
            // 
            this.addAgainItem.Name = "knFohb1sxa";
            resources.ApplyResources(this.addAgainItem, "knFohb1sxa");
            this.addAgainItem.Click += new System.EventHandler(this.OnAddUrlsAgainClicked);
            // 
            // retryItem
            // 
            this.retryItem.Name = DebugMessages.StringTable.GetString(31234);
            resources.ApplyResources(this.retryItem, DebugMessages.StringTable.GetString(31284));
            this.retryItem.Click += new System.EventHandler(this.OnRetryRequested);
            // 
            // sharedCommandItem
            // 
            this.sharedCommandItem.Name = DebugMessages.StringTable.GetString(31334);
            resources.ApplyResources(this.sharedCommandItem, DebugMessages.StringTable.GetString(31360));
            this.sharedCommandItem.Click += new System.EventHandler(this.OnStartClicked);
            // 
            // sharedCommandItem2
            // 
            this.sharedCommandItem2.Name = DebugMessages.StringTable.GetString(31386);
            resources.ApplyResources(this.sharedCommandItem2, DebugMessages.StringTable.GetString(31414));
            this.sharedCommandItem2.Click += new System.EventHandler(this.OnStopClicked);
            // 
            // itemSeparator2
            // 
            this.itemSeparator2.Name = DebugMessages.StringTable.GetString(31442);
            resources.ApplyResources(this.itemSeparator2, DebugMessages.StringTable.GetString(31472));
            // 
            // copyTitlesItem
            // 
            this.copyTitlesItem.Name = "s4noFGg7Gl";
            resources.ApplyResources(this.copyTitlesItem, "s4noFGg7Gl");
            this.copyTitlesItem.Click += new System.EventHandler(this.OnCopyTitlesClicked);
            // 
            // editTitleItem
            // 
            this.editTitleItem.Name = DebugMessages.StringTable.GetString(31558);
            resources.ApplyResources(this.editTitleItem, DebugMessages.StringTable.GetString(31586));
            this.editTitleItem.Click += new System.EventHandler(this.EditSelectedTitle);
            // 
            // copyLinksItem
            // 
            this.copyLinksItem.Name = "yLAojZg311";
            resources.ApplyResources(this.copyLinksItem, "yLAojZg311");
            this.copyLinksItem.Click += new System.EventHandler(this.OnCopyLinksClicked);
            // 
            // openInBrowserItem
            // 
            this.openInBrowserItem.Name = "LtuoNmC7na";
            resources.ApplyResources(this.openInBrowserItem, "LtuoNmC7na");
            this.openInBrowserItem.Click += new System.EventHandler(this.OnOpenInBrowserClicked);
            // 
            // itemSeparator3
            // 
            this.itemSeparator3.Name = DebugMessages.StringTable.GetString(31710);
            resources.ApplyResources(this.itemSeparator3, DebugMessages.StringTable.GetString(31752));
            // 
            // moveSelectedUpItem
            // 
            this.moveSelectedUpItem.Name = "TZXrSTTBuA";
            resources.ApplyResources(this.moveSelectedUpItem, "TZXrSTTBuA");
            this.moveSelectedUpItem.Click += new System.EventHandler(this.MoveSelectedUp);
            // 
            // moveSelectedDownItem
            // 
            this.moveSelectedDownItem.Name = DebugMessages.StringTable.GetString(31838);
            resources.ApplyResources(this.moveSelectedDownItem, DebugMessages.StringTable.GetString(31864));
            this.moveSelectedDownItem.Click += new System.EventHandler(this.MoveSelectedDown);
            // 
            // itemSeparator4
            // 
            this.itemSeparator4.Name = DebugMessages.StringTable.GetString(31890);
            resources.ApplyResources(this.itemSeparator4, DebugMessages.StringTable.GetString(31920));
            // 
            // removeSelectedItem
            // 
            this.removeSelectedItem.Name = DebugMessages.StringTable.GetString(31950);
            resources.ApplyResources(this.removeSelectedItem, DebugMessages.StringTable.GetString(31972));
            this.removeSelectedItem.Click += new System.EventHandler(this.OnListKeyAction);
            // 
            // clearListItem
            // 
            this.clearListItem.Name = DebugMessages.StringTable.GetString(31994);
            resources.ApplyResources(this.clearListItem, DebugMessages.StringTable.GetString(32022));
            this.clearListItem.Click += new System.EventHandler(this.OnClearListClicked);
            // 
            // itemSeparator5
            // 
            this.itemSeparator5.Name = "DJ7oaaKpQY";
            resources.ApplyResources(this.itemSeparator5, "DJ7oaaKpQY");
            // 
            // redetectItem
            // 
            this.redetectItem.Name = DebugMessages.StringTable.GetString(32110);
            resources.ApplyResources(this.redetectItem, DebugMessages.StringTable.GetString(32148));
            this.redetectItem.Click += new System.EventHandler(this.RedetectSelected);
            // 
            // presetsMenu
            // 
            this.presetsMenu.Name = DebugMessages.StringTable.GetString(32186);
            resources.ApplyResources(this.presetsMenu, DebugMessages.StringTable.GetString(32220));
            // 
            // itemSeparator6
            // 
            this.itemSeparator6.Name = "i3woLgguUQ";
            resources.ApplyResources(this.itemSeparator6, "i3woLgguUQ");
            // 
            // editTagsItem
            // 
            this.editTagsItem.Name = "GAmdIVrG0Q";
            resources.ApplyResources(this.editTagsItem, "GAmdIVrG0Q");
            this.editTagsItem.Click += new System.EventHandler(this.OnEditTagsClick);
            // 
            // openOutputItem
            // 
            this.openOutputItem.Name = DebugMessages.StringTable.GetString(32350);
            resources.ApplyResources(this.openOutputItem, DebugMessages.StringTable.GetString(32380));
            this.openOutputItem.Click += new System.EventHandler(this.OnOpenOutputClick);
            // 
            // playDownloadedItem
            // 
            this.playDownloadedItem.Name = "E0Jd0KVGoC";
            resources.ApplyResources(this.playDownloadedItem, "E0Jd0KVGoC");
            this.playDownloadedItem.Click += new System.EventHandler(this.OnOpenDownloadedFileClicked);
            // 
            // itemSeparator7
            // 
            this.itemSeparator7.Name = DebugMessages.StringTable.GetString(32486);
            resources.ApplyResources(this.itemSeparator7, DebugMessages.StringTable.GetString(32516));
            // 
            // noOpItem
            // 
            this.noOpItem.Name = "theo5PoVq0";
            resources.ApplyResources(this.noOpItem, "theo5PoVq0");
            this.noOpItem.Click += new System.EventHandler(this.HandleNoOp);
            // 
            // contextCommandItem
            // 
            this.contextCommandItem.Name = DebugMessages.StringTable.GetString(32638);
            resources.ApplyResources(this.contextCommandItem, DebugMessages.StringTable.GetString(32674));
            this.contextCommandItem.Click += new System.EventHandler(this.OnContextCommandClick);
            // 
            // itemSeparator8
            // 
            this.itemSeparator8.Name = DebugMessages.StringTable.GetString(32710);
            resources.ApplyResources(this.itemSeparator8, DebugMessages.StringTable.GetString(32740));
            // 
            // chooseFolderItem
            // 
            this.chooseFolderItem.Name = DebugMessages.StringTable.GetString(32770);
            resources.ApplyResources(this.chooseFolderItem, DebugMessages.StringTable.GetString(32836));
            this.chooseFolderItem.Click += new System.EventHandler(this.OnChooseFolderClick);
            // 
            // refreshItem
            // 
            this.refreshItem.Name = "eCsoDq8xrV";
            resources.ApplyResources(this.refreshItem, "eCsoDq8xrV");
            this.refreshItem.Click += new System.EventHandler(this.OnRefreshEnabled);
            // 
            // reloadItem
            // 
            this.reloadItem.Name = "k9ro6P7C4f";
            resources.ApplyResources(this.reloadItem, "k9ro6P7C4f");
            this.reloadItem.Click += new System.EventHandler(this.OnReloadRequested);
            // 
            // retryAfterVerificationItem
            // 
            this.retryAfterVerificationItem.Name = DebugMessages.StringTable.GetString(33030);
            resources.ApplyResources(this.retryAfterVerificationItem, DebugMessages.StringTable.GetString(33118));
            this.retryAfterVerificationItem.Click += new System.EventHandler(this.OnRetryAfterVerificationClicked);
            // 
            // spareMenuItem
            // 
            this.spareMenuItem.Name = "PP0o9TEZvQ";
            resources.ApplyResources(this.spareMenuItem, "PP0o9TEZvQ");
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "avi";
            resources.ApplyResources(this.saveFileDialog, DebugMessages.StringTable.GetString(33252));
            // 
            // openFileDialog
            // 
            resources.ApplyResources(this.openFileDialog, DebugMessages.StringTable.GetString(33292));
            // 
            // theToolTip
            // 
            this.theToolTip.InitialDelay = 0;
            this.theToolTip.ShowAlways = true;
            // 
            // contextMenu
            // 
            this.contextMenu.Name = "aMudKM7fa8";
            resources.ApplyResources(this.contextMenu, DebugMessages.StringTable.GetString(33364));
            this.contextMenu.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.OnDropDownClosing);
            // 
            // gridColumn1
            // 
            resources.ApplyResources(this.gridColumn1, "GhDoAQZJKi");
            this.gridColumn1.Name = "GhDoAQZJKi";
            this.gridColumn1.ReadOnly = true;
            // 
            // gridColumn2
            // 
            resources.ApplyResources(this.gridColumn2, "ncooM86QYj");
            this.gridColumn2.Name = "ncooM86QYj";
            this.gridColumn2.ReadOnly = true;
            // 
            // gridColumn3
            // 
            dataGridViewCellStyle.Padding = new System.Windows.Forms.Padding(2);
            this.gridColumn3.DefaultCellStyle = dataGridViewCellStyle;
            resources.ApplyResources(this.gridColumn3, "IFWofNfoRw");
            this.gridColumn3.Name = "IFWofNfoRw";
            this.gridColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // gridColumn4
            // 
            resources.ApplyResources(this.gridColumn4, "BrUos8vsVG");
            this.gridColumn4.Name = "BrUos8vsVG";
            this.gridColumn4.ReadOnly = true;
            // 
            // gridColumn5
            // 
            resources.ApplyResources(this.gridColumn5, "zpsom52Mkb");
            this.gridColumn5.Name = "zpsom52Mkb";
            this.gridColumn5.ReadOnly = true;
            // 
            // gridColumn6
            // 
            resources.ApplyResources(this.gridColumn6, "IXWocwR0wh");
            this.gridColumn6.Name = "IXWocwR0wh";
            this.gridColumn6.ReadOnly = true;
            // 
            // gridColumn7
            // 
            this.gridColumn7.Name = "FeEoOrcCMW";
            resources.ApplyResources(this.gridColumn7, "FeEoOrcCMW");
            // 
            // pollTimer
            // 
            this.pollTimer.Interval = 25000;
            this.pollTimer.Tick += new System.EventHandler(this.OnPollTick);
            // 
            // historyTimer
            // 
            this.historyTimer.Tick += new System.EventHandler(this.OnHistoryTimerTick);
            // 
            // refreshTimer2
            // 
            this.refreshTimer2.Tick += new System.EventHandler(this.StartBackgroundThread);
            // 
            // googlePlusButton
            // 
            this.googlePlusButton.AlternateState = false;
            this.googlePlusButton.BackColor = System.Drawing.SystemColors.Control;
            this.googlePlusButton.BorderColor = System.Drawing.Color.DarkGray;
            this.googlePlusButton.DrawFocusOnPressed = false;
            this.googlePlusButton.Highlighted = false;
            this.googlePlusButton.HoverColor = System.Drawing.Color.Empty;
            this.googlePlusButton.ImageSize = new System.Drawing.Size(16, 16);
            resources.ApplyResources(this.googlePlusButton, "zIIrJYwonk");
            this.googlePlusButton.Name = "zIIrJYwonk";
            this.googlePlusButton.TextHighlightColor = System.Drawing.Color.Empty;
            this.googlePlusButton.Click += new System.EventHandler(this.OnGooglePlusClick);
            // 
            // twitterButton
            // 
            this.twitterButton.AlternateState = false;
            this.twitterButton.BackColor = System.Drawing.SystemColors.Control;
            this.twitterButton.BorderColor = System.Drawing.Color.DarkGray;
            this.twitterButton.DrawFocusOnPressed = false;
            this.twitterButton.Highlighted = false;
            this.twitterButton.HoverColor = System.Drawing.Color.Empty;
            this.twitterButton.ImageSize = new System.Drawing.Size(16, 16);
            resources.ApplyResources(this.twitterButton, "zCPrvgr1mE");
            this.twitterButton.Name = "zCPrvgr1mE";
            this.twitterButton.TextHighlightColor = System.Drawing.Color.Empty;
            this.twitterButton.Click += new System.EventHandler(this.OnTwitterClick);
            // 
            // facebookButton
            // 
            this.facebookButton.AlternateState = false;
            this.facebookButton.BackColor = System.Drawing.SystemColors.Control;
            this.facebookButton.BorderColor = System.Drawing.Color.DarkGray;
            this.facebookButton.DrawFocusOnPressed = false;
            this.facebookButton.Highlighted = false;
            this.facebookButton.HoverColor = System.Drawing.Color.Empty;
            this.facebookButton.ImageSize = new System.Drawing.Size(16, 16);
            resources.ApplyResources(this.facebookButton, "GdwrbBrqG4");
            this.facebookButton.Name = "GdwrbBrqG4";
            this.facebookButton.TextHighlightColor = System.Drawing.Color.Empty;
            this.facebookButton.Click += new System.EventHandler(this.OnFacebookClick);
            // 
            // contentPanel2
            // 
            this.contentPanel2.AllowDrop = true;
            this.contentPanel2.Controls.Add(this.accountLinkLabel);
            this.contentPanel2.Controls.Add(this.infoLinkLabel);
            this.contentPanel2.Controls.Add(this.siteLabel);
            this.contentPanel2.Controls.Add(this.donateButton);
            resources.ApplyResources(this.contentPanel2, DebugMessages.StringTable.GetString(34320));
            this.contentPanel2.Name = DebugMessages.StringTable.GetString(34342);
            this.contentPanel2.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this.contentPanel2.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragOverCopy);
            // 
            // accountLinkLabel
            // 
            this.accountLinkLabel.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(88)))), ((int)(((byte)(206)))));
            resources.ApplyResources(this.accountLinkLabel, "P7xrLEBjHl");
            this.accountLinkLabel.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(88)))), ((int)(((byte)(206)))));
            this.accountLinkLabel.Name = "P7xrLEBjHl";
            this.accountLinkLabel.TabStop = true;
            this.accountLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnHelpLinkClicked);
            // 
            // infoLinkLabel
            // 
            this.infoLinkLabel.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(88)))), ((int)(((byte)(206)))));
            resources.ApplyResources(this.infoLinkLabel, "zQSdxYy3rP");
            this.infoLinkLabel.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(88)))), ((int)(((byte)(206)))));
            this.infoLinkLabel.Name = "zQSdxYy3rP";
            this.infoLinkLabel.TabStop = true;
            this.infoLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnGuideLinkClicked);
            // 
            // siteLabel
            // 
            resources.ApplyResources(this.siteLabel, "SivdkYYIFu");
            this.siteLabel.ForeColor = System.Drawing.Color.Black;
            this.siteLabel.Name = "SivdkYYIFu";
            // 
            // donateButton
            // 
            this.donateButton.AlternateState = false;
            this.donateButton.BackColor = System.Drawing.SystemColors.Control;
            this.donateButton.BorderColor = System.Drawing.Color.DarkGray;
            this.donateButton.DrawFocusOnPressed = false;
            this.donateButton.Highlighted = false;
            this.donateButton.HoverColor = System.Drawing.Color.Empty;
            this.donateButton.ImageSize = new System.Drawing.Size(80, 27);
            resources.ApplyResources(this.donateButton, "jlDrmUTQOo");
            this.donateButton.Name = "jlDrmUTQOo";
            this.donateButton.TextHighlightColor = System.Drawing.Color.Empty;
            this.donateButton.Click += new System.EventHandler(this.OnDonateClick);
            // 
            // statusLabel
            // 
            resources.ApplyResources(this.statusLabel, DebugMessages.StringTable.GetString(34608));
            this.statusLabel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.statusLabel.Name = DebugMessages.StringTable.GetString(34640);
            // 
            // hintLabel
            // 
            this.hintLabel.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.hintLabel, "vQYdBStNhW");
            this.hintLabel.Name = "vQYdBStNhW";
            // 
            // companyLink
            // 
            resources.ApplyResources(this.companyLink, DebugMessages.StringTable.GetString(34728));
            this.companyLink.BackColor = System.Drawing.Color.Transparent;
            this.companyLink.ForeColor = System.Drawing.Color.Transparent;
            this.companyLink.LinkColor = System.Drawing.Color.RoyalBlue;
            this.companyLink.Name = DebugMessages.StringTable.GetString(34770);
            this.companyLink.TabStop = true;
            this.companyLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnWebsiteLinkClicked);
            // 
            // pasteButton
            // 
            resources.ApplyResources(this.pasteButton, "MxhdWKWY9H");
            this.pasteButton.Name = "MxhdWKWY9H";
            this.pasteButton.UseVisualStyleBackColor = true;
            this.pasteButton.Click += new System.EventHandler(this.PasteUrlsFromClipboard);
            // 
            // mainMenu
            // 
            this.mainMenu.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.mainMenu, "PP4dOnmDPT");
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu,
            this.actionsMenu,
            this.sitesMenu,
            this.optionsMenu,
            this.helpMenu});
            this.mainMenu.Name = "PP4dOnmDPT";
            // 
            // fileMenu
            // 
            this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pasteMenuItem,
            this.feedbackMenuItem,
            this.fileSeparator1,
            this.openFolderMenuItem,
            this.fileSeparator2,
            this.importListMenuItem,
            this.exportListMenuItem,
            this.fileSeparator3,
            this.activationMenuItem,
            this.activateMenuItem,
            this.fileSeparator4,
            this.exitMenuItem});
            this.fileMenu.Name = DebugMessages.StringTable.GetString(34892);
            resources.ApplyResources(this.fileMenu, DebugMessages.StringTable.GetString(34910));
            this.fileMenu.DropDownOpening += new System.EventHandler(this.UpdateMenuState);
            // 
            // pasteMenuItem
            // 
            this.pasteMenuItem.Name = "UredH2ZjOK";
            resources.ApplyResources(this.pasteMenuItem, "UredH2ZjOK");
            this.pasteMenuItem.Click += new System.EventHandler(this.PasteUrlsFromClipboard);
            // 
            // feedbackMenuItem
            // 
            this.feedbackMenuItem.Name = "KGKdDqNOHf";
            resources.ApplyResources(this.feedbackMenuItem, "KGKdDqNOHf");
            this.feedbackMenuItem.Click += new System.EventHandler(this.OpenFeedbackPage);
            // 
            // fileSeparator1
            // 
            this.fileSeparator1.Name = "MnrdqkQEMG";
            resources.ApplyResources(this.fileSeparator1, "MnrdqkQEMG");
            // 
            // openFolderMenuItem
            // 
            this.openFolderMenuItem.Name = DebugMessages.StringTable.GetString(35148);
            resources.ApplyResources(this.openFolderMenuItem, DebugMessages.StringTable.GetString(35190));
            this.openFolderMenuItem.Click += new System.EventHandler(this.OpenOutputFolder);
            // 
            // fileSeparator2
            // 
            this.fileSeparator2.Name = "YwXdTcutCm";
            resources.ApplyResources(this.fileSeparator2, "YwXdTcutCm");
            // 
            // importListMenuItem
            // 
            this.importListMenuItem.Name = "W0ropHWYPS";
            resources.ApplyResources(this.importListMenuItem, "W0ropHWYPS");
            this.importListMenuItem.Click += new System.EventHandler(this.OnImportListClicked);
            // 
            // exportListMenuItem
            // 
            this.exportListMenuItem.Name = "fejdXxSIpx";
            resources.ApplyResources(this.exportListMenuItem, "fejdXxSIpx");
            this.exportListMenuItem.Click += new System.EventHandler(this.OnExportListClicked);
            // 
            // fileSeparator3
            // 
            this.fileSeparator3.Name = "YAedeFVnu0";
            resources.ApplyResources(this.fileSeparator3, "YAedeFVnu0");
            // 
            // activationMenuItem
            // 
            this.activationMenuItem.Name = "CL3oSt1d9Y";
            resources.ApplyResources(this.activationMenuItem, "CL3oSt1d9Y");
            this.activationMenuItem.Click += new System.EventHandler(this.OpenStore);
            // 
            // activateMenuItem
            // 
            this.activateMenuItem.Name = "q2eEvJB5HU";
            resources.ApplyResources(this.activateMenuItem, "q2eEvJB5HU");
            this.activateMenuItem.Click += new System.EventHandler(this.OnActivateClick);
            // 
            // fileSeparator4
            // 
            this.fileSeparator4.Name = "v8JdAF446Z";
            resources.ApplyResources(this.fileSeparator4, "v8JdAF446Z");
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.Name = "wPjdi186RJ";
            resources.ApplyResources(this.exitMenuItem, "wPjdi186RJ");
            this.exitMenuItem.Click += new System.EventHandler(this.OnExitClick);
            // 
            // actionsMenu
            // 
            this.actionsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.startMenuItem,
            this.stopMenuItem,
            this.actionsSeparator1,
            this.sharedCommandMenuItem,
            this.sharedCommandMenuItem2,
            this.actionsSeparator2,
            this.removeSelectedMenuItem,
            this.clearListMenuItem,
            this.actionsSeparator3,
            this.historyMenuItem,
            this.clearHistoryMenuItem,
            this.actionsSeparator4,
            this.extraActionsMenuItem,
            this.editTagsMenuItem,
            this.convertMenuItem});
            this.actionsMenu.Name = DebugMessages.StringTable.GetString(35764);
            resources.ApplyResources(this.actionsMenu, DebugMessages.StringTable.GetString(35792));
            this.actionsMenu.DropDownOpening += new System.EventHandler(this.UpdateActionMenuState);
            this.actionsMenu.DropDownClosed += new System.EventHandler(this.UpdateMenuState2);
            // 
            // startMenuItem
            // 
            this.startMenuItem.Name = DebugMessages.StringTable.GetString(35820);
            resources.ApplyResources(this.startMenuItem, DebugMessages.StringTable.GetString(35840));
            this.startMenuItem.Click += new System.EventHandler(this.StartSelectedItems);
            // 
            // stopMenuItem
            // 
            this.stopMenuItem.Name = DebugMessages.StringTable.GetString(35860);
            resources.ApplyResources(this.stopMenuItem, DebugMessages.StringTable.GetString(35882));
            this.stopMenuItem.Click += new System.EventHandler(this.StopSelectedItems);
            // 
            // actionsSeparator1
            // 
            this.actionsSeparator1.Name = DebugMessages.StringTable.GetString(35904);
            resources.ApplyResources(this.actionsSeparator1, DebugMessages.StringTable.GetString(35946));
            // 
            // sharedCommandMenuItem
            // 
            this.sharedCommandMenuItem.Name = DebugMessages.StringTable.GetString(35988);
            resources.ApplyResources(this.sharedCommandMenuItem, DebugMessages.StringTable.GetString(36016));
            this.sharedCommandMenuItem.Click += new System.EventHandler(this.OnStartClicked);
            // 
            // sharedCommandMenuItem2
            // 
            this.sharedCommandMenuItem2.Name = "wPuoP9vYGd";
            resources.ApplyResources(this.sharedCommandMenuItem2, "wPuoP9vYGd");
            this.sharedCommandMenuItem2.Click += new System.EventHandler(this.OnStopClicked);
            // 
            // actionsSeparator2
            // 
            this.actionsSeparator2.Name = "NuodUvp6P6";
            resources.ApplyResources(this.actionsSeparator2, "NuodUvp6P6");
            // 
            // removeSelectedMenuItem
            // 
            this.removeSelectedMenuItem.Name = "ji8dd2kScx";
            resources.ApplyResources(this.removeSelectedMenuItem, "ji8dd2kScx");
            this.removeSelectedMenuItem.Click += new System.EventHandler(this.OnListKeyAction);
            // 
            // clearListMenuItem
            // 
            this.clearListMenuItem.Name = "dWmozxrjdc";
            resources.ApplyResources(this.clearListMenuItem, "dWmozxrjdc");
            this.clearListMenuItem.Click += new System.EventHandler(this.OnClearListClicked);
            // 
            // actionsSeparator3
            // 
            this.actionsSeparator3.Name = "UrDd4NUlVr";
            resources.ApplyResources(this.actionsSeparator3, "UrDd4NUlVr");
            // 
            // historyMenuItem
            // 
            this.historyMenuItem.Name = DebugMessages.StringTable.GetString(36380);
            resources.ApplyResources(this.historyMenuItem, DebugMessages.StringTable.GetString(36404));
            this.historyMenuItem.Click += new System.EventHandler(this.ShowDownloadHistory);
            // 
            // clearHistoryMenuItem
            // 
            this.clearHistoryMenuItem.Name = DebugMessages.StringTable.GetString(36428);
            resources.ApplyResources(this.clearHistoryMenuItem, DebugMessages.StringTable.GetString(36464));
            this.clearHistoryMenuItem.Click += new System.EventHandler(this.OnClearHistoryClicked);
            // 
            // actionsSeparator4
            // 
            this.actionsSeparator4.Name = "r0ldZL0M3U";
            resources.ApplyResources(this.actionsSeparator4, "r0ldZL0M3U");
            // 
            // extraActionsMenuItem
            // 
            this.extraActionsMenuItem.Name = "iL4djsm4Ko";
            resources.ApplyResources(this.extraActionsMenuItem, "iL4djsm4Ko");
            // 
            // editTagsMenuItem
            // 
            this.editTagsMenuItem.Name = DebugMessages.StringTable.GetString(36696);
            resources.ApplyResources(this.editTagsMenuItem, DebugMessages.StringTable.GetString(36716));
            this.editTagsMenuItem.Click += new System.EventHandler(this.OnEditTagsClick);
            // 
            // convertMenuItem
            // 
            this.convertMenuItem.Name = DebugMessages.StringTable.GetString(36736);
            resources.ApplyResources(this.convertMenuItem, DebugMessages.StringTable.GetString(36766));
            this.convertMenuItem.Click += new System.EventHandler(this.AnalyzeCompletedItems);
            // 
            // sitesMenu
            // 
            this.sitesMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.siteMenuItem24,
            this.siteMenuItem25,
            this.extraSiteMenuItem,
            this.siteMenuItem28,
            this.siteMenuItem29,
            this.siteMenuItem26,
            this.sitesSeparator1,
            this.siteMenuItem01,
            this.weeklyTopMenuItem,
            this.billboardTopMenuItem,
            this.siteMenuItem03,
            this.sitesSeparator2,
            this.siteMenuItem05,
            this.siteMenuItem04,
            this.siteMenuItem06,
            this.siteMenuItem08,
            this.siteMenuItem07,
            this.siteMenuItem09,
            this.siteMenuItem10,
            this.siteMenuItem11,
            this.siteMenuItem12,
            this.sitesSeparator3,
            this.siteMenuItem14,
            this.siteMenuItem13,
            this.siteMenuItem15,
            this.siteMenuItem16,
            this.siteMenuItem17,
            this.siteMenuItem19,
            this.siteMenuItem20,
            this.siteMenuItem21,
            this.siteMenuItem22,
            this.menuSeparator,
            this.configurePopularListMenuItem});
            this.sitesMenu.Name = DebugMessages.StringTable.GetString(36796);
            resources.ApplyResources(this.sitesMenu, DebugMessages.StringTable.GetString(36820));
            // 
            // siteMenuItem24
            // 
            this.siteMenuItem24.Name = DebugMessages.StringTable.GetString(36844);
            resources.ApplyResources(this.siteMenuItem24, DebugMessages.StringTable.GetString(36858));
            this.siteMenuItem24.Tag = "";
            this.siteMenuItem24.Click += new System.EventHandler(this.NavigateMenuEntry24);
            // 
            // siteMenuItem25
            // 
            this.siteMenuItem25.Name = DebugMessages.StringTable.GetString(36872);
            resources.ApplyResources(this.siteMenuItem25, DebugMessages.StringTable.GetString(36896));
            this.siteMenuItem25.Tag = "";
            this.siteMenuItem25.Click += new System.EventHandler(this.NavigateMenuEntry25);
            // 
            // extraSiteMenuItem
            // 
            this.extraSiteMenuItem.Name = "aRrrjKVPTR";
            resources.ApplyResources(this.extraSiteMenuItem, "aRrrjKVPTR");
            this.extraSiteMenuItem.Click += new System.EventHandler(this.NavigateMenuEntry27);
            // 
            // siteMenuItem28
            // 
            this.siteMenuItem28.Name = "iSKrgNk6cj";
            resources.ApplyResources(this.siteMenuItem28, "iSKrgNk6cj");
            this.siteMenuItem28.Click += new System.EventHandler(this.NavigateMenuEntry28);
            // 
            // siteMenuItem29
            // 
            this.siteMenuItem29.Name = "XibrF8YNuy";
            resources.ApplyResources(this.siteMenuItem29, "XibrF8YNuy");
            this.siteMenuItem29.Click += new System.EventHandler(this.NavigateMenuEntry29);
            // 
            // siteMenuItem26
            // 
            this.siteMenuItem26.Name = "vvdrZk9OGK";
            resources.ApplyResources(this.siteMenuItem26, "vvdrZk9OGK");
            this.siteMenuItem26.Tag = "";
            this.siteMenuItem26.Click += new System.EventHandler(this.NavigateMenuEntry26);
            // 
            // sitesSeparator1
            // 
            this.sitesSeparator1.Name = "NDvr4Yd0I2";
            resources.ApplyResources(this.sitesSeparator1, "NDvr4Yd0I2");
            // 
            // siteMenuItem01
            // 
            this.siteMenuItem01.Name = DebugMessages.StringTable.GetString(37196);
            resources.ApplyResources(this.siteMenuItem01, DebugMessages.StringTable.GetString(37226));
            this.siteMenuItem01.Click += new System.EventHandler(this.NavigateMenuEntry01);
            // 
            // weeklyTopMenuItem
            // 
            this.weeklyTopMenuItem.Name = DebugMessages.StringTable.GetString(37256);
            resources.ApplyResources(this.weeklyTopMenuItem, DebugMessages.StringTable.GetString(37288));
            this.weeklyTopMenuItem.Click += new System.EventHandler(this.OpenWeeklyTopListInPlace);
            // 
            // billboardTopMenuItem
            // 
            this.billboardTopMenuItem.Name = "QvAdVTXMKh";
            resources.ApplyResources(this.billboardTopMenuItem, "QvAdVTXMKh");
            this.billboardTopMenuItem.Click += new System.EventHandler(this.OpenBillboardTopListInPlace);
            // 
            // siteMenuItem03
            // 
            this.siteMenuItem03.Name = "DpJdGraBCj";
            resources.ApplyResources(this.siteMenuItem03, "DpJdGraBCj");
            this.siteMenuItem03.Click += new System.EventHandler(this.NavigateMenuEntry03);
            // 
            // sitesSeparator2
            // 
            this.sitesSeparator2.Name = DebugMessages.StringTable.GetString(37448);
            resources.ApplyResources(this.sitesSeparator2, DebugMessages.StringTable.GetString(37488));
            // 
            // siteMenuItem05
            // 
            this.siteMenuItem05.Name = DebugMessages.StringTable.GetString(37528);
            resources.ApplyResources(this.siteMenuItem05, DebugMessages.StringTable.GetString(37566));
            this.siteMenuItem05.Tag = DebugMessages.StringTable.GetString(37604);
            this.siteMenuItem05.Click += new System.EventHandler(this.NavigateMenuEntry05);
            // 
            // siteMenuItem04
            // 
            this.siteMenuItem04.Name = DebugMessages.StringTable.GetString(37610);
            resources.ApplyResources(this.siteMenuItem04, DebugMessages.StringTable.GetString(37666));
            this.siteMenuItem04.Tag = DebugMessages.StringTable.GetString(37722);
            this.siteMenuItem04.Click += new System.EventHandler(this.NavigateMenuEntry04);
            // 
            // siteMenuItem06
            // 
            this.siteMenuItem06.Name = DebugMessages.StringTable.GetString(37728);
            resources.ApplyResources(this.siteMenuItem06, DebugMessages.StringTable.GetString(37784));
            this.siteMenuItem06.Tag = DebugMessages.StringTable.GetString(37840);
            this.siteMenuItem06.Click += new System.EventHandler(this.NavigateMenuEntry06);
            // 
            // siteMenuItem08
            // 
            this.siteMenuItem08.Name = DebugMessages.StringTable.GetString(37846);
            resources.ApplyResources(this.siteMenuItem08, DebugMessages.StringTable.GetString(37896));
            this.siteMenuItem08.Tag = DebugMessages.StringTable.GetString(37946);
            this.siteMenuItem08.Click += new System.EventHandler(this.NavigateMenuEntry08);
            // 
            // siteMenuItem07
            // 
            this.siteMenuItem07.Name = DebugMessages.StringTable.GetString(37952);
            resources.ApplyResources(this.siteMenuItem07, DebugMessages.StringTable.GetString(38006));
            this.siteMenuItem07.Tag = DebugMessages.StringTable.GetString(38060);
            this.siteMenuItem07.Click += new System.EventHandler(this.NavigateMenuEntry07);
            // 
            // siteMenuItem09
            // 
            this.siteMenuItem09.Name = DebugMessages.StringTable.GetString(38066);
            resources.ApplyResources(this.siteMenuItem09, DebugMessages.StringTable.GetString(38118));
            this.siteMenuItem09.Tag = DebugMessages.StringTable.GetString(38170);
            this.siteMenuItem09.Click += new System.EventHandler(this.NavigateMenuEntry09);
            // 
            // siteMenuItem10
            // 
            this.siteMenuItem10.Name = "m0ErAodiLx";
            resources.ApplyResources(this.siteMenuItem10, "m0ErAodiLx");
            this.siteMenuItem10.Tag = DebugMessages.StringTable.GetString(38264);
            this.siteMenuItem10.Click += new System.EventHandler(this.NavigateMenuEntry10);
            // 
            // siteMenuItem11
            // 
            this.siteMenuItem11.Name = "fJJrMBACdT";
            resources.ApplyResources(this.siteMenuItem11, "fJJrMBACdT");
            this.siteMenuItem11.Tag = DebugMessages.StringTable.GetString(38346);
            this.siteMenuItem11.Click += new System.EventHandler(this.NavigateMenuEntry11);
            // 
            // siteMenuItem12
            // 
            this.siteMenuItem12.Name = "Y9TrfN3taN";
            resources.ApplyResources(this.siteMenuItem12, "Y9TrfN3taN");
            this.siteMenuItem12.Tag = DebugMessages.StringTable.GetString(38412);
            this.siteMenuItem12.Click += new System.EventHandler(this.NavigateMenuEntry12);
            // 
            // sitesSeparator3
            // 
            this.sitesSeparator3.Name = DebugMessages.StringTable.GetString(38418);
            resources.ApplyResources(this.sitesSeparator3, DebugMessages.StringTable.GetString(38492));
            // 
            // siteMenuItem14
            // 
            this.siteMenuItem14.Name = DebugMessages.StringTable.GetString(38566);
            resources.ApplyResources(this.siteMenuItem14, DebugMessages.StringTable.GetString(38616));
            this.siteMenuItem14.Tag = DebugMessages.StringTable.GetString(38666);
            this.siteMenuItem14.Click += new System.EventHandler(this.NavigateMenuEntry14);
            // 
            // siteMenuItem13
            // 
            this.siteMenuItem13.Name = DebugMessages.StringTable.GetString(38672);
            resources.ApplyResources(this.siteMenuItem13, DebugMessages.StringTable.GetString(38726));
            this.siteMenuItem13.Tag = DebugMessages.StringTable.GetString(38780);
            this.siteMenuItem13.Click += new System.EventHandler(this.NavigateMenuEntry13);
            // 
            // siteMenuItem15
            // 
            this.siteMenuItem15.Name = DebugMessages.StringTable.GetString(38786);
            resources.ApplyResources(this.siteMenuItem15, DebugMessages.StringTable.GetString(38850));
            this.siteMenuItem15.Tag = DebugMessages.StringTable.GetString(38914);
            this.siteMenuItem15.Click += new System.EventHandler(this.NavigateMenuEntry15);
            // 
            // siteMenuItem16
            // 
            this.siteMenuItem16.Name = DebugMessages.StringTable.GetString(38920);
            resources.ApplyResources(this.siteMenuItem16, DebugMessages.StringTable.GetString(38966));
            this.siteMenuItem16.Tag = DebugMessages.StringTable.GetString(39012);
            this.siteMenuItem16.Click += new System.EventHandler(this.NavigateMenuEntry16);
            // 
            // siteMenuItem17
            // 
            this.siteMenuItem17.Name = "pGqrrmCTn7";
            resources.ApplyResources(this.siteMenuItem17, "pGqrrmCTn7");
            this.siteMenuItem17.Tag = DebugMessages.StringTable.GetString(39130);
            this.siteMenuItem17.Click += new System.EventHandler(this.NavigateMenuEntry17);
            // 
            // siteMenuItem19
            // 
            this.siteMenuItem19.Name = DebugMessages.StringTable.GetString(39136);
            resources.ApplyResources(this.siteMenuItem19, DebugMessages.StringTable.GetString(39196));
            this.siteMenuItem19.Tag = DebugMessages.StringTable.GetString(39256);
            this.siteMenuItem19.Click += new System.EventHandler(this.NavigateMenuEntry19);
            // 
            // siteMenuItem20
            // 
            this.siteMenuItem20.Name = "TNsrEnkubl";
            resources.ApplyResources(this.siteMenuItem20, "TNsrEnkubl");
            this.siteMenuItem20.Tag = DebugMessages.StringTable.GetString(39374);
            this.siteMenuItem20.Click += new System.EventHandler(this.NavigateMenuEntry20);
            // 
            // siteMenuItem21
            // 
            this.siteMenuItem21.Name = "DWJrTN6Iv4";
            resources.ApplyResources(this.siteMenuItem21, "DWJrTN6Iv4");
            this.siteMenuItem21.Tag = DebugMessages.StringTable.GetString(39480);
            this.siteMenuItem21.Click += new System.EventHandler(this.NavigateMenuEntry21);
            // 
            // siteMenuItem22
            // 
            this.siteMenuItem22.Name = DebugMessages.StringTable.GetString(39486);
            resources.ApplyResources(this.siteMenuItem22, DebugMessages.StringTable.GetString(39556));
            this.siteMenuItem22.Tag = DebugMessages.StringTable.GetString(39626);
            this.siteMenuItem22.Click += new System.EventHandler(this.NavigateMenuEntry22);
            // 
            // menuSeparator
            // 
            this.menuSeparator.Name = "IGbrNUv3Ka";
            resources.ApplyResources(this.menuSeparator, "IGbrNUv3Ka");
            // 
            // configurePopularListMenuItem
            // 
            this.configurePopularListMenuItem.Name = DebugMessages.StringTable.GetString(39744);
            resources.ApplyResources(this.configurePopularListMenuItem, DebugMessages.StringTable.GetString(39772));
            this.configurePopularListMenuItem.Click += new System.EventHandler(this.ConfigurePopularList);
            // 
            // optionsMenu
            // 
            this.optionsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsMenuItem,
            this.optionsSeparator1,
            this.autoDownloadMenuItem,
            this.skipDownloadingMenuItem,
            this.fullDetectionMenuItem,
            this.downloadSubtitlesMenuItem,
            this.shutDownMenuItem,
            this.outputFolderMenuItem,
            this.optionsSeparator2,
            this.languageMenu});
            this.optionsMenu.Name = DebugMessages.StringTable.GetString(39800);
            resources.ApplyResources(this.optionsMenu, DebugMessages.StringTable.GetString(39820));
            this.optionsMenu.DropDownOpening += new System.EventHandler(this.UpdateMenuChecks);
            // 
            // settingsMenuItem
            // 
            this.settingsMenuItem.Name = "u6IdEbBVsa";
            resources.ApplyResources(this.settingsMenuItem, "u6IdEbBVsa");
            this.settingsMenuItem.Click += new System.EventHandler(this.ApplySettings);
            // 
            // optionsSeparator1
            // 
            this.optionsSeparator1.Name = "lHjdP4oVi2";
            resources.ApplyResources(this.optionsSeparator1, "lHjdP4oVi2");
            // 
            // autoDownloadMenuItem
            // 
            this.autoDownloadMenuItem.CheckOnClick = true;
            this.autoDownloadMenuItem.Name = DebugMessages.StringTable.GetString(39968);
            resources.ApplyResources(this.autoDownloadMenuItem, DebugMessages.StringTable.GetString(40002));
            this.autoDownloadMenuItem.CheckedChanged += new System.EventHandler(this.SaveAutoDownloadSetting);
            // 
            // skipDownloadingMenuItem
            // 
            this.skipDownloadingMenuItem.CheckOnClick = true;
            this.skipDownloadingMenuItem.Name = "skipDownloadingMenuItem";
            resources.ApplyResources(this.skipDownloadingMenuItem, "skipDownloadingMenuItem");
            this.skipDownloadingMenuItem.Click += new System.EventHandler(this.SaveSkipDownloadingSetting);
            // 
            // fullDetectionMenuItem
            // 
            this.fullDetectionMenuItem.CheckOnClick = true;
            this.fullDetectionMenuItem.Name = "V2trVDlNNb";
            resources.ApplyResources(this.fullDetectionMenuItem, "V2trVDlNNb");
            this.fullDetectionMenuItem.CheckedChanged += new System.EventHandler(this.SaveFullDetectionSetting);
            // 
            // downloadSubtitlesMenuItem
            // 
            this.downloadSubtitlesMenuItem.CheckOnClick = true;
            this.downloadSubtitlesMenuItem.Name = "NCTrwTdhY4";
            resources.ApplyResources(this.downloadSubtitlesMenuItem, "NCTrwTdhY4");
            this.downloadSubtitlesMenuItem.CheckedChanged += new System.EventHandler(this.SaveDownloadSubtitlesSetting);
            // 
            // shutDownMenuItem
            // 
            this.shutDownMenuItem.CheckOnClick = true;
            this.shutDownMenuItem.Name = DebugMessages.StringTable.GetString(40284);
            resources.ApplyResources(this.shutDownMenuItem, DebugMessages.StringTable.GetString(40324));
            this.shutDownMenuItem.CheckedChanged += new System.EventHandler(this.SaveShutDownSetting);
            // 
            // outputFolderMenuItem
            // 
            this.outputFolderMenuItem.Name = DebugMessages.StringTable.GetString(40364);
            resources.ApplyResources(this.outputFolderMenuItem, DebugMessages.StringTable.GetString(40410));
            this.outputFolderMenuItem.Click += new System.EventHandler(this.BrowseOutputFolder);
            // 
            // optionsSeparator2
            // 
            this.optionsSeparator2.Name = DebugMessages.StringTable.GetString(40456);
            resources.ApplyResources(this.optionsSeparator2, DebugMessages.StringTable.GetString(40500));
            // 
            // languageMenu
            // 
            this.languageMenu.Name = "JFtdF8xL4i";
            resources.ApplyResources(this.languageMenu, "JFtdF8xL4i");
            // 
            // helpMenu
            // 
            this.helpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.troubleshooterMenuItem,
            this.helpSeparator1,
            this.guideMenuItem,
            this.companyPageMenuItem,
            this.helpSeparator2,
            this.homePageMenuItem,
            this.helpSeparator3,
            this.statisticsMenuItem,
            this.helpSeparator4,
            this.checkUpdatesMenuItem,
            this.helpSeparator5,
            this.supportMenuItem,
            this.reportLogMenuItem,
            this.sysReportMenuItem,
            this.helpNavigateMenuItem});
            this.helpMenu.ForeColor = System.Drawing.Color.Black;
            this.helpMenu.Name = DebugMessages.StringTable.GetString(40620);
            resources.ApplyResources(this.helpMenu, DebugMessages.StringTable.GetString(40638));
            // 
            // troubleshooterMenuItem
            // 
            this.troubleshooterMenuItem.Name = DebugMessages.StringTable.GetString(40656);
            resources.ApplyResources(this.troubleshooterMenuItem, DebugMessages.StringTable.GetString(40694));
            this.troubleshooterMenuItem.Click += new System.EventHandler(this.RunTroubleshooter);
            // 
            // helpSeparator1
            // 
            this.helpSeparator1.Name = DebugMessages.StringTable.GetString(40732);
            resources.ApplyResources(this.helpSeparator1, DebugMessages.StringTable.GetString(40772));
            // 
            // guideMenuItem
            // 
            this.guideMenuItem.Name = DebugMessages.StringTable.GetString(40812);
            resources.ApplyResources(this.guideMenuItem, DebugMessages.StringTable.GetString(40852));
            this.guideMenuItem.Click += new System.EventHandler(this.OnGuideClicked);
            // 
            // companyPageMenuItem
            // 
            this.companyPageMenuItem.Name = "FGFdfHaeNR";
            resources.ApplyResources(this.companyPageMenuItem, "FGFdfHaeNR");
            this.companyPageMenuItem.Click += new System.EventHandler(this.OpenCompanyPage);
            // 
            // helpSeparator2
            // 
            this.helpSeparator2.Name = DebugMessages.StringTable.GetString(40944);
            resources.ApplyResources(this.helpSeparator2, DebugMessages.StringTable.GetString(40984));
            // 
            // homePageMenuItem
            // 
            this.homePageMenuItem.Name = "gwDruyVbZJ";
            resources.ApplyResources(this.homePageMenuItem, "gwDruyVbZJ");
            this.homePageMenuItem.Click += new System.EventHandler(this.OpenHomePage);
            // 
            // helpSeparator3
            // 
            this.helpSeparator3.Name = "rWYd2cKfhV";
            resources.ApplyResources(this.helpSeparator3, "rWYd2cKfhV");
            // 
            // statisticsMenuItem
            // 
            this.statisticsMenuItem.Name = DebugMessages.StringTable.GetString(41276);
            resources.ApplyResources(this.statisticsMenuItem, DebugMessages.StringTable.GetString(41306));
            this.statisticsMenuItem.Click += new System.EventHandler(this.OnShowStatisticsClick);
            // 
            // helpSeparator4
            // 
            this.helpSeparator4.Name = "mtidL1Gubg";
            resources.ApplyResources(this.helpSeparator4, "mtidL1Gubg");
            // 
            // checkUpdatesMenuItem
            // 
            this.checkUpdatesMenuItem.Name = DebugMessages.StringTable.GetString(41424);
            resources.ApplyResources(this.checkUpdatesMenuItem, DebugMessages.StringTable.GetString(41458));
            this.checkUpdatesMenuItem.Click += new System.EventHandler(this.CheckForUpdates);
            // 
            // helpSeparator5
            // 
            this.helpSeparator5.Name = "XFJd6E1T5W";
            resources.ApplyResources(this.helpSeparator5, "XFJd6E1T5W");
            // 
            // supportMenuItem
            // 
            this.supportMenuItem.Name = DebugMessages.StringTable.GetString(41580);
            resources.ApplyResources(this.supportMenuItem, DebugMessages.StringTable.GetString(41622));
            this.supportMenuItem.Click += new System.EventHandler(this.OpenCompanySupportPage);
            // 
            // reportLogMenuItem
            // 
            this.reportLogMenuItem.Name = "MeTrsaorS7";
            resources.ApplyResources(this.reportLogMenuItem, "MeTrsaorS7");
            this.reportLogMenuItem.Click += new System.EventHandler(this.OnReportLogClick);
            // 
            // sysReportMenuItem
            // 
            this.sysReportMenuItem.Name = DebugMessages.StringTable.GetString(41776);
            resources.ApplyResources(this.sysReportMenuItem, DebugMessages.StringTable.GetString(41832));
            this.sysReportMenuItem.Click += new System.EventHandler(this.OnSysReportClick);
            // 
            // helpNavigateMenuItem
            // 
            this.helpNavigateMenuItem.Name = "A7eEbtQANR";
            resources.ApplyResources(this.helpNavigateMenuItem, "A7eEbtQANR");
            this.helpNavigateMenuItem.Click += new System.EventHandler(this.NavigateMenuEntry30);
            // 
            // presetComboBox
            // 
            resources.ApplyResources(this.presetComboBox, DebugMessages.StringTable.GetString(41968));
            this.presetComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.presetComboBox.FormattingEnabled = true;
            this.presetComboBox.Name = DebugMessages.StringTable.GetString(41990);
            this.presetComboBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnDrawPresetItem);
            this.presetComboBox.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.OnMeasurePresetItem);
            this.presetComboBox.SelectedIndexChanged += new System.EventHandler(this.OnPresetComboSelectedIndexChanged);
            // 
            // downloadButton
            // 
            resources.ApplyResources(this.downloadButton, "Kpbo1weDXL");
            this.downloadButton.BackColor = System.Drawing.Color.Transparent;
            this.downloadButton.Name = "Kpbo1weDXL";
            this.downloadButton.UseVisualStyleBackColor = false;
            this.downloadButton.Click += new System.EventHandler(this.OnDownloadClicked);
            // 
            // cancelAllButton
            // 
            resources.ApplyResources(this.cancelAllButton, DebugMessages.StringTable.GetString(42076));
            this.cancelAllButton.BackColor = System.Drawing.Color.Transparent;
            this.cancelAllButton.Name = DebugMessages.StringTable.GetString(42100);
            this.cancelAllButton.UseVisualStyleBackColor = false;
            this.cancelAllButton.Click += new System.EventHandler(this.OnCancelAllClicked);
            // 
            // downloadView
            // 
            this.downloadView.AllowDrop = true;
            resources.ApplyResources(this.downloadView, "NuCdmErKl6");
            this.downloadView.BackColor = System.Drawing.SystemColors.Window;
            this.downloadView.Blind = false;
            this.downloadView.CheckingMode = false;
            this.downloadView.ContextMenuStrip = this.itemContextMenu;
            this.downloadView.DisplayProgressInStatus = true;
            this.downloadView.HistoryMode = false;
            this.downloadView.ItemBackgroundImage = null;
            this.downloadView.Name = "NuCdmErKl6";
            this.downloadView.Position = 0F;
            this.downloadView.RefreshUpdateOnItemCountChanged = true;
            this.downloadView.TabStop = false;
            this.downloadView.RowAction += new System.EventHandler<AlnoZa.Controls.Dl2View.RowActionEventArgs>(this.HandleRowAction);
            this.downloadView.DragDrop += new System.Windows.Forms.DragEventHandler(this.HandleDrop);
            this.downloadView.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnterCopy);
            this.downloadView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnStartupMouseMove);
            // 
            // bannerTimer
            // 
            this.bannerTimer.Tick += new System.EventHandler(this.OnBannerRefresh);
            // 
            // TrayIcon
            // 
            this.TrayIcon.ContextMenuStrip = this.trayContextMenu;
            this.TrayIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.RestoreWindowOnClick);
            // 
            // trayContextMenu
            // 
            this.trayContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.trayMenuItem});
            this.trayContextMenu.Name = DebugMessages.StringTable.GetString(42168);
            resources.ApplyResources(this.trayContextMenu, DebugMessages.StringTable.GetString(42198));
            // 
            // trayMenuItem
            // 
            this.trayMenuItem.Name = DebugMessages.StringTable.GetString(42228);
            resources.ApplyResources(this.trayMenuItem, DebugMessages.StringTable.GetString(42248));
            this.trayMenuItem.Click += new System.EventHandler(this.ForwardEvent);
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "QsZrx8FPRj");
            this.contentPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(85)))), ((int)(((byte)(190)))), ((int)(((byte)(83)))));
            this.contentPanel.ContextMenuStrip = this.bannerContextMenu;
            this.contentPanel.Controls.Add(this.helpLinkLabel);
            this.contentPanel.Controls.Add(this.logoBox);
            this.contentPanel.Controls.Add(this.productLabel);
            this.contentPanel.Controls.Add(this.downloadProgressBar);
            this.contentPanel.Name = "QsZrx8FPRj";
            this.contentPanel.Click += new System.EventHandler(this.OnBannerClick);
            // 
            // bannerContextMenu
            // 
            this.bannerContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bannerMenuItem});
            this.bannerContextMenu.Name = DebugMessages.StringTable.GetString(42316);
            resources.ApplyResources(this.bannerContextMenu, DebugMessages.StringTable.GetString(42340));
            // 
            // bannerMenuItem
            // 
            this.bannerMenuItem.Name = "hq9r3Z3S5K";
            resources.ApplyResources(this.bannerMenuItem, "hq9r3Z3S5K");
            this.bannerMenuItem.Click += new System.EventHandler(this.OnBannerMenuItemClick);
            // 
            // helpLinkLabel
            // 
            this.helpLinkLabel.ActiveLinkColor = System.Drawing.Color.White;
            resources.ApplyResources(this.helpLinkLabel, "jcSEuWcklW");
            this.helpLinkLabel.LinkColor = System.Drawing.Color.White;
            this.helpLinkLabel.Name = "jcSEuWcklW";
            this.helpLinkLabel.TabStop = true;
            this.helpLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnHelpLabelLinkClicked);
            // 
            // logoBox
            // 
            resources.ApplyResources(this.logoBox, "BUsrhNDwIY");
            this.logoBox.Name = "BUsrhNDwIY";
            this.logoBox.TabStop = false;
            this.logoBox.Click += new System.EventHandler(this.OnCloseBannerClick);
            // 
            // productLabel
            // 
            resources.ApplyResources(this.productLabel, DebugMessages.StringTable.GetString(42540));
            this.productLabel.ForeColor = System.Drawing.Color.White;
            this.productLabel.Name = DebugMessages.StringTable.GetString(42588);
            this.productLabel.Click += new System.EventHandler(this.OnBannerClick);
            // 
            // downloadProgressBar
            // 
            resources.ApplyResources(this.downloadProgressBar, "z4kr6AiqFE");
            this.downloadProgressBar.BackColor = System.Drawing.Color.Transparent;
            this.downloadProgressBar.BorderColor = System.Drawing.Color.White;
            this.downloadProgressBar.BorderDisplay = true;
            this.downloadProgressBar.BorderSize = 1;
            this.downloadProgressBar.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.downloadProgressBar.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.downloadProgressBar.FillingMethod = AlnoZa.Controls.AdvancedProgressBar.FillingType.Normal;
            this.downloadProgressBar.ForeColor = System.Drawing.Color.Transparent;
            this.downloadProgressBar.GradientMethod = AlnoZa.Controls.AdvancedProgressBar.FillDirection.Horizontal;
            this.downloadProgressBar.Name = "z4kr6AiqFE";
            this.downloadProgressBar.PercentDisplay = false;
            this.downloadProgressBar.Position = 0;
            this.downloadProgressBar.ProgressBarBackColor = System.Drawing.Color.White;
            this.downloadProgressBar.Shape = AlnoZa.Controls.AdvancedProgressBar.ProgressBarShape.RoundedRectangle;
            // 
            // updateStatusLabel
            // 
            this.updateStatusLabel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.updateStatusLabel.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.updateStatusLabel, DebugMessages.StringTable.GetString(42692));
            this.updateStatusLabel.Name = DebugMessages.StringTable.GetString(42728);
            // 
            // retryTimer
            // 
            this.retryTimer.Tick += new System.EventHandler(this.OnRetryTimerTick);
            // 
            // Main
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.updateStatusLabel);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.googlePlusButton);
            this.Controls.Add(this.twitterButton);
            this.Controls.Add(this.facebookButton);
            this.Controls.Add(this.contentPanel2);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.hintLabel);
            this.Controls.Add(this.companyLink);
            this.Controls.Add(this.pasteButton);
            this.Controls.Add(this.mainMenu);
            this.Controls.Add(this.presetComboBox);
            this.Controls.Add(this.downloadButton);
            this.Controls.Add(this.cancelAllButton);
            this.Controls.Add(this.downloadView);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "Main";
            this.Activated += new System.EventHandler(this.OnMainFormActivated);
            this.Load += new System.EventHandler(this.OnMainFormLoad);
            this.Shown += new System.EventHandler(this.OnMainFormShown);
            this.Move += new System.EventHandler(this.OnMainFormMove);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.HandleHelpRequested);
            this.Resize += new System.EventHandler(this.OnMainFormResize);
            this.itemContextMenu.ResumeLayout(false);
            this.contentPanel2.ResumeLayout(false);
            this.contentPanel2.PerformLayout();
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.trayContextMenu.ResumeLayout(false);
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.bannerContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.logoBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.Container components;
        private System.Windows.Forms.ContextMenuStrip itemContextMenu;
        private System.Windows.Forms.ToolStripMenuItem pasteItem;
        private System.Windows.Forms.ToolStripSeparator itemSeparator1;
        private System.Windows.Forms.ToolStripMenuItem addAgainItem;
        private System.Windows.Forms.ToolStripMenuItem retryItem;
        private System.Windows.Forms.ToolStripMenuItem sharedCommandItem;
        private System.Windows.Forms.ToolStripMenuItem sharedCommandItem2;
        private System.Windows.Forms.ToolStripSeparator itemSeparator2;
        private System.Windows.Forms.ToolStripMenuItem copyTitlesItem;
        private System.Windows.Forms.ToolStripMenuItem editTitleItem;
        private System.Windows.Forms.ToolStripMenuItem copyLinksItem;
        private System.Windows.Forms.ToolStripMenuItem openInBrowserItem;
        private System.Windows.Forms.ToolStripSeparator itemSeparator3;
        private System.Windows.Forms.ToolStripMenuItem moveSelectedUpItem;
        private System.Windows.Forms.ToolStripMenuItem moveSelectedDownItem;
        private System.Windows.Forms.ToolStripSeparator itemSeparator4;
        private System.Windows.Forms.ToolStripMenuItem removeSelectedItem;
        private System.Windows.Forms.ToolStripMenuItem clearListItem;
        private System.Windows.Forms.ToolStripSeparator itemSeparator5;
        private System.Windows.Forms.ToolStripMenuItem redetectItem;
        private System.Windows.Forms.ToolStripMenuItem presetsMenu;
        private System.Windows.Forms.ToolStripSeparator itemSeparator6;
        private System.Windows.Forms.ToolStripMenuItem editTagsItem;
        private System.Windows.Forms.ToolStripMenuItem openOutputItem;
        private System.Windows.Forms.ToolStripMenuItem playDownloadedItem;
        private System.Windows.Forms.ToolStripSeparator itemSeparator7;
        private System.Windows.Forms.ToolStripMenuItem noOpItem;
        private System.Windows.Forms.ToolStripMenuItem contextCommandItem;
        private System.Windows.Forms.ToolStripSeparator itemSeparator8;
        private System.Windows.Forms.ToolStripMenuItem chooseFolderItem;
        private System.Windows.Forms.ToolStripMenuItem refreshItem;
        private System.Windows.Forms.ToolStripMenuItem reloadItem;
        private System.Windows.Forms.ToolStripMenuItem retryAfterVerificationItem;
        private System.Windows.Forms.ToolStripMenuItem spareMenuItem;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.ToolTip theToolTip;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.DataGridViewTextBoxColumn gridColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn gridColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn gridColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn gridColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn gridColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn gridColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn gridColumn7;
        private System.Windows.Forms.Timer pollTimer;
        private System.Windows.Forms.Timer historyTimer;
        private System.Windows.Forms.Timer refreshTimer2;
        private AlnoZa.Controls.IconButton googlePlusButton;
        private AlnoZa.Controls.IconButton twitterButton;
        private AlnoZa.Controls.IconButton facebookButton;
        private System.Windows.Forms.Panel contentPanel2;
        private System.Windows.Forms.LinkLabel accountLinkLabel;
        private System.Windows.Forms.LinkLabel infoLinkLabel;
        private System.Windows.Forms.Label siteLabel;
        private AlnoZa.Controls.IconButton donateButton;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Label hintLabel;
        private System.Windows.Forms.LinkLabel companyLink;
        private System.Windows.Forms.Button pasteButton;
        private System.Windows.Forms.MenuStrip mainMenu;
        private System.Windows.Forms.ToolStripMenuItem fileMenu;
        private System.Windows.Forms.ToolStripMenuItem pasteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem feedbackMenuItem;
        private System.Windows.Forms.ToolStripSeparator fileSeparator1;
        private System.Windows.Forms.ToolStripMenuItem openFolderMenuItem;
        private System.Windows.Forms.ToolStripSeparator fileSeparator2;
        private System.Windows.Forms.ToolStripMenuItem importListMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportListMenuItem;
        private System.Windows.Forms.ToolStripSeparator fileSeparator3;
        private System.Windows.Forms.ToolStripMenuItem activationMenuItem;
        private System.Windows.Forms.ToolStripMenuItem activateMenuItem;
        private System.Windows.Forms.ToolStripSeparator fileSeparator4;
        private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem actionsMenu;
        private System.Windows.Forms.ToolStripMenuItem startMenuItem;
        private System.Windows.Forms.ToolStripMenuItem stopMenuItem;
        private System.Windows.Forms.ToolStripSeparator actionsSeparator1;
        private System.Windows.Forms.ToolStripMenuItem sharedCommandMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sharedCommandMenuItem2;
        private System.Windows.Forms.ToolStripSeparator actionsSeparator2;
        private System.Windows.Forms.ToolStripMenuItem removeSelectedMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearListMenuItem;
        private System.Windows.Forms.ToolStripSeparator actionsSeparator3;
        private System.Windows.Forms.ToolStripMenuItem historyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearHistoryMenuItem;
        private System.Windows.Forms.ToolStripSeparator actionsSeparator4;
        private System.Windows.Forms.ToolStripMenuItem extraActionsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editTagsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem convertMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sitesMenu;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem24;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem25;
        private System.Windows.Forms.ToolStripMenuItem extraSiteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem28;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem29;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem26;
        private System.Windows.Forms.ToolStripSeparator sitesSeparator1;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem01;
        private System.Windows.Forms.ToolStripMenuItem weeklyTopMenuItem;
        private System.Windows.Forms.ToolStripMenuItem billboardTopMenuItem;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem03;
        private System.Windows.Forms.ToolStripSeparator sitesSeparator2;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem05;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem04;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem06;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem08;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem07;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem09;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem12;
        private System.Windows.Forms.ToolStripSeparator sitesSeparator3;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem14;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem13;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem15;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem16;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem17;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem19;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem20;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem21;
        private System.Windows.Forms.ToolStripMenuItem siteMenuItem22;
        private System.Windows.Forms.ToolStripSeparator menuSeparator;
        private System.Windows.Forms.ToolStripMenuItem configurePopularListMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsMenu;
        private System.Windows.Forms.ToolStripMenuItem settingsMenuItem;
        private System.Windows.Forms.ToolStripSeparator optionsSeparator1;
        private System.Windows.Forms.ToolStripMenuItem autoDownloadMenuItem;
        private System.Windows.Forms.ToolStripMenuItem skipDownloadingMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fullDetectionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem downloadSubtitlesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem shutDownMenuItem;
        private System.Windows.Forms.ToolStripMenuItem outputFolderMenuItem;
        private System.Windows.Forms.ToolStripSeparator optionsSeparator2;
        private System.Windows.Forms.ToolStripMenuItem languageMenu;
        private System.Windows.Forms.ToolStripMenuItem helpMenu;
        private System.Windows.Forms.ToolStripMenuItem troubleshooterMenuItem;
        private System.Windows.Forms.ToolStripSeparator helpSeparator1;
        private System.Windows.Forms.ToolStripMenuItem guideMenuItem;
        private System.Windows.Forms.ToolStripMenuItem companyPageMenuItem;
        private System.Windows.Forms.ToolStripSeparator helpSeparator2;
        private System.Windows.Forms.ToolStripMenuItem homePageMenuItem;
        private System.Windows.Forms.ToolStripSeparator helpSeparator3;
        private System.Windows.Forms.ToolStripMenuItem statisticsMenuItem;
        private System.Windows.Forms.ToolStripSeparator helpSeparator4;
        private System.Windows.Forms.ToolStripMenuItem checkUpdatesMenuItem;
        private System.Windows.Forms.ToolStripSeparator helpSeparator5;
        private System.Windows.Forms.ToolStripMenuItem supportMenuItem;
        private System.Windows.Forms.ToolStripMenuItem reportLogMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sysReportMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpNavigateMenuItem;
        private System.Windows.Forms.ComboBox presetComboBox;
        private System.Windows.Forms.Button downloadButton;
        private System.Windows.Forms.Button cancelAllButton;
        private AlnoZa.Controls.Dl2View downloadView;
        private System.Windows.Forms.Timer bannerTimer;
        private System.Windows.Forms.NotifyIcon TrayIcon;
        private System.Windows.Forms.ContextMenuStrip trayContextMenu;
        private System.Windows.Forms.ToolStripMenuItem trayMenuItem;
        private System.Windows.Forms.Panel contentPanel;
        private System.Windows.Forms.ContextMenuStrip bannerContextMenu;
        private System.Windows.Forms.ToolStripMenuItem bannerMenuItem;
        private System.Windows.Forms.LinkLabel helpLinkLabel;
        private System.Windows.Forms.PictureBox logoBox;
        private System.Windows.Forms.Label productLabel;
        private AlnoZa.Controls.AdvancedProgressBar downloadProgressBar;
        private System.Windows.Forms.Label updateStatusLabel;
        private System.Windows.Forms.Timer retryTimer;
    }
}
