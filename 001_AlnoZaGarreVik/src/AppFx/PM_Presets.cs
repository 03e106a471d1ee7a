namespace AlnoZa.AppFx
{
    /// <summary>
    /// Resource keys for Res.GetString. Each key is its own (obfuscated) name; no text is stored under
    /// these names, so GetString gives the key back.
    /// </summary>
    public static class PM_Presets
    {
        public const string FDkOooqfZxvI7zG5OSa = nameof(FDkOooqfZxvI7zG5OSa);
        public const string OYKX47gVE4RReFmpptF = nameof(OYKX47gVE4RReFmpptF);
    }
}
