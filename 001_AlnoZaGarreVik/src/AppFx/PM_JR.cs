namespace AlnoZa.AppFx
{
    /// <summary>
    /// Resource keys for Res.GetString. Each key is its own (obfuscated) name; no text is stored under
    /// these names, so GetString gives the key back.
    /// </summary>
    public static class PM_JR
    {
        public const string tQSewN6XDZfjsMRU709 = nameof(tQSewN6XDZfjsMRU709);
        public const string ydhCNtlGUcFNaowbwLQ = nameof(ydhCNtlGUcFNaowbwLQ);
    }
}
