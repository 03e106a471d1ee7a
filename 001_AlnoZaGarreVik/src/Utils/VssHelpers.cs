using System.Globalization;
using AlnoZa.dlhpr_extern;

namespace AlnoZa.Utils
{
    /// <summary>
    /// Stream definitions found by the video sources service, and the texts shown for them.
    /// </summary>
    public static class VssHelpers
    {
        private static readonly uint[] Standards = { 144, 240, 360, 480, 720, 1080, 1440, 2160, 4320 };

        /// <summary>One downloadable stream of a video: format, frame size and size in bytes.</summary>
        public class StreamDef
        {
            /// <summary>Creates a stream; id and size are given as the engine reports them.</summary>
            public StreamDef(uint frameWidth, uint frameHeight, int id, int size, WebMediaFormatType videoFormat, bool is3D)
            {
                FrameWidth = (int)frameWidth;
                FrameHeight = (int)frameHeight;
                Id = (ulong)id;
                Size = (ulong)size;
                VideoFormat = videoFormat;
                Is3D = is3D;
            }

            public ulong Id { get; set; }

            public int FrameWidth { get; set; }

            public int FrameHeight { get; set; }

            /// <summary>Size in bytes; 0 when unknown.</summary>
            public ulong Size { get; set; }

            public WebMediaFormatType VideoFormat { get; set; }

            public bool Is3D { get; set; }

            /// <summary>The standard line count of the frame height (see <see cref="GetDRStandard"/>).</summary>
            public uint DRStandard
            {
                get { return GetDRStandard((uint)FrameHeight); }
            }

            /// <summary>Short text such as "MP4 1280x720", or "Audio" for an audio-only stream.</summary>
            public override string ToString()
            {
                if (VideoFormat == WebMediaFormatType.MEDIA_FORMAT_TYPE_AUDIO || FrameWidth == 0 || FrameHeight == 0)
                {
                    return VideoFormat == WebMediaFormatType.MEDIA_FORMAT_TYPE_AUDIO ? "Audio" : MediaFormatHelper.fileExtensionByFormat(VideoFormat).ToUpperInvariant();
                }
                return MediaFormatHelper.fileExtensionByFormat(VideoFormat).ToUpperInvariant() + " " + FrameWidth + "x" + FrameHeight + (Is3D ? " 3D" : "");
            }
        }

        /// <summary>
        /// Maps a frame height to the nearest standard line count (144 to 4320); 0 stays 0.
        /// </summary>
        public static uint GetDRStandard(uint height)
        {
            if (height == 0)
            {
                return 0;
            }
            uint best = Standards[0];
            foreach (uint standard in Standards)
            {
                if (System.Math.Abs((long)standard - height) < System.Math.Abs((long)best - height))
                {
                    best = standard;
                }
            }
            return best;
        }

        /// <summary>The stream's standard as text, such as "720p"; empty for a stream with no frame.</summary>
        public static string GetStreamDRStandardStr(StreamDef sd)
        {
            return sd.DRStandard == 0 ? string.Empty : sd.DRStandard + "p";
        }

        /// <summary>
        /// The stream's size as text, with the audio size added to a video-only stream, which is
        /// downloaded together with the best audio stream. Empty when the size is unknown.
        /// </summary>
        public static string GetStreamSizeStr(StreamDef sd, ulong audioSize)
        {
            if (sd == null || sd.Size == 0)
            {
                return string.Empty;
            }
            ulong size = sd.Size + (sd.VideoFormat == WebMediaFormatType.MEDIA_FORMAT_TYPE_VIDEO_ONLY ? audioSize : 0);
            double mb = size / 1048576.0;
            return mb >= 1024 ? (mb / 1024).ToString("0.0", CultureInfo.InvariantCulture) + " GB" : mb.ToString("0.0", CultureInfo.InvariantCulture) + " MB";
        }

        /// <summary>The stream's text for menus and the format column: format, frame and size.</summary>
        public static string StreamDefToLongString(StreamDef sd, ulong audioSize)
        {
            if (sd == null)
            {
                return string.Empty;
            }
            string size = GetStreamSizeStr(sd, audioSize);
            return size.Length == 0 ? sd.ToString() : sd + " (" + size + ")";
        }
    }
}
