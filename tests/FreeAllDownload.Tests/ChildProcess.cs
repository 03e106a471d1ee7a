using System;
using System.Diagnostics;
using System.IO;

namespace FreeAllDownload.Tests
{
    /// <summary>
    /// Runs the program's own code in a child process whose command line the test sets, since the
    /// program reads its switches from Environment.GetCommandLineArgs().
    /// </summary>
    public static class ChildProcess
    {
        public static int Main(string[] args)
        {
            if (Array.IndexOf(args, "-quality") >= 0)
            {
                // The main window reads the preset switches as it loads: the preset chosen and the quality asked for.
                var main = new Main();
                main.Show();
                var combo = (System.Windows.Forms.ComboBox)typeof(Main).GetField("presetComboBox", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(main);
                Console.WriteLine("Preset=" + combo.SelectedIndex);
                Console.WriteLine("Quality=" + main.GetProvider().get<int>("DesiredVideoQuality"));
                Environment.Exit(0);
            }
            CommandLineHelper.ReadCmdArgs();
            Console.WriteLine("Urls=" + CommandLineHelper.Urls);
            Console.WriteLine("OutputDir=" + CommandLineHelper.OutputDir);
            Console.WriteLine("PresetDIndex=" + CommandLineHelper.PresetDIndex);
            Console.WriteLine("Exit=" + CommandLineHelper.Exit);
            Console.WriteLine("AutoDownload=" + CommandLineHelper.AutoDownload);
            Console.WriteLine("UrlsFilePath=" + (CommandLineHelper.UrlsFilePath ?? "(null)"));
            return 0;
        }

        /// <summary>Gives the child the home folder where the program keeps its settings, lists and log.</summary>
        public static void UseHome(ProcessStartInfo psi, string home)
        {
            psi.EnvironmentVariables["HOME"] = home;
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(home, ".config");
            psi.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(home, ".local", "share");
        }

        /// <summary>Starts this test assembly under Mono with the given arguments; returns its output.</summary>
        public static string Run(params string[] args)
        {
            string exe = typeof(ChildProcess).Assembly.Location;
            var psi = new ProcessStartInfo("mono")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Path.GetDirectoryName(exe),
            };
            // Its own home, so that the settings it saves stay its own.
            UseHome(psi, Path.Combine(Environment.GetEnvironmentVariable("HOME"), "child-" + Guid.NewGuid().ToString("N")));
            psi.Arguments = "\"" + exe + "\"";
            foreach (string a in args)
                psi.Arguments += " \"" + a + "\"";
            using (Process p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }
    }
}
