/*
 * Partial-class members of the main download window that handle prompts and link clicks. Removing
 * items is confirmed only while a download is active, and confirming runs a cleanup first. A
 * "what's new" dialog is built from stacked localized labels and sized to the widest one; its OK
 * button opens the browser and then exits. The link handlers open web pages, the advanced settings
 * tab or the logs folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Core;
using AlnoZa.DialogForms;
using AlnoZa.Utils;
using SystemDialog = AlnoZa.Utils.SystemDialog;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {

        private bool ConfirmItemRemoval()
        {
            // The loop stops at the first active item, so one active download is enough to trigger
            // the prompt.
            bool hasActiveItem = false;
            foreach (DliItem dliItem in downloadView.Items)
            {
                if (DownloadTools.DownloadHelpers.IsItemActive(dliItem))
                {
                    hasActiveItem = true;
                    break;
                }
            }
            if (hasActiveItem)
            {
                // The localized text holds literal backslash-n pairs; they are turned into real
                // line breaks before display.
                string msg = LocalizationManager.Instance.GetString("screenshot_other_7").Replace("\\n", "\n");
                DialogResult result = MessageBoxEx.Show(this, msg, AlnoZa.AppFx.DvsConstants.LINKED_MESSAGE, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                // Only Yes runs CleanUp(null) and allows the removal. With no active items the
                // method returns true without asking.
                if (result == DialogResult.Yes)
                {
                    CleanUp(null);
                    return true;
                }
                return false;
            }
            return true;
        }

        private void BuildMessageLayout()
        {
            // The list order matches the top-to-bottom positions below: lbl2 at 15, lbl1 at 41,
            // lbl4 at 67, lbl3 at 93, lbl5 at 125. The dialog receives them in this order.
            List<Control> labels = new List<Control>();
            SizeF tempSize;
            // Holds the widest measured label text, which decides the dialog width.
            float maxWidth = 0;

            Label lbl2 = new Label();
            lbl2.AutoSize = true;
            lbl2.Location = new System.Drawing.Point(12, 15);
            lbl2.Name = "lbl2";
            lbl2.Size = new Size(353, 17);
            lbl2.TabStop = true;
            lbl2.Text = LocalizationManager.Instance.GetString("WHAT_S_NEW_TEXT_9");
            labels.Add(lbl2);
            tempSize = GetGraphics().MeasureString(lbl2.Text, lbl2.Font);
            maxWidth = tempSize.Width;

            Label lbl1 = new Label();
            lbl1.AutoSize = true;
            lbl1.Location = new System.Drawing.Point(12, 41);
            lbl1.Name = "lbl1";
            lbl1.Size = new Size(389, 17);
            lbl1.TabStop = true;
            lbl1.Text = LocalizationManager.Instance.GetString("WHAT_S_NEW_TEXT_5");
            tempSize = GetGraphics().MeasureString(lbl1.Text, lbl1.Font);
            if (tempSize.Width > maxWidth)
                maxWidth = tempSize.Width;
            labels.Add(lbl1);

            Label lbl4 = new Label();
            lbl4.AutoSize = true;
            lbl4.Location = new System.Drawing.Point(12, 67);
            lbl4.Name = "lbl4";
            lbl4.Size = new Size(388, 13);
            lbl4.Text = LocalizationManager.Instance.GetString("WHAT_S_NEW_TEXT_2");
            tempSize = GetGraphics().MeasureString(lbl4.Text, lbl4.Font);
            if (tempSize.Width > maxWidth)
                maxWidth = tempSize.Width;
            lbl4.TabStop = true;
            labels.Add(lbl4);

            Label lbl3 = new Label();
            lbl3.AutoSize = true;
            lbl3.Location = new System.Drawing.Point(12, 93);
            lbl3.Name = "lbl3";
            lbl3.Size = new Size(420, 17);
            lbl3.TabStop = true;
            lbl3.Text = LocalizationManager.Instance.GetString("WHAT_S_NEW_TEXT_1");
            tempSize = GetGraphics().MeasureString(lbl3.Text, lbl3.Font);
            if (tempSize.Width > maxWidth)
                maxWidth = tempSize.Width;
            labels.Add(lbl3);

            Label lbl5 = new Label();
            lbl5.AutoSize = true;
            lbl5.Location = new System.Drawing.Point(12, 125);
            lbl5.Name = "lbl5";
            lbl5.Size = new Size(420, 17);
            lbl5.TabStop = true;
            lbl5.Text = LocalizationManager.Instance.GetString("WHAT_S_NEW_TEXT_3");
            tempSize = GetGraphics().MeasureString(lbl5.Text, lbl5.Font);
            if (tempSize.Width > maxWidth)
                maxWidth = tempSize.Width;
            labels.Add(lbl5);

            CommonLinkedMsgBox dlg = new CommonLinkedMsgBox(this);
            // The width is the widest text plus a 50-pixel margin, and the height is fixed. For
            // example, a widest width of 300.7 truncates to 300, giving 350.
            dlg.Size = new Size((int)maxWidth + 50, 235);
            dlg.Text = LocalizationManager.Instance.GetString("WHAT_S_NEW");
            // The handler is attached before Show, so the OK click is caught.
            dlg.onBtnOkClicked += HandleOkLaterClicked;
            
            dlg.Show(labels, CommonLinkedMsgBox.Buttons.OkLater);
        }

        private void HandleOkLaterClicked(object sender, EventArgs e)
        {
            // Downloads are shut down only after the browser call, and Application.Exit runs last.
            OnOpenInBrowserClicked(sender, e);
            ShutdownDownloads();
            Application.Exit();
        }

        private void ShutdownAndExit(object sender, EventArgs e)
        {
            ShutdownDownloads();
            Application.Exit();
        }

        void OnSupportLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string url = AlnoZa.Utils.DvsUrls.SupportUrl;
            
            // A nonzero return counts as failure. It is only logged, and the user sees nothing.
            if (NetUtils.OpenUrlInBrowser(url) != 0)
                AlnoZa.AppFx.DvsMain.Log.Error("Failed to access support page (" + url + "). ");
        }

        void OnProxySettingsLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The tab and proxy focus are set before ApplySettings runs, so the settings dialog
            // opens on the proxy options.
            GetSettingsDialog().SetNecessaryTab(OptionsForm.TabType.Advanced);
            GetSettingsDialog().SetFocusToProxyOptions();
            ApplySettings(this, null);
        }

        void OnUrlLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The URL is read from the clicked link's data. A value that is not a string becomes
            // null.
            string url = e.Link.LinkData as string;

            if (NetUtils.OpenUrlInBrowser(url) != 0)
                AlnoZa.AppFx.DvsMain.Log.Error("Failed to open link (" + url + "). ");
        }

        private void OnOpenFolderLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            string logFilesFolder = FileUtils.GetDvsPath(FileUtils.DvsFolderType.CommonBin, "logs");
            // If the logs folder does not exist, the click does nothing.
            if (System.IO.Directory.Exists(logFilesFolder))
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(logFilesFolder);
                SystemDialog.LaunchProcess_(startInfo);
            }
        }


        /// <summary>Measures texts as the window draws them.</summary>
        private Graphics GetGraphics()
        {
            // Each call creates a new Graphics object for this window, so measurements use the
            // window's own device.
            return CreateGraphics();
        }
    }
}
