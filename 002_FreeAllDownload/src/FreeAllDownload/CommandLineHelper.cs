/*
 * Parses the process command line into a static table of dash-prefixed keys and their values, then
 * exposes read-only properties for particular switches. ReadCmdArgs must run before the properties
 * are read. Until then, or after a command line with no arguments, every flag reads false, the
 * indices read 0 and the string properties report no value. The table is shared static state, and
 * each ReadCmdArgs call clears and rebuilds it.
 */
using System;
using System.Collections.Generic;
using AlnoZa.Controls;

namespace FreeAllDownload
{
    public class CommandLineHelper
    {
        #region Private variables
        /// <summary>
        /// Keys keep their leading dash and are matched with the dictionary's default
        /// case-sensitive comparison; a flag with no following tokens maps to an empty string.
        /// </summary>
        private static IDictionary<string, string> cmdArgs = new Dictionary<string, string>();
        #endregion

        #region Public methods and properties
        public static bool ReadCmdArgs()
        {
            cmdArgs.Clear();

            string[] _args = Environment.GetCommandLineArgs();

            // Index 0 is the program path, so a single element means there are no user arguments,
            // and the table stays cleared.
            if (_args.Length <= 1)
                return false;

            int i = 1;
            string key;

            while (i < _args.Length)
            {
                key = _args[i];

                // Tokens before the first key are dropped. A repeated key keeps its first value,
                // and its own following tokens are then skipped one by one as non-keys.
                if (key.StartsWith("-") == false || cmdArgs.ContainsKey(key))
                {
                    // skip non-key or repeated argument 
                    i++;
                    continue;
                }

                string value = "";

                // Collects tokens up to the next dash token, so "-url a b -exit" gives "-url" the
                // value "a b"; a negative number such as "-f -1" is taken as a new key instead.
                while (++i < _args.Length)
                {
                    if (_args[i].StartsWith("-"))
                        break;

                    value += _args[i] + " ";
                }

                value = value.TrimEnd(' ');
                
                cmdArgs.Add(key, value);
            }

            return true;
        }

        public static bool Exit
        {
            get { return cmdArgs.ContainsKey("-exit"); }
        }

        public static bool RemoveUrlAfterProcessing
        {
            get { return cmdArgs.ContainsKey("-rud") || cmdArgs.ContainsKey("-autodownload"); }
        }

        public static string OutputDir
        {
            get
            {
                string dir;
                if (cmdArgs.TryGetValue("-dir", out dir) == false)
                    dir = "";

                if (string.IsNullOrEmpty(dir))
                    return dir;

                // Strips quote characters from the joined value, so a quoted path with spaces
                // comes back without its quotes.
                dir = dir.Replace("\"", "");

                return dir;
            }
        }

        public static int PresetDIndex
        {
            get
            {
                string presetIdx;
                // A missing value and a non-integer value both give 0, so they cannot be told
                // apart from an explicit "-f 0".
                if (cmdArgs.TryGetValue("-f", out presetIdx) == false)
                    return 0;

                int idx;
                if (int.TryParse(presetIdx, out idx) == false)
                    return 0;

                return idx;
            }
        }

        public static int PresetCIndex
        {
            get
            {
                string presetIdx;
                if (cmdArgs.TryGetValue("-quality", out presetIdx) == false)
                    return 0;

                int idx;
                if (int.TryParse(presetIdx, out idx) == false)
                    return 0;

                return idx;
            }
        }

        public static string Urls
        {
            get        
            {
                string urls = "";
                // When the key is missing, TryGetValue overwrites the initial empty string with
                // null.
                cmdArgs.TryGetValue("-url", out urls);

                return urls;
            }
        }

        public static string UrlsFilePath
        {
            get
            {
                string urlFilePath = "";
                cmdArgs.TryGetValue("-file", out urlFilePath);

                return urlFilePath;
            }
        }

        public static bool AutoDownload
        {
            get { return cmdArgs.ContainsKey("-autodownload"); }
        }

        public static bool Fast
        {
            get { return cmdArgs.ContainsKey("-fast"); }
        }
        #endregion
    }
}
