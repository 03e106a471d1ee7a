// Stand-in for the obfuscator's hidden string table. The real table decodes encrypted text that
// is not restored here: every call returns the stable token "s" + id, which is valid in XML and
// in file names, and is never the hidden text.
namespace DebugMessages
{
    internal static class StringTable
    {
        internal static string GetString(int id) => "s" + id;

        internal static string Get(int id) => "s" + id;

        internal static string Decrypt(int id) => "s" + id;

        internal static string DecompressString(int id) => "s" + id;
    }
}
