using System.Globalization;

namespace AlnoZa.Presets
{
    /// <summary>
    /// A download and conversion format: what stream to pick, and the audio and video parameters
    /// the converter turns into ffmpeg arguments. Sizes are in pixels, bitrates in kbit/s, and 0
    /// means "as the source has it".
    /// </summary>
    public class Preset
    {
        /// <summary>AudioFormat value: the source audio is kept as it is (no re-encoding).</summary>
        public const int AudioFormatOriginal = -2;

        /// <summary>AudioFormat value: MP3 audio.</summary>
        public const int AudioFormatMp3 = 1;

        /// <summary>AudioFormat value: AAC audio.</summary>
        public const int AudioFormatAac = 2;

        public string Name { get; set; }

        public string Category { get; set; }

        /// <summary>Output file extension, without the dot (e.g. "mp4").</summary>
        public string Extension { get; set; }

        public string Description { get; set; }

        /// <summary>Extra stream-selection parameters; empty for none.</summary>
        public string AdditionalParams { get; set; } = "";

        /// <summary>One of the AudioFormat* values.</summary>
        public int AudioFormat { get; set; }

        public int AudioBitrate { get; set; }

        /// <summary>Sample rate in Hz.</summary>
        public int AudioSampleRate { get; set; }

        public int AudioChannels { get; set; }

        /// <summary>ffmpeg video encoder name ("copy" keeps the source video); empty for no video.</summary>
        public string VideoCodec { get; set; } = "";

        /// <summary>ffmpeg output format name (e.g. "mp4", "mp3").</summary>
        public string Container { get; set; }

        /// <summary>Frames per second.</summary>
        public int VideoFrameRate { get; set; }

        public int VideoBitrate { get; set; }

        public int VideoWidth { get; set; }

        public int VideoHeight { get; set; }

        /// <summary>True for presets without a picture (no frame height).</summary>
        public bool IsAudioOnly()
        {
            return VideoHeight == 0;
        }

        /// <summary>All parameters on one line, for the log.</summary>
        public string AsString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "{0} {1} .{2} video:{3} {4}x{5} {6}fps {7}k audio:{8} {9}k {10}Hz {11}ch container:{12} params:{13}",
                Category, Name, Extension, VideoCodec, VideoWidth, VideoHeight, VideoFrameRate, VideoBitrate,
                AudioFormat, AudioBitrate, AudioSampleRate, AudioChannels, Container, AdditionalParams);
        }
    }
}
