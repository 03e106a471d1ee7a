/*
 * Handles the options dialog's control events. It enables or disables dependent controls as their
 * checkbox or combo changes, runs activation on a worker thread, reorders the preset list and
 * rebuilds a file-name preview. It also opens help pages and tools. Handlers share form state:
 * isActivating blocks a second activation while one runs, and restorePrompts records that prompts
 * were reset. The order and check state of presetListView feed UpdateNamePreview after every move
 * or check. Activation starts in StartActivation, then RunRegistration calls the registration
 * delegate off the UI thread and hands the result to AfterPerformRegistration.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Utils;
using AlnoZa.Presets;
using AlnoZa.SubscriptionMgr2;
using DebugMessages;
using AlnoZa.dlhpr_extern;

namespace FreeAllDownload
{
    public partial class OptionsForm : OptionsFormBase
    {
        /// <summary>
        /// Keeps the log level label and combo usable only while logging is on, and fills an empty
        /// combo when it becomes enabled.
        /// </summary>
        private void UpdateLogControls(object sender, EventArgs e)
        {
            logLevelLabel.Enabled = logEnabledCheckBox.Checked;
            logLevelComboBox.Enabled = logEnabledCheckBox.Checked;
            // The Items.Count test avoids setting an index on an empty list, and the -1 test keeps
            // a level the user already chose; only an unselected combo is set from the stored
            // logLevel.
            if (logLevelComboBox.Enabled && (logLevelComboBox.Items.Count > 0) && (logLevelComboBox.SelectedIndex == -1))
                logLevelComboBox.SelectedIndex = GetComboIndexByLogLevel(logLevel);
        }

        /// <summary>
        /// Upper-cases typed characters whose code is above 'A'. For example, 'b' becomes 'B',
        /// while digits and most punctuation sit below 'A' and pass unchanged.
        /// </summary>
        private void OnKeyPressFilter(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar > 'A')
                e.KeyChar = e.KeyChar.ToString().ToUpper()[0];
        }

        private void OnNoOpEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A trimmed code that is empty or whitespace returns with nothing changed, and so does a
        /// click while an activation is already running.
        /// </summary>
        private void StartActivation(object sender, EventArgs e)
        {
            string activationCode = activationKeyTextBox.Text.Trim();
            if (string.IsNullOrWhiteSpace(activationCode))
                return;
            if (isActivating)
                return;

            // The flag and the disabled key box and button are set before the thread starts, so
            // repeated clicks cannot start a second registration; RunRegistration clears the flag.
            isActivating = true;
            activationKeyTextBox.Enabled = false;
            activateButton.Enabled = false;
            string buildVersion = StringTable.GetString(50700);
            string osVersion = StringTable.GetString(50708);
            // The machine value is the serial number of the disk holding the system folder, passed
            // as text.
            string mValCode = SysUtils.GetDiskSerialNumber(Environment.GetFolderPath(Environment.SpecialFolder.System)).ToString();

            // A new thread carries the request so the dialog stays responsive; three of the
            // ActivationData fields are passed as empty strings.
            new Thread(new ParameterizedThreadStart(RunRegistration)).Start(new ActivationData(activationCode, mValCode, "", buildVersion, osVersion, "", ""));
        }

        /// <summary>
        /// Runs on the worker thread started by StartActivation and returns at once for any
        /// argument that is not ActivationData.
        /// </summary>
        private void RunRegistration(object obj)
        {
            if (!(obj is ActivationData))
                return;

            OptionsLog.Debug(StringTable.GetString(50716));
            ActivationData data = obj as ActivationData;
            // This default result is the one reported when no registration delegate is set.
            ActivationResult result = new ActivationResult();
            try
            {
                if (performRegistrationDelegate != null)
                    result = performRegistrationDelegate(data);
            }
            catch (SubscriptionMgrException ex)
            {
                // Subscription errors keep their own system and custom codes; any other exception
                // reports both codes as 100001.
                result = new ActivationResult();
                result.ErrorCode = ex.SystemError;
                result.ExtendedErrorCode = ex.CustomError;
                OptionsLog.Debug(StringTable.GetString(50786) + ex.SystemError + StringTable.GetString(50868) + ex.CustomError + StringTable.GetString(50910) + ex.ToString());
            }
            catch (Exception ex)
            {
                result = new ActivationResult();
                result.ErrorCode = 100001;
                result.ExtendedErrorCode = 100001;

                OptionsLog.Debug(StringTable.GetString(50916) + ex.ToString());
            }
            // Cleared once a result exists, whichever of the three paths produced it, so a new
            // activation can be started.
            isActivating = false;

            // When the form's window handle is not created, the result is not passed on to
            // AfterPerformRegistration.
            if (IsHandleCreated)
                AfterPerformRegistration(result);
            OptionsLog.Debug(StringTable.GetString(50992));
        }

        private void OnResetOutputFolder(object sender, EventArgs e)
        {
            // The parent is cast to Main to get its default folder, so this handler needs a Main
            // parent.
            outputFolderTextBox.Text = ((Main)parent).GetDefaultOutputFolder();
        }

        /// <summary>
        /// The connection count can be edited only while accelerated download is checked.
        /// </summary>
        private void UpdateAccelerationControls(object sender, EventArgs e)
        {
            ConnectionsUpDown.Enabled = acceleratedDownloadCheckBox.Checked;
            connectionsLabel.Enabled = acceleratedDownloadCheckBox.Checked;
        }

        private void OnProxyTypeChanged(object sender, EventArgs e)
        {
            UpdateProxyControls();
        }

        private void OnAboutGpuClick(object sender, EventArgs e)
        {
            string url = DvsUrls.AboutCuda;
            // The available transcoder type is read from the provider as an int, defaulting to 0.
            // Only the ATI value switches to the ATI page; every other value keeps the CUDA page.
            EGpuTranscoder transcoder = (EGpuTranscoder)provider.get<int>(AlnoZa.AppFxApi.Defs.PN.TranscoderAvailableType.ToString(), 0);
            if (transcoder == EGpuTranscoder.kGpu_ATI)
                url = DvsUrls.AboutAti;
            // A failure to open the browser is logged with the URL and not shown to the user.
            if (NetUtils.OpenUrlInBrowser(url) != NetUtils.ErrorCodes.NO_ERROR)
                OptionsLog.Error(StringTable.GetString(51064) + url + StringTable.GetString(51106));
        }

        private void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only the two link types act; any other LinkType value does nothing.
            LinkType linkType = (LinkType)(e.Link.LinkData);
            if (linkType == LinkType.BuySubscription)
            {
                if (NetUtils.OpenStoreUrl() != NetUtils.ErrorCodes.NO_ERROR)
                {
                    OptionsLog.Error(StringTable.GetString(51134));
                }
            }
            else if (linkType == LinkType.InstallToolbar)
            {
                // The toolbar action is optional, and a null action makes this link do nothing.
                if (installToolbarAction != null)
                    installToolbarAction();
            }
        }

        /// <summary>
        /// The parent checkbox sets both sub-options, and any checked sub-option checks the parent;
        /// the handlers run on Click, so setting Checked here does not call the other one.
        /// </summary>
        private void UpdateSubOptions(object sender, EventArgs e)
        {
            subOptionOneCheckBox.Checked = parentOptionCheckBox.Checked;
            subOptionTwoCheckBox.Checked = parentOptionCheckBox.Checked;
        }

        private void UpdateParentOption(object sender, EventArgs e)
        {
            parentOptionCheckBox.Checked = subOptionOneCheckBox.Checked || subOptionTwoCheckBox.Checked;
        }

        private void OnBrowseOutputClick(object sender, EventArgs e)
        {
            // The browser starts at the current folder only when it exists on disk; otherwise the
            // dialog keeps its own starting path.
            if (Directory.Exists(outputFolderTextBox.Text))
                folderBrowserDialog.SelectedPath = outputFolderTextBox.Text;
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                outputFolderTextBox.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void OnMovePresetUpClick(object sender, EventArgs e)
        {
            // Refuses the move when the first selected index is 0, and Select() just returns focus
            // to the list; with nothing selected the loop runs zero times and only the preview is
            // refreshed.
            if (presetListView.SelectedIndices.Count != 0 && presetListView.SelectedIndices[0] < 1)
            {
                presetListView.Select();//first item can not move up
                return;
            }

            presetListView.BeginUpdate();
            // Each selected item trades places with the one above it. Clones are assigned because
            // a ListViewItem still owned by a list cannot be inserted into a list again.
            foreach (int index in presetListView.SelectedIndices)
            {
                ListViewItem item = presetListView.Items[index].Clone() as ListViewItem;
                presetListView.Items[index] = presetListView.Items[index - 1].Clone() as ListViewItem;
                presetListView.Items[index - 1] = item;
                presetListView.Select();
                // The selection and focus move with the item, so repeated clicks keep moving the
                // same entry.
                presetListView.Items[index].Selected = false;
                presetListView.Items[index - 1].Focused = true;
                presetListView.Items[index - 1].Selected = true;
                presetListView.Items[index - 1].EnsureVisible();
            }
            presetListView.EndUpdate();
            // The list order is part of the name, so the preview is rebuilt after the move.
            OnPresetSettingChanged(sender, e);
        }

        private void OnMovePresetDownClick(object sender, EventArgs e)
        {
            int count = presetListView.SelectedIndices.Count;
            // The last selected index is the bottom-most one. With 5 items, a last selected index
            // of 4 exceeds 3 and the move is refused.
            if (count != 0 && presetListView.SelectedIndices[count - 1] > presetListView.Items.Count - 2)
            {
                presetListView.Select();//last item can not move down
                return;
            }

            presetListView.BeginUpdate();
            // Walks the selection from the bottom up, the reverse of the move-up loop, and swaps
            // each item with the one below it.
            for (int i = count - 1; i >= 0; i--)
            {
                int index = presetListView.SelectedIndices[i];
                ListViewItem item = presetListView.Items[index].Clone() as ListViewItem;
                presetListView.Items[index] = presetListView.Items[index + 1].Clone() as ListViewItem;
                presetListView.Items[index + 1] = item;
                presetListView.Select();
                presetListView.Items[index].Selected = false;
                presetListView.Items[index + 1].Focused = true;
                presetListView.Items[index + 1].Selected = true;
                presetListView.Items[index + 1].EnsureVisible();
            }
            presetListView.EndUpdate();
            OnPresetSettingChanged(sender, e);
        }

        private void UpdateFormatSupport(object sender, EventArgs e)
        {
            // Index 0 disables the prefer-format checkbox. The chosen preset's extension is mapped
            // to a media format, and that format picks the name shown in the checkbox text.
            formatEnabledCheckBox.Enabled = (formatComboBox.SelectedIndex > 0);
            WebMediaFormatType format = AlnoZa.Utils.MediaFormatHelper.GetFormatByExt(presets[formatComboBox.SelectedIndex].Extension);
            string ext = "";

            switch (format)
            {
                case WebMediaFormatType.MEDIA_FORMAT_TYPE_WEBM:
                    ext = StringTable.GetString(51216);
                    break;
                case WebMediaFormatType.MEDIA_FORMAT_TYPE_FLV:
                    ext = StringTable.GetString(51228);
                    break;
                case WebMediaFormatType.MEDIA_FORMAT_TYPE_MP4:
                    ext = StringTable.GetString(51206);
                    break;
                case WebMediaFormatType.MEDIA_FORMAT_TYPE_3GP:
                    ext = StringTable.GetString(51238);
                    break;
                // Any format other than the four listed gets the default string.
                default:
                    ext = StringTable.GetString(51248);
                    break;
            }

            // GetPreferVideoFormatText is used as a format string with the format name as its
            // argument.
            formatEnabledCheckBox.Text = string.Format((string)GetPreferVideoFormatText(), ext);
        }

        /// <summary>
        /// Host, port and login are typed in only for a manual proxy; the connection count through
        /// a proxy applies whenever one is used.
        /// </summary>
        private void UpdateProxyControls()
        {
            // Compares the combo index with the enum value, so the combo's item order must match
            // ProxyConfiguration.
            bool manual = proxyTypeComboBox.SelectedIndex == (int)NetUtils.ProxyConfiguration.ManualProxy;
            foreach (Control control in new Control[] { proxyHostTextBox, proxyPortTextBox, proxyUserTextBox, proxyPasswordTextBox,
                proxyHostLabel, proxyPortLabel, proxyUserLabel, proxyPasswordLabel })
                control.Enabled = manual;
            // Any index above 0 enables the proxy connection count and its label.
            AccelerationConnectionsUpDown.Enabled = proxyConnectionsLabel.Enabled = proxyTypeComboBox.SelectedIndex > 0;
        }

        /// <summary>Checks the connection through the troubleshooter; a proxy it changes shows up here.</summary>
        private void OnProxyButtonClick(object sender, EventArgs e)
        {
            AlnoZa.Troubleshooter.Troubleshooter troubleshooter = new AlnoZa.Troubleshooter.Troubleshooter(provider, logWriter);
            // LoadProxyControls is subscribed before ShowModal, so a proxy the troubleshooter
            // changes during the modal session is reloaded into this tab.
            troubleshooter.OnProxyChanged += new AlnoZa.AppFxApi.VoidDelegate(LoadProxyControls);
            troubleshooter.ShowModal(this);
        }

        /// <summary>Through a proxy no more connections are used than in all.</summary>
        private void OnConnectionsChanged(object sender, EventArgs e)
        {
            // Clamps the proxy count down to the total. For example, a total of 4 with a proxy
            // count of 6 sets the proxy count to 4.
            if (AccelerationConnectionsUpDown.Value > ConnectionsUpDown.Value)
                AccelerationConnectionsUpDown.Value = ConnectionsUpDown.Value;
        }

        /// <summary>The chosen entry is also shown as the list's tip, where a narrow list cuts it.</summary>
        private void OnUpdateCheckChanged(object sender, EventArgs e)
        {
            toolTip.SetToolTip(updateCheckComboBox, updateCheckComboBox.Text);
        }

        /// <summary>
        /// Like the update-check tip, the selected priority text becomes the tooltip.
        /// </summary>
        private void OnConversionPriorityChanged(object sender, EventArgs e)
        {
            toolTip.SetToolTip(conversionPriorityComboBox, conversionPriorityComboBox.Text);
        }

        /// <summary>The title length applies only while titles are limited.</summary>
        private void OnLimitTitleSizeChanged(object sender, EventArgs e)
        {
            maxTitleLengthUpDown.Enabled = limitTitleSizeCheckBox.Checked;
        }

        /// <summary>The conversion priority applies only while files are converted after the download.</summary>
        private void OnConversionAfterDownloadChanged(object sender, EventArgs e)
        {
            conversionPriorityComboBox.Enabled = conversionAfterDownloadCheckBox.Checked;
        }

        /// <summary>The question about files iTunes cannot take applies only while an iTunes playlist is made.</summary>
        private void OnCreateITunesPlaylistChanged(object sender, EventArgs e)
        {
            // The parent's Enabled state counts too, so while the playlist checkbox is disabled
            // the question stays disabled even if that box is checked.
            askAboutItunesUnsupportedFilesCheckBox.Enabled = createITunesPlaylistCheckBox.Enabled && createITunesPlaylistCheckBox.Checked;
        }

        /// <summary>
        /// Selecting, checking or reordering presets all rebuild the name preview.
        /// </summary>
        private void OnPresetSelected(object sender, EventArgs e)
        {
            UpdateNamePreview();
        }

        private void OnPresetItemChecked(object sender, ItemCheckedEventArgs e)
        {
            UpdateNamePreview();
        }

        private void OnPresetSettingChanged(object sender, EventArgs e)
        {
            UpdateNamePreview();
        }

        /// <summary>Shows a file name made the way the naming settings on this tab make it.</summary>
        private void UpdateNamePreview()
        {
            // Parts are collected in this order: the prefix, then each checked row tagged with a
            // NamePart in list order, then the postfix. An empty prefix or postfix is skipped.
            System.Collections.Generic.List<string> parts = new System.Collections.Generic.List<string>();
            if (namePrefixTextBox.Text.Length > 0)
                parts.Add(namePrefixTextBox.Text);
            foreach (ListViewItem row in presetListView.Items)
            {
                // Unchecked rows and rows without a NamePart tag add nothing to the preview.
                if (!row.Checked || !(row.Tag is NamePart))
                    continue;
                switch ((NamePart)row.Tag)
                {
                    // Numbering shows the sample "001". Both date parts show the current date in
                    // the typed format, or in Main.DEFAULT_DATE_FORMAT when the format box is
                    // empty. Any other part shows its row text.
                    case NamePart.Numbering:
                        parts.Add("001");
                        break;
                    case NamePart.DownloadDate:
                    case NamePart.UploadDate:
                        parts.Add(DateTime.Now.ToString(dateFormatComboBox.Text.Length > 0 ? dateFormatComboBox.Text : Main.DEFAULT_DATE_FORMAT));
                        break;
                    default:
                        parts.Add(row.Text);
                        break;
                }
            }
            if (namePostfixTextBox.Text.Length > 0)
                parts.Add(namePostfixTextBox.Text);
            // Parts are joined with the separator chosen by presetComboBox's index. With prefix
            // "My", numbering checked, postfix "x" and a separator of "_", the preview reads
            // "My_001_x".
            namePreviewLabel.Text = string.Join(GetSeparatorChar(presetComboBox.SelectedIndex), parts);
        }

        /// <summary>
        /// Shared by the page links; a failure to open the browser is logged with the URL.
        /// </summary>
        private void OpenPage(string url)
        {
            if (NetUtils.OpenUrlInBrowser(url) != NetUtils.ErrorCodes.NO_ERROR)
                OptionsLog.Error(StringTable.GetString(51064) + url + StringTable.GetString(51106));
        }

        private void OnFooterLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenPage(DvsUrls.SupportUrl);
        }

        private void OnLinkIconButtonClick(object sender, EventArgs e)
        {
            OpenPage(DvsUrls.CompanyRootUrl + DvsUrls.GuidesUrlPart);
        }

        private void OnProxyHelpLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OpenPage(DvsUrls.CompanyRootUrl + DvsUrls.FaqErrDldPart);
        }

        /// <summary>Shown when encoding cannot be accelerated: the page about the GPU says why.</summary>
        private void OnHelpLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OnAboutGpuClick(sender, e);
        }

        /// <summary>Opens the folder that holds the program's log.</summary>
        private void OnOpenLogFolderClick(object sender, EventArgs e)
        {
            try
            {
                // The log folder is the "logs" folder under the CommonBin path. Any exception from
                // building or opening the path is logged instead of being thrown.
                FileUtils.OpenDirectory(FileUtils.GetDvsPath(FileUtils.DvsFolderType.CommonBin, "logs"));
            }
            catch (Exception ex)
            {
                OptionsLog.Error(ex.Message);
            }
        }

        /// <summary>Starts the report tool, which sends the log and the system's details.</summary>
        private void OnLogReportClick(object sender, EventArgs e)
        {
            Functions.RunLogReport();
        }

        /// <summary>Turns every question the user switched off ("don't ask again") on again; OK stores it.</summary>
        private void OnRestorePromptsClick(object sender, EventArgs e)
        {
            // These three questions are always switched back on. The iTunes question is checked
            // only while enabled, so a disabled box is not changed.
            askToPastePlaylistCheckBox.Checked = askToPasteAddedUrlsCheckBox.Checked = notifyAboutRunningAvgCheckBox.Checked = true;
            if (askAboutItunesUnsupportedFilesCheckBox.Enabled)
                askAboutItunesUnsupportedFilesCheckBox.Checked = true;
            // Recorded separately because checking the boxes alone does not show that a reset was
            // requested.
            restorePrompts = true;
        }
    }
}
