namespace AlnoZa.AppFx
{
    /// <summary>
    /// YouTube addresses.
    /// </summary>
    public static class yt
    {
        /// <summary>The page of the video with id videoId; shortForm gives the youtu.be form.</summary>
        public static string makeVideoUrl(string videoId, bool shortForm)
        {
            return (shortForm ? "https://youtu.be/" : "https://www.youtube.com/watch?v=") + videoId;
        }
    }
}
