namespace AlnoZa.AppFx
{
    /// <summary>
    /// Reads the program's settings for forms that have no provider at hand; the values are those
    /// of <see cref="DvsMain.GetProvider"/>.
    /// </summary>
    public static class SettingValues
    {
        public static bool getBool(string key)
        {
            return DvsMain.Settings.getBool(key);
        }

        public static string getString(string key)
        {
            return DvsMain.Settings.getString(key);
        }
    }
}
