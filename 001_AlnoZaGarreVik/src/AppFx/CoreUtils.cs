using System;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// Small text helpers.
    /// </summary>
    public static class CoreUtils
    {
        /// <summary>
        /// string.Format that never throws for a text whose placeholders do not fit the
        /// arguments (e.g. a translation): such a text is returned as it is.
        /// </summary>
        public static string StringFormat(string format, params object[] args)
        {
            try
            {
                return string.Format(format, args);
            }
            catch (FormatException)
            {
                return format;
            }
        }
    }
}
