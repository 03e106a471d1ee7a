namespace AlnoZa.AppFx
{
    /// <summary>
    /// Resource keys for Res.GetString. Each key is its own (obfuscated) name; no text is stored under
    /// these names, so GetString gives the key back.
    /// </summary>
    public static class PM_UI
    {
        public const string BJ7Ss6VYGPdCsoO3j7N = nameof(BJ7Ss6VYGPdCsoO3j7N);
        public const string Gh8F4HWnOzydHKRjA15 = nameof(Gh8F4HWnOzydHKRjA15);
        public const string hORJvGbvISMdCDfnAW7 = nameof(hORJvGbvISMdCDfnAW7);
        public const string JbOPZ9B9hsjYNnrZ8ne = nameof(JbOPZ9B9hsjYNnrZ8ne);
        public const string kUQQjZt02iYO = nameof(kUQQjZt02iYO);
        public const string TEiWIindq3KwXT8Q3Sk = nameof(TEiWIindq3KwXT8Q3Sk);
    }
}
