using System.Collections.Generic;

namespace AlnoZa.Presets
{
    /// <summary>
    /// The presets of a collection, in order. The program reads it both as a list and, through
    /// Length, as an array.
    /// </summary>
    public class PresetList : List<Preset>
    {
        public int Length => Count;
    }
}
