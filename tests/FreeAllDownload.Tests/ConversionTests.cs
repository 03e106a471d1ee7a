/*
 * These end-to-end tests drive the Main window against a LocalSite that serves files generated
 * with ffmpeg. Each test opens the window with one name/value pair, passes links to Convert, and
 * then inspects the finished items and their files with ffprobe. Convert picks the preset, pastes
 * the links, waits until every item is Ready, clicks downloadButton, and waits until each item is
 * Completed or Failed. The window is always closed in a finally block, before the site is
 * disposed. Tool runs an external program and returns only what it writes to standard output.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlnoZa.Presets;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using Xunit;

namespace FreeAllDownload.Tests
{
    public class ConversionTests
    {
        [Fact]
        public void Mp3PresetConvertsTheDownloadAtItsBitrateAndTagsIt()
        {
            using (var site = new LocalSite())
            {
                // The value given here for DefaultComment must reappear below as the converted
                // file's comment tag.
                Main main = Window.Open(site, "DefaultComment", "t78 comment");
                try
                {
                    // Because the source file is tone.wav, the expected title tag is its name
                    // without the extension, "tone".
                    DliItem item = Convert(main, "MP3 192 kbps", Tone(site, "tone.wav")).Single();
                    Assert.Equal(DliItem.ItemState.Completed, item.State);

                    // The download is replaced by the converted file.
                    string file = Directory.GetFiles(Path.Combine(site.Folder, "out")).Single();
                    // Single() fails if the original download is left next to the converted file;
                    // the one remaining file must be the recorded conversion output.
                    Assert.Equal(file, ((DliItemInfo)item.UserData).OutputFileNameAfterConversion);
                    // With default=nw=1, ffprobe prints bare key=value lines, so the 192 kbps
                    // preset must produce bit_rate=192000, which is 192 × 1000.
                    Assert.Equal("codec_name=mp3\nbit_rate=192000\n", Probe(file, "stream=codec_name,bit_rate"));
                    // Tags at the format level are printed with a TAG: prefix, one per line.
                    string tags = Probe(file, "format_tags=title,comment");
                    Assert.Contains("TAG:title=tone\n", tags);
                    Assert.Contains("TAG:comment=t78 comment\n", tags);
                }
                finally
                {
                    Window.Close(main);
                }
            }
        }

        [Fact]
        public void DownloadWithoutConversionIsTaggedForItsItem()
        {
            using (var site = new LocalSite())
            {
                Main main = Window.Open(site, "DefaultComment", "kept");
                try
                {
                    // ffmpeg picks the container from the .mp3 extension, so this link already
                    // points at an MP3 file.
                    string url = Tone(site, "song.mp3");
                    DliItem item = Convert(main, "Original format", url).Single();
                    Assert.Equal(DliItem.ItemState.Completed, item.State);
                    // No conversion runs, so the tags are read from the file as it was downloaded.
                    string tags = Probe(((DliItemInfo)item.UserData).OutputFileNameAfterDownloading, "format_tags=title,comment");
                    Assert.Contains("TAG:title=song\n", tags);
                    Assert.Contains("TAG:comment=kept\n", tags);
                }
                finally
                {
                    Window.Close(main);
                }
            }
        }

        [Fact]
        public void M3uWrittenAtTheEndListsTheFinishedFiles()
        {
            using (var site = new LocalSite())
            {
                Main main = Window.Open(site, "CreateM3UPlaylist", true);
                try
                {
                    DliItem[] items = Convert(main, "MP3 128 kbps", Tone(site, "one.wav"), Tone(site, "two.wav"));
                    Assert.All(items, i => Assert.Equal(DliItem.ItemState.Completed, i.State));
                    string outDir = Path.Combine(site.Folder, "out");
                    // The .m3u8 file is polled for rather than expected at once, because it may be
                    // written after the items report Completed.
                    Assert.True(Ui.WaitFor(() => Directory.GetFiles(outDir, "*.m3u8").Length == 1));
                    // Lines starting with # are skipped, and both lists are sorted so that entry
                    // order does not matter.
                    string[] listed = File.ReadAllLines(Directory.GetFiles(outDir, "*.m3u8")[0]).Where(l => !l.StartsWith("#")).ToArray();
                    string[] files = items.Select(i => ((DliItemInfo)i.UserData).OutputFileNameAfterConversion).ToArray();
                    Assert.Equal(files.OrderBy(f => f), listed.OrderBy(f => f));
                    Assert.All(listed, f => Assert.True(File.Exists(f), f));
                }
                finally
                {
                    Window.Close(main);
                }
            }
        }

        [Fact]
        public void FailedConversionMarksTheItemFailedWithItsText()
        {
            using (var site = new LocalSite())
            {
                // Automatic redownload is turned off so that the first failure stays final.
                Main main = Window.Open(site, "AutoRedownloadFailedVideos", false);
                try
                {
                    // This is 7000 bytes of plain text (14 characters × 500) with an .mp3 name, so
                    // the download succeeds but the conversion cannot.
                    string url = site.Put("broken.mp3", System.Text.Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("no sound here ", 500))));
                    DliItem item = Convert(main, "MP3 128 kbps", url).Single();
                    Assert.Equal(DliItem.ItemState.Failed, item.State);
                    // LastError is a uint, so the error constant is cast to the same type before
                    // comparing.
                    Assert.Equal((uint)MediaConverter.ErrConversionFailed, ((DliItemInfo)item.UserData).LastError);
                    Assert.Equal(MediaConverter.GetErrorDescription(MediaConverter.GetErrorDescriptionType.Converter, MediaConverter.ErrConversionFailed), item.Status);
                }
                finally
                {
                    Window.Close(main);
                }
            }
        }

        /// <summary>Chooses the preset in the window, pastes the links, downloads them and waits until each has ended.</summary>
        private static DliItem[] Convert(Main main, string preset, params string[] links)
        {
            Ui.Run(() => Window.ChoosePreset(main, preset));
            DliItem[] items = links.Select(l => Window.Paste(main, l)).ToArray();
            // The download is clicked only after every pasted item is Ready; WaitFor returning
            // false fails the test.
            Assert.True(Ui.WaitFor(() => items.All(i => i.State == DliItem.ItemState.Ready)));
            Ui.Run(() => Drive.Get<Button>(main, "downloadButton").PerformClick());
            // Failed also counts as ended, so the failure test returns instead of waiting out the
            // timeout.
            Assert.True(Ui.WaitFor(() => items.All(i => i.State == DliItem.ItemState.Completed || i.State == DliItem.ItemState.Failed), 60000));
            return items;
        }

        /// <summary>Makes two seconds of sound with ffmpeg in the site's folder; returns its link.</summary>
        internal static string Tone(LocalSite site, string name)
        {
            // The lavfi sine source with d=2 gives two seconds of tone, and the output path is
            // quoted so that spaces in the folder do not split the argument.
            Tool("ffmpeg", "-v error -f lavfi -i sine=d=2 \"" + Path.Combine(site.Folder, name) + "\"");
            // The link is site.Url followed directly by the file name.
            return site.Url + name;
        }

        private static string Probe(string file, string entries)
        {
            // Only the first audio stream is shown, so stream entries come from exactly one
            // stream.
            return Tool("ffprobe", "-v error -select_streams a:0 -show_entries " + entries + " -of default=nw=1 \"" + file + "\"");
        }

        private static string Tool(string name, string args)
        {
            // Redirecting output requires UseShellExecute to be false, and the tool must be found
            // by its bare name.
            var psi = new ProcessStartInfo(name, args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process p = Process.Start(psi))
            {
                // Output is read to the end before WaitForExit, so a full pipe cannot block the
                // child process.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }
    }
}
