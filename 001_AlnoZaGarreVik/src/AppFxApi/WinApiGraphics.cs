using System;
using System.Runtime.InteropServices;

namespace AlnoZa.AppFxApi
{
    /// <summary>
    /// Monitor calls of user32. Where the system has no user32 (Mono on Linux), no monitor is
    /// found and the callers keep their values.
    /// </summary>
    public static class WinApiGraphics
    {
        public const uint MONITOR_DEFAULTTONEAREST = 2;

        /// <summary>
        /// The Win32 MONITORINFO structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MONITORINFO
        {
            public int cbSize;
            public RECT rcMonitor;
            public RECT rcWork;
            public uint dwFlags;
        }

        /// <summary>
        /// The Win32 RECT structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll", EntryPoint = "MonitorFromWindow")]
        static extern IntPtr NativeMonitorFromWindow(IntPtr hwnd, uint flags);

        [DllImport("user32.dll", EntryPoint = "GetMonitorInfo")]
        static extern bool NativeGetMonitorInfo(IntPtr monitor, ref MONITORINFO info);

        /// <summary>
        /// The monitor that shows the window, or IntPtr.Zero when none is found.
        /// </summary>
        public static IntPtr MonitorFromWindow(IntPtr hwnd, uint flags)
        {
            try
            {
                return NativeMonitorFromWindow(hwnd, flags);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Fills the monitor's bounds and working area; false when they cannot be read.
        /// </summary>
        public static bool GetMonitorInfo(IntPtr monitor, ref MONITORINFO info)
        {
            info.cbSize = Marshal.SizeOf(typeof(MONITORINFO));
            try
            {
                return NativeGetMonitorInfo(monitor, ref info);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return false;
            }
        }
    }
}
