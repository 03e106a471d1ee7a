namespace FreeAllDownload
{
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;

        public partial class dlmgr
        {
            /// <summary>
            /// Cdecl must match how the native library exports this function, or the stack is left
            /// unbalanced after the call. The uint parameter means a negative count cannot be
            /// passed.
            /// </summary>
            [DllImport("dlmgr.dll", EntryPoint = "dlmgr_setDownloadThreadCount", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern void dlmgr_setDownloadThreadCount(uint count);

            /// <summary>
            /// The download id crosses as a 64-bit value, and the int error code is returned
            /// exactly as the native library gives it.
            /// </summary>
            [DllImport("dlmgr.dll", EntryPoint = "dlmgr_getErrorCode", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
            public static extern int dlmgr_getErrorCode(ulong dlID);

            private const string DllName = "dlmgr.dll";

            [MethodImpl(MethodImplOptions.NoInlining)]
            public dlmgr()
            {
                // Runtime initialization runs before this instance is passed to the next call.
                InitializeRuntime();
                RegisterInstance(this);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void InitializeRuntime()
            {
                ResourceHost.AppBootstrap.Initialize();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool ReturnsTrue()
            {
                return true;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool ReturnsFalse()
            {
                return false;
            }
        }
    }
