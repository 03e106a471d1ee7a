/*
 * Responds to a failed download item by reading its last error code and message, then choosing one
 * response: a reinstall prompt, a proxy dialog, a login layout, a timed retry with an analytics
 * event, a browser page, a verification retry, or a message box that links to a localized FAQ
 * page. The checks run in a fixed order and each handled case returns, so the first match wins.
 * The retry and poll timers get a Tag value before they are started.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

using AlnoZa.AppFxApi;
using AlnoZa.AppFx;
using AlnoZa.DialogForms;
using AlnoZa.Resources;
using AlnoZa.Utils;

using lcres = FreeAllDownload.Resources;
using DownloadTools;

namespace FreeAllDownload
{
    public partial class Main
    {
        #region EVENT handlers

        /// <summary>
        /// NoInlining keeps this method as its own frame rather than letting the JIT fold it into a
        /// caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void HandleDownloadError(DliItem item)
        {
            uint nErrorCode = 1;
            String sErrorMsg = "";
            bool bInfoOnly = false;
            LinkedMessageBox myMessageBox = new LinkedMessageBox(this);

            Log.Debug(String.Format(DebugMessages.StringTable.GetString(16206), nErrorCode));

            DliItemInfo itemInfo = null;
            // Without item info, itemInfo stays null and the checks below read the code 1.
            if (DownloadHelpers.TryGetInfo(item, out itemInfo))
            {
                sErrorMsg = itemInfo.LastErrorMessage;
                nErrorCode = itemInfo.LastError;
                // Only the country and age cases set this flag, and age-restricted items return
                // earlier, so later steps see it true only for the country case.
                bInfoOnly = itemInfo.LastError == VssErrCodes.NotAvailableInYourCountry || itemInfo.LastError == VssErrCodes.AgeRestrictedContent;
            }

            if (nErrorCode == VssErrCodes.AdobePluginMissed)
            {
                if (MessageBox.Show(lcres.lc.ReinstallProductMsg, lcres.lc.Error, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK)
                {
                    try
                    {
                        // A failed process start is only logged and the method still returns.
                        System.Diagnostics.Process.Start(DebugMessages.StringTable.GetString(16226), DownloadHelpers.TempExtension);
                    }
                    catch (Exception ex)
                    {
                        Log.Debug(DebugMessages.StringTable.GetString(16254) + ex.Message);
                    }
                }
                return;
            }

            // Every code at or above the base takes this path, ahead of all the named checks that
            // follow.
            if (nErrorCode >= VssErrCodes.WinInetErrorCodeBase)
            {
                ShowProxyErrorDialog(nErrorCode, item.Url);
                return;
            }

            if (nErrorCode == VssErrCodes.MustBeLoggedInToGetVideo)
            {
                BuildMessageLayout();
                return;
            }

            if (nErrorCode == VssErrCodes.RtmpNotSupported)
            {
                // The Tag is set before Start so the timer carries the value 1 when it fires.
                retryTimer.Tag = 1;
                retryTimer.Start();
                sendDvsAnalyticsEvent(new List<string>()
                {
                    DebugMessages.StringTable.GetString(16302),
                    DebugMessages.StringTable.GetString(16320),
                    DebugMessages.StringTable.GetString(16332)
                });
                return;
            }

            // Three specific language IDs are replaced by one shared ID before the site URL is
            // built.
            string sLang = CultureUtils.ApplicationUILanguage().LangID.ToString();
            if (sLang != null
                && (sLang == DebugMessages.StringTable.GetString(16354)
                    || sLang == DebugMessages.StringTable.GetString(16368)
                    || sLang == DebugMessages.StringTable.GetString(16382)))
            {
                sLang = DebugMessages.StringTable.GetString(16396);
            }

            string sSiteUrl = LocaleUtils.FormatDvsStringWithCultureName(DvsUrls.CompanyWwwRootUrlLangTemplate, sLang, false, 0);
            // Adds the separator when it is missing so the FAQ part is appended onto a complete
            // root URL.
            if (!sSiteUrl.EndsWith(DebugMessages.StringTable.GetString(16410)))
            {
                sSiteUrl += DebugMessages.StringTable.GetString(16416);
            }
            String sErrorUrl = sSiteUrl + DvsUrls.FaqErrDldPart;

            if (nErrorCode == VssErrCodes.ProbablyMustBeLoggedInToGetRtmpVideo)
            {
                MessageBox.Show(this, DebugMessages.StringTable.GetString(16422), lcres.lc.Error, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (nErrorCode == VssErrCodes.AgeRestrictedContent)
            {
                if (MessageBox.Show(this, sErrorMsg, lcres.lc.Error, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                {
                    string sPageUrl = item.Url;
                    if (NetUtils.OpenUrlInBrowser(sPageUrl) != 0)
                    {
                        Log.Error(DebugMessages.StringTable.GetString(16560) + sPageUrl + DebugMessages.StringTable.GetString(16602));
                    }
                }
                return;
            }

            if (nErrorCode == VssErrCodes.EnterVerificationCode)
            {
                if (ConfirmRetryDownload())
                {
                    // The URL is kept on the timer Tag because the item itself is removed from the
                    // list on the next line.
                    pollTimer.Tag = item.Url;
                    pollTimer.Start();
                    RemoveItems(new List<DliItem>() { item });
                    ShowWaitDialog();
                }
                return;
            }

            // A null status is treated like an empty one.
            string sStatus = item.Status ?? "";
            // Generic or missing statuses open the FAQ page directly instead of showing a dialog.
            if (!bInfoOnly
                && (String.IsNullOrEmpty(sStatus)
                    || sStatus == lcres.lc.StatusError
                    || sStatus == lcres.lc.StatusFailed
                    || sStatus == lcres.lc.StatusNotAvailable))
            {
                NetUtils.OpenUrlInBrowser(sErrorUrl);
                return;
            }

            string sButtonText = lcres.lc.Details;
            // The item's error message is preferred, with the status text as fallback; for
            // example, an empty message with status StatusFailed never reaches here because the
            // branch above returns.
            string sMessage = String.IsNullOrEmpty(sErrorMsg) ? sStatus : sErrorMsg;

            DialogResult result;
            if (!bInfoOnly)
            {
                // This overload adds a Details button that links to the FAQ URL, which is not
                // offered for info-only errors.
                result = myMessageBox.Show(lcres.lc.Error, sMessage, sButtonText, sErrorUrl);
            }
            else
            {
                result = myMessageBox.Show(lcres.lc.Error, sMessage, true);
            }

            // Code 2005 always opens the Output settings tab, but 10003 does so only when the
            // dialog returned OK.
            if (nErrorCode == 2005 || (nErrorCode == 10003 && result == DialogResult.OK))
            {
                GetSettingsDialog().SetNecessaryTab(OptionsForm.TabType.Output);
                ApplySettings(this, null);
            }
        }

        #endregion
    }
}
