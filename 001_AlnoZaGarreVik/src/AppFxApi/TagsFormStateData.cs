namespace AlnoZa.AppFxApi
{
    /// <summary>
    /// The options of the tag editor that are kept with a playlist between two edits.
    /// </summary>
    public class TagsFormStateData
    {
        /// <summary>Creates the state with every option off.</summary>
        public TagsFormStateData()
        {
        }

        /// <summary>Creates a copy of the given state.</summary>
        public TagsFormStateData(TagsFormStateData other)
        {
            AutoNumberTracks = other.AutoNumberTracks;
            UseTitle = other.UseTitle;
            UseYear = other.UseYear;
        }

        /// <summary>Tracks are numbered 1, 2, 3 in list order.</summary>
        public bool AutoNumberTracks { get; set; }

        /// <summary>The item's title is written as the title tag.</summary>
        public bool UseTitle { get; set; }

        /// <summary>The current year is written as the year tag.</summary>
        public bool UseYear { get; set; }
    }
}
