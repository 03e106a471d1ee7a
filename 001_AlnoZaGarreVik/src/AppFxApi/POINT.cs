using System.Runtime.InteropServices;

namespace AlnoZa.AppFxApi
{
    /// <summary>
    /// The Win32 POINT structure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;
        public int Y;

        public POINT(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
