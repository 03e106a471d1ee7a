using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AlnoZa.Utils
{
    /// <summary>
    /// Window messages and user32 calls. Where the system has no user32 (Mono on Linux) a call
    /// does nothing and returns zero, so the caller goes on.
    /// </summary>
    public static class WinApi
    {
        public const int WM_GETMINMAXINFO = 0x0024;
        public const int WM_COPYDATA = 0x004A;
        public const int WM_DRAWCLIPBOARD = 0x0308;
        public const int WM_CHANGECBCHAIN = 0x030D;

        /// <summary>
        /// The data of a WM_COPYDATA message; lpData is sent as ANSI text.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        static extern IntPtr NativeSendMessage(IntPtr hWnd, int msg, int wParam, ref COPYDATASTRUCT lParam);

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        static extern bool NativeSetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "SetClipboardViewer")]
        static extern IntPtr NativeSetClipboardViewer(IntPtr hWndNewViewer);

        /// <summary>
        /// The mouse position in screen coordinates.
        /// </summary>
        public static Point GetCursorPos()
        {
            return Cursor.Position;
        }

        /// <summary>
        /// Sends the data to a window of another process and waits until it is handled.
        /// </summary>
        public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, ref COPYDATASTRUCT lParam)
        {
            try
            {
                return NativeSendMessage(hWnd, msg, wParam, ref lParam);
            }
            catch (Exception e) when (IsMissingUser32(e))
            {
                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Brings the window to the front.
        /// </summary>
        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            try
            {
                return NativeSetForegroundWindow(hWnd);
            }
            catch (Exception e) when (IsMissingUser32(e))
            {
                return false;
            }
        }

        /// <summary>
        /// Adds the window to the clipboard viewer chain; returns the next viewer of the chain.
        /// </summary>
        public static IntPtr SetClipboardViewer(IntPtr hWndNewViewer)
        {
            try
            {
                return NativeSetClipboardViewer(hWndNewViewer);
            }
            catch (Exception e) when (IsMissingUser32(e))
            {
                return IntPtr.Zero;
            }
        }

        static bool IsMissingUser32(Exception e)
        {
            return e is DllNotFoundException || e is EntryPointNotFoundException;
        }
    }
}
