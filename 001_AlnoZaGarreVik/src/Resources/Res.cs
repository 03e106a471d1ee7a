namespace AlnoZa.Resources
{
    /// <summary>Product texts, and texts looked up by key (the AppFx PM_* keys).</summary>
    public static class Res
    {
        public static string ProductFullName => "FreeAllDownload";

        /// <summary>The text under the key, or the key itself when there is none.</summary>
        public static string GetString(string key)
        {
            return CommonData.GetString(key);
        }
    }
}
