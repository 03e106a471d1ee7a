using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using AlnoZa.DialogForms;
using AlnoZa.Controls;

namespace FreeAllDownload
{
    public partial class OptionsForm: OptionsFormBase
    {
        /// <summary>
        /// Builds the tabbed options dialog, suspending layout until every page is populated.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OptionsForm));
            this.toolTip = new ToolTip(this.components);
            this.browseMenuStrip = new ContextMenuStrip(this.components);
            this.resetOutputFolderMenuItem = new ToolStripMenuItem();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.footerLinkLabel = new LinkLabel();
            this.footerLabel = new Label();
            this.linkIconButton = new IconButton();
            this.proxyTabPage = new TabPage();
            this.proxyButton = new Button();
            this.AccelerationConnectionsUpDown = new NumericUpDown();
            this.proxyConnectionsLabel = new Label();
            this.proxyHostTextBox = new TextBox();
            this.proxyPortTextBox = new TextBox();
            this.proxyUserTextBox = new TextBox();
            this.proxyPasswordTextBox = new TextBox();
            this.proxyTypeComboBox = new ComboBox();
            this.proxyHelpLinkLabel = new LinkLabel();
            this.proxyHostLabel = new Label();
            this.proxyPortLabel = new Label();
            this.proxyUserLabel = new Label();
            this.proxyPasswordLabel = new Label();
            this.advancedTabPage = new TabPage();
            this.askToPastePlaylistCheckBox = new CheckBox();
            this.askToPasteAddedUrlsCheckBox = new CheckBox();
            this.clearHistoryComboBox = new ComboBox();
            this.clearHistoryLabel = new Label();
            this.pasteVideoAsPlaylistCheckBox = new CheckBox();
            this.show3DFormatsCheckBox = new CheckBox();
            this.simplifiedPlaylistCheckBox = new CheckBox();
            this.extraDebugLogsComboBox = new ComboBox();
            this.advancedLabel = new Label();
            this.advancedHeaderLabel3 = new Label();
            this.advancedButton1 = new Button();
            this.fifoProcessingCheckBox = new CheckBox();
            this.openLogFolderButton = new Button();
            this.logReportButton = new Button();
            this.parseDMPlaylistsCheckBox = new CheckBox();
            this.restorePromptsButton = new Button();
            this.advancedHeaderLabel1 = new Label();
            this.advancedHeaderLabel2 = new Label();
            this.logLevelComboBox = new ComboBox();
            this.logLevelLabel = new Label();
            this.logEnabledCheckBox = new CheckBox();
            this.limitDownloadTo3ThreadsCheckBox = new CheckBox();
            this.autoRedownloadFailedVideosCheckBox = new CheckBox();
            this.createM3UPlaylistCheckBox = new CheckBox();
            this.behaviorTabPage = new TabPage();
            this.defaultCommentTextBox = new TextBox();
            this.behaviorLabel = new Label();
            this.autoNumberTracksCheckBox = new CheckBox();
            this.autoCompleteTagsCheckBox = new CheckBox();
            this.writeCurrentYearToTagsCheckBox = new CheckBox();
            this.addArtworkCheckBox = new CheckBox();
            this.useYTTitleCheckBox = new CheckBox();
            this.presetsTabPage = new TabPage();
            this.presetComboBox = new ComboBox();
            this.presetLabel1 = new Label();
            this.movePresetDownButton = new IconButton();
            this.movePresetUpButton = new IconButton();
            this.presetHeaderLabel1 = new Label();
            this.presetHeaderLabel2 = new Label();
            this.presetHeaderLabel3 = new Label();
            this.presetListView = new ListView();
            this.presetColumnHeader = new ColumnHeader();
            this.presetSeparatorLabel = new Label();
            this.presetTitleLabel = new Label();
            this.namePrefixTextBox = new TextBox();
            this.namePostfixTextBox = new TextBox();
            this.presetLabel2 = new Label();
            this.replaceUmlautsCheckBox = new CheckBox();
            this.separateEnumerationCheckBox = new CheckBox();
            this.reverseEnumerationCheckBox = new CheckBox();
            this.presetLabel3 = new Label();
            this.presetLabel4 = new Label();
            this.dateFormatComboBox = new ComboBox();
            this.presetLabel5 = new Label();
            this.presetLabel6 = new Label();
            this.namePreviewLabel = new Label();
            this.outputTabPage = new TabPage();
            this.createFolderForPlaylistCheckBox = new CheckBox();
            this.overrideExistingFilesCheckBox = new CheckBox();
            this.saveOriginalFilesCheckBox = new CheckBox();
            this.conversionPriorityComboBox = new ComboBox();
            this.maxTitleLengthUpDown = new NumericUpDown();
            this.limitTitleSizeCheckBox = new CheckBox();
            this.formatEnabledCheckBox = new CheckBox();
            this.downloadSubtitlesCheckBox = new CheckBox();
            this.formatComboBox = new ComboBox();
            this.conversionAfterDownloadCheckBox = new CheckBox();
            this.saveCoverCheckBox = new CheckBox();
            this.outputFolderTextBox = new TextBox();
            this.outputFolderLabel = new Label();
            this.createITunesPlaylistCheckBox = new CheckBox();
            this.askAboutItunesUnsupportedFilesCheckBox = new CheckBox();
            this.outputHeaderLabel = new Label();
            this.outputLabel = new Label();
            this.browseOutputButton = new SplitButton();
            this.generalTabPage = new TabPage();
            this.autoPasteUrlCheckBox = new CheckBox();
            this.autoDownloadCheckBox = new CheckBox();
            this.autoStartCheckBox = new CheckBox();
            this.minimizeToSystemTrayCheckBox = new CheckBox();
            this.enableSoundsCheckBox = new CheckBox();
            this.limitDownloadSpeedCheckBox = new CheckBox();
            this.maxDownloadSpeedUpDown = new NumericUpDown();
            this.maxDownloadSpeedLabel = new Label();
            this.showPopularMenuCheckBox = new CheckBox();
            this.nonVisualAccessSupportCheckBox = new CheckBox();
            this.saveDownloadListCheckBox = new CheckBox();
            this.saveHistoryCheckBox = new CheckBox();
            this.subOptionTwoCheckBox = new CheckBox();
            this.subOptionOneCheckBox = new CheckBox();
            this.parentOptionCheckBox = new CheckBox();
            this.notifyAboutRunningAvgCheckBox = new CheckBox();
            this.activationTabPage = new TabPage();
            this.activationUpDown = new NumericUpDown();
            this.activationUpDownLabel = new Label();
            this.accelerationPanel = new Panel();
            this.updateCheckComboBox = new ComboBox();
            this.updateCheckLabel = new Label();
            this.acceleratedDownloadCheckBox = new CheckBox();
            this.accelerationHeaderLabel = new Label();
            this.AccelerateEncodingCheckBox = new CheckBox();
            this.GpuStatusPictureBox = new PictureBox();
            this.HelpLinkLabel = new LinkLabel();
            this.TranscoderIconBox = new PictureBox();
            this.ConnectionsUpDown = new NumericUpDown();
            this.connectionsLabel = new Label();
            this.activateButton = new Button();
            this.activationKeyTextBox = new TextBox();
            this.activationKeyLabel = new Label();
            this.activationLinkLabel = new LinkLabel();
            this.activationLabel = new Label();
            this.optionsTabControl = new TabControl();
            this.cookiesTabPage = new TabPage();
            this.cookiePolicyComboBox = new ComboBox();
            this.cookiesCheckBox = new CheckBox();
            this.cookiesComboBox = new ComboBox();
            this.cookiesLabel1 = new Label();
            this.nicoVideoLoginTextBox = new TextBox();
            this.nicoVideoPasswordTextBox = new TextBox();
            this.cookiesLabel2 = new Label();
            this.cookiesLabel3 = new Label();
            this.folderBrowserDialog = new FolderBrowserDialog();
            this.browseMenuStrip.SuspendLayout();
            this.proxyTabPage.SuspendLayout();
            ((ISupportInitialize)this.AccelerationConnectionsUpDown).BeginInit();
            this.advancedTabPage.SuspendLayout();
            this.behaviorTabPage.SuspendLayout();
            this.presetsTabPage.SuspendLayout();
            this.outputTabPage.SuspendLayout();
            ((ISupportInitialize)this.maxTitleLengthUpDown).BeginInit();
            this.generalTabPage.SuspendLayout();
            ((ISupportInitialize)this.maxDownloadSpeedUpDown).BeginInit();
            this.activationTabPage.SuspendLayout();
            ((ISupportInitialize)this.activationUpDown).BeginInit();
            this.accelerationPanel.SuspendLayout();
            ((ISupportInitialize)this.GpuStatusPictureBox).BeginInit();
            ((ISupportInitialize)this.TranscoderIconBox).BeginInit();
            ((ISupportInitialize)this.ConnectionsUpDown).BeginInit();
            this.optionsTabControl.SuspendLayout();
            this.cookiesTabPage.SuspendLayout();
            this.SuspendLayout();

