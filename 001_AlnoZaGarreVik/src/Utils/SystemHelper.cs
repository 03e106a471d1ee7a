using System;
using AlnoZa.AppFx;
using AlnoZa.DialogForms;

namespace AlnoZa.Utils
{
    /// <summary>
    /// Start-up services of the system: the crash handler and the GPU transcoder check.
    /// </summary>
    public static class SystemHelper
    {
        /// <summary>
        /// Whether a GPU transcoder can be used; Available is the default value.
        /// </summary>
        public enum ETranscoderAvailability
        {
            Available,
            NotAvailable
        }

        /// <summary>
        /// Installs the crash handler: an exception that no code catches is written to the log
        /// before the process ends; one on the window's thread is logged and the program goes on.
        /// The handle stays zero, as no native crash reporter is loaded.
        /// </summary>
        public static void createCrashHandler(ref IntPtr handle)
        {
            handle = IntPtr.Zero;
            AppDomain.CurrentDomain.UnhandledException += (sender, e) => DvsMain.Log.Error("Unhandled exception: " + e.ExceptionObject);
            System.Windows.Forms.Application.ThreadException += (sender, e) => DvsMain.Log.Error("Unhandled exception: " + e.Exception);
        }

        /// <summary>
        /// Looks for a GPU transcoder. The GPU encoders are native libraries that this build does
        /// not ship, so none is found: NotAvailable with kGpu_None.
        /// </summary>
        public static ETranscoderAvailability GetTranscoderAvailability(out EGpuTranscoder type)
        {
            type = EGpuTranscoder.kGpu_None;
            return ETranscoderAvailability.NotAvailable;
        }
    }
}
