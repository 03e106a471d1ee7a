namespace AlnoZa
{
    /// <summary>Localized texts by number.</summary>
    public static class LocalizedStringsHelper
    {
        /// <summary>
        /// The text with this number in the string table (<c>DebugMessages.StringTable.GetString</c>).
        /// </summary>
        public static T get<T>(int id)
        {
            return (T)(object)DebugMessages.StringTable.GetString(id);
        }
    }
}
