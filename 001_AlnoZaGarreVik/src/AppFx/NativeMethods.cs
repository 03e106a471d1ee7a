using System;
using System.Runtime.InteropServices;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// Calls of the Windows theme library.
    /// </summary>
    public static class NativeMethods
    {
        [DllImport("uxtheme.dll", EntryPoint = "IsThemeActive")]
        static extern int NativeIsThemeActive();

        /// <summary>
        /// Non-zero when a visual theme draws the window frames. Without the theme library (Mono on
        /// Linux) no theme is active: 0.
        /// </summary>
        public static int IsThemeActive()
        {
            try
            {
                return NativeIsThemeActive();
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return 0;
            }
        }
    }
}
