using AlnoZa.dlhpr_extern;

namespace AlnoZa.Utils
{
    /// <summary>
    /// Media format names and file extensions, the sort keys of the playlist and history lists,
    /// and the entries of the popular-sites menu.
    /// </summary>
    public static class MediaFormatHelper
    {
        /// <summary>Keys the playlist and history lists sort by; the playlist's sort menu follows this order.</summary>
        public enum SortType
        {
            ById,
            ByTitle,
            ByDuration,
            BySize,
            ByUploadDate,
            ByDownloadDate
        }

        /// <summary>Groups of the popular-sites menu.</summary>
        public enum PopularListCategory
        {
            Latest,
            LatestFunny
        }

        /// <summary>One link of the popular-sites menu.</summary>
        public class PopularListItem
        {
            public PopularListItem(string url, string title, uint groupId, PopularListCategory category, string imageResourceName)
            {
                Url = url;
                Title = title;
                GroupId = groupId;
                Category = category;
                ImageResourceName = imageResourceName;
            }

            public string Url { get; private set; }

            public string Title { get; private set; }

            public uint GroupId { get; private set; }

            public PopularListCategory Category { get; private set; }

            /// <summary>Name of the menu icon in the program's resources.</summary>
            public string ImageResourceName { get; private set; }
        }

        /// <summary>File extension (without dot) for a format; empty for an unknown one.</summary>
        public static string fileExtensionByFormat(WebMediaFormatType format)
        {
            switch (format)
            {
                case WebMediaFormatType.MEDIA_FORMAT_TYPE_MP4:
                case WebMediaFormatType.MEDIA_FORMAT_TYPE_VIDEO_ONLY:
                    return "mp4";
                case WebMediaFormatType.MEDIA_FORMAT_TYPE_FLV:
                    return "flv";
                case WebMediaFormatType.MEDIA_FORMAT_TYPE_3GP:
                    return "3gp";
                case WebMediaFormatType.MEDIA_FORMAT_TYPE_WEBM:
                    return "webm";
                case WebMediaFormatType.MEDIA_FORMAT_TYPE_AUDIO:
                    return "m4a";
                case WebMediaFormatType.MEDIA_FORMAT_TYPE_JPEG:
                    return "jpg";
            }
            return string.Empty;
        }

        /// <summary>Format for a file extension, with or without its dot, in any case.</summary>
        public static WebMediaFormatType GetFormatByExt(object extension)
        {
            switch (((string)extension ?? string.Empty).TrimStart('.').ToLowerInvariant())
            {
                case "mp4":
                case "m4v":
                    return WebMediaFormatType.MEDIA_FORMAT_TYPE_MP4;
                case "flv":
                    return WebMediaFormatType.MEDIA_FORMAT_TYPE_FLV;
                case "3gp":
                    return WebMediaFormatType.MEDIA_FORMAT_TYPE_3GP;
                case "webm":
                    return WebMediaFormatType.MEDIA_FORMAT_TYPE_WEBM;
                case "m4a":
                case "mp3":
                case "aac":
                case "ogg":
                case "wav":
                case "wma":
                    return WebMediaFormatType.MEDIA_FORMAT_TYPE_AUDIO;
                case "jpg":
                case "jpeg":
                    return WebMediaFormatType.MEDIA_FORMAT_TYPE_JPEG;
            }
            return WebMediaFormatType.MEDIA_FORMAT_TYPE_UNKNOWN;
        }
    }
}
