using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.dlhpr_extern;
using AlnoZa.Utils;
using Xunit;

namespace FreeAllDownload.Tests
{
    public class OptionsTests
    {
        [Fact]
        public void OkStoresTheChangedValuesAndTheProgramUsesThem()
        {
            using (var site = new LocalSite())
            {
                Main main = Drive.Open(site.Folder);
                try
                {
                    string folder = Path.Combine(site.Folder, "chosen");
                    OptionsForm dialog = Drive.OpenOptions(main);
                    ListView parts = Drive.Get<ListView>(dialog, "presetListView");
                    Ui.Run(() =>
                    {
                        Drive.Get<TextBox>(dialog, "outputFolderTextBox").Text = folder;
                        Drive.Get<NumericUpDown>(dialog, "ConnectionsUpDown").Value = 5;
                        Drive.Get<ComboBox>(dialog, "presetComboBox").SelectedIndex = 2;
                        // The author moves up to the top of the name (one up-click per row above it).
                        int author = parts.Items.Cast<ListViewItem>().ToList().FindIndex(r => (OptionsForm.NamePart)r.Tag == OptionsForm.NamePart.Author);
                        parts.Items[author].Selected = true;
                        for (int i = 0; i < author; i++)
                            Drive.Call(Drive.Get<Control>(dialog, "movePresetUpButton"), "OnClick", EventArgs.Empty);
                        Drive.Get<Button>(dialog, "okButton").PerformClick();
                    });
                    Drive.WaitClosed(dialog);

                    PropsProvider settings = main.GetProvider();
                    Assert.Equal(folder, settings.getString("OutputFolder"));
                    Assert.Equal(2, settings.getInt("SeparatorIndex"));
                    Assert.Equal(5, settings.getInt("NumberOfConnections"));
                    // The download helper takes the connection count the dialog set.
                    Assert.Equal(5, DlhprNative.GetNumber(dlhpr.s_pszConfig_downloadThreadCount, 0));
                    // The order is stored as part ids (the separator between them is a hidden
                    // string); the author's id comes first, and the dialog opens in that order.
                    Assert.StartsWith(((int)OptionsForm.NamePart.Author).ToString(), settings.getString("NameFormatOrder"));
                    dialog = Drive.OpenOptions(main);
                    Assert.Equal(OptionsForm.NamePart.Author, Ui.Run(() => (OptionsForm.NamePart)Drive.Get<ListView>(dialog, "presetListView").Items[0].Tag));
                    Assert.Equal(2, Ui.Run(() => Drive.Get<ComboBox>(dialog, "presetComboBox").SelectedIndex));
                    Ui.Run(() => Drive.Get<Button>(dialog, "cancelButton").PerformClick());
                    Drive.WaitClosed(dialog);

                    // A download goes to the folder chosen.
                    DliItem item = Drive.Add(main, site.Put("clip.mp4", 50000)).Single();
                    Assert.True(Drive.WaitState(item, DliItem.ItemState.Completed));
                    Assert.StartsWith(folder + Path.DirectorySeparatorChar, Ui.Run(() => ((DliItemInfo)item.UserData).OutputFileNameAfterDownloading));
                    Assert.NotEmpty(Directory.GetFiles(folder));
                }
                finally
                {
                    Drive.Close(main);
                }
            }
        }

        [Fact]
        public void CancelLeavesTheSettingsAsTheyWere()
        {
            Main main = Drive.Open(Path.GetTempPath());
            try
            {
                OptionsForm dialog = Drive.OpenOptions(main);
                string before = Ui.Run(() => (string)Drive.Call(main, "SerializeSettings", main.GetProvider()));
                Ui.Run(() =>
                {
                    Drive.Get<TextBox>(dialog, "outputFolderTextBox").Text = "/tmp/elsewhere";
                    Drive.Get<NumericUpDown>(dialog, "ConnectionsUpDown").Value = 7;
                    Drive.Get<ComboBox>(dialog, "proxyTypeComboBox").SelectedIndex = 2;
                    Drive.Get<TextBox>(dialog, "proxyHostTextBox").Text = "127.0.0.1";
                    Drive.Get<ComboBox>(dialog, "presetComboBox").SelectedIndex = 3;
                    Drive.Get<Button>(dialog, "cancelButton").PerformClick();
                });
                Drive.WaitClosed(dialog);
                Assert.Equal(before, Ui.Run(() => (string)Drive.Call(main, "SerializeSettings", main.GetProvider())));

                // Opened again, the dialog shows the stored values, not the cancelled ones.
                dialog = Drive.OpenOptions(main);
                Assert.Equal(main.GetProvider().getString("OutputFolder"), Ui.Run(() => Drive.Get<TextBox>(dialog, "outputFolderTextBox").Text));
                Ui.Run(() => Drive.Get<Button>(dialog, "cancelButton").PerformClick());
                Drive.WaitClosed(dialog);
            }
            finally
            {
                Drive.Close(main);
            }
        }

