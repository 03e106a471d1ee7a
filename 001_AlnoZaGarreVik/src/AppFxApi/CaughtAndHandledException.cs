using System;

namespace AlnoZa.AppFxApi
{
    /// <summary>
    /// Ends the start-up after the error has already been shown to the user; the launcher catches
    /// it and shows nothing more.
    /// </summary>
    public class CaughtAndHandledException : Exception
    {
        public CaughtAndHandledException(string message) : base(message)
        {
        }
    }
}
