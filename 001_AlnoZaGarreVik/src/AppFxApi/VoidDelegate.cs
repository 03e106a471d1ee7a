namespace AlnoZa.AppFxApi
{
    /// <summary>
    /// A callback without arguments or result.
    /// </summary>
    public delegate void VoidDelegate();
}
