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
                    Ui.Run(() => Window.Control<Button>(main, "actionButton").PerformClick());
                    Assert.True(Ui.WaitFor(() => item.State == DliItem.ItemState.Completed), item.State.ToString());
                    Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(site.Folder, "out", "s63560")));
                }
                finally
                {
                    Window.Close(main);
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

        [Fact]
        public void LinkAnswering404EndsFailedWithItsErrorText()
        {
            using (var site = new LocalSite())
            {
                Main main = Window.Open(site, "AutoRedownloadFailedVideos", false);
                try
                {
                    DliItem item = Window.Paste(main, site.Url + "missing.mp4");
                    Assert.True(Ui.WaitFor(() => item.State == DliItem.ItemState.Failed), item.State.ToString());
                    Assert.Equal(404u, ((DliItemInfo)item.UserData).LastError);
                    Assert.Equal(AlnoZa.YouTubeResources.Strings.DownloadingError, item.Status);
                }
                finally
                {
                    Window.Close(main);
                }
            }
        }

        [Fact]
        public void PausedDownloadResumedEndsWithTheWholeFile()
        {
            using (var site = new LocalSite())
            {
                byte[] bytes = Bytes(1000000);
                string file = Path.Combine(site.Folder, "out", "s63560");
                // 200 KB/s, set as the options dialog sets it (the setting, passed on to the helper).
                Main main = Window.Open(site, "DownloadMaxSpeed", 200);
                dlhpr.setProperty(dlhpr.s_pszConfig_maxDownloadSpeed, "200");
                try
                {
                    DliItem item = Window.Paste(main, site.Put("long.mp4", bytes));
                    Assert.True(Ui.WaitFor(() => item.State == DliItem.ItemState.Ready));
                    Ui.Run(() => Window.Control<Button>(main, "actionButton").PerformClick());
                    Assert.True(Ui.WaitFor(() => item.Progress > 10));

                    // The Actions menu's "Start" pauses the selected item (jobs.md 16).
                    Ui.Run(() => Window.Control<ToolStripMenuItem>(main, "startMenuItem").PerformClick());
                    Assert.Equal(DliItem.ItemState.Paused, item.State);
                    Thread.Sleep(300);
                    long size = new FileInfo(file).Length;
                    Thread.Sleep(700);
                    Assert.Equal(size, new FileInfo(file).Length);
                    Assert.True(size < bytes.Length);

                    // ... and its "Stop" resumes it.
                    Ui.Run(() => Window.Control<ToolStripMenuItem>(main, "stopMenuItem").PerformClick());
                    Assert.True(Ui.WaitFor(() => item.State == DliItem.ItemState.Completed), item.State.ToString());
                    Assert.Equal(bytes, File.ReadAllBytes(file));
                }
                finally
                {
                    dlhpr.setProperty(dlhpr.s_pszConfig_maxDownloadSpeed, "0");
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
        private static readonly Dictionary<Main, List<KeyValuePair<string, object>>> saved = new Dictionary<Main, List<KeyValuePair<string, object>>>();

        /// <summary>Opens the window with the settings given as name, value pairs; Close puts them back.</summary>
        public static Main Open(LocalSite site, params object[] settings)
        {
            return Ui.Run(() =>
            {
                var m = new Main();
                var old = saved[m] = new List<KeyValuePair<string, object>>();
                settings = new object[] { "OutputFolder", Path.Combine(site.Folder, "out") }.Concat(settings).ToArray();
                for (int i = 0; i < settings.Length; i += 2)
                {
                    old.Add(new KeyValuePair<string, object>((string)settings[i], m.GetProvider().get<object>((string)settings[i])));
                    m.GetProvider().set((string)settings[i], settings[i + 1]);
                }
                m.Show();
                return m;
            });
        }

        public static T Control<T>(Main main, string name)
        {
            return (T)typeof(Main).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
        }

        /// <summary>Copies the link and clicks Paste; returns its new row.</summary>
        public static DliItem Paste(Main main, string link)
        {
            return Ui.Run(() =>
            {
                Clipboard.SetText(link);
                Control<Button>(main, "cancelButton").PerformClick();
                return Control<AlnoZa.Controls.Dl2View>(main, "downloadView").Items.First(i => i.Url == link);
            });
        }

        /// <summary>Clears the list (the next window starts empty), puts the settings back and closes the window.</summary>
        public static void Close(Main main)
        {
            Ui.Run(() =>
            {
                typeof(Main).GetMethod("OnClearSelectionRequested", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, EventArgs.Empty });
                foreach (var setting in saved[main])
                    main.GetProvider().set(setting.Key, setting.Value);
                saved.Remove(main);
                main.Close();
            });
        }
    }
}
