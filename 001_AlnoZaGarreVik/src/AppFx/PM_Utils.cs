namespace AlnoZa.AppFx
{
    /// <summary>
    /// Resource keys for Res.GetString. Each key is its own (obfuscated) name; no text is stored under
    /// these names, so GetString gives the key back.
    /// </summary>
    public static class PM_Utils
    {
        public const string RT8C8csMz4GYM115Lcy = nameof(RT8C8csMz4GYM115Lcy);
    }
}
