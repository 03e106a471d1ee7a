using System;

namespace AlnoZa.DialogForms
{
    /// <summary>
    /// A failure of the subscription manager, with the system error code and the manager's own code.
    /// </summary>
    public class SubscriptionMgrException : Exception
    {
        public SubscriptionMgrException(int systemError, int customError)
            : base("Subscription manager error " + systemError + "/" + customError)
        {
            SystemError = systemError;
            CustomError = customError;
        }

        public int SystemError { get; }

        public int CustomError { get; }
    }
}
