using AlnoZa.Utils;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// Downloads and starts the installer of a program's update, reporting progress, completion
    /// and errors through the handlers. Nothing in this program starts such a download (an update
    /// is offered through the update dialog instead), so the helper is never running.
    /// </summary>
    public class DownloadInstallHelper
    {
        public delegate void OnProgressEventHandler(double percent);

        public delegate void OnCompletedEventHandler();

        public delegate void OnErrorEventHandler();

        public DownloadInstallHelper(ILogWriter log, Programs.ID programId)
        {
        }

        public OnProgressEventHandler progressEventHandler { get; set; }

        public OnCompletedEventHandler completedEventHandler { get; set; }

        public OnErrorEventHandler errorEventHandler { get; set; }

        /// <summary>Whether an installer download is under way; never, see the class summary.</summary>
        public bool IsRunning => false;

        /// <summary>Stops a running download; with none running there is nothing to stop.</summary>
        public void Stop()
        {
        }
    }
}
