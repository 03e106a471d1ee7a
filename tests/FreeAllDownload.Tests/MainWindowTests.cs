using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.Utils;
using Xunit;

namespace FreeAllDownload.Tests
{
    public class MainWindowTests : IDisposable
    {
        readonly LocalSite site = NewSite("a.mp4", "b.mp4", "c.mp4");

        public void Dispose() => site.Dispose();

        internal static LocalSite NewSite(params string[] files)
        {
            var site = new LocalSite();
            foreach (string f in files)
                site.Put(f, new byte[4096]);
            return site;
        }

        /// <summary>Creates and shows the main window, with the finish sound off (Mono's player spins without a sound device).</summary>
        internal static Main Open()
        {
            Main main = Ui.Run(() => { var m = new Main(); m.GetProvider().set("EnableSounds", false); m.Show(); return m; });
            Assert.True(Drive.Shown(main));
            return main;
        }

        /// <summary>Clears the list (Actions, Clear) so that no run leaves rows to the next, and closes.</summary>
        internal static void Close(Main main)
        {
            // A question that a failed test left open goes first, so that the window can close.
            Ui.Run(() => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != main).ToArray()) f.Close(); });
            Ui.Run(() => { Drive.Get<ToolStripItem>(main, "clearListMenuItem").PerformClick(); main.Close(); });
        }

        internal static string[] Urls(Main main) => Ui.Run(() => Drive.View(main).Items.Select(i => i.Url).ToArray());

        /// <summary>Puts the text on the clipboard and clicks Paste; returns at once (a question may open).</summary>
        internal static IAsyncResult Paste(Main main, string text)
        {
            return Ui.Run(() =>
            {
                Clipboard.SetText(text);
                return main.BeginInvoke(new MethodInvoker(Drive.Get<Button>(main, "pasteButton").PerformClick));
            });
        }

        /// <summary>Drops the data on the list, as the view raises its DragDrop.</summary>
        static void Drop(Main main, DataObject data) =>
            Ui.Run(() => typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Drive.View(main),
                new object[] { new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) }));

        /// <summary>Waits until every row is detected.</summary>
        static bool Detected(Main main, int rows) =>
            Ui.WaitFor(() => Drive.View(main).Items.Count == rows && Drive.View(main).Items.All(i => i.State == DliItem.ItemState.Ready));

        /// <summary>Answers the open or save dialog of Mono with the path, by its own button.</summary>
        static void AnswerFileDialog(string path, string button)
        {
            Func<Form> dialog = () => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm");
            Assert.True(Ui.WaitFor(() => dialog() != null));
            Ui.Run(() =>
            {
                Form d = dialog();
                d.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                d.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
            });
        }

        [Fact]
        public void MainStartsAndShows()
        {
            Main main = Ui.Run(() => { var m = new Main(); m.Show(); return m; });
            try
            {
                Assert.True(Drive.Shown(main));
            }
            finally
            {
                Ui.Run(() => main.Close());
            }
        }

        [Fact]
        public void TheProgramDownloadsALinkOfItsCommandLineAndExits()
        {
            // A first run, as the README starts it: its update check and the link meet at start-up.
            string home = Path.Combine(site.Folder, "home");
            var psi = new ProcessStartInfo("mono", $"\"{typeof(Main).Assembly.Location}\" -url {site.Url}a.mp4 -autodownload -exit")
            { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
            ChildProcess.UseHome(psi, home);
            using (Process p = Process.Start(psi))
            {
                p.BeginErrorReadLine();
                p.BeginOutputReadLine();
                if (!p.WaitForExit(60000))
                    p.Kill();
                Assert.True(p.HasExited && p.ExitCode == 0);
            }
            Assert.Equal(4096, new FileInfo(Directory.GetFiles(Path.Combine(home, "Videos")).Single()).Length);
        }

        [Fact]
        public void PastedTextWithTwoLinksGivesTwoDetectedRows()
        {
            Main main = Open();
            try
            {
                // A verification retry on the empty list does nothing; a paste without a valid link is refused,
                // and the list goes on following its count.
                Ui.Run(() => Drive.Call(main, "OnRetryAfterVerificationClicked", null, EventArgs.Empty));
                Paste(main, "see http://nodots");
                Drive.AnswerMessageBox(DialogResult.OK);
                Assert.True(Ui.WaitFor(() => Drive.View(main).RefreshUpdateOnItemCountChanged));

                Paste(main, "first " + site.Url + "a.mp4, and then\r\n" + site.Url + "b.mp4.");

                // Each link is put on top, and detection names the row after its file.
                Assert.True(Detected(main, 2));
                Assert.Equal(new[] { site.Url + "b.mp4", site.Url + "a.mp4" }, Urls(main));
                Assert.Equal(new[] { "b", "a" }, Ui.Run(() => Drive.View(main).Items.Select(i => i.Title).ToArray()));
            }
            finally
            {
                Close(main);
            }
        }

        [Fact]
        public void ListSavedOnCloseIsBackInANewMain()
        {
            Main main = Open();
            string[] urls;
            try
            {
                // Dropped text is added like a paste; the window closes before detection ends.
                Drop(main, new DataObject(DataFormats.Text, site.Url + "a.mp4 " + site.Url + "b.mp4"));
                urls = Urls(main);
                Assert.Equal(2, urls.Length);
            }
            finally
            {
                Ui.Run(() => main.Close());
            }

            main = Open();
            try
            {
                Assert.Equal(urls, Urls(main));
                Assert.True(Detected(main, 2));
            }
            finally
            {
                Close(main);
            }
        }

        [Fact]
        public void ImportAddsTheLinksOfAFileAndExportWritesOneEntryPerRow()
        {
            string list = Path.Combine(site.Folder, "list.txt"), export = Path.Combine(site.Folder, "export.txt");
            File.WriteAllText(list, site.Url + "a.mp4\n" + site.Url + "b.mp4\n");
            Main main = Open();
            try
            {
                Ui.Run(() => main.BeginInvoke(new MethodInvoker(Drive.Get<ToolStripItem>(main, "importListMenuItem").PerformClick)));
                AnswerFileDialog(list, "Open");
                Assert.True(Detected(main, 2));
                Assert.Equal(new[] { site.Url + "b.mp4", site.Url + "a.mp4" }, Urls(main));

                // The line format is a hidden string (s13600), so only its count per row shows.
                Ui.Run(() => main.BeginInvoke(new MethodInvoker(Drive.Get<ToolStripItem>(main, "exportListMenuItem").PerformClick)));
                AnswerFileDialog(export, "Save");
                Assert.True(Ui.WaitFor(() => File.Exists(export)));
                Assert.Equal(2, Regex.Matches(File.ReadAllText(export), "s13600").Count);
            }
            finally
            {
                Close(main);
            }
        }

        /// <summary>
        /// Enter on a finished row opens its folder through the desktop, which Mono can't do here.
        /// The key goes through Mono's message dispatcher, as a key press does: the program's crash
        /// handler logs the failure and the window stays (without it the program ends).
        /// </summary>
        [Fact]
        public void AFolderThatTheDesktopCannotOpenIsLoggedAndTheWindowStays()
        {
            IntPtr handle = IntPtr.Zero;
            Ui.Run(() => SystemHelper.createCrashHandler(ref handle));     // as AppLauncher.Run starts the program
            Main main = Open();
            try
            {
                Paste(main, site.Url + "a.mp4");
                Assert.True(Detected(main, 1));
                DliItem row = Ui.Run(() => Drive.View(main).Items[0]);
                Ui.Run(() => Drive.Get<Button>(main, "downloadButton").PerformClick());
                Assert.True(Ui.WaitFor(() => row.State == DliItem.ItemState.Completed));
                Ui.Run(() =>
                {
                    Drive.View(main).SelectItem(row);
                    Type msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
                    typeof(Control).Assembly.GetType("System.Windows.Forms.NativeWindow").GetMethod("WndProc", BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null)
                        .Invoke(null, new object[] { Drive.View(main).Handle, Enum.ToObject(msg, 0x100 /* WM_KEYDOWN */), (IntPtr)(int)Keys.Enter, IntPtr.Zero });
                });
                Assert.False(main.IsDisposed);
                string log = (string)typeof(Logger).GetField("logFile", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                Assert.Contains("Win32Exception", new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)).ReadToEnd());
            }
            finally
            {
                if (!main.IsDisposed)
                    Close(main);
            }
        }

        /// <summary>A dropped media file holds no link: nothing is added and the window stays usable.</summary>
        [Fact]
        public void DroppedMediaFileAddsNothing()
        {
            Main main = Open();
            try
            {
                Drop(main, new DataObject(DataFormats.FileDrop, new[] { Path.Combine(site.Folder, "a.mp4") }));
                Assert.Empty(Urls(main));
                Assert.Equal(Cursors.Default, Ui.Run(() => main.Cursor));
                Paste(main, site.Url + "a.mp4");
                Assert.True(Detected(main, 1));
            }
            finally
            {
                Close(main);
            }
        }

        /// <summary>Actions, Remove on a downloading row deletes its file and stops its transfer (jobs.md 18).</summary>
        [Fact]
        public void RemovingADownloadingRowStopsItsTransfer()
        {
            Main main = Window.OpenThrottled(site);
            try
            {
                DliItem row = Window.Paste(main, site.Put("long.mp4", 2000000));
                Assert.True(Ui.WaitFor(() => row.State == DliItem.ItemState.Ready));
                Ui.Run(() => Drive.Get<Button>(main, "downloadButton").PerformClick());
                Assert.True(Ui.WaitFor(() => row.Progress > 5));
                Ui.Run(() =>
                {
                    Drive.View(main).SelectItem(row);
                    Drive.Get<ToolStripItem>(main, "removeSelectedMenuItem").PerformClick();
                });
                Assert.Empty(Urls(main));
                Assert.True(Ui.WaitFor(() => Drive.Get<VideoDownloadHelper>(main, "downloadHelper").IsFinished, 3000));
                Assert.Empty(Directory.GetFiles(Path.Combine(site.Folder, "out")));
            }
            finally
            {
                Window.Close(main);
            }
        }

        [Fact]
        public void MoveUpAndDownReorderTheRows()
        {
            Main main = Open();
            try
            {
                Paste(main, site.Url + "a.mp4 " + site.Url + "b.mp4 " + site.Url + "c.mp4");
                Assert.True(Detected(main, 3));
                string a = site.Url + "a.mp4", b = site.Url + "b.mp4", c = site.Url + "c.mp4";
                Func<string, string[]> move = item => Ui.Run(() =>
                {
                    Drive.View(main).SelectItem(Drive.View(main).Items.First(i => i.Url == b));
                    Drive.Get<ToolStripItem>(main, item).PerformClick();
                    return Drive.View(main).Items.Select(i => i.Url).ToArray();
                });

                Assert.Equal(new[] { b, c, a }, move("moveSelectedUpItem"));
                Assert.Equal(new[] { b, c, a }, move("moveSelectedUpItem")); // the top row stays
                Assert.Equal(new[] { c, b, a }, move("moveSelectedDownItem"));
                Assert.Equal(new[] { c, a, b }, move("moveSelectedDownItem"));
                Assert.Equal(new[] { c, a, b }, move("moveSelectedDownItem")); // the bottom row stays
                Assert.Equal(new[] { b }, Ui.Run(() => Drive.View(main).SelectedItems.Select(i => i.Url).ToArray()));
            }
            finally
            {
                Close(main);
            }
        }
    }
}
