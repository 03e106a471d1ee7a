using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace AlnoZa.Utils
{
    /// <summary>
    /// System-level helpers: other programs, the antivirus check, shutting the computer down and
    /// text from native code.
    /// </summary>
    public static class Functions
    {
        /// <summary>
        /// The sounds played when work finishes.
        /// </summary>
        public enum FinishSound
        {
            Success
        }

        /// <summary>Whether AVG antivirus is running (its user interface or service process).</summary>
        public static bool checkForAVG()
        {
            foreach (string name in new[] { "avgui", "avgsvc" })
            {
                Process[] processes = Process.GetProcessesByName(name);
                foreach (Process process in processes)
                    process.Dispose();
                if (processes.Length > 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Starts the company tool, installed beside the program as "&lt;tool&gt;.exe", with
        /// arguments, and waits for it to end if wait is set. When the tool is not installed or
        /// cannot run here, nothing starts and the caller goes on.
        /// </summary>
        public static void LaunchTool(Programs.ToolID tool, string arguments, bool wait)
        {
            try
            {
                using (Process process = Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, tool + ".exe"), arguments))
                {
                    if (wait && process != null)
                        process.WaitForExit();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>Starts the report tool, which collects the program's logs and the system's details.</summary>
        public static void RunLogReport()
        {
            LaunchTool(Programs.ToolID.DVSSysReport, string.Empty, false);
        }

        /// <summary>
        /// Shuts the computer down now (restarts it with reboot; force closes programs that hold
        /// it up, on Windows). When the system refuses, nothing happens.
        /// </summary>
        public static void Shutdown(bool reboot, bool force)
        {
            bool windows = Environment.OSVersion.Platform == PlatformID.Win32NT;
            string arguments = windows
                ? (reboot ? "/r" : "/s") + (force ? " /f" : "") + " /t 0"
                : (reboot ? "-r" : "-h") + " now";
            try
            {
                Process.Start("shutdown", arguments)?.Dispose();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Text that native code wrote as UTF-8 bytes, one byte per character, as proper text.
        /// Text that is not such bytes (a character above 0xFF, or invalid UTF-8) stays as it is.
        /// </summary>
        public static string Utf8ToUnicode(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            foreach (char c in text)
            {
                if (c > 0xFF)
                    return text;
            }
            byte[] bytes = Encoding.GetEncoding(28591).GetBytes(text);
            try
            {
                return new UTF8Encoding(false, true).GetString(bytes);
            }
            catch (ArgumentException)
            {
                return text;
            }
        }
    }
}
