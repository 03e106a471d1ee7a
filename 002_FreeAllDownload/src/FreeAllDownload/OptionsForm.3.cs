using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Utils;
using AlnoZa.Presets;
using AlnoZa.SubscriptionMgr2;
using AlnoZa.VideoFileToIPOD_EXTERN;
using DebugMessages;
using AlnoZa.dlhpr_extern;

namespace FreeAllDownload
{
    public partial class OptionsForm : OptionsFormBase
    {
        /// <summary>
        /// Log level controls follow the log checkbox; when they turn on with nothing selected, the
        /// combo is seeded from the stored log level.
        /// </summary>
        private void UpdateLogControls(object sender, EventArgs e)
        {
            logLevelLabel.Enabled = logEnabledCheckBox.Checked;
            logLevelComboBox.Enabled = logEnabledCheckBox.Checked;
            if (logLevelComboBox.Enabled && (logLevelComboBox.Items.Count > 0) && (logLevelComboBox.SelectedIndex == -1))
                logLevelComboBox.SelectedIndex = GetComboIndexByLogLevel(logLevel);
        }

        private void OnKeyPressFilter(object sender, KeyPressEventArgs e)
        {
            // Characters above 'A' are upper-cased as typed, so the key field holds capitals; 'A'
            // and anything below pass through unchanged.
            if (e.KeyChar > 'A')
                e.KeyChar = e.KeyChar.ToString().ToUpper()[0];
        }

        private void OnNoOpEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs the licence check off the UI thread; the text box and button stay disabled until
        /// the worker reports back.
        /// </summary>
        private void StartActivation(object sender, EventArgs e)
        {
            string activationCode = activationKeyTextBox.Text.Trim();
            if (string.IsNullOrWhiteSpace(activationCode))
                return;
            // A second click while a check is running is ignored, so only one worker thread exists
            // at a time.
            if (isActivating)
                return;

            isActivating = true;
            activationKeyTextBox.Enabled = false;
            activateButton.Enabled = false;
            string buildVersion = StringTable.XGdfynyn9s(50700);
            string osVersion = StringTable.XGdfynyn9s(50708);
            // The disk serial of the volume holding the system folder is sent along with the key.
            string mValCode = SysUtils.GetDiskSerialNumber(Environment.GetFolderPath(Environment.SpecialFolder.System)).ToString();

            new Thread(new ParameterizedThreadStart(RunRegistration)).Start(new ActivationData(activationCode, mValCode, "", buildVersion, osVersion, "", ""));
        }

        /// <summary>
        /// Worker thread body: any failure is turned into an ActivationResult, so the form always
        /// gets a result while its handle exists.
        /// </summary>
        private void RunRegistration(object obj)
        {
            if (!(obj is ActivationData))
                return;

            LNons2SQXa.Debug(StringTable.XGdfynyn9s(50716));
            ActivationData data = obj as ActivationData;
            ActivationResult result = new ActivationResult();
            try
            {
                // With no delegate set, the default empty ActivationResult is reported.
                if (performRegistrationDelegate != null)
                    result = performRegistrationDelegate(data);
            }
            catch (SubscriptionMgrException ex)
            {
                result = new ActivationResult();
                result.ErrorCode = ex.SystemError;
                result.ExtendedErrorCode = ex.CustomError;
                LNons2SQXa.Debug(StringTable.XGdfynyn9s(50786) + ex.SystemError + StringTable.XGdfynyn9s(50868) + ex.CustomError + StringTable.XGdfynyn9s(50910) + ex.ToString());
            }
            catch (Exception ex)
            {
                result = new ActivationResult();
                // Failures other than SubscriptionMgrException get the fixed code 100001 in both
                // error fields, which keeps them apart from subscription-manager codes.
                result.ErrorCode = 100001;
                result.ExtendedErrorCode = 100001;

                LNons2SQXa.Debug(StringTable.XGdfynyn9s(50916) + ex.ToString());
            }
            // Cleared before the callback so a retry is allowed again once the result is shown.
            isActivating = false;

            // If the form was closed or never shown, the result is dropped rather than delivered
            // to a form without a window handle.
            if (IsHandleCreated)
                AfterPerformRegistration(result);
            LNons2SQXa.Debug(StringTable.XGdfynyn9s(50992));
        }

        private void OnResetOutputFolder(object sender, EventArgs e)
        {
            outputFolderTextBox.Text = ((Main)parent).GetDefaultOutputFolder();
        }

        private void UpdateQualityControls(object sender, EventArgs e)
        {
            ConnectionsUpDown.Enabled = qualityOverrideCheckBox.Checked;
            qualityLabel.Enabled = qualityOverrideCheckBox.Checked;
        }

        private void OnRefreshRequested(object sender, EventArgs e)
        {
            FfbCHAwbc7();
        }

