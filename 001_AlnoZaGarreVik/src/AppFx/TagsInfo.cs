using AlnoZa.Utils;

namespace AlnoZa.AppFx
{
    /// <summary>Conversion tags with the fields filled by the tag lookup: artist, album and genre.</summary>
    public class TagsInfo : ConversionInfo
    {
        public TagsInfo()
        {
        }

        /// <summary>A copy of the tags, with its own artwork set holding the same pictures.</summary>
        public TagsInfo(TagsInfo other)
        {
            Title = other.Title;
            Comment = other.Comment;
            Year = other.Year;
            Track = other.Track;
            AttachPicture = other.AttachPicture;
            ArtworkFileName = other.ArtworkFileName;
            Artist = other.Artist;
            Album = other.Album;
            Genre = other.Genre;
            foreach (var artwork in other.Artworks.Items)
            {
                Artworks.Add(artwork.Key, artwork.Value);
            }
            Artworks.UsableArtwork = other.Artworks.UsableArtwork;
        }

        public string Artist { get; set; }

        public string Album { get; set; }

        public string Genre { get; set; }
    }
}
