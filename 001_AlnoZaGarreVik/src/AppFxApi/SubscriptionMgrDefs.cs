namespace AlnoZa.AppFxApi
{
    /// <summary>
    /// Values the licence server answers with.
    /// </summary>
    public static class SubscriptionMgrDefs
    {
        /// <summary>
        /// Why the server refused an activation (state 0).
        /// </summary>
        public enum SActivationInfo
        {
            /// <summary>The key is not valid.</summary>
            WrongKey,
            /// <summary>The key is already used on as many computers as it allows.</summary>
            HidLimit,
            /// <summary>The subscription has run out.</summary>
            Expired
        }
    }
}
