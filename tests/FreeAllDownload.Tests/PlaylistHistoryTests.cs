/*
 * Drives the history window and the playlist picker through the main window against a LocalSite.
 * Each test opens a window on the site's folder, adds links and waits for the rows to reach a
 * state. For the history tests it then closes the window and opens a new one, so what survives
 * comes from storage, not from memory. Because the history is shared with other tests, Links keeps
 * only the links of the current site, in the order the view shows them. Rows, menus and form
 * buttons are reached by name through Drive and clicked on the UI thread through Ui.Run.
 */
using System.Linq;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.Utils;
using Xunit;

namespace FreeAllDownload.Tests
{
    public class PlaylistHistoryTests
    {
        [Fact]
        public void HistoryShowsFinishedItemsNewestFirstAndARemovedOneIsGoneAfterARestart()
        {
            using (var site = new LocalSite())
            {
                // The first is downloaded as it is, the second converted after its download (an MP3 preset).
                string first = ConversionTests.Tone(site, "first.wav"), second = ConversionTests.Tone(site, "second.wav");
                Main main = Drive.Open(site.Folder);
                try
                {
                    // Each link is added under its own preset and waited on until Completed before
                    // the next one starts, so second finishes later and must be listed first.
                    foreach (var (preset, link) in new[] { ("Original format", first), ("MP3 128 kbps", second) })
                    {
                        Ui.Run(() => Window.ChoosePreset(main, preset));
                        Assert.True(Drive.WaitState(Drive.Add(main, link).Single(), DliItem.ItemState.Completed));
                    }

                    HistoryForm history = OpenHistory(main);
                    Dl2View rows = Drive.Get<Dl2View>(history, "listView");
                    Assert.Equal(new[] { second, first }, Links(rows, site));
                    // Removes the first link through its row's remove button in the history
                    // window.
                    Ui.Run(() => Drive.ClickRow(rows, rows.Items.First(i => i.Url == first), ListItemActionType.RemoveButtonClicked));
                    Assert.Equal(new[] { second }, Links(rows, site));
                    Ui.Run(() => history.Close());
                }
                finally
                {
                    Drive.Close(main);
                }

                // A new window reads the history back from storage, so first must still be
                // missing.
                main = Drive.Open(site.Folder);
                try
                {
                    HistoryForm history = OpenHistory(main);
                    Assert.Equal(new[] { second }, Links(Drive.Get<Dl2View>(history, "listView"), site));
                    Ui.Run(() => history.Close());
                }
                finally
                {
                    Drive.Close(main);
                }
            }
        }

        [Fact]
        public void RedownloadFromTheHistoryPutsTheLinkBackInTheList()
        {
            using (var site = new LocalSite())
            {
                string link = site.Put("again.mp4", 40000);
                Main main = Drive.Open(site.Folder);
                try
                {
                    // One completed download is enough to put the link into the history.
                    Assert.True(Drive.WaitState(Drive.Add(main, link).Single(), DliItem.ItemState.Completed));
                }
                finally
                {
                    Drive.Close(main);
                }

                // After a restart the finished link is in the history only.
                main = Drive.Open(site.Folder);
                try
                {
                    // After the restart, none of this site's links is in the main list.
                    Assert.Empty(Links(Drive.View(main), site));
                    HistoryForm history = OpenHistory(main);
                    Ui.Run(() =>
                    {
                        Dl2View rows = Drive.Get<Dl2View>(history, "listView");
                        // The finished link's row is selected before the redownload entry is
                        // clicked.
                        rows.SelectItem(rows.Items.Single(i => i.Url == link));
                        // The redownload entry of the row menu.
                        Drive.Get<ToolStripMenuItem>(history, "miRedownload").PerformClick();
                        history.Close();
                    });
                    // History.Close runs inside the same Ui.Run, so by now the link is back in the
                    // main list.
                    Assert.Equal(new[] { link }, Links(Drive.View(main), site));
                }
                finally
                {
                    Drive.Close(main);
                }
            }
        }

        [Fact]
        public void UncheckingPlaylistItemsChangesTheRowsCount()
        {
            using (var site = new LocalSite())
            {
                string list = site.Url + "list.m3u";
                // The playlist file lists three served links, and the site serves it as list.m3u.
                System.IO.File.WriteAllLines(System.IO.Path.Combine(site.Folder, "list.m3u"),
                    new[] { site.Put("one.mp4", 20000), site.Put("two.mp4", 20000), site.Put("three.mp4", 20000) });
                // With autoDownload off, the row stops at Ready after detection instead of
                // starting the downloads.
                Main main = Drive.Open(site.Folder, autoDownload: false);
                try
                {
                    DliItem row = Drive.Add(main, list).Single();
                    Assert.True(Drive.WaitState(row, DliItem.ItemState.Ready));
                    Assert.Equal(3, row.CheckedVideoCount);

                    // The row's format button opens the picker, as PL_Edit does.
                    Drive.Later(main, () => Drive.ClickRow(Drive.View(main), row, ListItemActionType.FormatButtonClicked));
                    PlaylistForm picker = Drive.WaitForm<PlaylistForm>();
                    Ui.Run(() =>
                    {
                        Dl2View videos = Drive.Get<Dl2View>(picker, "playlistView");
                        // Clicking the check of items 0 and 2 unchecks them, which leaves only the
                        // middle video checked.
                        Drive.ClickRow(videos, videos.Items[0], ListItemActionType.CheckClicked);
                        Drive.ClickRow(videos, videos.Items[2], ListItemActionType.CheckClicked);
                        Drive.Get<Button>(picker, "okButton").PerformClick();
                    });
                    Drive.WaitClosed(picker);
                    // Unchecking keeps all three videos in the row and only lowers the checked
                    // count from 3 to 1.
                    Assert.Equal(3, row.VideoCount);
                    Assert.Equal(1, row.CheckedVideoCount);
                    // The row is removed, not left waiting for the next window to take it up again.
                    Ui.Run(() => Drive.ClickRow(Drive.View(main), row, ListItemActionType.RemoveButtonClicked));
                }
                finally
                {
                    Drive.Close(main);
                }
            }
        }

        /// <summary>The links of this test's site in a list, in its order (the history keeps other tests' items too).</summary>
        static string[] Links(Dl2View rows, LocalSite site)
        {
            // The items are read on the UI thread, and StartsWith drops the rows that other tests'
            // sites left in the shared history.
            return Ui.Run(() => rows.Items.Select(i => i.Url).Where(u => u.StartsWith(site.Url)).ToArray());
        }

        /// <summary>Actions → history.</summary>
        static HistoryForm OpenHistory(Main main)
        {
            // The menu click only starts opening the history, so WaitForm then waits until the
            // HistoryForm appears and returns it.
            Ui.Run(() => Drive.Click(main, "historyMenuItem"));
            return Drive.WaitForm<HistoryForm>();
        }
    }
}