        [Fact]
        public void ProxySetInTheDialogIsTheOneTheDownloadHelperUses()
        {
            Main main = Drive.Open(Path.GetTempPath());
            // No request is made: the proxy a request would take is read (loopback links bypass proxies).
            var link = new Uri("http://media.example/clip.mp4");
            try
            {
                SetProxy(main, 2, "127.0.0.1", "3128", "user", "secret");
                IWebProxy proxy = DlhprNative.CreateRequest(link).Proxy;
                Assert.Equal(new Uri("http://127.0.0.1:3128/"), proxy.GetProxy(link));
                Assert.Equal("user", proxy.Credentials.GetCredential(link, "Basic").UserName);
                Assert.Equal("secret", proxy.Credentials.GetCredential(link, "Basic").Password);
                // The program's own web requests (update check, covers) take the same proxy.
                Assert.Equal(new Uri("http://127.0.0.1:3128/"), WebRequest.DefaultWebProxy.GetProxy(link));

                SetProxy(main, 0, "127.0.0.1", "3128", "", "");
                Assert.Null(DlhprNative.CreateRequest(link).Proxy);
            }
            finally
            {
                SetProxy(main, 0, "", "", "", "");
                Drive.Close(main);
            }
        }

        static void SetProxy(Main main, int type, string host, string port, string user, string password)
        {
            OptionsForm dialog = Drive.OpenOptions(main);
            Ui.Run(() =>
            {
                Drive.Get<ComboBox>(dialog, "proxyTypeComboBox").SelectedIndex = type;
                Drive.Get<TextBox>(dialog, "proxyHostTextBox").Text = host;
                Drive.Get<TextBox>(dialog, "proxyPortTextBox").Text = port;
                Drive.Get<TextBox>(dialog, "proxyUserTextBox").Text = user;
                Drive.Get<TextBox>(dialog, "proxyPasswordTextBox").Text = password;
                Drive.Get<Button>(dialog, "okButton").PerformClick();
            });
            Drive.WaitClosed(dialog);
        }
    }

    /// <summary>
    /// Drives the main window and the windows it opens as the user does: menus and buttons are
    /// clicked on the UI thread; a modal window is opened with BeginInvoke, so the test can reach
    /// it while the UI thread waits in it.
    /// </summary>
    internal static class Drive
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>Creates and shows the main window with downloads going to the folder and no finish sound (as Window.Open); Close puts every setting back.</summary>
        public static Main Open(string outputFolder, bool autoDownload = true)
        {
            Main main = Ui.Run(() =>
            {
                var m = new Main();
                Window.Remember(m);
                m.GetProvider().set("OutputFolder", outputFolder);
                m.GetProvider().set("AutoDownload", autoDownload);
                m.GetProvider().set("EnableSounds", false);
                m.Show();
                return m;
            });
            Assert.True(Shown(main));
            return main;
        }

        /// <summary>
        /// Waits until the window shows and its start-up update check has ended: closing it before
        /// aborts the check, which under Mono can leave the registry file locked, so that the
        /// closing window's own save fails.
        /// </summary>
        public static bool Shown(Main main) =>
            Ui.WaitFor(() => main.Visible && main.IsHandleCreated && Get<Thread>(main, "backgroundThread")?.IsAlive != true);

