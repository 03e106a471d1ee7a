namespace AlnoZa.AppFx
{
    /// <summary>
    /// The browsers the program works with.
    /// </summary>
    public enum BrowserType
    {
        IEBrowser,
        Firefox,
        Chrome
    }
}
