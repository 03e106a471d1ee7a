/*
 * Holds fixed English names for the file-name separator choices, one read-only property per
 * choice, each returning a constant literal.
 */
namespace FreeAllDownload
{
    /// <summary>Names of the file-name separators offered in Options.</summary>
    internal static class StringResources
    {
        internal static string Comma => "Comma";

        internal static string Dash => "Dash";

        internal static string Dot => "Dot";

        internal static string None => "None";

        internal static string Space => "Space";

        internal static string Underline => "Underline";
    }
}