        /// <summary>
        /// Closes the main window once no link is being worked on, as the user exits; a window a
        /// failed test left open is cancelled first.
        /// </summary>
        public static void Close(Main main)
        {
            Ui.WaitFor(() =>
            {
                Form open = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
                if (open != null)
                    open.DialogResult = DialogResult.Cancel;
                return open == null && (pending == null || pending.IsCompleted);
            });
            // A helper's last answer may still be on its way to the window (it goes back through Invoke).
            Ui.WaitFor(() => View(main).Items.All(i => !i.IsInProgress && i.State != DliItem.ItemState.Opening)
                && new[] { "downloadHelper", "secondaryDownloader" }.All(h => Get<VideoDownloadHelper>(main, h)?.IsFinished != false));
            Thread.Sleep(300);
            Ui.Run(() =>
            {
                main.Close();
                Window.Restore(main);
            });
        }

        public static T Get<T>(object target, string field)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Any);
                if (f != null)
                    return (T)f.GetValue(target);
                PropertyInfo p = t.GetProperty(field, Any);
                if (p != null)
                    return (T)p.GetValue(target);
            }
            throw new MissingFieldException(field);
        }

        public static object Call(object target, string method, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(Any).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m != null)
                    return m.Invoke(target, args);
            }
            throw new MissingMethodException(method);
        }

        public static Dl2View View(Main main)
        {
            return Get<Dl2View>(main, "downloadView");
        }

        static IAsyncResult pending;
        static Exception failure;

        /// <summary>Opens the menu that holds a main-window menu item (so it updates its items); the item must be offered.</summary>
        public static ToolStripItem OpenMenu(Main main, string menuItem)
        {
            ToolStripItem item = Get<ToolStripItem>(main, menuItem);
            var menu = (ToolStripMenuItem)item.OwnerItem;
            menu.ShowDropDown();
            Assert.True(item.Enabled && item.Visible, menuItem + " is not offered");
            menu.HideDropDown();
            return item;
        }

        public static void Click(Main main, string menuItem)
        {
            OpenMenu(main, menuItem).PerformClick();
        }

        /// <summary>Clicks a main-window menu item whose click opens a modal window.</summary>
        public static void ClickLater(Main main, string menuItem)
        {
            Later(main, () => Click(main, menuItem));
        }

        /// <summary>Runs an action of the main window that opens a modal window; WaitClosed waits for its end.</summary>
        public static void Later(Main main, Action action)
        {
            failure = null;
            pending = Ui.Run(() => main.BeginInvoke(new Action(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    failure = e;
                }
            })));
        }

        /// <summary>Options menu → the settings dialog, as ApplySettings opens it.</summary>
        public static OptionsForm OpenOptions(Main main)
        {
            ClickLater(main, "settingsMenuItem");
            return WaitForm<OptionsForm>();
        }

        public static T WaitForm<T>() where T : Form
        {
            T form = null;
            Assert.True(Ui.WaitFor(() => (form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible)) != null || failure != null), typeof(T).Name + " did not show");
            Assert.Null(failure);
            return form;
        }

        /// <summary>Waits until the form is closed and the action that opened it has ended.</summary>
        public static void WaitClosed(Form form)
        {
            Assert.True(Ui.WaitFor(() => !form.Visible && pending.IsCompleted));
            Assert.Null(failure);
        }

        /// <summary>Waits for a message box, returns its text and presses the button.</summary>
        public static string AnswerMessageBox(DialogResult answer)
        {
            Form box = null;
            Assert.True(Ui.WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm")) != null), "no message box");
            return Ui.Run(() =>
            {
                box.DialogResult = answer;
                return Get<string>(box, "msgbox_text");
            });
        }

        /// <summary>Adds links as a paste does; returns their new rows.</summary>
        public static DliItem[] Add(Main main, params string[] links)
        {
            return Ui.Run(() =>
            {
                var before = View(main).Items.ToList();
                Call(main, "ProcessUrls", string.Join(Environment.NewLine, links), false, false, true, false, false);
                return View(main).Items.Where(i => !before.Contains(i)).ToArray();
            });
        }

        public static bool WaitState(DliItem item, DliItem.ItemState state)
        {
            return Ui.WaitFor(() => item.State == state);
        }

        /// <summary>
        /// Clicks a button of a row of a list view as the view reports it (the views have no
        /// layout here, so the click is not placed by the mouse): Check, Format, Remove, LearnMore, ...
        /// </summary>
        public static void ClickRow(Dl2View view, DliItem item, ListItemActionType button)
        {
            view.SelectItem(item);
            Call(view, "RaiseRowAction", button, item, button == ListItemActionType.CheckClicked ? (object)!item.Checked : null);
        }
    }
}
