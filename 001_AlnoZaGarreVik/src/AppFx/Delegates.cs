using AlnoZa.Utils;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// A row action of a list item; the id names the child item the action is for.
    /// </summary>
    public delegate void TaskActionClickDelegate(DliItem item, ulong id);

    /// <summary>
    /// A callback with one string, such as the URL to download again.
    /// </summary>
    public delegate void VoidStringDelegate(string value);

    /// <summary>
    /// A callback with one number, such as a progress value.
    /// </summary>
    public delegate void VoidDoubleDelegate(double value);
}
