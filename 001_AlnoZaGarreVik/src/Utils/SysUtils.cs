using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace AlnoZa.Utils
{
    /// <summary>
    /// Windows system calls: sleep blocking while downloads run, the browser control's click
    /// sounds and the volume serial number. Where the system has no such call (Mono on Linux)
    /// they do nothing and return 0.
    /// </summary>
    public static class SysUtils
    {
        private const uint ES_CONTINUOUS = 0x80000000;
        private const uint ES_SYSTEM_REQUIRED = 0x00000001;
        private const int FEATURE_DISABLE_NAVIGATION_SOUNDS = 21;
        private const int SET_FEATURE_ON_PROCESS = 0x2;

        [DllImport("kernel32.dll")]
        private static extern uint SetThreadExecutionState(uint flags);

        [DllImport("urlmon.dll")]
        private static extern int CoInternetSetFeatureEnabled(int feature, int flags, bool enable);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern bool GetVolumeInformation(string rootPath, StringBuilder volumeName, int volumeNameSize,
            out uint serialNumber, out uint maxComponentLength, out uint flags, StringBuilder fileSystemName, int fileSystemNameSize);

        /// <summary>Lets the system sleep again; returns the previous execution state.</summary>
        public static int ActivateSystemSleep()
        {
            return SetExecutionState(ES_CONTINUOUS);
        }

        /// <summary>Keeps the system awake until <see cref="ActivateSystemSleep"/>; returns the previous execution state.</summary>
        public static int DeactivateSystemSleep()
        {
            return SetExecutionState(ES_CONTINUOUS | ES_SYSTEM_REQUIRED);
        }

        private static int SetExecutionState(uint flags)
        {
            try
            {
                return (int)SetThreadExecutionState(flags);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return 0;
            }
        }

        /// <summary>Silences the click the embedded browser makes on each navigation in this process.</summary>
        public static void DisableClickSounds()
        {
            try
            {
                CoInternetSetFeatureEnabled(FEATURE_DISABLE_NAVIGATION_SOUNDS, SET_FEATURE_ON_PROCESS, true);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
            }
        }

        /// <summary>Serial number of the volume holding the path; 0 where it cannot be read.</summary>
        public static uint GetDiskSerialNumber(string path)
        {
            try
            {
                uint serial, maxLength, flags;
                return GetVolumeInformation(Path.GetPathRoot(path), null, 0, out serial, out maxLength, out flags, null, 0) ? serial : 0;
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException || e is ArgumentException)
            {
                return 0;
            }
        }
    }
}
