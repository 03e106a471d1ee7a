using System.Collections.Generic;

namespace AlnoZa.Presets
{
    /// <summary>
    /// The presets bundled with the program, their categories and the default choice.
    /// </summary>
    public class PresetCollection
    {
        private const string VideoCategory = "Video";
        private const string AudioCategory = "Audio";

        /// <summary>Category names, in display order.</summary>
        public List<string> Categories { get; } = new List<string> { VideoCategory, AudioCategory };

        public string DefaultCategory { get; } = VideoCategory;

        /// <summary>Index in Presets of the preset used until the user picks another.</summary>
        public int DefaultPreset { get; } = 0;

        public PresetList Presets { get; } = new PresetList();

        /// <summary>
        /// Loads the bundled presets: the original format (the largest stream, kept as it is), MP4
        /// video at three heights and MP3 audio at three bitrates.
        /// </summary>
        public PresetCollection()
        {
            Presets.Add(new Preset
            {
                Category = VideoCategory,
                Name = "Original format",
                Description = "the largest stream, as the site offers it",
                Extension = "mp4",
                // The marker together with any frame size makes the stream selection take the
                // largest stream.
                AdditionalParams = DebugMessages.StringTable.GetString(64922),
                VideoCodec = "copy",
                Container = "mp4",
                VideoWidth = 1920,
                VideoHeight = 1080,
                AudioFormat = Preset.AudioFormatOriginal,
            });
            AddMp4(640, 360, 800);
            AddMp4(1280, 720, 2500);
            AddMp4(1920, 1080, 5000);
            AddMp3(128);
            AddMp3(192);
            AddMp3(320);
        }

        private void AddMp4(int width, int height, int videoBitrate)
        {
            Presets.Add(new Preset
            {
                Category = VideoCategory,
                Name = "MP4 " + height + "p",
                Description = "H.264 video " + width + "x" + height + ", AAC audio 128 kbps",
                Extension = "mp4",
                VideoCodec = "libx264",
                Container = "mp4",
                VideoWidth = width,
                VideoHeight = height,
                VideoBitrate = videoBitrate,
                AudioFormat = Preset.AudioFormatAac,
                AudioBitrate = 128,
                AudioSampleRate = 44100,
                AudioChannels = 2,
            });
        }

        private void AddMp3(int bitrate)
        {
            Presets.Add(new Preset
            {
                Category = AudioCategory,
                Name = "MP3 " + bitrate + " kbps",
                Description = "MP3 audio " + bitrate + " kbps, 44.1 kHz stereo",
                Extension = "mp3",
                Container = "mp3",
                AudioFormat = Preset.AudioFormatMp3,
                AudioBitrate = bitrate,
                AudioSampleRate = 44100,
                AudioChannels = 2,
            });
        }
    }
}
