/*
 * Holds fixed English texts for error reports, statuses and the reinstall prompt; each property
 * returns a constant literal.
 */
namespace FreeAllDownload.Resources
{
    /// <summary>Texts of the error report and reinstall messages.</summary>
    internal static class lc
    {
        internal static string Details => "Details";

        internal static string Error => "Error";

        /// <summary>
        /// The text is phrased as a yes/no question.
        /// </summary>
        internal static string ReinstallProductMsg => "The product needs to be reinstalled. Reinstall it now?";

        internal static string StatusError => "Error";

        internal static string StatusFailed => "Failed";

        internal static string StatusNotAvailable => "Not available";
    }
}
