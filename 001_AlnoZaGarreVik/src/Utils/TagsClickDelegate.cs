using System.Collections.Generic;

namespace AlnoZa.Utils
{
    /// <summary>
    /// Asks to edit the tags of the given items.
    /// </summary>
    public delegate void TagsClickDelegate(IList<DliItem> items);
}
