namespace AlnoZa.Utils
{
    /// <summary>Where an artwork picture for a converted file comes from.</summary>
    public enum ArtworkType
    {
        /// <summary>Cover found by the tag lookup.</summary>
        Original,
        /// <summary>Thumbnail of the video on its site.</summary>
        FromYoutube,
        /// <summary>A frame taken from the video.</summary>
        FrameAsArtwork
    }
}
