namespace AlnoZa.AppFx
{
    /// <summary>The program's texts in the current UI culture, by key.</summary>
    public sealed class LocalizationManager
    {
        private LocalizationManager()
        {
        }

        public static LocalizationManager Instance { get; } = new LocalizationManager();

        /// <summary>The text under the key, or the key itself when there is none.</summary>
        public string GetString(string key)
        {
            return AlnoZa.Resources.CommonData.GetString(key);
        }
    }
}
