/*
 * Tests the settings store, the list view and the duplicate-paste question, each driven through
 * the running program or the control itself. The settings test writes values through one
 * PropsProvider and reads them back through a new one over the same file. The view test works on a
 * bare KeyedView on the UI thread, with no window around it. The paste test opens the main window
 * against a local site and answers the duplicate question by clicking inside the message box. Each
 * test restores what it changed in a finally block, so a failed check does not leave a setting or
 * a window behind.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.Utils;
using Xunit;

namespace FreeAllDownload.Tests
{
    public class FrameworkTests
    {
        /// <summary>A view whose keys the test can press.</summary>
        class KeyedView : Dl2View
        {
            /// <summary>
            /// OnKeyDown is protected, so this raises it directly and the view's key handling runs
            /// without real keyboard focus.
            /// </summary>
            public void Press(Keys keys) => OnKeyDown(new KeyEventArgs(keys));
        }

        [Fact]
        public void SettingsSetThroughTheProviderComeBackInANewRun()
        {
            // The program's own settings, set by an Options-menu toggle, are in the file a new run reads.
            string file = Path.Combine(FileUtils.GetDvsPath(FileUtils.DvsFolderType.AppData, "FreeAllDownload"), "settings.xml");
            Main main = MainWindowTests.Open();
            try
            {
                Ui.Run(() => Drive.Get<ToolStripItem>(main, "skipDownloadingMenuItem").PerformClick());
                // A fresh provider over the file already sees true while the window is still open,
                // so the click itself wrote the value.
                Assert.True(new PropsProvider(file).getBool(Main.SettingKey.SkipDownloading.ToString()));
            }
            finally
            {
                // The second click turns the setting back off before closing, and the check after
                // this block confirms that the file holds the default again.
                Ui.Run(() => { Drive.Get<ToolStripItem>(main, "skipDownloadingMenuItem").PerformClick(); main.Close(); });
            }
            Assert.False(new PropsProvider(file).getBool(Main.SettingKey.SkipDownloading.ToString()));

            // A stored value comes back in its default's type; a value never made storable does not come back.
            string own = Path.GetTempFileName();
            var first = new PropsProvider(own);
            // Count is registered with the int default 1, so the 7 read back through get<object>
            // is a boxed int and equals 7; RunOnly is set but never registered, so the new
            // provider does not have it.
            first.addStorableValue("Count", 1);
            first.set("Count", 7);
            first.set("RunOnly", "x");
            var next = new PropsProvider(own);
            next.addStorableValue("Count", 1);
            Assert.Equal(7, next.get<object>("Count"));
            Assert.False(next.containsKey("RunOnly"));

            // A damaged file gives the defaults.
            File.WriteAllText(own, "<settings><value key=\"Count\">7");
            var damaged = new PropsProvider(own);
            damaged.addStorableValue("Count", 1);
            Assert.Equal(1, damaged.getInt("Count"));
            File.Delete(own);
        }

        [Fact]
        public void Dl2ViewKeepsOrderAndSelectionWhenItemsChange()
        {
            Ui.Run(() =>
            {
                using (var view = new KeyedView())
                {
                    DliItem a = new DliItem("a"), b = new DliItem("b"), c = new DliItem("c");
                    view.Items.Add(a);
                    view.Items.Add(b);
                    view.Items.Insert(c);
                    // Add appends and Insert puts c at the top, giving c, a, b.
                    Assert.Equal(new[] { c, a, b }, view.Items.ToArray());

                    // Shift+Down extends the selection from the selected row; a move keeps it, in display order.
                    view.SelectItem(c);
                    // With c selected at index 0, Shift+Down moves the focus to a and selects
                    // both.
                    view.Press(Keys.Down | Keys.Shift);
                    // Moving a up by 5 from index 1 lands it at the top (a, c, b), and moving b
                    // down by 3 from the last place leaves it there; the focus follows a to index
                    // 0.
                    view.Items.Move(a, -5);
                    view.Items.Move(b, 3);
                    Assert.Equal(new[] { a, c, b }, view.Items.ToArray());
                    Assert.Equal(new[] { a, c }, view.SelectedItems.ToArray());
                    Assert.Equal(0, view.FocusedIndex);

                    // A removed row leaves the selection and the focus.
                    view.Items.Remove(a, false);
                    Assert.Equal(new[] { c }, view.SelectedItems.ToArray());
                    // Removing the focused row a leaves no focus at all (-1) and leaves c
                    // selected.
                    Assert.Equal(-1, view.FocusedIndex);

                    // A playlist's row goes with its sub-items' rows when asked.
                    DliItem list = new DliItem(DliItem.ItemKind.Playlist) { UserData = new DliItemInfo(1, new[] { b }.ToList()) };
                    view.Items.Add(list);
                    view.Items.Remove(list, false);
                    Assert.Equal(new[] { c, b }, view.Items.ToArray());
                    view.Items.Add(list);
                    view.Items.Remove(list, true);
                    Assert.Equal(new[] { c }, view.Items.ToArray());
                }
            });
        }

        [Fact]
        public void TheAnswerToTheDuplicateQuestionDecidesThePaste()
        {
            using (var site = MainWindowTests.NewSite("a.mp4"))
            {
                Main main = MainWindowTests.Open();
                Func<CheckedMessageBox> box = () => Application.OpenForms.OfType<CheckedMessageBox>().FirstOrDefault();
                Action<IAsyncResult, string, bool> answer = (paste, button, dontAsk) =>
                {
                    Assert.True(Ui.WaitFor(() => box() != null));
                    Ui.Run(() =>
                    {
                        // The box's check box and button panel are found one level below its
                        // direct children.
                        Control[] all = box().Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).ToArray();
                        all.OfType<CheckBox>().Single().Checked = dontAsk;
                        all.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(x => x.Text == button).PerformClick();
                    });
                    // The answer counts only once the paste that raised the question has
                    // completed.
                    Assert.True(Ui.WaitFor(() => paste.IsCompleted));
                };
                try
                {
                    string url = site.Url + "a.mp4";
                    MainWindowTests.Paste(main, url);
                    // The first paste of a new link asks nothing.
                    Assert.True(Ui.WaitFor(() => MainWindowTests.Urls(main).Length == 1));

                    answer(MainWindowTests.Paste(main, url), "Yes", false);
                    Assert.True(Ui.WaitFor(() => MainWindowTests.Urls(main).Length == 2));

                    // No, and don't ask again: nothing is added, now or at the next paste.
                    answer(MainWindowTests.Paste(main, url), "No", true);
                    MainWindowTests.Paste(main, url);
                    // This wait must time out: for two seconds no box opens and the list keeps its
                    // two rows.
                    Assert.False(Ui.WaitFor(() => box() != null || MainWindowTests.Urls(main).Length != 2, 2000));
                }
                finally
                {
                    // The "don't ask" answer turned the question off, so it is turned back on for
                    // later tests.
                    main.GetProvider().set(Main.SettingKey.AskToPasteAddedUrls.ToString(), true);
                    MainWindowTests.Close(main);
                }
            }
        }
    }
}