        private void OnAboutGpuClick(object sender, EventArgs e)
        {
            string url = DvsUrls.AboutCuda;
            // The help page follows the available GPU transcoder: ATI gets its own page, and every
            // other value, including the default 0, gets the CUDA page.
            EGpuTranscoder value = (EGpuTranscoder)provider.get<int>(AlnoZa.AppFxApi.Defs.PN.TranscoderAvailableType.ToString(), 0);
            if (value == EGpuTranscoder.kGpu_ATI)
                url = DvsUrls.AboutAti;
            if (NetUtils.OpenUrlInBrowser(url) != 0)
                LNons2SQXa.Error(StringTable.XGdfynyn9s(51064) + url + StringTable.XGdfynyn9s(51106));
        }

        private void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // LinkData must hold a LinkType; the cast throws for any other value.
            LinkType linkType = (LinkType)(e.Link.LinkData);
            if (linkType == LinkType.DownloadFromOurStore)
            {
                if (NetUtils.OpenStoreUrl() != 0)
                {
                    LNons2SQXa.Error(StringTable.XGdfynyn9s(51134));
                }
            }
            else if (linkType == LinkType.InstallToolbar)
            {
                if (installToolbarAction != null)
                    installToolbarAction();
            }
        }

        /// <summary>
        /// The parent checkbox sets both sub-options, and any checked sub-option checks the parent;
        /// the two handlers feed each other through CheckedChanged.
        /// </summary>
        private void UpdateSubOptionsEnabled(object sender, EventArgs e)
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
            if (Directory.Exists(outputFolderTextBox.Text))
                folderBrowserDialog.SelectedPath = outputFolderTextBox.Text;
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                pTYCgQLcNo(folderBrowserDialog.SelectedPath);
            }
        }

        private void RebuildPresetList(object sender, EventArgs e)
        {
            // Only the first selected index is checked, so a selection starting at row 0 blocks
            // the whole move.
            if (presetListView.SelectedIndices.Count != 0 && presetListView.SelectedIndices[0] < 1)
            {
                presetListView.Select();//first item can not move up
                return;
            }

            presetListView.BeginUpdate();
            // Indices are walked in ascending order, so each selected row swaps with the row above
            // it before later rows move.
            foreach (int index in presetListView.SelectedIndices)
            {
                // Items are cloned because a ListViewItem cannot belong to the list twice during
                // the swap.
                ListViewItem item = presetListView.Items[index].Clone() as ListViewItem;
                presetListView.Items[index] = presetListView.Items[index - 1].Clone() as ListViewItem;
                presetListView.Items[index - 1] = item;
                presetListView.Select();
                presetListView.Items[index].Selected = false;
                presetListView.Items[index - 1].Focused = true;
                presetListView.Items[index - 1].Selected = true;
                presetListView.Items[index - 1].EnsureVisible();
            }
            presetListView.EndUpdate();
            d7kCOl94BE(sender, e);
        }

        private void OnMovePresetClick(object sender, EventArgs e)
        {
            int count = presetListView.SelectedIndices.Count;
            // Only the last selected index is checked; a selection reaching the final row blocks
            // the move.
            if (count != 0 && presetListView.SelectedIndices[count - 1] > presetListView.Items.Count - 2)
            {
                presetListView.Select();//last item can not move down
                return;
            }

            presetListView.BeginUpdate();
            // Walks from the bottom up, so moving one row down never runs into another selected
            // row that has not moved yet.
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
            d7kCOl94BE(sender, e);
        }

        private void UpdateFormatSupport(object sender, EventArgs e)
        {
            // Index 0 leaves the checkbox disabled; the label is still rebuilt from
            // presets[SelectedIndex], which needs a valid selection.
            formatEnabledCheckBox.Enabled = (formatComboBox.SelectedIndex > 0);
            WebMediaFormatType format = AlnoZa.Utils.MediaFormatHelper.GetFormatByExt(presets[formatComboBox.SelectedIndex].Extension);
            string ext = "";

            switch (format)
            {
                case WebMediaFormatType.MEDIA_FORMAT_TYPE_WEBM:
                    ext = StringTable.XGdfynyn9s(51216);
                    break;
                case WebMediaFormatType.MEDIA_FORMAT_TYPE_FLV:
                    ext = StringTable.XGdfynyn9s(51228);
                    break;
                case WebMediaFormatType.MEDIA_FORMAT_TYPE_MP4:
                    ext = StringTable.XGdfynyn9s(51206);
                    break;
                case WebMediaFormatType.MEDIA_FORMAT_TYPE_3GP:
                    ext = StringTable.XGdfynyn9s(51238);
                    break;
                default:
                    ext = StringTable.XGdfynyn9s(51248);
                    break;
            }

            formatEnabledCheckBox.Text = fwDFe0pMrkZS8RhAvsZ(qjJwVrUa66vngbvNN4N(), ext);
        }
    }
}
