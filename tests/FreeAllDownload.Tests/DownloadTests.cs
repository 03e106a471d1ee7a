using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.Utils;
using Xunit;

namespace FreeAllDownload.Tests
{
    public class DownloadTests
    {
        [Fact]
        public void PastedLinkIsDetectedAndDownloadedWithTheSameBytes()
        {
            using (var site = new LocalSite())
            {
                byte[] bytes = Bytes(300000);
                Main main = Window.Open(site);
                try
                {
                    DliItem item = Window.Paste(main, site.Put("clip.mp4", bytes));
                    Assert.True(Ui.WaitFor(() => item.State == DliItem.ItemState.Ready), item.State.ToString());
                    Assert.Equal("clip", item.Title);
                    Ui.Run(() => Drive.Get<Button>(main, "downloadButton").PerformClick());
                    Assert.True(Ui.WaitFor(() => item.State == DliItem.ItemState.Completed), item.State.ToString());
                    Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(site.Folder, "out", "s63560")));
                }
                finally
                {
                    Window.Close(main);
                }
            }
        }

        /// <summary>Download with a page still being read in the list (a playlist row with no entries yet) starts the links that are ready.</summary>
        [Fact]
        public void DownloadStartsWhileAPageIsStillBeingRead()
        {
            var silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            silent.Start();     // takes connections and never answers
            using (var site = new LocalSite())
            {
                Main main = Window.Open(site);
                try
                {
                    DliItem page = Window.Paste(main, "http://127.0.0.1:" + ((System.Net.IPEndPoint)silent.LocalEndpoint).Port + "/page.html");
                    // A link with a length, so the total progress is counted over the rows.
                    DliItem item = Window.Paste(main, ConversionTests.Tone(site, "tone.wav"));
                    Assert.True(Ui.WaitFor(() => item.State == DliItem.ItemState.Ready));
                    Assert.Equal(DliItem.ItemState.Opening, page.State);
                    Ui.Run(() => Drive.Get<Button>(main, "downloadButton").PerformClick());
                    Assert.True(Ui.WaitFor(() => item.State == DliItem.ItemState.Completed), item.State.ToString());
                }
                finally
                {
                    Window.Close(main);
                    silent.Stop();
                }
            }
        }

        [Fact]
        public void PageWithThreeMediaLinksBecomesAPlaylistOfThree()
        {
            using (var site = new LocalSite())
            {
                string[] links = { site.Put("a.mp4", Bytes(1000)), site.Put("b.mp3", Bytes(1000)), site.Put("c.webm", Bytes(1000)) };
                string page = site.Put("page.html", System.Text.Encoding.UTF8.GetBytes(
                    "<html><a href=\"a.mp4\">A</a> <a href='b.mp3'>B</a> <a href=\"about.html\">about</a> <video src=\"c.webm\"></video></html>"));
                Main main = Window.Open(site);
                try
                {
                    DliItem item = Window.Paste(main, page);
                    var info = (DliItemInfo)item.UserData;
                    Assert.True(Ui.WaitFor(() => info.SubItems != null && info.SubItems.All(s => s.State == DliItem.ItemState.Ready)), item.State.ToString());
                    Assert.True(item.IsMultiItem);
                    Assert.Equal(links, Ui.Run(() => info.SubItems.Select(s => s.Url).ToArray()));
                }
                finally
                {
                    Window.Close(main);
                }
            }
        }

        /// <summary>
        /// With the default settings a link that fails, at detection or at download, is retried
        /// three times at most (Main.FinishAndFailure.cs), then stays Failed; its attempts leave no empty file, and
        /// another item's file stays.
        /// </summary>
        [Fact]
        public void LinkAnswering404EndsFailedWithItsErrorTextAfterThreeRetries()
        {
            using (var site = new LocalSite())
            {
                byte[] bytes = Bytes(1000);
                string done = Path.Combine(site.Folder, "out", "s63560");
                Main main = Window.Open(site);
                try
                {
                    // Detection asks once (HEAD) for a missing file, twice (HEAD, GET) for one that is there;
                    // each download attempt asks twice (HEAD, GET).
                    DliItem missing = Window.Paste(main, site.Url + "missing.mp4");
                    Assert.True(Ui.WaitFor(() => missing.State == DliItem.ItemState.Failed), missing.State.ToString());
                    Assert.InRange(Heard(site, "missing.mp4"), 1, 1 + 3 * 2);
                    Ui.Run(() => Window.Clear(main));

                    // Two missing links in one paste, then Download: each gets at most one attempt and three retries.
                    Window.Paste(main, site.Url + "none1.mp4", site.Url + "none2.mp4");
                    DliItem[] none = Ui.Run(() => Drive.View(main).Items.Where(i => i.Url.Contains("/none")).ToArray());
                    Assert.True(Ui.WaitFor(() => none.All(i => i.State == DliItem.ItemState.Failed)));
                    Ui.Run(() => Drive.Get<Button>(main, "downloadButton").PerformClick());
                    foreach (string name in new[] { "none1.mp4", "none2.mp4" })
                        Assert.InRange(Heard(site, name), 1, 1 + (1 + 3) * 2);
                    Ui.Run(() => Window.Clear(main));

                    DliItem first = Window.Paste(main, site.Put("done.mp4", bytes));
                    Assert.True(Ui.WaitFor(() => first.State == DliItem.ItemState.Ready));
                    Ui.Run(() => Drive.Get<Button>(main, "downloadButton").PerformClick());
                    Assert.True(Ui.WaitFor(() => first.State == DliItem.ItemState.Completed), first.State.ToString());
                    DliItem gone = Window.Paste(main, site.Put("gone.mp4", bytes));
                    Assert.True(Ui.WaitFor(() => gone.State == DliItem.ItemState.Ready));
                    File.Delete(Path.Combine(site.Folder, "gone.mp4"));
                    Ui.Run(() => Drive.Get<Button>(main, "downloadButton").PerformClick());
                    Assert.InRange(Heard(site, "gone.mp4"), 4, 2 + (1 + 3) * 2);

                    foreach (DliItem item in none.Concat(new[] { gone, missing }))
                    {
                        Assert.Equal(DliItem.ItemState.Failed, item.State);
                        Assert.Equal(404u, ((DliItemInfo)item.UserData).LastError);
                        Assert.Equal(AlnoZa.YouTubeResources.Strings.DownloadingError, item.Status);
                    }
                    Assert.Equal(bytes, File.ReadAllBytes(done));
                    Assert.DoesNotContain(Directory.GetFiles(Path.GetDirectoryName(done)), f => new FileInfo(f).Length == 0);
                }
                finally
                {
                    Window.Close(main);
                }
            }
        }

        /// <summary>The requests the site has heard for the file once they have stopped coming.</summary>
        private static int Heard(LocalSite site, string name)
        {
            int heard = -1;
            for (int i = 0; i < 10 && heard != site.Requests(name); i++)
            {
                heard = site.Requests(name);
                Thread.Sleep(1500);
            }
            return heard;
        }

        /// <summary>A download cancelled (jobs.md 17), started again, paused and resumed (jobs.md 16).</summary>
        [Fact]
        public void PausedOrCancelledDownloadStartedAgainEndsWithTheWholeFile()
        {
            using (var site = new LocalSite())
            {
                byte[] bytes = Bytes(1000000);
                string file = Path.Combine(site.Folder, "out", "s63560");
                Main main = Window.OpenThrottled(site);
                try
                {
                    DliItem item = Window.Paste(main, site.Put("long.mp4", bytes));
                    Assert.True(Ui.WaitFor(() => item.State == DliItem.ItemState.Ready));
                    Ui.Run(() => Drive.Get<Button>(main, "downloadButton").PerformClick());
                    Assert.True(Ui.WaitFor(() => item.Progress > 10));

                    // Cancel all deletes the file and resets the row, which Download takes again.
                    Ui.Run(() => Drive.Get<Button>(main, "cancelAllButton").PerformClick());
                    Assert.False(File.Exists(file));
                    Ui.Run(() => Drive.Get<Button>(main, "downloadButton").PerformClick());
                    Assert.True(Ui.WaitFor(() => item.Progress > 10));

                    // The Actions menu's "Stop" pauses the selected item (jobs.md 16).
                    Ui.Run(() => Drive.Get<ToolStripMenuItem>(main, "stopMenuItem").PerformClick());
                    Assert.Equal(DliItem.ItemState.Paused, item.State);
                    Thread.Sleep(300);
                    long size = new FileInfo(file).Length;
                    Thread.Sleep(700);
                    Assert.Equal(size, new FileInfo(file).Length);
                    Assert.True(size < bytes.Length);

                    // ... and its "Start" resumes it.
                    Ui.Run(() => Drive.Get<ToolStripMenuItem>(main, "startMenuItem").PerformClick());
                    Assert.True(Ui.WaitFor(() => item.State == DliItem.ItemState.Completed), item.State.ToString());
                    Assert.Equal(bytes, File.ReadAllBytes(file));
                }
                finally
                {
                    Window.Close(main);
                }
            }
        }

        private static byte[] Bytes(int count)
        {
            var bytes = new byte[count];
            new Random(count).NextBytes(bytes);
            return bytes;
        }
    }

    /// <summary>
    /// Drives the main window as the user does: its settings, its Paste and Download buttons, and
    /// the list it shows. The site's "out" folder is the output folder.
    /// </summary>
    internal static class Window
    {
        private static readonly Dictionary<Main, Dictionary<string, object>> saved = new Dictionary<Main, Dictionary<string, object>>();

        /// <summary>
        /// Opens the window with the settings given as name, value pairs, downloads waiting for the
        /// Download button, no finish sound (Mono's player spins for ever without a sound device) and
        /// the original format chosen; Close puts every setting back.
        /// </summary>
        public static Main Open(LocalSite site, params object[] settings)
        {
            Main main = Ui.Run(() =>
            {
                var m = new Main();
                Dictionary<string, object> old = Remember(m);
                settings = new object[] { "OutputFolder", Path.Combine(site.Folder, "out"), "AutoDownload", false, "EnableSounds", false }.Concat(settings).ToArray();
                for (int i = 0; i < settings.Length; i += 2)
                {
                    if (!old.ContainsKey((string)settings[i]))
                        old[(string)settings[i]] = m.GetProvider().get<object>((string)settings[i]);
                    m.GetProvider().set((string)settings[i], settings[i + 1]);
                }
                m.Show();
                ChoosePreset(m, "Original format");
                return m;
            });
            Assert.True(Drive.Shown(main));
            return main;
        }

        /// <summary>Opens the window with downloads at 200 KB/s, set as the options dialog sets it (the setting, passed on to the helper).</summary>
        public static Main OpenThrottled(LocalSite site)
        {
            Main main = Open(site, "DownloadMaxSpeed", 200);
            dlhpr.setProperty(dlhpr.s_pszConfig_maxDownloadSpeed, "200");
            return main;
        }

        /// <summary>Chooses the preset of that name in the window's format list, as the user does.</summary>
        public static void ChoosePreset(Main main, string name)
        {
            var combo = Drive.Get<ComboBox>(main, "presetComboBox");
            combo.SelectedIndex = combo.Items.Cast<ComboBoxItem<AlnoZa.Presets.Preset>>().ToList().FindIndex(i => i.Value != null && i.Value.Name == name);
        }

        /// <summary>
        /// Notes every stored setting of the program (they are shared by its windows and kept in the
        /// run's home), so that Restore puts back what a test and its window changed: the next test
        /// class starts from the same settings, whatever ran before it.
        /// </summary>
        internal static Dictionary<string, object> Remember(Main main)
        {
            var p = main.GetProvider();
            return saved[main] = p.StorableKeys.ToDictionary(k => k, k => p.get<object>(k));
        }

        /// <summary>Puts the settings noted by Remember back (after the window closed, which saved its own).</summary>
        internal static void Restore(Main main)
        {
            foreach (var setting in saved[main])
                main.GetProvider().set(setting.Key, setting.Value);
            saved.Remove(main);
        }

        /// <summary>Copies the links (one a line) and clicks Paste; returns the first one's new row.</summary>
        public static DliItem Paste(Main main, params string[] links)
        {
            return Ui.Run(() =>
            {
                Clipboard.SetText(string.Join("\n", links));
                Drive.Get<Button>(main, "pasteButton").PerformClick();
                return Drive.View(main).Items.First(i => i.Url == links[0]);
            });
        }

        /// <summary>Removes every row, as the list's Clear command does.</summary>
        public static void Clear(Main main)
        {
            typeof(Main).GetMethod("OnClearListClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, EventArgs.Empty });
        }

        /// <summary>Clears the list (the next window starts empty), closes the window and puts the settings back (the helper's speed too).</summary>
        public static void Close(Main main)
        {
            Ui.Run(() =>
            {
                Clear(main);
                main.Close();
                Restore(main);
            });
            dlhpr.setProperty(dlhpr.s_pszConfig_maxDownloadSpeed, "0");
        }
    }
}
