// Stand-in for the licence server and the subscription manager that talks to it
// (DvsMain.getSSManager()). There is no licence server here: every activation is refused as a
// wrong key, whatever the key, settings or date, so the program never becomes activated.
using AlnoZa.AppFxApi;

namespace AlnoZa.SubscriptionMgr2
{
    public class SubscriptionManager
    {
        /// <summary>
        /// Sends an activation to the server at serverAddress and, on success, would write the
        /// subscription to subscriptionFilePath. The stand-in answers at once: refused, wrong key
        /// (server state 0), and writes nothing.
        /// </summary>
        public ActivationResult activateSubscriptionOnServer(string serverAddress, string activationKey, string reserved1,
            string hardwareId, string productId, string reserved2, string subscriptionFilePath,
            string proxyAddress, int proxyPort, string proxyUser, string proxyPassword)
        {
            return new ActivationResult
            {
                WebServerActivationState = 0,
                WebServerActivationInfo = SubscriptionMgrDefs.SActivationInfo.WrongKey
            };
        }
    }
}
