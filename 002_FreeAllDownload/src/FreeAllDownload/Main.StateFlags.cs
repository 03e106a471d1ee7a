/*
 * Keeps two statistics flags behind one shared lock so any thread can read or write them. It also
 * starts an update check on a new thread unless one is still running, and opens the help page
 * chosen by program ID. Each flag property copies its field into a local while holding stateLock
 * and returns that copy after the lock is released.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Presets;
using AlnoZa.RockIdHelper;
using AlnoZa.Resources;
using AlnoZa.SlibPinv;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using FreeAllDownload.Resources;
using Timer = System.Windows.Forms.Timer;
using AlnoZa.AdsHelper;
using AlnoZa.YouTubeResources;
using AlnoZa.AppFxApi;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        private bool CollectStatistics
        {
          get
          {
            object lockMeObj = stateLock;
            bool returnValue;
            // Monitor.Enter paired with Exit in finally does what a lock block does: the lock is
            // released even if the body throws.
            Monitor.Enter(lockMeObj);
            try
            {
              returnValue = collectStatisticsValue;
            }
            finally
            {
              Monitor.Exit(lockMeObj);
            }
            return returnValue;
          }
          set
          {
            object lockMeObj = stateLock;
            Monitor.Enter(lockMeObj);
            try
            {
              collectStatisticsValue = value;
            }
            finally
            {
              Monitor.Exit(lockMeObj);
            }
          }
        }

    	/// <summary>
    	/// Guarded by the same stateLock as CollectStatistics, so both flags share one lock and one is never
    	/// held while waiting on the other.
    	/// </summary>
    	private bool CollectStatisticsExtMethod
        {
          get
          {
            object lockMeObj = stateLock;
            bool returnValue;
            Monitor.Enter(lockMeObj);
            try
            {
              returnValue = collectStatisticsExtMethodValue;
            }
            finally
            {
              Monitor.Exit(lockMeObj);
            }
            return returnValue;
          }
          set
          {
            object lockMeObj = stateLock;
            Monitor.Enter(lockMeObj);
            try
            {
              collectStatisticsExtMethodValue = value;
            }
            finally
            {
              Monitor.Exit(lockMeObj);
            }
          }
        }

        private void StartBackgroundThread(object sender, EventArgs e)
        {
            // A thread that is still running blocks a second one; a finished or never-started
            // thread is replaced.
            if (backgroundThread != null && backgroundThread.IsAlive)
                return;

            backgroundThread = new Thread(CheckForUpdates);
            // CheckForUpdates runs through the parameterized start and receives true boxed as its
            // object argument.
            backgroundThread.Start(true);
        }
        
        private void OnHelpLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string sUrl;

            Programs.ID dlID = Programs.GetProgramID(Id);

            // Only this program ID opens the shared download help address; every other ID uses the
            // address from the string table.
            if (dlID == Programs.ID.FreeDailymotionDownload)
            {
                // A result of 0 is taken as success and ends the handler; any other result is
                // logged together with the address that failed.
                if (NetUtils.OpenUrlInBrowser(DownloadTools.DownloadHelpers.HelpUrl) == 0)
                    return;

                Log.Error(DebugMessages.StringTable.GetString(25976) +
                    DownloadTools.DownloadHelpers.HelpUrl +
                    DebugMessages.StringTable.GetString(26018));
                return;
            }

            sUrl = DebugMessages.StringTable.GetString(26046);
            
            if (NetUtils.OpenUrlInBrowser(sUrl) == 0)
                return;
            
            Log.Error(DebugMessages.StringTable.GetString(26130) + 
                sUrl + 
                DebugMessages.StringTable.GetString(26172));
        }

        /// <summary>
        /// Being readonly keeps the lock object fixed, so every caller locks the same instance.
        /// </summary>
        readonly object stateLock = new object();
        bool collectStatisticsValue;
        bool collectStatisticsExtMethodValue;
        /// <summary>The update check running in the background.</summary>
        Thread backgroundThread;
    }
}
