using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.Presets;
using AlnoZa.Utils;
using DownloadTools;
using Xunit;
using static AlnoZa.dlhpr_extern.WebMediaFormatType;

namespace FreeAllDownload.Tests
{
    /// <summary>The bundled presets as the main window loads and uses them.</summary>
    public class PresetTests
    {
        /// <summary>
        /// The default category and preset are among the bundled ones (WriteDefaultSettings stores
        /// their indexes), and the window's format list holds every preset with the stored one selected.
        /// The user's choice is selected again at the next start.
        /// </summary>
        [Fact]
        public void BundledPresetsFillTheFormatListAndItsDefaults()
        {
            Main main = MainWindowTests.Open();
            int last = -1;
            try
            {
                Ui.Run(() =>
                {
                    PresetCollection presets = Drive.Get<PresetCollection>(main, "presetCollection");
                    ComboBox combo = Drive.Get<ComboBox>(main, "presetComboBox");
                    Assert.NotEmpty(presets.Presets);
                    Assert.All(presets.Presets, p => Assert.Contains(p.Category, presets.Categories));
                    Assert.Contains(presets.DefaultCategory, presets.Categories);
                    Assert.InRange(presets.DefaultPreset, 0, presets.Presets.Count - 1);
                    Assert.Equal(presets.Presets, combo.Items.Cast<ComboBoxItem<Preset>>().Select(i => i.Value));
                    // The stored index is the default until the user picks another preset.
                    last = main.GetProvider().getInt(Defs.PN.LastPresetIndex.ToString());
                    Assert.Same(presets.Presets[last], ((ComboBoxItem<Preset>)combo.SelectedItem).Value);
                    combo.SelectedIndex = last == 1 ? 2 : 1;
                });
            }
            finally
            {
                Ui.Run(() => main.Close());
            }

            // The next window selects it when it is built. It is checked before Show, whose command
            // line handling selects the first entry for the test runner's arguments (no -quality).
            main = Ui.Run(() => new Main());
            try
            {
                Ui.Run(() =>
                {
                    ComboBox combo = Drive.Get<ComboBox>(main, "presetComboBox");
                    Assert.Equal(last == 1 ? 2 : 1, combo.SelectedIndex);
                    main.Show();
                    combo.SelectedIndex = last;
                });
            }
            finally
            {
                Drive.Shown(main);
                Ui.Run(() => main.Close());
            }
        }

        static DliItem Streams()
        {
            return new DliItem("http://127.0.0.1/v") { State = DliItem.ItemState.Ready, UserData = new DliItemInfo { StreamDefs = new List<VssHelpers.StreamDef>
            {
                new VssHelpers.StreamDef(1280, 720, 1, 30000000, MEDIA_FORMAT_TYPE_WEBM, false),
                new VssHelpers.StreamDef(1280, 720, 2, 25000000, MEDIA_FORMAT_TYPE_MP4, false),
                new VssHelpers.StreamDef(1920, 1080, 3, 50000000, MEDIA_FORMAT_TYPE_MP4, false),
                new VssHelpers.StreamDef(0, 0, 4, 5000000, MEDIA_FORMAT_TYPE_AUDIO, false),
                new VssHelpers.StreamDef(0, 0, 5, 3000000, MEDIA_FORMAT_TYPE_AUDIO, false),
            } } };
        }

        /// <summary>Chooses a preset for a row as the row's preset menu does (Main.ApplyPresetToItems); returns the stream taken.</summary>
        static VssHelpers.StreamDef Apply(Main main, DliItem item, Preset preset)
        {
            Ui.Run(() => typeof(Main).GetMethod("ApplyPresetToItems", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(main, new object[] { new List<DliItem> { item }, Drive.Get<PresetCollection>(main, "presetCollection").Presets.IndexOf(preset) }));
            return ((DliItemInfo)item.UserData).GetSelectedFormat();
        }

        /// <summary>
        /// The original-format preset asks for the largest stream and an MP3 preset for the best
        /// audio; the quality codes say so (-1, -2), and a video preset has a code of its own.
        /// </summary>
        [Fact]
        public void LoadedPresetsGiveTheirQualityAndStream()
        {
            Main main = MainWindowTests.Open();
            try
            {
                PresetList presets = Drive.Get<PresetCollection>(main, "presetCollection").Presets;
                Preset original = presets.Find(p => p.AudioFormat == Preset.AudioFormatOriginal);
                Preset mp3 = presets.Find(p => p.Extension == "mp3");
                Assert.Equal(-1, DownloadHelpers.GetPresetQualityCode(original));
                Assert.Equal(-2, DownloadHelpers.GetPresetQualityCode(mp3));
                Assert.True(DownloadHelpers.GetPresetQualityCode(presets.Find(p => p.VideoHeight == 720)) >= 0);

                DliItem item = Streams();
                Assert.Equal(3UL, Apply(main, item, original).Id);
                Assert.Equal(4UL, Apply(main, item, mp3).Id);
            }
            finally
            {
                Ui.Run(() => main.Close());
            }
        }

        /// <summary>
        /// The preset's extension decides the format of the stream taken (with PreferMP4, on by
        /// default), and so the extension BuildOutputFileName gives the file. The name itself goes
        /// through a hidden format string and cannot be read here.
        /// </summary>
        [Fact]
        public void PresetExtensionDecidesTheFileFormat()
        {
            Main main = MainWindowTests.Open();
            try
            {
                Preset mp4 = Drive.Get<PresetCollection>(main, "presetCollection").Presets.Find(p => p.Extension == "mp4" && p.VideoHeight == 720);
                VssHelpers.StreamDef taken = Apply(main, Streams(), mp4);
                Assert.Equal(2UL, taken.Id);
                Assert.Equal(mp4.Extension, MediaFormatHelper.fileExtensionByFormat(taken.VideoFormat));
            }
            finally
            {
                Ui.Run(() => main.Close());
            }
        }
    }
}
