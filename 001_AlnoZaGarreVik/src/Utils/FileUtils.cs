using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace AlnoZa.Utils
{
    /// <summary>The program's folders, file names and folder windows.</summary>
    public static class FileUtils
    {
        private const int MaxPath = 260;
        private static readonly char[] UnsafeChars = "\\/:*?\"<>|".ToCharArray();

        /// <summary>Folders of the current product family.</summary>
        public enum BrareniaFolderType
        {
            /// <summary>The program's own data folder in the user's application data.</summary>
            AppData
        }

        /// <summary>Folders shared by the company's programs.</summary>
        public enum DvsFolderType
        {
            /// <summary>The company folder in the user's application data.</summary>
            AppData,
            /// <summary>The shared binaries folder, which holds the logs.</summary>
            CommonBin
        }

        /// <summary>The program's data folder (ApplicationData/AlnoZa/FreeAllDownload), created when missing.</summary>
        public static string GetBrareniaPath(BrareniaFolderType type)
        {
            return GetDvsPath(DvsFolderType.AppData, "FreeAllDownload");
        }

        /// <summary>A shared folder, created when missing.</summary>
        public static string GetDvsPath(DvsFolderType type)
        {
            return GetDvsPath(type, null);
        }

        /// <summary>A subfolder of a shared folder, created when missing.</summary>
        public static string GetDvsPath(DvsFolderType type, string subFolder)
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AlnoZa");
            if (type == DvsFolderType.CommonBin)
            {
                path = Path.Combine(path, "Common", "bin");
            }
            if (!string.IsNullOrEmpty(subFolder))
            {
                path = Path.Combine(path, subFolder);
            }
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>Temporary folder for pictures taken from the clipboard or a video, created when missing.</summary>
        public static string GetClipboardDir()
        {
            string path = Path.Combine(Path.GetTempPath(), "AlnoZa", "Clipboard");
            Directory.CreateDirectory(path);
            return path;
        }

        public static string GetMyVideoFolderPath()
        {
            return GetUserFolder(Environment.SpecialFolder.MyVideos, "Videos");
        }

        public static string GetMyMusicFolderPath()
        {
            return GetUserFolder(Environment.SpecialFolder.MyMusic, "Music");
        }

        private static string GetUserFolder(Environment.SpecialFolder folder, string name)
        {
            // Systems without such a known folder get the usual name in the home folder.
            string path = Environment.GetFolderPath(folder);
            return string.IsNullOrEmpty(path) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), name) : path;
        }

        /// <summary>
        /// A path for a temporary file in the folder, named after the name (or the fallback
        /// name when it is empty); the caller adds the extension.
        /// </summary>
        public static string GetTempFileName(string name, string folder, string fallbackName)
        {
            return Path.Combine(folder, MakeSafeName(string.IsNullOrEmpty(name) ? fallbackName : name));
        }

        /// <summary>Replaces the characters a file name may not hold by '_'.</summary>
        public static string MakeSafeName(string name)
        {
            StringBuilder result = new StringBuilder(name ?? string.Empty);
            for (int i = 0; i < result.Length; i++)
            {
                if (result[i] < ' ' || Array.IndexOf(UnsafeChars, result[i]) >= 0)
                {
                    result[i] = '_';
                }
            }
            return result.ToString();
        }

        /// <summary>The first free name "name (n).ext", counting n from 1.</summary>
        public static string AppendIndexToFileName(string path)
        {
            string folder = Path.GetDirectoryName(path) ?? string.Empty;
            string name = Path.GetFileNameWithoutExtension(path);
            string extension = Path.GetExtension(path);
            for (int i = 1; ; i++)
            {
                string candidate = Path.Combine(folder, name + " (" + i + ")" + extension);
                if (!File.Exists(candidate) && !Directory.Exists(candidate))
                {
                    return candidate;
                }
            }
        }

        /// <summary>Removes the suffix from the end of the name when it is there, in any case.</summary>
        public static string CutFileNameSuffix(string fileName, string suffix)
        {
            return fileName != null && fileName.EndsWith(suffix, StringComparison.OrdinalIgnoreCase)
                ? fileName.Substring(0, fileName.Length - suffix.Length)
                : fileName;
        }

        /// <summary>Shortens the file name part so that the whole path fits the Windows limit of 259 characters.</summary>
        public static string MakeCorrectPathLenght(string path)
        {
            if (path == null || path.Length < MaxPath)
            {
                return path;
            }
            string folder = Path.GetDirectoryName(path);
            string name = Path.GetFileNameWithoutExtension(path);
            string extension = Path.GetExtension(path);
            int room = MaxPath - 2 - folder.Length - extension.Length;
            return Path.Combine(folder, name.Substring(0, Math.Max(1, Math.Min(name.Length, room))) + extension);
        }

        /// <summary>Deletes the files and subfolders of the folder, except the files named in the list (by full path or name).</summary>
        public static void EmptyDirectory(string folder, IList<string> exceptions)
        {
            if (!Directory.Exists(folder))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(folder))
            {
                if (exceptions == null || (!exceptions.Contains(file) && !exceptions.Contains(Path.GetFileName(file))))
                {
                    File.Delete(file);
                }
            }
            foreach (string subFolder in Directory.GetDirectories(folder))
            {
                Directory.Delete(subFolder, true);
            }
        }

        /// <summary>Free bytes for the user on the drive holding the path; 0 when the drive is not found.</summary>
        public static ulong GetFreeSpaceOnDriveEx(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return 0;
            }
            string fullPath = Path.GetFullPath(path);
            DriveInfo best = null;
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                string root = drive.RootDirectory.FullName;
                if (fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase) && drive.IsReady
                    && (best == null || root.Length > best.RootDirectory.FullName.Length))
                {
                    best = drive;
                }
            }
            return best == null ? 0 : (ulong)best.AvailableFreeSpace;
        }

        /// <summary>
        /// The folder chosen for output when a test file can be written there, otherwise the
        /// current folder.
        /// </summary>
        public static string VerifyOutputFolder(string selectedFolder, string currentFolder)
        {
            try
            {
                string probe = Path.Combine(selectedFolder, Path.GetRandomFileName());
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                return selectedFolder;
            }
            catch (Exception)
            {
                return currentFolder;
            }
        }

        /// <summary>Opens the folder that holds the file in the system's file manager.</summary>
        public static void OpenContainingFolder(string fileName)
        {
            OpenDirectory(Path.GetDirectoryName(fileName));
        }

        /// <summary>Opens the folder in the system's file manager.</summary>
        public static void OpenDirectory(string folder)
        {
            Process.Start(new ProcessStartInfo(folder) { UseShellExecute = true });
        }
    }
}
