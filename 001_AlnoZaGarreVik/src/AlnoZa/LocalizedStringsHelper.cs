namespace AlnoZa
{
    /// <summary>Localized texts by number.</summary>
    public static class LocalizedStringsHelper
    {
        /// <summary>
        /// The text with this number. The numbers index the hidden string table, so the result is
        /// its stand-in's token.
        /// </summary>
        public static T get<T>(int id)
        {
            return (T)(object)DebugMessages.StringTable.GetString(id);
        }
    }
}
