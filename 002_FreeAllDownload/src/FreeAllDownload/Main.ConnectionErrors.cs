/*
 * Presents connection and proxy error feedback for the main window, which is one part of the
 * partial class Main. ShowProxyErrorDialog shows a shared error form and then acts on the button
 * code it returns, either moving the settings dialog to its proxy options or starting a log
 * report. BuildLinkedMessageBox assembles a column of labels and link labels, some of whose
 * wording depends on the error code. It widens the box to the widest measured line and shows the
 * controls in a CommonLinkedMsgBox owned by this window. OpenSupportPage and OpenUpdatePage show
 * message boxes owned by the main window.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.DialogForms;
using AlnoZa.Utils;

// ReSharper disable once CheckNamespace
namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowProxyErrorDialog(uint serverResponse, string reportInfo)
        {
            // Falls back to the numeric code as text when no message is found for it, so the form
            // never shows an empty error, for example "12002" when there is no text for 12002.
            string serverResponseNamespace = (string)GetErrorText(serverResponse);
            if (string.IsNullOrEmpty(serverResponseNamespace))
                serverResponseNamespace = serverResponse.ToString();

            // The current culture is converted to the language code form that the error form
            // accepts; the integer it returns identifies which of its actions the user picked.
            int reportResult = dlforms.showInfoErrorForm(LocaleUtils.csharpLangToQtLang(locMgr.CurrentCulture), serverResponseNamespace, reportInfo);
            // A result of 13 moves the settings dialog to its proxy tab and focuses the proxy
            // fields before ApplySettings runs; a result of 8 starts a log report; any other
            // result does nothing more.
            if (reportResult == 13)
            {
                GetSettingsDialog().SetNecessaryTab(OptionsForm.TabType.Proxy);
                GetSettingsDialog().SetFocusToProxyOptions();
                ApplySettings(this, null);
            }
            else if (reportResult == 8)
            {
                Functions.RunLogReport();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildLinkedMessageBox(uint serverResponse, string reportInfo)
        {
            // Controls are collected in display order and handed to the message box only at the
            // end, which places them.
            IList<Control> controls = new List<Control>();
            // Stays empty for codes the switch does not list, so in that case the first label has
            // no text.
            string serverResponseNamespace = "";
            string serverResponseDescription = (string)GetErrorText(serverResponse);
            uint wininetErrorCode = serverResponse;

            switch (wininetErrorCode)
            {
                // The login-failure and aborted-connection codes share a heading with 103006, and
                // the timeout code shares one with 103007; each heading joins a localized sentence
                // and a fixed string-table fragment.
                case VssErrCodes.ERROR_INTERNET_LOGIN_FAILURE:
                case VssErrCodes.ERROR_INTERNET_CONNECTION_ABORTED:
                case 103006:
                    serverResponseNamespace = (string)GetInternetConnectionErrorText() + DebugMessages.StringTable.GetString(42796);
                    break;
                case VssErrCodes.ERROR_INTERNET_TIMEOUT:
                case 103007:
                    serverResponseNamespace = (string)GetNetworkConnectionRefusedText() + DebugMessages.StringTable.GetString(42790);
                    break;
            }

            Label textLabel = new Label();
            Label reportProblemInfoLabel = new Label();
            Label reportProblemInfoResponseLabel = new Label();
            LinkLabel reportProblemToEmailLinkLabel = new LinkLabel();
            LinkLabel reportProblemToEmailResponseLinkLabel = new LinkLabel();
            Label reportProblemToEmailTextResponseLabel = new Label();
            LinkLabel proxySettingsLinkLabel = new LinkLabel();
            Label reportProblemToEmailStepTwoResponseLabel = new Label();
            LinkLabel troublshootingLinkLabel = new LinkLabel();
            // maxWidth tracks the widest measured line and later sets both the width of the last
            // label and the width of the box.
            float maxWidth = 0.0f;
            float width = 0.0f;

            textLabel.AutoSize = true;
            textLabel.Location = new Point(12, 15);
            textLabel.Name = DebugMessages.StringTable.GetString(42802);
            textLabel.Size = new Size(126, 13);
            textLabel.TabIndex = 0;
            textLabel.Text = serverResponseNamespace;
            controls.Add(textLabel);

            reportProblemInfoLabel.AutoSize = true;
            reportProblemInfoLabel.Location = new Point(12, 41);
            reportProblemInfoLabel.Name = DebugMessages.StringTable.GetString(42822);
            reportProblemInfoLabel.Size = new Size(278, 13);
            reportProblemInfoLabel.TabIndex = 1;
            // The description line places the looked-up error text after a localized prefix and a
            // fixed fragment; it can be empty when no text exists for the code.
            reportProblemInfoLabel.Text = (string)GetDescriptionText() + DebugMessages.StringTable.GetString(42854) + serverResponseDescription;
            controls.Add(reportProblemInfoLabel);

            reportProblemInfoResponseLabel.AutoSize = true;
            reportProblemInfoResponseLabel.Location = new Point(12, 80);
            reportProblemInfoResponseLabel.Name = DebugMessages.StringTable.GetString(42860);
            reportProblemInfoResponseLabel.Size = new Size(60, 13);
            reportProblemInfoResponseLabel.TabIndex = 2;
            reportProblemInfoResponseLabel.Text = (string)GetResolutionText();
            controls.Add(reportProblemInfoResponseLabel);

            reportProblemToEmailLinkLabel.AutoSize = true;
            // The link starts at character 3 and spans the length of the inserted sentence, so it
            // covers that sentence only while the leading fragment from string 42946 is three
            // characters long.
            reportProblemToEmailLinkLabel.LinkArea = new LinkArea(3, ((string)GetTryYTDownloaderLiteText()).Length);
            reportProblemToEmailLinkLabel.Location = new Point(12, 96);
            reportProblemToEmailLinkLabel.Name = DebugMessages.StringTable.GetString(42890);
            reportProblemToEmailLinkLabel.Size = new Size(353, 17);
            reportProblemToEmailLinkLabel.TabIndex = 3;
            reportProblemToEmailLinkLabel.TabStop = true;
            reportProblemToEmailLinkLabel.Text = DebugMessages.StringTable.GetString(42946) + (string)GetTryYTDownloaderLiteText() + DebugMessages.StringTable.GetString(42956) + (string)GetToDownloadSingleLinkText();
            reportProblemToEmailLinkLabel.UseCompatibleTextRendering = true;
            reportProblemToEmailLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(OnOpenFolderLinkClicked);
            controls.Add(reportProblemToEmailLinkLabel);
            // The first measured line sets maxWidth directly. The two lines after it and the proxy
            // line replace maxWidth only when they are wider, while the heading, description and
            // support lines are never measured.
            SizeF openFolderSize = this.GetGraphics().MeasureString(reportProblemToEmailLinkLabel.Text, reportProblemToEmailLinkLabel.Font);
            maxWidth = openFolderSize.Width;

            reportProblemToEmailResponseLinkLabel.AutoSize = true;
            reportProblemToEmailResponseLinkLabel.Location = new Point(12, 122);
            reportProblemToEmailResponseLinkLabel.Name = DebugMessages.StringTable.GetString(42962);
            reportProblemToEmailResponseLinkLabel.Size = new Size(389, 17);
            reportProblemToEmailResponseLinkLabel.TabIndex = 4;
            reportProblemToEmailResponseLinkLabel.TabStop = true;
            reportProblemToEmailResponseLinkLabel.Text = string.Concat(new string[] { DebugMessages.StringTable.GetString(43022), (string)GetMakeSureYouCanText(), DebugMessages.StringTable.GetString(43032), (string)GetAccessVideoWithBrowserText(), DebugMessages.StringTable.GetString(43038) });
            reportProblemToEmailResponseLinkLabel.UseCompatibleTextRendering = true;
            // The link begins after the first sentence plus 4 characters, so string fragments
            // 43022 and 43032 must total four characters. For example, a 10-character first
            // sentence puts the link at index 14. The link's LinkData is reportInfo, which reaches
            // OnUrlLinkClicked through the click event.
            reportProblemToEmailResponseLinkLabel.Links.Add(4 + ((string)GetMakeSureYouCanText()).Length, ((string)GetAccessVideoWithBrowserText()).Length, reportInfo);
            reportProblemToEmailResponseLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(OnUrlLinkClicked);
            SizeF urlSize = this.GetGraphics().MeasureString(reportProblemToEmailResponseLinkLabel.Text, reportProblemToEmailResponseLinkLabel.Font);
            width = urlSize.Width;
            if (width > maxWidth)
                maxWidth = width;
            controls.Add(reportProblemToEmailResponseLinkLabel);

            reportProblemToEmailTextResponseLabel.AutoSize = true;
            reportProblemToEmailTextResponseLabel.Location = new Point(12, 148);
            reportProblemToEmailTextResponseLabel.Name = DebugMessages.StringTable.GetString(43048);
            reportProblemToEmailTextResponseLabel.Size = new Size(388, 13);
            reportProblemToEmailTextResponseLabel.TabIndex = 5;
            reportProblemToEmailTextResponseLabel.Text = DebugMessages.StringTable.GetString(43088) + (string)GetTemporarilyDisableSoftwareText();
            SizeF hintSize = this.GetGraphics().MeasureString(reportProblemToEmailTextResponseLabel.Text, reportProblemToEmailTextResponseLabel.Font);
            width = hintSize.Width;
            if (width > maxWidth)
                maxWidth = width;
            controls.Add(reportProblemToEmailTextResponseLabel);

            proxySettingsLinkLabel.AutoSize = true;
            // Uses the same offset rule as the URL link: the link starts 4 characters past the
            // proxy sentence, so fragments 43150 and 43160 must total four characters for it to
            // cover the configure text exactly.
            proxySettingsLinkLabel.LinkArea = new LinkArea(4 + ((string)GetIfNetworkBehindProxyText()).Length, ((string)GetConfigureOurSoftwareText()).Length);
            proxySettingsLinkLabel.Location = new Point(12, 174);
            proxySettingsLinkLabel.Name = DebugMessages.StringTable.GetString(43098);
            proxySettingsLinkLabel.Size = new Size(420, 17);
            proxySettingsLinkLabel.TabIndex = 6;
            proxySettingsLinkLabel.TabStop = true;
            proxySettingsLinkLabel.Text = string.Concat(new string[] { DebugMessages.StringTable.GetString(43150), (string)GetIfNetworkBehindProxyText(), DebugMessages.StringTable.GetString(43160), (string)GetConfigureOurSoftwareText(), DebugMessages.StringTable.GetString(43166), (string)GetToUseProxyText() });
            SizeF proxySettingsSize = this.GetGraphics().MeasureString(proxySettingsLinkLabel.Text, proxySettingsLinkLabel.Font);
            width = proxySettingsSize.Width;
            if (width > maxWidth)
                maxWidth = width;
            proxySettingsLinkLabel.UseCompatibleTextRendering = true;
            proxySettingsLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(OnProxySettingsLinkClicked);
            controls.Add(proxySettingsLinkLabel);

            troublshootingLinkLabel.AutoSize = true;
            // The link spans only the leading support sentence, starting at index 0, and the rest
            // of the text stays plain.
            troublshootingLinkLabel.LinkArea = new LinkArea(0, ((string)GetContactSupportTeamText()).Length);
            troublshootingLinkLabel.Location = new Point(12, 200);
            troublshootingLinkLabel.Name = DebugMessages.StringTable.GetString(43172);
            troublshootingLinkLabel.Size = new Size(265, 17);
            troublshootingLinkLabel.TabIndex = 8;
            troublshootingLinkLabel.TabStop = true;
            troublshootingLinkLabel.Text = (string)GetContactSupportTeamText() + DebugMessages.StringTable.GetString(43218) + (string)GetDescribeProblemText();
            troublshootingLinkLabel.UseCompatibleTextRendering = true;
            troublshootingLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(OnSupportLinkClicked);
            controls.Add(troublshootingLinkLabel);

            // This label is not auto-sized, so its text is laid out inside a box exactly maxWidth
            // pixels wide and 28 pixels high.
            reportProblemToEmailStepTwoResponseLabel.Location = new Point(12, 226);
            reportProblemToEmailStepTwoResponseLabel.Name = DebugMessages.StringTable.GetString(43224);
            reportProblemToEmailStepTwoResponseLabel.Size = new Size((int)maxWidth, 28);
            reportProblemToEmailStepTwoResponseLabel.TabIndex = 7;
            reportProblemToEmailStepTwoResponseLabel.Text = (string)GetContactInternetProviderText();
            controls.Add(reportProblemToEmailStepTwoResponseLabel);

            CommonLinkedMsgBox commonLinkedMsgBox = new CommonLinkedMsgBox(this);
            // Adds 30 pixels to the widest line for margins, with a fixed height of 347. For
            // example, measured widths of 350, 410, 380 and 420 give a client width of 450.
            commonLinkedMsgBox.ClientSize = new Size((int)maxWidth + 30, 347);
            commonLinkedMsgBox.Text = (string)GetConnectionErrorText();
            // The box receives the controls only after every label and link has been configured
            // and sized.
            commonLinkedMsgBox.Show(controls);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenSupportPage()
        {
            // Calls RemoveItems with null before showing the support message, so the removal
            // happens first whatever the user does with the box.
            RemoveItems(null);
            ShowMessageBoxWithOwner(this, DebugMessages.StringTable.GetString(43280), DebugMessages.StringTable.GetString(43502));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OpenUpdatePage()
        {
            // Unlike OpenSupportPage, this only shows the message box and removes nothing
            // beforehand.
            ShowMessageBoxWithOwner(this, DebugMessages.StringTable.GetString(43536), DebugMessages.StringTable.GetString(43774));
        }
    }
}
