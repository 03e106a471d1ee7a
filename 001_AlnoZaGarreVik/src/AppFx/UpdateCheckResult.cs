namespace AlnoZa.AppFx
{
    /// <summary>
    /// The outcome of an update check.
    /// </summary>
    public enum UpdateCheckResult
    {
        NoUpdate,
        UpdateIsAvailable,
        NoConnection
    }
}
