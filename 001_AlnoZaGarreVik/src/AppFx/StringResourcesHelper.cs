namespace AlnoZa.AppFx
{
    /// <summary>Texts by key, from the common resources.</summary>
    public static class StringResourcesHelper
    {
        /// <summary>The text under the key, or the key itself when there is none.</summary>
        public static string GetString(string key)
        {
            return AlnoZa.Resources.CommonData.GetString(key);
        }
    }
}
