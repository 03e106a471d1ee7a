using System.Runtime.InteropServices;

namespace AlnoZa.AppFxApi
{
    /// <summary>
    /// The Win32 MINMAXINFO structure that WM_GETMINMAXINFO points to: the maximized size and
    /// position and the tracking limits of a window.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MINMAXINFO
    {
        public POINT ptReserved;
        public POINT ptMaxSize;
        public POINT ptMaxPosition;
        public POINT ptMinTrackSize;
        public POINT ptMaxTrackSize;
    }
}
