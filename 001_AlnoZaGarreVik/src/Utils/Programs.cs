using System;
using System.IO;
using System.Text.RegularExpressions;

namespace AlnoZa.Utils
{
    /// <summary>The company's programs: their ids, names, install paths and registry keys.</summary>
    public static class Programs
    {
        /// <summary>Root of the company's per-program keys under HKEY_CURRENT_USER.</summary>
        public const string DVS_REG_ROOT = @"Software\AlnoZa\";

        /// <summary>This program's key.</summary>
        public const string DVS_REG_KEY = DVS_REG_ROOT + "FreeAllDownload";

        /// <summary>Key of the product family's shared installation (version, shared folder).</summary>
        public const string BRARENIA_REG_ROOT = DVS_REG_ROOT + "Brarenia";

        /// <summary>The Windows key of programs started at logon.</summary>
        public const string STARTUP_REG_KEY = @"Software\Microsoft\Windows\CurrentVersion\Run";

        public enum ID
        {
            Unknown,
            FreeStudio,
            FreeYTVDownloader,
            FreeYouTubeToMP3Converter,
            FreeYouTubeToDVDConverter,
            FreeYouTubeToiPodConverter,
            FreeYouTubeToiPhoneConverter,
            FreeYouTubeUploader,
            FreeDailymotionDownload,
            FreeInstagramDownload,
            FreeCoubDownload,
            FreeNicoVideoDownload,
            FreeAudioCDToMP3Converter,
            FreeAudioToFlashConverter,
            FreeDVDVideoConverter
        }

        /// <summary>Value names in the shared installation key.</summary>
        public enum RVN
        {
            Version,
            SharedDir
        }

        /// <summary>Helper tools installed with the programs.</summary>
        public enum ToolID
        {
            DVSSysReport
        }

        /// <summary>The id of a program given by id or by name; <see cref="ID.Unknown"/> for other names.</summary>
        public static ID GetProgramID(object program)
        {
            if (program is ID)
            {
                return (ID)program;
            }
            ID id;
            return Enum.TryParse(Convert.ToString(program), true, out id) && Enum.IsDefined(typeof(ID), id) ? id : ID.Unknown;
        }

        /// <summary>The program's name with spaces between its words: "FreeStudio" gives "Free Studio".</summary>
        public static string GetHumanName(object program)
        {
            return Regex.Replace(Convert.ToString(program), "(?<=[a-z0-9])(?=[A-Z])", " ");
        }

        /// <summary>The part of the program's page address on the company site: "Free-Studio".</summary>
        public static string GetProgramPageUrlSubstring(string program)
        {
            return GetHumanName(program).Replace(' ', '-');
        }

        /// <summary>Where the program's executable is installed.</summary>
        public static string GetAppPath(string program)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "AlnoZa", GetHumanName(program), program + ".exe");
        }

        /// <summary>The program's registry key under HKEY_CURRENT_USER.</summary>
        public static string GetRegKey(ID program)
        {
            return DVS_REG_ROOT + program;
        }
    }
}
