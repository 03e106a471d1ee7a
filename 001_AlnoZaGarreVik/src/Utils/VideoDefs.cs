using System;
using System.IO;

namespace AlnoZa.Utils
{
    /// <summary>Known video file types.</summary>
    public static class VideoDefs
    {
        private static readonly string[] VideoExtensions = { ".mp4", ".m4v", ".flv", ".3gp", ".webm", ".avi", ".mkv", ".mov", ".wmv", ".mpg", ".mpeg" };

        /// <summary>True when the file name ends in a video extension.</summary>
        public static bool IsVideoFormat(string fileName)
        {
            return !string.IsNullOrEmpty(fileName) && Array.IndexOf(VideoExtensions, Path.GetExtension(fileName).ToLowerInvariant()) >= 0;
        }
    }
}
