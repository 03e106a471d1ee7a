using System;
using System.ComponentModel;
using AlnoZa.DialogForms;
using AlnoZa.SubscriptionMgr2;

namespace FreeAllDownload
{
    public partial class OptionsForm : OptionsFormBase
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void InitializeSeparatorLabels()
        {
            separatorLabels.Clear();
            separatorLabels.Add(DebugMessages.StringTable.Get(48220), StringResources.Underline);
            separatorLabels.Add(DebugMessages.StringTable.Get(48226), StringResources.Dot);
            separatorLabels.Add(DebugMessages.StringTable.Get(48232), StringResources.Comma);
            separatorLabels.Add(DebugMessages.StringTable.Get(48238), StringResources.Dash);
            separatorLabels.Add(DebugMessages.StringTable.Get(48244), StringResources.Space);
            // The empty-string key stands for having no separator; keys must stay distinct because
            // Add throws on a duplicate.
            separatorLabels.Add("", StringResources.None);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SaveNicoVideoSetting()
        {
            // The list always holds a single entry, NicoVideo, which is selected.
            downloadSiteComboBox.Items.Clear();
            downloadSiteComboBox.Items.Add(DownloadSite.NicoVideo.ToString());
            downloadSiteComboBox.SelectedIndex = 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadUpdateSettings()
        {
            // -1 means nothing is selected yet, so the stored setting is used; otherwise the
            // current choice survives the rebuild.
            int index = updateCheckComboBox.SelectedIndex;
            if (index == -1)
            {
                index = provider.get<int>(AlnoZa.AppFxApi.Defs.PN.CheckForUpdatesIndex.ToString(), 0);
            }
            updateCheckComboBox.Items.Clear();
            updateCheckComboBox.Items.Add(GetUpdateCheckFirstOptionText());
            updateCheckComboBox.Items.Add(GetUpdateCheckSecondOptionText());
            updateCheckComboBox.SelectedIndex = index >= 0 && index < updateCheckComboBox.Items.Count ? index : 0;
            // Update-check options can be changed only after activation.
            updateCheckComboBox.Enabled = provider.get<bool>(AlnoZa.AppFxApi.Defs.PN.IsActivated.ToString(), false);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int MapCookiePolicy(int policy)
        {
            // Converts a stored cookie policy into a combo index: 0 stays 0, 1 to 4 move up one
            // slot (1 becomes 2, 4 becomes 5), and 100 takes slot 1. Any other value falls back to
            // 0.
            switch (policy)
            {
                case 0:
                    return 0;
                case 1:
                    return 2;
                case 2:
                    return 3;
                case 3:
                    return 4;
                case 4:
                    return 5;
                case 100:
                    return 1;
                default:
                    return 0;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadCookiePolicy()
        {
            // A selection already made by the user wins over the stored value, so reloading the
            // lists (for example after a language change) keeps it.
            int index = cookiePolicyComboBox.SelectedIndex;
            if (index == -1)
            {
                index = MapCookiePolicy(provider.get<int>(AlnoZa.AppFxApi.Defs.CommonPN.CookiePolicy.ToString(), 0));
            }
            cookiePolicyComboBox.Items.Clear();
            cookiePolicyComboBox.Items.Add(DebugMessages.StringTable.Get(48250));
            cookiePolicyComboBox.Items.Add(DebugMessages.StringTable.Get(48284));
            cookiePolicyComboBox.Items.Add(DebugMessages.StringTable.Get(48326));
            cookiePolicyComboBox.Items.Add(DebugMessages.StringTable.Get(48344));
            cookiePolicyComboBox.Items.Add(DebugMessages.StringTable.Get(48360));
            cookiePolicyComboBox.Items.Add(DebugMessages.StringTable.Get(48368));
            // The index is clamped so an out-of-range stored value selects the first entry instead
            // of throwing.
            cookiePolicyComboBox.SelectedIndex = index >= 0 && index < cookiePolicyComboBox.Items.Count ? index : 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadProxySettings()
        {
            int index = proxyTypeComboBox.SelectedIndex;
            if (index == -1)
            {
                index = provider.get<int>(AlnoZa.AppFxApi.Defs.CommonPN.UseProxy.ToString(), 0);
            }
            proxyTypeComboBox.Items.Clear();
            proxyTypeComboBox.Items.Add(GetProxyTypeFirstOptionText());
            proxyTypeComboBox.Items.Add(GetProxyTypeSecondOptionText());
            proxyTypeComboBox.Items.Add(GetProxyTypeThirdOptionText());
            proxyTypeComboBox.SelectedIndex = index >= 0 && index < proxyTypeComboBox.Items.Count ? index : 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadClearHistorySettings()
        {
            int index = clearHistoryComboBox.SelectedIndex;
            if (index == -1)
            {
                // History clearing defaults to the second option when nothing is stored.
                index = provider.get<int>(Main.SettingKey.ClearHistoryIndex.ToString(), 1);
            }
            clearHistoryComboBox.Items.Clear();
            clearHistoryComboBox.Items.Add(GetClearHistoryFirstOptionText());
            clearHistoryComboBox.Items.Add(GetClearHistorySecondOptionText());
            clearHistoryComboBox.Items.Add(GetClearHistoryThirdOptionText());
            clearHistoryComboBox.SelectedIndex = index >= 0 && index < clearHistoryComboBox.Items.Count ? index : 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnPerformRegistrationDoWork(object sender, DoWorkEventArgs e)
        {
            // Without an ActivationData argument nothing runs and e.Result stays null.
            if (e.Argument == null || !(e.Argument is ActivationData))
            {
                return;
            }
            ActivationData data = (ActivationData)e.Argument;
            try
            {
                // With no delegate assigned, e.Result also stays null.
                if (performRegistrationDelegate != null)
                {
                    e.Result = performRegistrationDelegate.Invoke(data);
                }
            }
            catch (SubscriptionMgrException ex)
            {
                ActivationResult result = new ActivationResult();
                // A subscription failure keeps its own system and custom codes so the UI can show
                // the specific reason.
                result.ErrorCode = ex.SystemError;
                result.ExtendedErrorCode = ex.CustomError;
                e.Result = result;
                logWriter.Debug(string.Concat(new object[] { DebugMessages.StringTable.Get(48382), ex.SystemError, DebugMessages.StringTable.Get(48464), ex.CustomError, DebugMessages.StringTable.Get(48506), ex.ToString() }));
            }
            catch (Exception ex)
            {
                ActivationResult result = new ActivationResult();
                // Any unexpected failure is reported with 100001 in both codes, so the UI thread
                // still receives a non-zero result rather than null.
                result.ErrorCode = 100001;
                result.ExtendedErrorCode = 100001;
                e.Result = result;
                logWriter.Debug(DebugMessages.StringTable.Get(48512) + ex.ToString());
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void AfterPerformRegistration(ActivationResult res)
        {
            // Called from the worker thread, so the call is re-posted to the UI thread before any
            // control is touched.
            if (InvokeRequired)
            {
                OptionsForm.ActivationResultHandler de = new OptionsForm.ActivationResultHandler(AfterPerformRegistration);
                BeginInvoke(de, new object[] { res });
                return;
            }
            UpdateControlValues();
            logWriter.Debug(DebugMessages.StringTable.Get(48588) + res.WebServerActivationInfo);
            // The error code shown is the system code when set, otherwise the extended code, so 0
            // means both are 0.
            int num = res.ErrorCode == 0 ? res.ExtendedErrorCode : res.ErrorCode;
            ShowActivationResult(res, this);
            SubscriptionHelper.GetRegistrationResultString(num);
            // More connections and update checks unlock only when both codes are 0 and the web
            // server reports activation state 1; a zero error code with any other state leaves the
            // limits unchanged.
            if (num == 0 && res.WebServerActivationState == 1)
            {
                updateCheckComboBox.Enabled = true;
                // The maximum is raised before the value is set, because a NumericUpDown rejects a
                // value above its current maximum.
                ConnectionsUpDown.Maximum = Convert.ToDecimal(Main.MAX_NR_OF_CONNECTIONS_WITH_ACCELERATION);
                ConnectionsUpDown.Value = Convert.ToDecimal(Main.DEFAULT_NR_OF_CONNECTIONS_WITH_ACCELERATION);
                // The new default connection count is stored immediately, so it persists even if
                // the dialog is cancelled afterwards.
                provider.set(Main.SettingKey.NumberOfConnections.ToString(), (object)Main.DEFAULT_NR_OF_CONNECTIONS_WITH_ACCELERATION);
                AccelerationConnectionsUpDown.Maximum = Convert.ToDecimal(Main.MAX_NR_OF_CONNECTIONS_WITH_ACCELERATION);
                AccelerationConnectionsUpDown.Value = Convert.ToDecimal(Main.DEFAULT_NR_OF_CONNECTIONS_THROUGH_PROXY);
            }
            // The key field and button are re-enabled whatever the outcome, so a failed activation
            // can be retried.
            activationKeyTextBox.Enabled = true;
            activateButton.Enabled = true;
        }
    }
}
