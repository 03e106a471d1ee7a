using AlnoZa.AppFxApi;

namespace AlnoZa.SubscriptionMgr2
{
    /// <summary>
    /// The outcome of an activation. ErrorCode and ExtendedErrorCode are local failures (0 when the
    /// server answered); the WebServer values are the server's answer: state 1 means activated,
    /// state 0 means refused for the reason in WebServerActivationInfo.
    /// </summary>
    public class ActivationResult
    {
        public int ErrorCode { get; set; }

        public int ExtendedErrorCode { get; set; }

        public int WebServerActivationState { get; internal set; }

        public SubscriptionMgrDefs.SActivationInfo WebServerActivationInfo { get; internal set; }

        public int WebServerErrorCode { get; internal set; }
    }
}
