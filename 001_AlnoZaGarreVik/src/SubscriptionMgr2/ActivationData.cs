namespace AlnoZa.SubscriptionMgr2
{
    /// <summary>
    /// What an activation request sends to the licence server: the key the user typed, the id of
    /// this computer and the product.
    /// </summary>
    public class ActivationData
    {
        /// <summary>
        /// The build and system versions and the two reserved values go with the request form;
        /// the server call takes only the key, the hardware id and the product id.
        /// </summary>
        public ActivationData(string activationKey, string hardwareId, string productId, string buildVersion,
                              string osVersion, string reserved1, string reserved2)
        {
            sActivationKey = activationKey;
            sHardwareId = hardwareId;
            sProductId = productId;
        }

        public string sActivationKey { get; }

        public string sHardwareId { get; }

        public string sProductId { get; }
    }
}
