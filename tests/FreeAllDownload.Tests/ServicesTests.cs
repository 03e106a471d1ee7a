/*
 * Tests activation, the update check, the statistics window and the error help reached from a
 * failed row. Each test opens the main window through Drive and works its dialogs by control name.
 * Message boxes are answered with Drive.AnswerMessageBox, which gives back their text for
 * checking. Failures come from a link the local site does not serve and from ClosedPortUrl, a
 * loopback port with nothing listening. Private members are reached by reflection or through
 * Drive.Get, where no public way exists to check or call them.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Resources;
using AlnoZa.Utils;
using Microsoft.Win32;
using Xunit;

namespace FreeAllDownload.Tests
{
    public class ServicesTests
    {
        [Fact]
        public void ActivationWithAnyKeyIsRefusedAndTheLimitsStay()
        {
            using (var site = new LocalSite())
            {
                Main main = Drive.Open(site.Folder, autoDownload: false);
                try
                {
                    // The playlist limit setting is raised to 50, above the unactivated limit, so
                    // the later count shows that the setting does not lift it.
                    main.GetProvider().set("MaxVideoCountForPlaylist", 50);
                    OptionsForm dialog = Drive.OpenOptions(main);
                    Ui.Run(() =>
                    {
                        Drive.Get<TextBox>(dialog, "activationKeyTextBox").Text = "ABCD-EFGH-1234-5678";
                        Drive.Get<Button>(dialog, "activateButton").PerformClick();
                    });
                    // The refusal is the wrong-key message, and closing it with OK lets the dialog
                    // go on.
                    Assert.Equal(CommonData.WrongActivationKey, Drive.AnswerMessageBox(DialogResult.OK));
                    // The activate button is disabled while the key is checked and becomes usable
                    // again after the refusal.
                    Assert.True(Ui.WaitFor(() => Drive.Get<Button>(dialog, "activateButton").Enabled));
                    // The update-check choice stays locked.
                    Assert.False(Ui.Run(() => Drive.Get<ComboBox>(dialog, "updateCheckComboBox").Enabled));
                    Ui.Run(() => Drive.Get<Button>(dialog, "okButton").PerformClick());
                    Drive.WaitClosed(dialog);

                    // The private activation flag is read by name and must still be false after
                    // the dialog is accepted.
                    Assert.False(Drive.Get<bool>(main, "m_bActivated"));
                    Ui.Run(() => Drive.OpenMenu(main, "activateMenuItem"));     // activation is still offered
                    // A playlist keeps the unactivated limit of 20 videos, whatever the setting says. Its videos are
                    // there, so its row stays Ready (one whose videos all fail their detection ends Failed at once).
                    File.WriteAllLines(Path.Combine(site.Folder, "long.m3u"), Enumerable.Range(1, 25).Select(i => site.Put(i + ".mp4", 4096)));
                    DliItem row = Drive.Add(main, site.Url + "long.m3u").Single();
                    Assert.True(Drive.WaitState(row, DliItem.ItemState.Ready));
                    // Only the first 20 of the 25 links become videos of the row.
                    Assert.Equal(20, row.VideoCount);
                    // The row is removed, not left waiting for the next window to take it up again.
                    Ui.Run(() => Drive.ClickRow(Drive.View(main), row, ListItemActionType.RemoveButtonClicked));
                }
                finally
                {
                    Drive.Close(main);
                }
            }
        }

        [Fact]
        public void ManualUpdateCheckReportsNoNewerVersion()
        {
            Main main = Drive.Open(Path.GetTempPath());
            try
            {
                Ui.Run(() => Drive.Click(main, "checkUpdatesMenuItem"));
                // With the default update directory, the manual check ends in the up-to-date
                // message and NoUpdate.
                Assert.Equal(CommonData.VersionIsUpToDate, Drive.AnswerMessageBox(DialogResult.OK));
                Assert.Equal(UpdateCheckResult.NoUpdate, Drive.Get<UpdateChecker>(main, "updateChecker").Result);

                // An update directory that names only the versions, with no '#' part.
                string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                Directory.CreateDirectory(folder);
                // The versions file holds only two version numbers joined by a bar, with no '#'
                // part after them.
                File.WriteAllText(Path.Combine(folder, BrareniaUrls.VersionsAnswerName), "0.0|1.0");
                // The trailing slash makes the file URI name the folder itself, so the versions
                // file is looked up inside it.
                Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\AlnoZa\FreeAllDownload", "UpdateDirectoryUrl", new Uri(folder + "/").AbsoluteUri);
                try
                {
                    // CheckForUpdates is non-public and takes one object, so it is found by its
                    // exact signature and called with false.
                    typeof(Main).GetMethod("CheckForUpdates", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(object) }, null).Invoke(main, new object[] { false });
                }
                finally
                {
                    // The registry value is blanked and the folder deleted even if the check
                    // throws.
                    Registry.SetValue(@"HKEY_CURRENT_USER\SOFTWARE\AlnoZa\FreeAllDownload", "UpdateDirectoryUrl", "");
                    Directory.Delete(folder, true);
                }
            }
            finally
            {
                Drive.Close(main);
            }
        }

        [Fact]
        public void StatisticsWindowCountsTheFinishedAndFailedItems()
        {
            using (var site = new LocalSite())
            {
                Main main = Drive.Open(site.Folder);
                try
                {
                    // The three links are a served file, a name the site does not have (404) and a
                    // playlist on a closed port, so one row completes and two fail.
                    DliItem[] rows = Drive.Add(main, site.Put("done.mp4", 30000), site.Url + "missing.mp4", ClosedPortUrl() + "list.m3u");
                    // Waits until every row has ended, whichever way, before the failed ones are
                    // counted.
                    Assert.True(Ui.WaitFor(() => rows.All(r => r.State == DliItem.ItemState.Completed || r.State == DliItem.ItemState.Failed)));
                    Assert.Equal(2, rows.Count(r => r.State == DliItem.ItemState.Failed));

                    Drive.ClickLater(main, "statisticsMenuItem");
                    StatisticsForm window = Drive.WaitForm<StatisticsForm>();
                    string[] cells = Ui.Run(() => All<Label>(window).Select(l => l.Text).ToArray());
                    // The labels come in layout order, so the two cells after "Total" are the item
                    // count and then the playlist count.
                    int total = Array.IndexOf(cells, "Total");
                    // Items, then playlists: the finished and the failed video, and the failed playlist.
                    Assert.Equal(new[] { "2", "1" }, cells.Skip(total + 1).Take(2).ToArray());
                    Ui.Run(() => window.AcceptButton.PerformClick());
                    Drive.WaitClosed(window);
                }
                finally
                {
                    Drive.Close(main);
                }
            }
        }

        [Fact]
        public void LearnMoreOnAnErrorRowLeadsToTheHelpForItsCode()
        {
            using (var site = new LocalSite())
            {
                Main main = Drive.Open(site.Folder);
                try
                {
                    string missing = site.Url + "missing.mp4", refused = ClosedPortUrl() + "clip.mp4";
                    // OrderBy puts false before true, so the 404 row comes first and the refused
                    // one second.
                    DliItem[] rows = Drive.Add(main, missing, refused).OrderBy(r => r.Url == refused).ToArray();
                    Assert.True(Ui.WaitFor(() => rows.All(r => r.State == DliItem.ItemState.Failed)));

                    // A download error (HTTP 404): its message, and a button to the download-errors
                    // FAQ (no browser opens here, so the page the button opens is read from it).
                    Drive.Later(main, () => Drive.ClickRow(Drive.View(main), rows[0], ListItemActionType.LearnMoreButtonClicked));
                    LinkedMessageBox box = Drive.WaitForm<LinkedMessageBox>();
                    Assert.Contains(rows[0].Status, Ui.Run(() => All<Label>(box).Select(l => l.Text).ToArray()));
                    Button details = Ui.Run(() => All<Button>(box).Single(b => b.Text == "Details"));
                    // The Details button's Click handlers are taken from its Events list, keyed by
                    // Control's private static ClickEvent field.
                    Delegate click = ((System.ComponentModel.EventHandlerList)Drive.Get<object>(details, "Events"))[typeof(Control).GetField("ClickEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)];
                    // The last handler's target holds the page in its url field, which must end
                    // with the download-errors FAQ part.
                    Assert.EndsWith(DvsUrls.FaqErrDldPart, Drive.Get<string>(click.GetInvocationList().Last().Target, "url"));
                    Ui.Run(() => details.PerformClick());
                    Drive.WaitClosed(box);

                    // A network error (connection refused): the proxy settings are offered.
                    Drive.Later(main, () => Drive.ClickRow(Drive.View(main), rows[1], ListItemActionType.LearnMoreButtonClicked));
                    // The network-error message names the refused link, and answering Yes opens
                    // the options dialog.
                    Assert.Contains(refused, Drive.AnswerMessageBox(DialogResult.Yes));
                    OptionsForm dialog = Drive.WaitForm<OptionsForm>();
                    // The dialog opens on its proxy page.
                    Assert.Same(Drive.Get<TabPage>(dialog, "proxyTabPage"), Ui.Run(() => Drive.Get<TabControl>(dialog, "optionsTabControl").SelectedTab));
                    Ui.Run(() => Drive.Get<Button>(dialog, "cancelButton").PerformClick());
                    Drive.WaitClosed(dialog);

                    // A row with no info yet gets the help page.
                    Ui.Run(() => Drive.Call(main, "HandleDownloadError", new DliItem(site.Url + "opening.mp4")));
                }
                finally
                {
                    Drive.Close(main);
                }
            }
        }

        /// <summary>A link base on 127.0.0.1 where nothing listens.</summary>
        static string ClosedPortUrl()
        {
            // Port 0 lets the system choose a free loopback port; its number is read, and the
            // listener is stopped so nothing answers on it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        /// <summary>The controls of a kind in a window, in layout order.</summary>
        static T[] All<T>(Control parent) where T : Control
        {
            // A control of the kind is taken without searching its own children, and any other
            // control is searched recursively, so the order follows the Controls collections.
            return parent.Controls.Cast<Control>().SelectMany(c => c is T ? new[] { (T)c } : All<T>(c)).ToArray();
        }
    }
}
