using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AlnoZa.Controls;
using AlnoZa.Presets;
using AlnoZa.Utils;
using AlnoZa.YouTubeResources;
using DownloadQueueStore;
using DownloadTools;
using Xunit;
using static AlnoZa.dlhpr_extern.WebMediaFormatType;

namespace FreeAllDownload.Tests
{
    /// <summary>The download list's model: saving and restoring it, stream choice, sorting, error texts.</summary>
    public class ModelTests
    {
        /// <summary>Everything the saved list keeps of an item and its sub-items, on one line each.</summary>
        static string Describe(DliItem i)
        {
            var info = (DliItemInfo)i.UserData;
            string s = string.Join("|", i.Url, i.Kind, i.State, i.Title, i.Duration, i.SelectedFormat, i.EstimatedSize, i.Status,
                i.Checked, i.IsFailedFatally, i.VideoCount, i.CheckedVideoCount, info.OutputFileNameAfterDownloading, info.LastError,
                info.LastErrorMessage, info.DefaultFormatForPlaylist);
            foreach (DliItem sub in info.SubItems ?? new List<DliItem>())
                s += "\n  " + Describe(sub);
            return s;
        }

        /// <summary>
        /// Job 32: the finished rows (a single item, a playlist with a finished and a failed sub-item)
        /// are saved when the window closes and come back as history when the program starts again.
        /// A failed top-level row is dropped on load by design (only finished rows are history), so
        /// the failed item with its error is checked inside the playlist.
        /// </summary>
        [Fact]
        public void DownloadListIsRestoredAfterRestart()
        {
            var single = new DliItem("http://127.0.0.1/single") { State = DliItem.ItemState.Completed, Title = "Single", Duration = 205,
                SelectedFormat = "MP4 1280x720", EstimatedSize = "12.0 MB", Status = "Done",
                UserData = new DliItemInfo { OutputFileNameAfterDownloading = "/out/single.mp4" } };
            var done = new DliItem("http://127.0.0.1/a") { State = DliItem.ItemState.Completed, Title = "A", Duration = 61,
                UserData = new DliItemInfo { OutputFileNameAfterDownloading = "/out/a.mp4" } };
            var failed = new DliItem("http://127.0.0.1/b") { State = DliItem.ItemState.Failed, Title = "B", UserData = new DliItemInfo() };
            failed.SetNonSelectable(1007, Strings.VideoHasBeenRemovedByUser);
            var listInfo = new DliItemInfo { DefaultFormatForPlaylist = 2 };
            listInfo.AddSubItem(done);
            listInfo.AddSubItem(failed);
            var playlist = new DliItem(DliItem.ItemKind.Playlist) { Url = "http://127.0.0.1/list", State = DliItem.ItemState.Completed,
                Title = "List", Duration = 61, VideoCount = 2, CheckedVideoCount = 1, Status = "Done", UserData = listInfo };

            Main first = MainWindowTests.Open();
            Ui.Run(() =>
            {
                Drive.View(first).Items.Add(single);
                Drive.View(first).Items.Add(playlist);
                first.Close();
            });
            Main second = MainWindowTests.Open();
            PlaylistStore store = Drive.Get<PlaylistStore>(second, "playlistStore");
            try
            {
                List<DliItem> history = Ui.Run(() => new List<DliItem>(store.PendingItems));
                Assert.Equal(Describe(single), Describe(history.Find(i => i.Url == single.Url)));
                Assert.Equal(Describe(playlist), Describe(history.Find(i => i.Url == playlist.Url)));
            }
            finally
            {
                Ui.Run(() => second.Close());
                Directory.Delete(Path.GetDirectoryName(store.PopularFilePath), true);
            }
        }

