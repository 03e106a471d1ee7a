using System;
using System.Windows.Forms;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// Window handle helpers.
    /// </summary>
    public static class Methods
    {
        /// <summary>
        /// Wraps a window handle as an owner for dialogs; the wrapper holds only the handle.
        /// </summary>
        public static IWin32Window SafeWin32FromHandle(IntPtr handle)
        {
            return new WindowHandle(handle);
        }

        sealed class WindowHandle : IWin32Window
        {
            public WindowHandle(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; }
        }
    }
}
