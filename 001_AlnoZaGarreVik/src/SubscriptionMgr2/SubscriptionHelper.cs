using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.Resources;

namespace AlnoZa.SubscriptionMgr2
{
    /// <summary>
    /// Helpers around an activation: where it goes, where the subscription is kept and how its
    /// result reads.
    /// </summary>
    public static class SubscriptionHelper
    {
        /// <summary>
        /// The licence server's address. This build has no licence server: the stand-in that
        /// answers activations (stubs/SubscriptionManager.cs) is local, so the address is empty.
        /// </summary>
        public static string ActivationAddress => string.Empty;

        /// <summary>The file, in the program's data folder, that receives a new subscription.</summary>
        public static string NewSubscriptionFileName => "subscription.dat";

        /// <summary>
        /// The text for an activation error code (the error code, or the extended one when the
        /// error code is 0); 0 is a completed registration.
        /// </summary>
        public static string GetRegistrationResultString(int errorCode)
        {
            return errorCode == 0 ? CommonData.RegistrationIsComplete : "Activation failed (error " + errorCode + ").";
        }

        /// <summary>
        /// Tells the user how an activation ended: a local error, completion (server state 1) or
        /// the server's reason for a refusal (state 0). Any other state shows nothing.
        /// </summary>
        public static void ShowActivationResult(ActivationResult result, IWin32Window owner)
        {
            int errorCode = result.ErrorCode != 0 ? result.ErrorCode : result.ExtendedErrorCode;
            string text = GetRegistrationResultString(errorCode);
            string caption = CommonData.PremiumMembership;
            if (errorCode == 0 && result.WebServerActivationState == 1)
                caption = CommonData.RegistrationIsComplete;
            else if (errorCode == 0 && result.WebServerActivationState == 0)
            {
                switch (result.WebServerActivationInfo)
                {
                    case SubscriptionMgrDefs.SActivationInfo.HidLimit: text = CommonData.RegLimitExceeded; break;
                    case SubscriptionMgrDefs.SActivationInfo.Expired: text = CommonData.LicenseHasExpired; break;
                    default: text = CommonData.WrongActivationKey; break;
                }
            }
            else if (errorCode == 0)
                return;
            MessageBox.Show(owner, text, caption, MessageBoxButtons.OK);
        }
    }
}
