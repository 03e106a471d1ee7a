using AlnoZa.AppFx;
using AlnoZa.AppFxApi;

namespace AlnoZa.Utils
{
    /// <summary>One file handed to the converter: source, target, tags and the tag editor's state.</summary>
    public class ConversionItem
    {
        public ConversionItem(string inFilePath, string outFilePath, ConversionInfo info, TrackSet tracks, TagsFormStateData stateData)
        {
            InFilePath = inFilePath;
            OutFilePath = outFilePath;
            Info = info;
            Tracks = tracks;
            StateData = stateData;
        }

        public string InFilePath { get; set; }

        public string OutFilePath { get; set; }

        public ConversionInfo Info { get; set; }

        /// <summary>Tracks of a multi-track source; null for a single file.</summary>
        public TrackSet Tracks { get; set; }

        /// <summary>What the tag editor showed for this file.</summary>
        public TagsFormStateData StateData { get; set; }
    }
}