            this.browseMenuStrip.Items.AddRange(new ToolStripItem[] { this.resetOutputFolderMenuItem });
            this.browseMenuStrip.Name = DebugMessages.StringTable.GetString(51350);
            resources.ApplyResources(this.browseMenuStrip, DebugMessages.StringTable.GetString(51398));

            this.resetOutputFolderMenuItem.Name = DebugMessages.StringTable.GetString(51446);
            resources.ApplyResources(this.resetOutputFolderMenuItem, DebugMessages.StringTable.GetString(51490));
            this.resetOutputFolderMenuItem.Click += new EventHandler(this.OnResetOutputFolder);

            resources.ApplyResources(this.okButton, DebugMessages.StringTable.GetString(51534));
            this.okButton.Name = DebugMessages.StringTable.GetString(51548);
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.OnOkClick);

            resources.ApplyResources(this.cancelButton, DebugMessages.StringTable.GetString(51562));
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Name = DebugMessages.StringTable.GetString(51584);
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.OnCancelClick);

            this.footerLinkLabel.ActiveLinkColor = Color.FromArgb(17, 88, 206);
            resources.ApplyResources(this.footerLinkLabel, DebugMessages.StringTable.GetString(51606));
            this.footerLinkLabel.LinkColor = Color.FromArgb(17, 88, 206);
            this.footerLinkLabel.Name = DebugMessages.StringTable.GetString(51626);
            this.footerLinkLabel.TabStop = true;
            this.footerLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OnFooterLinkClicked);

            resources.ApplyResources(this.footerLabel, DebugMessages.StringTable.GetString(51646));
            this.footerLabel.Name = DebugMessages.StringTable.GetString(51680);

            this.linkIconButton.AlternateState = false;
            resources.ApplyResources(this.linkIconButton, DebugMessages.StringTable.GetString(51714));
            this.linkIconButton.BackColor = Color.Transparent;
            this.linkIconButton.DrawDownInPressedState = true;
            this.linkIconButton.DrawFocusOnPressed = false;
            this.linkIconButton.ForeColor = Color.FromArgb(17, 88, 206);
            this.linkIconButton.HighlightColor = Color.Transparent;
            this.linkIconButton.Highlighted = false;
            this.linkIconButton.HoverColor = Color.Empty;
            this.linkIconButton.ImageAlign = ContentAlignment.TopLeft;
            this.linkIconButton.ImageSize = new Size(13, 15);
            this.linkIconButton.Name = DebugMessages.StringTable.GetString(51750);
            this.linkIconButton.TextAlign = ContentAlignment.MiddleLeft;
            this.linkIconButton.TextHighlightColor = Color.RoyalBlue;
            this.linkIconButton.TextHOffset = 6;
            this.linkIconButton.TextVOffset = 1;
            this.linkIconButton.Click += new EventHandler(this.OnLinkIconButtonClick);

            this.proxyTabPage.Controls.Add(this.proxyButton);
            this.proxyTabPage.Controls.Add(this.AccelerationConnectionsUpDown);
            this.proxyTabPage.Controls.Add(this.proxyConnectionsLabel);
            this.proxyTabPage.Controls.Add(this.proxyHostTextBox);
            this.proxyTabPage.Controls.Add(this.proxyPortTextBox);
            this.proxyTabPage.Controls.Add(this.proxyUserTextBox);
            this.proxyTabPage.Controls.Add(this.proxyPasswordTextBox);
            this.proxyTabPage.Controls.Add(this.proxyTypeComboBox);
            this.proxyTabPage.Controls.Add(this.proxyHelpLinkLabel);
            this.proxyTabPage.Controls.Add(this.proxyHostLabel);
            this.proxyTabPage.Controls.Add(this.proxyPortLabel);
            this.proxyTabPage.Controls.Add(this.proxyUserLabel);
            this.proxyTabPage.Controls.Add(this.proxyPasswordLabel);
            resources.ApplyResources(this.proxyTabPage, DebugMessages.StringTable.GetString(51786));
            this.proxyTabPage.Name = DebugMessages.StringTable.GetString(51806);
            this.proxyTabPage.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.proxyButton, DebugMessages.StringTable.GetString(51826));
            this.proxyButton.Name = DebugMessages.StringTable.GetString(51872);
            this.proxyButton.UseVisualStyleBackColor = true;
            this.proxyButton.Click += new EventHandler(this.OnProxyButtonClick);

            resources.ApplyResources(this.AccelerationConnectionsUpDown, DebugMessages.StringTable.GetString(51918));
            this.AccelerationConnectionsUpDown.Maximum = new decimal(new int[] { 30, 0, 0, 0 });
            this.AccelerationConnectionsUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.AccelerationConnectionsUpDown.Name = DebugMessages.StringTable.GetString(51978);
            this.AccelerationConnectionsUpDown.Value = new decimal(new int[] { 3, 0, 0, 0 });

            resources.ApplyResources(this.proxyConnectionsLabel, DebugMessages.StringTable.GetString(52038));
            this.proxyConnectionsLabel.Name = DebugMessages.StringTable.GetString(52092);

            resources.ApplyResources(this.proxyHostTextBox, DebugMessages.StringTable.GetString(52146));
            this.proxyHostTextBox.Name = DebugMessages.StringTable.GetString(52182);

            resources.ApplyResources(this.proxyPortTextBox, DebugMessages.StringTable.GetString(52218));
            this.proxyPortTextBox.Name = DebugMessages.StringTable.GetString(52246);

            resources.ApplyResources(this.proxyUserTextBox, DebugMessages.StringTable.GetString(52274));
            this.proxyUserTextBox.Name = DebugMessages.StringTable.GetString(52308);

            resources.ApplyResources(this.proxyPasswordTextBox, DebugMessages.StringTable.GetString(52342));
            this.proxyPasswordTextBox.Name = DebugMessages.StringTable.GetString(52370);

            this.proxyTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.proxyTypeComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.proxyTypeComboBox, DebugMessages.StringTable.GetString(52398));
            this.proxyTypeComboBox.Name = DebugMessages.StringTable.GetString(52418);
            this.proxyTypeComboBox.SelectedIndexChanged += new EventHandler(this.OnProxyTypeChanged);

            this.proxyHelpLinkLabel.ActiveLinkColor = Color.FromArgb(17, 88, 206);
            resources.ApplyResources(this.proxyHelpLinkLabel, DebugMessages.StringTable.GetString(52438));
            this.proxyHelpLinkLabel.LinkColor = Color.FromArgb(17, 88, 206);
            this.proxyHelpLinkLabel.Name = DebugMessages.StringTable.GetString(52468);
            this.proxyHelpLinkLabel.TabStop = true;
            this.proxyHelpLinkLabel.UseCompatibleTextRendering = true;
            this.proxyHelpLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OnProxyHelpLinkClicked);

            resources.ApplyResources(this.proxyHostLabel, DebugMessages.StringTable.GetString(52498));
            this.proxyHostLabel.Name = DebugMessages.StringTable.GetString(52524);

            resources.ApplyResources(this.proxyPortLabel, DebugMessages.StringTable.GetString(52550));
            this.proxyPortLabel.Name = DebugMessages.StringTable.GetString(52576);

            resources.ApplyResources(this.proxyUserLabel, DebugMessages.StringTable.GetString(52602));
            this.proxyUserLabel.Name = DebugMessages.StringTable.GetString(52626);

            resources.ApplyResources(this.proxyPasswordLabel, DebugMessages.StringTable.GetString(52650));
            this.proxyPasswordLabel.Name = DebugMessages.StringTable.GetString(52668);

            this.advancedTabPage.Controls.Add(this.askToPastePlaylistCheckBox);
            this.advancedTabPage.Controls.Add(this.askToPasteAddedUrlsCheckBox);
            this.advancedTabPage.Controls.Add(this.clearHistoryComboBox);
            this.advancedTabPage.Controls.Add(this.clearHistoryLabel);
            this.advancedTabPage.Controls.Add(this.pasteVideoAsPlaylistCheckBox);
            this.advancedTabPage.Controls.Add(this.show3DFormatsCheckBox);
            this.advancedTabPage.Controls.Add(this.simplifiedPlaylistCheckBox);
            this.advancedTabPage.Controls.Add(this.extraDebugLogsComboBox);
            this.advancedTabPage.Controls.Add(this.advancedLabel);
            this.advancedTabPage.Controls.Add(this.advancedHeaderLabel3);
            this.advancedTabPage.Controls.Add(this.advancedButton1);
            this.advancedTabPage.Controls.Add(this.fifoProcessingCheckBox);
            this.advancedTabPage.Controls.Add(this.openLogFolderButton);
            this.advancedTabPage.Controls.Add(this.logReportButton);
            this.advancedTabPage.Controls.Add(this.parseDMPlaylistsCheckBox);
            this.advancedTabPage.Controls.Add(this.restorePromptsButton);
            this.advancedTabPage.Controls.Add(this.advancedHeaderLabel1);
            this.advancedTabPage.Controls.Add(this.advancedHeaderLabel2);
            this.advancedTabPage.Controls.Add(this.logLevelComboBox);
            this.advancedTabPage.Controls.Add(this.logLevelLabel);
            this.advancedTabPage.Controls.Add(this.logEnabledCheckBox);
            this.advancedTabPage.Controls.Add(this.limitDownloadTo3ThreadsCheckBox);
            this.advancedTabPage.Controls.Add(this.autoRedownloadFailedVideosCheckBox);
            this.advancedTabPage.Controls.Add(this.createM3UPlaylistCheckBox);
            resources.ApplyResources(this.advancedTabPage, DebugMessages.StringTable.GetString(52686));
            this.advancedTabPage.Name = DebugMessages.StringTable.GetString(52712);
            this.advancedTabPage.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.askToPastePlaylistCheckBox, DebugMessages.StringTable.GetString(52738));
            this.askToPastePlaylistCheckBox.Name = DebugMessages.StringTable.GetString(52800);
            this.askToPastePlaylistCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.askToPasteAddedUrlsCheckBox, DebugMessages.StringTable.GetString(52862));
            this.askToPasteAddedUrlsCheckBox.Name = DebugMessages.StringTable.GetString(52904);
            this.askToPasteAddedUrlsCheckBox.UseVisualStyleBackColor = true;

            this.clearHistoryComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.clearHistoryComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.clearHistoryComboBox, DebugMessages.StringTable.GetString(52946));
            this.clearHistoryComboBox.Name = DebugMessages.StringTable.GetString(52980);

            resources.ApplyResources(this.clearHistoryLabel, DebugMessages.StringTable.GetString(53014));
            this.clearHistoryLabel.Name = DebugMessages.StringTable.GetString(53048);

            resources.ApplyResources(this.pasteVideoAsPlaylistCheckBox, DebugMessages.StringTable.GetString(53082));
            this.pasteVideoAsPlaylistCheckBox.Name = DebugMessages.StringTable.GetString(53100);
            this.pasteVideoAsPlaylistCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.show3DFormatsCheckBox, DebugMessages.StringTable.GetString(53118));
            this.show3DFormatsCheckBox.Name = DebugMessages.StringTable.GetString(53156);
            this.show3DFormatsCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.simplifiedPlaylistCheckBox, DebugMessages.StringTable.GetString(53194));
            this.simplifiedPlaylistCheckBox.Name = DebugMessages.StringTable.GetString(53216);
            this.simplifiedPlaylistCheckBox.UseVisualStyleBackColor = true;

            this.extraDebugLogsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.extraDebugLogsComboBox, DebugMessages.StringTable.GetString(53238));
            this.extraDebugLogsComboBox.FormattingEnabled = true;
            this.extraDebugLogsComboBox.Name = DebugMessages.StringTable.GetString(53264);

            resources.ApplyResources(this.advancedLabel, DebugMessages.StringTable.GetString(53290));
            this.advancedLabel.Name = DebugMessages.StringTable.GetString(53320);

            this.advancedHeaderLabel3.BackColor = SystemColors.Window;
            resources.ApplyResources(this.advancedHeaderLabel3, DebugMessages.StringTable.GetString(53350));
            this.advancedHeaderLabel3.Name = DebugMessages.StringTable.GetString(53382);

            resources.ApplyResources(this.advancedButton1, DebugMessages.StringTable.GetString(53414));
            this.advancedButton1.Name = DebugMessages.StringTable.GetString(53448);
            this.advancedButton1.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.fifoProcessingCheckBox, DebugMessages.StringTable.GetString(53482));
            this.fifoProcessingCheckBox.Name = DebugMessages.StringTable.GetString(53524);
            this.fifoProcessingCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.openLogFolderButton, DebugMessages.StringTable.GetString(53566));
            this.openLogFolderButton.Name = DebugMessages.StringTable.GetString(53606);
            this.openLogFolderButton.UseVisualStyleBackColor = true;
            this.openLogFolderButton.Click += new EventHandler(this.OnOpenLogFolderClick);

            resources.ApplyResources(this.logReportButton, DebugMessages.StringTable.GetString(53646));
            this.logReportButton.Name = DebugMessages.StringTable.GetString(53682);
            this.logReportButton.UseVisualStyleBackColor = true;
            this.logReportButton.Click += new EventHandler(this.OnLogReportClick);

            resources.ApplyResources(this.parseDMPlaylistsCheckBox, DebugMessages.StringTable.GetString(53718));
            this.parseDMPlaylistsCheckBox.Name = DebugMessages.StringTable.GetString(53776);
            this.parseDMPlaylistsCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.restorePromptsButton, DebugMessages.StringTable.GetString(53834));
            this.restorePromptsButton.Name = DebugMessages.StringTable.GetString(53870);
            this.restorePromptsButton.UseVisualStyleBackColor = true;
            this.restorePromptsButton.Click += new EventHandler(this.OnRestorePromptsClick);

            this.advancedHeaderLabel1.BackColor = SystemColors.Window;
            resources.ApplyResources(this.advancedHeaderLabel1, DebugMessages.StringTable.GetString(53906));
            this.advancedHeaderLabel1.Name = DebugMessages.StringTable.GetString(53922);

            this.advancedHeaderLabel2.BackColor = SystemColors.Window;
            resources.ApplyResources(this.advancedHeaderLabel2, DebugMessages.StringTable.GetString(53938));
            this.advancedHeaderLabel2.Name = DebugMessages.StringTable.GetString(53970);

            this.logLevelComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.logLevelComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.logLevelComboBox, DebugMessages.StringTable.GetString(54002));
            this.logLevelComboBox.Name = DebugMessages.StringTable.GetString(54028);

            resources.ApplyResources(this.logLevelLabel, DebugMessages.StringTable.GetString(54054));
            this.logLevelLabel.Name = DebugMessages.StringTable.GetString(54084);

            resources.ApplyResources(this.logEnabledCheckBox, DebugMessages.StringTable.GetString(54114));
            this.logEnabledCheckBox.Checked = true;
            this.logEnabledCheckBox.CheckState = CheckState.Checked;
            this.logEnabledCheckBox.Name = DebugMessages.StringTable.GetString(54158);
            this.logEnabledCheckBox.UseVisualStyleBackColor = true;
            this.logEnabledCheckBox.CheckedChanged += new EventHandler(this.UpdateLogControls);

            resources.ApplyResources(this.limitDownloadTo3ThreadsCheckBox, DebugMessages.StringTable.GetString(54202));
            this.limitDownloadTo3ThreadsCheckBox.Name = DebugMessages.StringTable.GetString(54264);
            this.limitDownloadTo3ThreadsCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.autoRedownloadFailedVideosCheckBox, DebugMessages.StringTable.GetString(54326));
            this.autoRedownloadFailedVideosCheckBox.Name = DebugMessages.StringTable.GetString(54370);
            this.autoRedownloadFailedVideosCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.createM3UPlaylistCheckBox, DebugMessages.StringTable.GetString(54414));
            this.createM3UPlaylistCheckBox.Name = DebugMessages.StringTable.GetString(54458);
            this.createM3UPlaylistCheckBox.UseVisualStyleBackColor = true;

            this.behaviorTabPage.Controls.Add(this.defaultCommentTextBox);
            this.behaviorTabPage.Controls.Add(this.behaviorLabel);
            this.behaviorTabPage.Controls.Add(this.autoNumberTracksCheckBox);
            this.behaviorTabPage.Controls.Add(this.autoCompleteTagsCheckBox);
            this.behaviorTabPage.Controls.Add(this.writeCurrentYearToTagsCheckBox);
            this.behaviorTabPage.Controls.Add(this.addArtworkCheckBox);
            this.behaviorTabPage.Controls.Add(this.useYTTitleCheckBox);
            resources.ApplyResources(this.behaviorTabPage, DebugMessages.StringTable.GetString(54502));
            this.behaviorTabPage.Name = DebugMessages.StringTable.GetString(54520);
            this.behaviorTabPage.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.defaultCommentTextBox, DebugMessages.StringTable.GetString(54538));
            this.defaultCommentTextBox.Name = DebugMessages.StringTable.GetString(54560);

            resources.ApplyResources(this.behaviorLabel, DebugMessages.StringTable.GetString(54582));
            this.behaviorLabel.Name = DebugMessages.StringTable.GetString(54620);

            resources.ApplyResources(this.autoNumberTracksCheckBox, DebugMessages.StringTable.GetString(54658));
            this.autoNumberTracksCheckBox.Checked = true;
            this.autoNumberTracksCheckBox.CheckState = CheckState.Checked;
            this.autoNumberTracksCheckBox.Name = DebugMessages.StringTable.GetString(54686);
            this.autoNumberTracksCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.autoCompleteTagsCheckBox, DebugMessages.StringTable.GetString(54714));
            this.autoCompleteTagsCheckBox.Name = DebugMessages.StringTable.GetString(54746);
            this.autoCompleteTagsCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.writeCurrentYearToTagsCheckBox, DebugMessages.StringTable.GetString(54778));
            this.writeCurrentYearToTagsCheckBox.Name = DebugMessages.StringTable.GetString(54810);
            this.writeCurrentYearToTagsCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.addArtworkCheckBox, DebugMessages.StringTable.GetString(54842));
            this.addArtworkCheckBox.Checked = true;
            this.addArtworkCheckBox.CheckState = CheckState.Checked;
            this.addArtworkCheckBox.Name = DebugMessages.StringTable.GetString(54870);
            this.addArtworkCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.useYTTitleCheckBox, DebugMessages.StringTable.GetString(54898));
            this.useYTTitleCheckBox.Checked = true;
            this.useYTTitleCheckBox.CheckState = CheckState.Checked;
            this.useYTTitleCheckBox.Name = DebugMessages.StringTable.GetString(54926);
            this.useYTTitleCheckBox.UseVisualStyleBackColor = true;

            this.presetsTabPage.Controls.Add(this.presetComboBox);
            this.presetsTabPage.Controls.Add(this.presetLabel1);
            this.presetsTabPage.Controls.Add(this.movePresetDownButton);
            this.presetsTabPage.Controls.Add(this.movePresetUpButton);
            this.presetsTabPage.Controls.Add(this.presetHeaderLabel1);
            this.presetsTabPage.Controls.Add(this.presetHeaderLabel2);
            this.presetsTabPage.Controls.Add(this.presetHeaderLabel3);
            this.presetsTabPage.Controls.Add(this.presetListView);
            this.presetsTabPage.Controls.Add(this.presetSeparatorLabel);
            this.presetsTabPage.Controls.Add(this.presetTitleLabel);
            this.presetsTabPage.Controls.Add(this.namePrefixTextBox);
            this.presetsTabPage.Controls.Add(this.namePostfixTextBox);
            this.presetsTabPage.Controls.Add(this.presetLabel2);
            this.presetsTabPage.Controls.Add(this.replaceUmlautsCheckBox);
            this.presetsTabPage.Controls.Add(this.separateEnumerationCheckBox);
            this.presetsTabPage.Controls.Add(this.reverseEnumerationCheckBox);
            this.presetsTabPage.Controls.Add(this.presetLabel3);
            this.presetsTabPage.Controls.Add(this.presetLabel4);
            this.presetsTabPage.Controls.Add(this.dateFormatComboBox);
            this.presetsTabPage.Controls.Add(this.presetLabel5);
            this.presetsTabPage.Controls.Add(this.presetLabel6);
            this.presetsTabPage.Controls.Add(this.namePreviewLabel);
            resources.ApplyResources(this.presetsTabPage, DebugMessages.StringTable.GetString(54954));
            this.presetsTabPage.Name = DebugMessages.StringTable.GetString(54980);
            this.presetsTabPage.UseVisualStyleBackColor = true;

            this.presetComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.presetComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.presetComboBox, DebugMessages.StringTable.GetString(55006));
            this.presetComboBox.Name = DebugMessages.StringTable.GetString(55040);
            this.presetComboBox.SelectedIndexChanged += new EventHandler(this.OnPresetSelected);

            resources.ApplyResources(this.presetLabel1, DebugMessages.StringTable.GetString(55074));
            this.presetLabel1.Name = DebugMessages.StringTable.GetString(55104);

            this.movePresetDownButton.AlternateState = false;
            this.movePresetDownButton.BackColor = Color.Transparent;
            this.movePresetDownButton.DrawFocusOnPressed = true;
            this.movePresetDownButton.Highlighted = false;
            this.movePresetDownButton.HoverColor = Color.Empty;
            this.movePresetDownButton.ImageSize = new Size(25, 22);
            resources.ApplyResources(this.movePresetDownButton, DebugMessages.StringTable.GetString(55134));
            this.movePresetDownButton.Name = DebugMessages.StringTable.GetString(55154);
            this.movePresetDownButton.TextHighlightColor = Color.Empty;
            this.movePresetDownButton.Click += new EventHandler(this.OnMovePresetDownClick);

            this.movePresetUpButton.AlternateState = false;
            this.movePresetUpButton.BackColor = Color.Transparent;
            this.movePresetUpButton.DrawFocusOnPressed = true;
            this.movePresetUpButton.Highlighted = false;
            this.movePresetUpButton.HoverColor = Color.Empty;
            this.movePresetUpButton.ImageSize = new Size(25, 22);
            resources.ApplyResources(this.movePresetUpButton, DebugMessages.StringTable.GetString(55174));
            this.movePresetUpButton.Name = DebugMessages.StringTable.GetString(55190);
            this.movePresetUpButton.TextHighlightColor = Color.Empty;
            this.movePresetUpButton.Click += new EventHandler(this.OnMovePresetUpClick);

            this.presetHeaderLabel1.BackColor = Color.FromArgb(226, 227, 234);
            resources.ApplyResources(this.presetHeaderLabel1, DebugMessages.StringTable.GetString(55206));
            this.presetHeaderLabel1.Name = DebugMessages.StringTable.GetString(55238);

            this.presetHeaderLabel2.BackColor = Color.FromArgb(226, 227, 234);
            resources.ApplyResources(this.presetHeaderLabel2, DebugMessages.StringTable.GetString(55270));
            this.presetHeaderLabel2.Name = DebugMessages.StringTable.GetString(55300);

            this.presetHeaderLabel3.BackColor = Color.FromArgb(227, 233, 239);
            resources.ApplyResources(this.presetHeaderLabel3, DebugMessages.StringTable.GetString(55330));
            this.presetHeaderLabel3.Name = DebugMessages.StringTable.GetString(55360);

            this.presetListView.CheckBoxes = true;
            this.presetListView.Columns.AddRange(new ColumnHeader[] { this.presetColumnHeader });
            resources.ApplyResources(this.presetListView, DebugMessages.StringTable.GetString(55390));
            this.presetListView.HeaderStyle = ColumnHeaderStyle.None;
            this.presetListView.Items.AddRange(new ListViewItem[] {
                (ListViewItem)resources.GetObject(DebugMessages.StringTable.GetString(55412)),
                (ListViewItem)resources.GetObject(DebugMessages.StringTable.GetString(55446)),
                (ListViewItem)resources.GetObject(DebugMessages.StringTable.GetString(55482)),
                (ListViewItem)resources.GetObject(DebugMessages.StringTable.GetString(55518)),
                (ListViewItem)resources.GetObject(DebugMessages.StringTable.GetString(55554)),
                (ListViewItem)resources.GetObject(DebugMessages.StringTable.GetString(55590))});
            this.presetListView.Name = DebugMessages.StringTable.GetString(55626);
            this.presetListView.ShowGroups = false;
            this.presetListView.UseCompatibleStateImageBehavior = false;
            this.presetListView.View = View.Details;
            this.presetListView.ItemChecked += new ItemCheckedEventHandler(this.OnPresetItemChecked);

            resources.ApplyResources(this.presetColumnHeader, DebugMessages.StringTable.GetString(55648));

            this.presetSeparatorLabel.BackColor = Color.FromArgb(171, 173, 179);
            resources.ApplyResources(this.presetSeparatorLabel, DebugMessages.StringTable.GetString(55678));
            this.presetSeparatorLabel.Name = DebugMessages.StringTable.GetString(55704);

            this.presetTitleLabel.BackColor = SystemColors.Window;
            this.presetTitleLabel.ForeColor = SystemColors.HotTrack;
            resources.ApplyResources(this.presetTitleLabel, DebugMessages.StringTable.GetString(55730));
            this.presetTitleLabel.Name = DebugMessages.StringTable.GetString(55746);

            resources.ApplyResources(this.namePrefixTextBox, DebugMessages.StringTable.GetString(55762));
            this.namePrefixTextBox.Name = DebugMessages.StringTable.GetString(55796);
            this.namePrefixTextBox.TextChanged += new EventHandler(this.OnPresetSettingChanged);

            resources.ApplyResources(this.namePostfixTextBox, DebugMessages.StringTable.GetString(55830));
            this.namePostfixTextBox.Name = DebugMessages.StringTable.GetString(55862);
            this.namePostfixTextBox.TextChanged += new EventHandler(this.OnPresetSettingChanged);

            resources.ApplyResources(this.presetLabel2, DebugMessages.StringTable.GetString(55894));
            this.presetLabel2.Name = DebugMessages.StringTable.GetString(55910);

            resources.ApplyResources(this.replaceUmlautsCheckBox, DebugMessages.StringTable.GetString(55926));
            this.replaceUmlautsCheckBox.Name = DebugMessages.StringTable.GetString(55964);
            this.replaceUmlautsCheckBox.UseVisualStyleBackColor = true;
            this.replaceUmlautsCheckBox.CheckedChanged += new EventHandler(this.OnPresetSettingChanged);

            resources.ApplyResources(this.separateEnumerationCheckBox, DebugMessages.StringTable.GetString(56002));
            this.separateEnumerationCheckBox.Name = DebugMessages.StringTable.GetString(56042);
            this.separateEnumerationCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.reverseEnumerationCheckBox, DebugMessages.StringTable.GetString(56082));
            this.reverseEnumerationCheckBox.Name = DebugMessages.StringTable.GetString(56118);
            this.reverseEnumerationCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.presetLabel3, DebugMessages.StringTable.GetString(56154));
            this.presetLabel3.Name = DebugMessages.StringTable.GetString(56180);

            resources.ApplyResources(this.presetLabel4, DebugMessages.StringTable.GetString(56206));
            this.presetLabel4.Name = DebugMessages.StringTable.GetString(56252);

            this.dateFormatComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.dateFormatComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.dateFormatComboBox, DebugMessages.StringTable.GetString(56298));
            this.dateFormatComboBox.Name = DebugMessages.StringTable.GetString(56338);
            this.dateFormatComboBox.SelectedIndexChanged += new EventHandler(this.OnPresetSettingChanged);

            resources.ApplyResources(this.presetLabel5, DebugMessages.StringTable.GetString(56378));
            this.presetLabel5.Name = DebugMessages.StringTable.GetString(56414);

            resources.ApplyResources(this.presetLabel6, DebugMessages.StringTable.GetString(56450));
            this.presetLabel6.Name = DebugMessages.StringTable.GetString(56484);

            resources.ApplyResources(this.namePreviewLabel, DebugMessages.StringTable.GetString(56518));
            this.namePreviewLabel.Name = DebugMessages.StringTable.GetString(56558);

            this.outputTabPage.Controls.Add(this.createFolderForPlaylistCheckBox);
            this.outputTabPage.Controls.Add(this.overrideExistingFilesCheckBox);
            this.outputTabPage.Controls.Add(this.saveOriginalFilesCheckBox);
            this.outputTabPage.Controls.Add(this.conversionPriorityComboBox);
            this.outputTabPage.Controls.Add(this.maxTitleLengthUpDown);
            this.outputTabPage.Controls.Add(this.limitTitleSizeCheckBox);
            this.outputTabPage.Controls.Add(this.formatEnabledCheckBox);
            this.outputTabPage.Controls.Add(this.downloadSubtitlesCheckBox);
            this.outputTabPage.Controls.Add(this.formatComboBox);
            this.outputTabPage.Controls.Add(this.conversionAfterDownloadCheckBox);
            this.outputTabPage.Controls.Add(this.saveCoverCheckBox);
            this.outputTabPage.Controls.Add(this.outputFolderTextBox);
            this.outputTabPage.Controls.Add(this.outputFolderLabel);
            this.outputTabPage.Controls.Add(this.createITunesPlaylistCheckBox);
            this.outputTabPage.Controls.Add(this.askAboutItunesUnsupportedFilesCheckBox);
            this.outputTabPage.Controls.Add(this.outputHeaderLabel);
            this.outputTabPage.Controls.Add(this.outputLabel);
            this.outputTabPage.Controls.Add(this.browseOutputButton);
            resources.ApplyResources(this.outputTabPage, DebugMessages.StringTable.GetString(56598));
            this.outputTabPage.Name = DebugMessages.StringTable.GetString(56620);
            this.outputTabPage.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.createFolderForPlaylistCheckBox, DebugMessages.StringTable.GetString(56642));
            this.createFolderForPlaylistCheckBox.Name = DebugMessages.StringTable.GetString(56670);
            this.createFolderForPlaylistCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.overrideExistingFilesCheckBox, DebugMessages.StringTable.GetString(56698));
            this.overrideExistingFilesCheckBox.Name = DebugMessages.StringTable.GetString(56742);
            this.overrideExistingFilesCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.saveOriginalFilesCheckBox, DebugMessages.StringTable.GetString(56786));
            this.saveOriginalFilesCheckBox.Name = DebugMessages.StringTable.GetString(56842);
            this.saveOriginalFilesCheckBox.UseVisualStyleBackColor = true;

            this.conversionPriorityComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.conversionPriorityComboBox, DebugMessages.StringTable.GetString(56898));
            this.conversionPriorityComboBox.FormattingEnabled = true;
            this.conversionPriorityComboBox.Name = DebugMessages.StringTable.GetString(56940);
            this.conversionPriorityComboBox.SelectedIndexChanged += new EventHandler(this.OnConversionPriorityChanged);

            resources.ApplyResources(this.maxTitleLengthUpDown, DebugMessages.StringTable.GetString(56982));
            this.maxTitleLengthUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.maxTitleLengthUpDown.Name = DebugMessages.StringTable.GetString(57016);
            this.maxTitleLengthUpDown.Value = new decimal(new int[] { 64, 0, 0, 0 });

            resources.ApplyResources(this.limitTitleSizeCheckBox, DebugMessages.StringTable.GetString(57050));
            this.limitTitleSizeCheckBox.Name = DebugMessages.StringTable.GetString(57088);
            this.limitTitleSizeCheckBox.UseVisualStyleBackColor = true;
            this.limitTitleSizeCheckBox.CheckedChanged += new EventHandler(this.OnLimitTitleSizeChanged);

            resources.ApplyResources(this.formatEnabledCheckBox, DebugMessages.StringTable.GetString(57126));
            this.formatEnabledCheckBox.Name = DebugMessages.StringTable.GetString(57154);
            this.formatEnabledCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.downloadSubtitlesCheckBox, DebugMessages.StringTable.GetString(57182));
            this.downloadSubtitlesCheckBox.Name = DebugMessages.StringTable.GetString(57218);
            this.downloadSubtitlesCheckBox.UseVisualStyleBackColor = true;

            this.formatComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.formatComboBox, DebugMessages.StringTable.GetString(57254));
            this.formatComboBox.FormattingEnabled = true;
            this.formatComboBox.Name = DebugMessages.StringTable.GetString(57312);
            this.formatComboBox.SelectedIndexChanged += new EventHandler(this.UpdateFormatSupport);

            resources.ApplyResources(this.conversionAfterDownloadCheckBox, DebugMessages.StringTable.GetString(57370));
            this.conversionAfterDownloadCheckBox.Name = DebugMessages.StringTable.GetString(57406);
            this.conversionAfterDownloadCheckBox.UseVisualStyleBackColor = true;
            this.conversionAfterDownloadCheckBox.CheckedChanged += new EventHandler(this.OnConversionAfterDownloadChanged);

            resources.ApplyResources(this.saveCoverCheckBox, DebugMessages.StringTable.GetString(57442));
            this.saveCoverCheckBox.Name = DebugMessages.StringTable.GetString(57496);
            this.saveCoverCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.outputFolderTextBox, DebugMessages.StringTable.GetString(57550));
            this.outputFolderTextBox.Name = DebugMessages.StringTable.GetString(57584);

            resources.ApplyResources(this.outputFolderLabel, DebugMessages.StringTable.GetString(57618));
            this.outputFolderLabel.Name = DebugMessages.StringTable.GetString(57656);

            resources.ApplyResources(this.createITunesPlaylistCheckBox, DebugMessages.StringTable.GetString(57694));
            this.createITunesPlaylistCheckBox.Name = DebugMessages.StringTable.GetString(57744);
            this.createITunesPlaylistCheckBox.UseVisualStyleBackColor = true;
            this.createITunesPlaylistCheckBox.CheckedChanged += new EventHandler(this.OnCreateITunesPlaylistChanged);

            resources.ApplyResources(this.askAboutItunesUnsupportedFilesCheckBox, DebugMessages.StringTable.GetString(57794));
            this.askAboutItunesUnsupportedFilesCheckBox.Name = DebugMessages.StringTable.GetString(57826);
            this.askAboutItunesUnsupportedFilesCheckBox.UseVisualStyleBackColor = true;

            this.outputHeaderLabel.BackColor = SystemColors.Window;
            this.outputHeaderLabel.ForeColor = SystemColors.HotTrack;
            resources.ApplyResources(this.outputHeaderLabel, DebugMessages.StringTable.GetString(57858));
            this.outputHeaderLabel.Name = DebugMessages.StringTable.GetString(57890);

            resources.ApplyResources(this.outputLabel, DebugMessages.StringTable.GetString(57922));
            this.outputLabel.Name = DebugMessages.StringTable.GetString(57964);

            resources.ApplyResources(this.browseOutputButton, DebugMessages.StringTable.GetString(58006));
            this.browseOutputButton.ContextMenuStrip = this.browseMenuStrip;
            this.browseOutputButton.Name = DebugMessages.StringTable.GetString(58034);
            this.browseOutputButton.SplitMenuStrip = this.browseMenuStrip;
            this.browseOutputButton.UseVisualStyleBackColor = true;
            this.browseOutputButton.Click += new EventHandler(this.OnBrowseOutputClick);

            this.generalTabPage.BackColor = Color.Transparent;
            this.generalTabPage.Controls.Add(this.autoPasteUrlCheckBox);
            this.generalTabPage.Controls.Add(this.autoDownloadCheckBox);
            this.generalTabPage.Controls.Add(this.autoStartCheckBox);
            this.generalTabPage.Controls.Add(this.minimizeToSystemTrayCheckBox);
            this.generalTabPage.Controls.Add(this.enableSoundsCheckBox);
            this.generalTabPage.Controls.Add(this.limitDownloadSpeedCheckBox);
            this.generalTabPage.Controls.Add(this.maxDownloadSpeedUpDown);
            this.generalTabPage.Controls.Add(this.maxDownloadSpeedLabel);
            this.generalTabPage.Controls.Add(this.showPopularMenuCheckBox);
            this.generalTabPage.Controls.Add(this.nonVisualAccessSupportCheckBox);
            this.generalTabPage.Controls.Add(this.saveDownloadListCheckBox);
            this.generalTabPage.Controls.Add(this.saveHistoryCheckBox);
            this.generalTabPage.Controls.Add(this.subOptionTwoCheckBox);
            this.generalTabPage.Controls.Add(this.subOptionOneCheckBox);
            this.generalTabPage.Controls.Add(this.parentOptionCheckBox);
            this.generalTabPage.Controls.Add(this.notifyAboutRunningAvgCheckBox);
            resources.ApplyResources(this.generalTabPage, DebugMessages.StringTable.GetString(58062));
            this.generalTabPage.Name = DebugMessages.StringTable.GetString(58086);
            this.generalTabPage.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.autoPasteUrlCheckBox, DebugMessages.StringTable.GetString(58110));
            this.autoPasteUrlCheckBox.Name = DebugMessages.StringTable.GetString(58144);
            this.autoPasteUrlCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.autoDownloadCheckBox, DebugMessages.StringTable.GetString(58178));
            this.autoDownloadCheckBox.Name = DebugMessages.StringTable.GetString(58234);
            this.autoDownloadCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.autoStartCheckBox, DebugMessages.StringTable.GetString(58290));
            this.autoStartCheckBox.Name = DebugMessages.StringTable.GetString(58316);
            this.autoStartCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.minimizeToSystemTrayCheckBox, DebugMessages.StringTable.GetString(58342));
            this.minimizeToSystemTrayCheckBox.Name = DebugMessages.StringTable.GetString(58384);
            this.minimizeToSystemTrayCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.enableSoundsCheckBox, DebugMessages.StringTable.GetString(58426));
            this.enableSoundsCheckBox.Name = DebugMessages.StringTable.GetString(58482);
            this.enableSoundsCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.limitDownloadSpeedCheckBox, DebugMessages.StringTable.GetString(58538));
            this.limitDownloadSpeedCheckBox.Name = DebugMessages.StringTable.GetString(58576);
            this.limitDownloadSpeedCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.maxDownloadSpeedUpDown, DebugMessages.StringTable.GetString(58614));
            this.maxDownloadSpeedUpDown.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.maxDownloadSpeedUpDown.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            this.maxDownloadSpeedUpDown.Name = DebugMessages.StringTable.GetString(58672);
            this.maxDownloadSpeedUpDown.Value = new decimal(new int[] { 3000, 0, 0, 0 });

            resources.ApplyResources(this.maxDownloadSpeedLabel, DebugMessages.StringTable.GetString(58730));
            this.maxDownloadSpeedLabel.Name = DebugMessages.StringTable.GetString(58788);

            resources.ApplyResources(this.showPopularMenuCheckBox, DebugMessages.StringTable.GetString(58846));
            this.showPopularMenuCheckBox.Name = DebugMessages.StringTable.GetString(58916);
            this.showPopularMenuCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.nonVisualAccessSupportCheckBox, DebugMessages.StringTable.GetString(58986));
            this.nonVisualAccessSupportCheckBox.Name = DebugMessages.StringTable.GetString(59020);
            this.nonVisualAccessSupportCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.saveDownloadListCheckBox, DebugMessages.StringTable.GetString(59054));
            this.saveDownloadListCheckBox.Name = DebugMessages.StringTable.GetString(59130);
            this.saveDownloadListCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.saveHistoryCheckBox, DebugMessages.StringTable.GetString(59206));
            this.saveHistoryCheckBox.Name = DebugMessages.StringTable.GetString(59268);
            this.saveHistoryCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.subOptionTwoCheckBox, DebugMessages.StringTable.GetString(59330));
            this.subOptionTwoCheckBox.Checked = true;
            this.subOptionTwoCheckBox.CheckState = CheckState.Checked;
            this.subOptionTwoCheckBox.Name = DebugMessages.StringTable.GetString(59354);
            this.subOptionTwoCheckBox.UseVisualStyleBackColor = true;
            this.subOptionTwoCheckBox.Click += new EventHandler(this.UpdateParentOption);

            resources.ApplyResources(this.subOptionOneCheckBox, DebugMessages.StringTable.GetString(59378));
            this.subOptionOneCheckBox.Checked = true;
            this.subOptionOneCheckBox.CheckState = CheckState.Checked;
            this.subOptionOneCheckBox.Name = DebugMessages.StringTable.GetString(59392);
            this.subOptionOneCheckBox.UseVisualStyleBackColor = true;
            this.subOptionOneCheckBox.Click += new EventHandler(this.UpdateParentOption);

            resources.ApplyResources(this.parentOptionCheckBox, DebugMessages.StringTable.GetString(59406));
            this.parentOptionCheckBox.Name = DebugMessages.StringTable.GetString(59458);
            this.parentOptionCheckBox.UseVisualStyleBackColor = true;
            this.parentOptionCheckBox.Click += new EventHandler(this.UpdateSubOptions);

            resources.ApplyResources(this.notifyAboutRunningAvgCheckBox, DebugMessages.StringTable.GetString(59510));
            this.notifyAboutRunningAvgCheckBox.Name = DebugMessages.StringTable.GetString(59552);
            this.notifyAboutRunningAvgCheckBox.UseVisualStyleBackColor = true;

            this.activationTabPage.BackColor = Color.Transparent;
            this.activationTabPage.Controls.Add(this.activationUpDown);
            this.activationTabPage.Controls.Add(this.activationUpDownLabel);
            this.activationTabPage.Controls.Add(this.accelerationPanel);
            this.activationTabPage.Controls.Add(this.activateButton);
            this.activationTabPage.Controls.Add(this.activationKeyTextBox);
            this.activationTabPage.Controls.Add(this.activationKeyLabel);
            this.activationTabPage.Controls.Add(this.activationLinkLabel);
            this.activationTabPage.Controls.Add(this.activationLabel);
            resources.ApplyResources(this.activationTabPage, DebugMessages.StringTable.GetString(59594));
            this.activationTabPage.Name = DebugMessages.StringTable.GetString(59628);
            this.activationTabPage.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.activationUpDown, DebugMessages.StringTable.GetString(59662));
            this.activationUpDown.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.activationUpDown.Name = DebugMessages.StringTable.GetString(59698);
            this.activationUpDown.Value = new decimal(new int[] { 500, 0, 0, 0 });

            resources.ApplyResources(this.activationUpDownLabel, DebugMessages.StringTable.GetString(59734));
            this.activationUpDownLabel.Name = DebugMessages.StringTable.GetString(59770);

            this.accelerationPanel.Controls.Add(this.updateCheckComboBox);
            this.accelerationPanel.Controls.Add(this.updateCheckLabel);
            this.accelerationPanel.Controls.Add(this.acceleratedDownloadCheckBox);
            this.accelerationPanel.Controls.Add(this.accelerationHeaderLabel);
            this.accelerationPanel.Controls.Add(this.AccelerateEncodingCheckBox);
            this.accelerationPanel.Controls.Add(this.GpuStatusPictureBox);
            this.accelerationPanel.Controls.Add(this.HelpLinkLabel);
            this.accelerationPanel.Controls.Add(this.TranscoderIconBox);
            this.accelerationPanel.Controls.Add(this.ConnectionsUpDown);
            this.accelerationPanel.Controls.Add(this.connectionsLabel);
            resources.ApplyResources(this.accelerationPanel, DebugMessages.StringTable.GetString(59806));
            this.accelerationPanel.Name = DebugMessages.StringTable.GetString(59840);

            this.updateCheckComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.updateCheckComboBox, DebugMessages.StringTable.GetString(59874));
            this.updateCheckComboBox.FormattingEnabled = true;
            this.updateCheckComboBox.Name = DebugMessages.StringTable.GetString(59898);
            this.updateCheckComboBox.SelectedIndexChanged += new EventHandler(this.OnUpdateCheckChanged);

            resources.ApplyResources(this.updateCheckLabel, DebugMessages.StringTable.GetString(59922));
            this.updateCheckLabel.Name = DebugMessages.StringTable.GetString(59946);

            resources.ApplyResources(this.acceleratedDownloadCheckBox, DebugMessages.StringTable.GetString(59970));
            this.acceleratedDownloadCheckBox.Checked = true;
            this.acceleratedDownloadCheckBox.CheckState = CheckState.Checked;
            this.acceleratedDownloadCheckBox.Name = DebugMessages.StringTable.GetString(60012);
            this.acceleratedDownloadCheckBox.UseVisualStyleBackColor = true;
            this.acceleratedDownloadCheckBox.CheckedChanged += new EventHandler(this.UpdateAccelerationControls);

            this.accelerationHeaderLabel.BackColor = SystemColors.Window;
            this.accelerationHeaderLabel.ForeColor = SystemColors.HotTrack;
            resources.ApplyResources(this.accelerationHeaderLabel, DebugMessages.StringTable.GetString(60054));
            this.accelerationHeaderLabel.Name = DebugMessages.StringTable.GetString(60070);

            resources.ApplyResources(this.AccelerateEncodingCheckBox, DebugMessages.StringTable.GetString(60086));
            this.AccelerateEncodingCheckBox.Checked = true;
            this.AccelerateEncodingCheckBox.CheckState = CheckState.Checked;
            this.AccelerateEncodingCheckBox.Name = DebugMessages.StringTable.GetString(60132);
            this.AccelerateEncodingCheckBox.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.GpuStatusPictureBox, DebugMessages.StringTable.GetString(60178));
            this.GpuStatusPictureBox.Cursor = Cursors.Hand;
            this.GpuStatusPictureBox.Name = DebugMessages.StringTable.GetString(60212);
            this.GpuStatusPictureBox.TabStop = false;
            this.GpuStatusPictureBox.Click += new EventHandler(this.OnAboutGpuClick);

            this.HelpLinkLabel.ActiveLinkColor = Color.FromArgb(17, 88, 206);
            resources.ApplyResources(this.HelpLinkLabel, DebugMessages.StringTable.GetString(60246));
            this.HelpLinkLabel.LinkColor = Color.FromArgb(17, 88, 206);
            this.HelpLinkLabel.Name = DebugMessages.StringTable.GetString(60268);
            this.HelpLinkLabel.TabStop = true;
            this.HelpLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OnHelpLinkClicked);

            resources.ApplyResources(this.TranscoderIconBox, DebugMessages.StringTable.GetString(60290));
            this.TranscoderIconBox.Name = DebugMessages.StringTable.GetString(60334);
            this.TranscoderIconBox.TabStop = false;

            resources.ApplyResources(this.ConnectionsUpDown, DebugMessages.StringTable.GetString(60378));
            this.ConnectionsUpDown.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.ConnectionsUpDown.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.ConnectionsUpDown.Name = DebugMessages.StringTable.GetString(60426);
            this.ConnectionsUpDown.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.ConnectionsUpDown.ValueChanged += new EventHandler(this.OnConnectionsChanged);

            resources.ApplyResources(this.connectionsLabel, DebugMessages.StringTable.GetString(60474));
            this.connectionsLabel.Name = DebugMessages.StringTable.GetString(60522);

            resources.ApplyResources(this.activateButton, DebugMessages.StringTable.GetString(60570));
            this.activateButton.Name = DebugMessages.StringTable.GetString(60618);
            this.activateButton.UseVisualStyleBackColor = true;
            this.activateButton.Click += new EventHandler(this.StartActivation);

            resources.ApplyResources(this.activationKeyTextBox, DebugMessages.StringTable.GetString(60666));
            this.activationKeyTextBox.Name = DebugMessages.StringTable.GetString(60706);

            resources.ApplyResources(this.activationKeyLabel, DebugMessages.StringTable.GetString(60746));
            this.activationKeyLabel.BackColor = Color.Transparent;
            this.activationKeyLabel.Name = DebugMessages.StringTable.GetString(60776);

            this.activationLinkLabel.ActiveLinkColor = Color.FromArgb(17, 88, 206);
            resources.ApplyResources(this.activationLinkLabel, DebugMessages.StringTable.GetString(60806));
            this.activationLinkLabel.LinkColor = Color.FromArgb(17, 88, 206);
            this.activationLinkLabel.Name = DebugMessages.StringTable.GetString(60848);
            this.activationLinkLabel.TabStop = true;
            this.activationLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.OnLinkClicked);

            resources.ApplyResources(this.activationLabel, DebugMessages.StringTable.GetString(60890));
            this.activationLabel.Name = DebugMessages.StringTable.GetString(60952);

            resources.ApplyResources(this.optionsTabControl, DebugMessages.StringTable.GetString(61014));
            this.optionsTabControl.Controls.Add(this.activationTabPage);
            this.optionsTabControl.Controls.Add(this.generalTabPage);
            this.optionsTabControl.Controls.Add(this.outputTabPage);
            this.optionsTabControl.Controls.Add(this.presetsTabPage);
            this.optionsTabControl.Controls.Add(this.behaviorTabPage);
            this.optionsTabControl.Controls.Add(this.advancedTabPage);
            this.optionsTabControl.Controls.Add(this.proxyTabPage);
            this.optionsTabControl.Controls.Add(this.cookiesTabPage);
            this.optionsTabControl.HotTrack = true;
            this.optionsTabControl.Name = DebugMessages.StringTable.GetString(61038);
            this.optionsTabControl.SelectedIndex = 0;

            this.cookiesTabPage.Controls.Add(this.cookiePolicyComboBox);
            this.cookiesTabPage.Controls.Add(this.cookiesCheckBox);
            this.cookiesTabPage.Controls.Add(this.cookiesComboBox);
            this.cookiesTabPage.Controls.Add(this.cookiesLabel1);
            this.cookiesTabPage.Controls.Add(this.nicoVideoLoginTextBox);
            this.cookiesTabPage.Controls.Add(this.nicoVideoPasswordTextBox);
            this.cookiesTabPage.Controls.Add(this.cookiesLabel2);
            this.cookiesTabPage.Controls.Add(this.cookiesLabel3);
            resources.ApplyResources(this.cookiesTabPage, DebugMessages.StringTable.GetString(61062));
            this.cookiesTabPage.Name = DebugMessages.StringTable.GetString(61086);
            this.cookiesTabPage.UseVisualStyleBackColor = true;

            this.cookiePolicyComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cookiePolicyComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.cookiePolicyComboBox, DebugMessages.StringTable.GetString(61110));
            this.cookiePolicyComboBox.Name = DebugMessages.StringTable.GetString(61136);

            resources.ApplyResources(this.cookiesCheckBox, DebugMessages.StringTable.GetString(61162));
            this.cookiesCheckBox.Name = DebugMessages.StringTable.GetString(61192);
            this.cookiesCheckBox.UseVisualStyleBackColor = true;

            this.cookiesComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cookiesComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.cookiesComboBox, DebugMessages.StringTable.GetString(61222));
            this.cookiesComboBox.Name = DebugMessages.StringTable.GetString(61248);

            resources.ApplyResources(this.cookiesLabel1, DebugMessages.StringTable.GetString(61274));
            this.cookiesLabel1.Name = DebugMessages.StringTable.GetString(61310);

            resources.ApplyResources(this.nicoVideoLoginTextBox, DebugMessages.StringTable.GetString(61346));
            this.nicoVideoLoginTextBox.Name = DebugMessages.StringTable.GetString(61382);

            resources.ApplyResources(this.nicoVideoPasswordTextBox, DebugMessages.StringTable.GetString(61418));
            this.nicoVideoPasswordTextBox.Name = DebugMessages.StringTable.GetString(61458);

            resources.ApplyResources(this.cookiesLabel2, DebugMessages.StringTable.GetString(61498));
            this.cookiesLabel2.Name = DebugMessages.StringTable.GetString(61534);

            resources.ApplyResources(this.cookiesLabel3, DebugMessages.StringTable.GetString(61570));
            this.cookiesLabel3.Name = DebugMessages.StringTable.GetString(61604);

            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, DebugMessages.StringTable.GetString(61638));
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.linkIconButton);
            this.Controls.Add(this.footerLinkLabel);
            this.Controls.Add(this.footerLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.optionsTabControl);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = DebugMessages.StringTable.GetString(61652);
            this.ShowInTaskbar = false;
            this.Activated += new EventHandler(this.OnFormActivated);
            this.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
            this.Load += new EventHandler(this.OnFormLoad);
            this.Shown += new EventHandler(this.OnFormShown);
            this.KeyUp += new KeyEventHandler(this.OnFormKeyUp);
            this.browseMenuStrip.ResumeLayout(false);
            this.proxyTabPage.ResumeLayout(false);
            this.proxyTabPage.PerformLayout();
            ((ISupportInitialize)this.AccelerationConnectionsUpDown).EndInit();
            this.advancedTabPage.ResumeLayout(false);
            this.advancedTabPage.PerformLayout();
            this.behaviorTabPage.ResumeLayout(false);
            this.behaviorTabPage.PerformLayout();
            this.presetsTabPage.ResumeLayout(false);
            this.presetsTabPage.PerformLayout();
            this.outputTabPage.ResumeLayout(false);
            this.outputTabPage.PerformLayout();
            ((ISupportInitialize)this.maxTitleLengthUpDown).EndInit();
            this.generalTabPage.ResumeLayout(false);
            this.generalTabPage.PerformLayout();
            ((ISupportInitialize)this.maxDownloadSpeedUpDown).EndInit();
            this.activationTabPage.ResumeLayout(false);
            this.activationTabPage.PerformLayout();
            ((ISupportInitialize)this.activationUpDown).EndInit();
            this.accelerationPanel.ResumeLayout(false);
            this.accelerationPanel.PerformLayout();
            ((ISupportInitialize)this.GpuStatusPictureBox).EndInit();
            ((ISupportInitialize)this.TranscoderIconBox).EndInit();
            ((ISupportInitialize)this.ConnectionsUpDown).EndInit();
            this.optionsTabControl.ResumeLayout(false);
            this.cookiesTabPage.ResumeLayout(false);
            this.cookiesTabPage.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IContainer components;
        private ToolTip toolTip;
        private ContextMenuStrip browseMenuStrip;
        private ToolStripMenuItem resetOutputFolderMenuItem;
        private FolderBrowserDialog folderBrowserDialog;
        private TabControl optionsTabControl;
        private TabPage activationTabPage, generalTabPage, outputTabPage, presetsTabPage, behaviorTabPage, advancedTabPage, proxyTabPage, cookiesTabPage;
        private Panel accelerationPanel;
        private Button okButton, cancelButton, activateButton, proxyButton, advancedButton1, openLogFolderButton, logReportButton, restorePromptsButton;
        private SplitButton browseOutputButton;
        private IconButton linkIconButton, movePresetDownButton, movePresetUpButton;
        private LinkLabel footerLinkLabel, proxyHelpLinkLabel, HelpLinkLabel, activationLinkLabel;
        private PictureBox GpuStatusPictureBox, TranscoderIconBox;
        private ListView presetListView;
        private ColumnHeader presetColumnHeader;
        private NumericUpDown AccelerationConnectionsUpDown, maxTitleLengthUpDown, maxDownloadSpeedUpDown, activationUpDown, ConnectionsUpDown;
        private ComboBox proxyTypeComboBox, clearHistoryComboBox, extraDebugLogsComboBox, logLevelComboBox, presetComboBox, dateFormatComboBox,
            conversionPriorityComboBox, formatComboBox, updateCheckComboBox, cookiePolicyComboBox, cookiesComboBox;
        private TextBox proxyHostTextBox, proxyPortTextBox, proxyUserTextBox, proxyPasswordTextBox, defaultCommentTextBox, namePrefixTextBox, namePostfixTextBox,
            outputFolderTextBox, activationKeyTextBox, nicoVideoLoginTextBox, nicoVideoPasswordTextBox;
        private CheckBox askToPastePlaylistCheckBox, askToPasteAddedUrlsCheckBox, pasteVideoAsPlaylistCheckBox, show3DFormatsCheckBox,
            simplifiedPlaylistCheckBox, fifoProcessingCheckBox,
            parseDMPlaylistsCheckBox, limitDownloadTo3ThreadsCheckBox, autoRedownloadFailedVideosCheckBox, createM3UPlaylistCheckBox,
            logEnabledCheckBox,
            autoNumberTracksCheckBox, autoCompleteTagsCheckBox, writeCurrentYearToTagsCheckBox, addArtworkCheckBox, useYTTitleCheckBox,
            replaceUmlautsCheckBox, separateEnumerationCheckBox, reverseEnumerationCheckBox,
            createFolderForPlaylistCheckBox, overrideExistingFilesCheckBox, saveOriginalFilesCheckBox, limitTitleSizeCheckBox,
            downloadSubtitlesCheckBox, conversionAfterDownloadCheckBox, saveCoverCheckBox,
            createITunesPlaylistCheckBox, askAboutItunesUnsupportedFilesCheckBox, formatEnabledCheckBox,
            autoPasteUrlCheckBox, autoDownloadCheckBox, autoStartCheckBox, minimizeToSystemTrayCheckBox, enableSoundsCheckBox,
            limitDownloadSpeedCheckBox, showPopularMenuCheckBox,
            nonVisualAccessSupportCheckBox, saveDownloadListCheckBox, saveHistoryCheckBox, notifyAboutRunningAvgCheckBox,
            subOptionOneCheckBox, subOptionTwoCheckBox, parentOptionCheckBox,
            acceleratedDownloadCheckBox, AccelerateEncodingCheckBox, cookiesCheckBox;
        private Label footerLabel, proxyConnectionsLabel, proxyHostLabel, proxyPortLabel, proxyUserLabel, proxyPasswordLabel,
            clearHistoryLabel, advancedLabel, advancedHeaderLabel1, advancedHeaderLabel2, advancedHeaderLabel3, logLevelLabel, behaviorLabel,
            presetLabel1, presetLabel2, presetLabel3, presetLabel4, presetLabel5, presetLabel6, namePreviewLabel,
            presetHeaderLabel1, presetHeaderLabel2, presetHeaderLabel3, presetSeparatorLabel, presetTitleLabel,
            outputFolderLabel, outputHeaderLabel, outputLabel, maxDownloadSpeedLabel, activationUpDownLabel, updateCheckLabel,
            accelerationHeaderLabel, connectionsLabel, activationKeyLabel, activationLabel, cookiesLabel1, cookiesLabel2, cookiesLabel3;
    }
}