        /// <summary>Rows not yet downloaded (ready, still opening, a ready playlist) come back as links, bottom row first.</summary>
        [Fact]
        public void UnfinishedRowsComeBackAsLinks()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            var rows = new Dl2View.DliItemCollection();
            var listInfo = new DliItemInfo();
            listInfo.AddSubItem(new DliItem("http://127.0.0.1/list/1") { State = DliItem.ItemState.Ready, UserData = new DliItemInfo() });
            rows.Add(new DliItem("http://127.0.0.1/ready") { State = DliItem.ItemState.Ready, UserData = new DliItemInfo() });
            rows.Add(new DliItem("http://127.0.0.1/opening"));
            rows.Add(new DliItem(DliItem.ItemKind.Playlist) { Url = "http://127.0.0.1/list", State = DliItem.ItemState.Ready, UserData = listInfo });
            // A failed playlist is dropped with its entries, a finished one too.
            var failedInfo = new DliItemInfo();
            failedInfo.AddSubItem(new DliItem("http://127.0.0.1/failed/1") { State = DliItem.ItemState.Completed, UserData = new DliItemInfo() });
            rows.Add(new DliItem(DliItem.ItemKind.Playlist) { Url = "http://127.0.0.1/failed", State = DliItem.ItemState.Failed, UserData = failedInfo });
            try
            {
                IList<string> urls = Ui.Run(() =>
                {
                    using (var saved = new PlaylistStore(rows, dir))
                        saved.Save();
                    using (var store = new PlaylistStore(new Dl2View.DliItemCollection(), dir))
                    {
                        store.Load();
                        Assert.Empty(store.PendingItems);
                        Assert.Empty(store.Items);
                        return new List<string>(store.GetUrls());
                    }
                });
                Assert.Equal(new[] { "http://127.0.0.1/list", "http://127.0.0.1/opening", "http://127.0.0.1/ready" }, urls);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        static DliItem WithStreams(params VssHelpers.StreamDef[] streams)
        {
            return new DliItem("http://127.0.0.1/v") { State = DliItem.ItemState.Ready,
                UserData = new DliItemInfo { StreamDefs = new List<VssHelpers.StreamDef>(streams) } };
        }

        /// <summary>
        /// A playlist passes the preset on to its entries, each of which takes the stream closest in
        /// size; an index outside the preset list takes the first stream.
        /// </summary>
        [Fact]
        public void StreamClosestToThePresetIsChosen()
        {
            PresetList presets = new PresetCollection().Presets;
            DliItem entry = WithStreams(new VssHelpers.StreamDef(1920, 1080, 1, 9000000, MEDIA_FORMAT_TYPE_MP4, false),
                new VssHelpers.StreamDef(854, 480, 2, 3000000, MEDIA_FORMAT_TYPE_MP4, false),
                new VssHelpers.StreamDef(256, 144, 3, 1000000, MEDIA_FORMAT_TYPE_MP4, false));
            var listInfo = new DliItemInfo();
            listInfo.AddSubItem(entry);
            var playlist = new DliItem(DliItem.ItemKind.Playlist) { UserData = listInfo };

            DownloadHelpers.SelectStreamForPreset(presets, presets.FindIndex(p => p.VideoHeight == 360), playlist);
            Assert.Equal(2UL, ((DliItemInfo)entry.UserData).SelectedItemFileId);
            Assert.Equal("MP4 854x480 (2.9 MB)", entry.SelectedFormat);

            DownloadHelpers.SelectStreamForPreset(presets, presets.Count, entry);
            Assert.Equal(1UL, ((DliItemInfo)entry.UserData).SelectedItemFileId);
        }

        /// <summary>The sort of the playlist and history lists: by a key, ascending and descending.</summary>
        [Fact]
        public void ItemsAreOrderedByAKeyInBothDirections()
        {
            var items = new List<DliItem>();
            foreach (string title in new[] { "b", "c", "a" })
                items.Add(new DliItem("http://127.0.0.1/" + title) { Title = title,
                    UserData = new DliItemInfo { DownloadDate = new DateTime(2020, 1, 1).AddDays(title[0]) } });
            var comparer = new DliSorting.DliItemComparer { SortKey = MediaFormatHelper.SortType.ByDownloadDate };

            items.Sort(comparer);
            Assert.Equal("abc", string.Concat(items.ConvertAll(i => i.Title)));
            comparer.SortDirection = SortOrder.Descending;
            items.Sort(comparer);
            Assert.Equal("cba", string.Concat(items.ConvertAll(i => i.Title)));
            comparer.SortKey = MediaFormatHelper.SortType.ByTitle;
            items.Sort(comparer);
            Assert.Equal("cba", string.Concat(items.ConvertAll(i => i.Title)));
        }

        /// <summary>
        /// An error code gives its status text; codes the program knows nothing about keep the text
        /// passed in and mark the row failed for good, HTTP codes other than 404 keep it too.
        /// </summary>
        [Fact]
        public void ErrorCodeGivesItsStatusText()
        {
            var item = new DliItem("http://127.0.0.1/e");

            DownloadHelpers.SetItemErrorStatus(item, 2000, "engine text");
            Assert.Equal("engine text", item.Status);
            Assert.True(item.IsFailedFatally);

            DownloadHelpers.SetItemErrorStatus(item, VssErrCodes.VideoRemovedByUser, "engine text");
            Assert.Equal(Strings.VideoHasBeenRemovedByUser, item.Status);
            Assert.False(item.IsFailedFatally);

            DownloadHelpers.SetItemErrorStatus(item, VssErrCodes.ERROR_INTERNET_TIMEOUT, "engine text");
            Assert.Equal(Strings.InternetConnectionError, item.Status);

            // A restricted video keeps its own code, age or verification.
            Assert.Equal(VssErrCodes.AgeRestrictedContent, VssErrCodes.ComponentErrorToInternalError(VssErrCodes.AgeRestrictedContent));
            Assert.Equal(VssErrCodes.EnterVerificationCode, VssErrCodes.ComponentErrorToInternalError(VssErrCodes.EnterVerificationCode));

            DownloadHelpers.SetItemErrorStatus(item, 500, "server error");
            Assert.Equal("server error", item.Status);
            Assert.False(item.IsFailedFatally);
        }
    }
}
