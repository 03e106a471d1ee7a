using System;
using System.IO;
using System.Reflection;
using AlnoZa.Utils;
using Microsoft.Win32;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// The program's entries in browsers' context menus.
    /// </summary>
    public static class BrowserHelper
    {
        private static ILogWriter log;

        /// <summary>The log for what goes wrong here.</summary>
        public static void SetLogger(ILogWriter logWriter)
        {
            log = logWriter;
        }

        /// <summary>
        /// Adds (add) or removes the browser's context-menu entry that hands a link to the
        /// program named appName. Internet Explorer gets a MenuExt entry with a small script that
        /// starts the program with the link; the other browsers need an extension, which the
        /// program does not have, so for them nothing changes.
        /// </summary>
        public static void AddOrRemoveToBrowserCtxMenu(BrowserType browser, string appName, bool add)
        {
            if (browser != BrowserType.IEBrowser)
            {
                log?.Warning(browser + ": context menu entries need a browser extension, which is not available");
                return;
            }
            string key = @"Software\Microsoft\Internet Explorer\MenuExt\" + appName;
            string script = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AlnoZa", appName + "_ie_menu.htm");
            try
            {
                if (!add)
                {
                    Registry.CurrentUser.DeleteSubKeyTree(key, false);
                    File.Delete(script);
                    return;
                }
                string exe = (Assembly.GetEntryAssembly() ?? typeof(BrowserHelper).Assembly).Location;
                Directory.CreateDirectory(Path.GetDirectoryName(script));
                File.WriteAllText(script,
                    "<script language=\"JavaScript\">\r\n" +
                    "var link = external.menuArguments.event.srcElement;\r\n" +
                    "while (link && !link.href) link = link.parentElement;\r\n" +
                    "if (link) new ActiveXObject(\"WScript.Shell\").Run('\"" + exe.Replace("\\", "\\\\") + "\" \"' + link.href + '\"');\r\n" +
                    "</script>\r\n");
                using (RegistryKey entry = Registry.CurrentUser.CreateSubKey(key))
                {
                    entry.SetValue("", script);
                    entry.SetValue("Contexts", 0x20, RegistryValueKind.DWord);
                }
            }
            catch (Exception ex)
            {
                log?.Error("Browser context menu: " + ex);
            }
        }
    }
}
