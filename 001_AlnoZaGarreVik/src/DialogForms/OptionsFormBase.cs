using System;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.SubscriptionMgr2;
using AlnoZa.Utils;

namespace AlnoZa.DialogForms
{
    /// <summary>
    /// The base of a program's settings dialog: the settings it edits, the log, and the licence
    /// activation that the program performs for it.
    /// </summary>
    public class OptionsFormBase : LocalizableForm
    {
        /// <summary>
        /// The settings the dialog shows and changes.
        /// </summary>
        protected PropsProvider provider = DvsMain.Settings;

        protected ILogWriter logWriter = DvsMain.Log;

        /// <summary>
        /// Performs the licence activation with the entered key; set by the program.
        /// </summary>
        protected Func<ActivationData, ActivationResult> performRegistrationDelegate;

        /// <summary>
        /// Installs the browser toolbar the dialog offers; null when the program offers none.
        /// </summary>
        protected Action installToolbarAction;

        /// <summary>
        /// True while an activation runs on a worker thread.
        /// </summary>
        protected volatile bool isActivating;

        /// <summary>
        /// Shows the dialog modally for these settings.
        /// </summary>
        public DialogResult ShowModal(PropsProvider provider)
        {
            this.provider = provider;
            return ShowDialog();
        }

        /// <summary>
        /// Tells the user how the activation ended.
        /// </summary>
        protected void ShowActivationResult(ActivationResult result, IWin32Window owner)
        {
            SubscriptionHelper.ShowActivationResult(result, owner);
        }
    }
}
