using AlnoZa.AppFx;
using AlnoZa.Utils;

namespace AlnoZa.Controls
{
    /// <summary>
    /// The options window's log: writes through the program's logger.
    /// </summary>
    public static class OptionsLog
    {
        private static ILogWriter log;

        private static ILogWriter Log
        {
            get { return log ?? (log = Logger.GetLogger(typeof(OptionsLog).FullName)); }
        }

        public static void Debug(string message)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug(message);
            }
        }

        public static void Error(string message)
        {
            if (Log.IsErrorEnabled)
            {
                Log.Error(message);
            }
        }
    }
}
