using System;
using System.Threading;
using System.Windows.Forms;

namespace AlnoZa.AppFx
{
    /// <summary>
    /// Checks the update directory (BrareniaUrls.UpdateDirectoryUrl) for a version newer than the
    /// running one, and hands the outcome to a callback on the owner's UI thread.
    /// </summary>
    public class UpdateChecker
    {
        private readonly Control owner;
        private readonly Action<UpdateCheckResult, string> completed;

        /// <summary>
        /// completed receives the result and the newest version named by the directory ("" when
        /// the check failed); it runs on owner's thread when owner has a window handle.
        /// </summary>
        public UpdateChecker(Control owner, Action<UpdateCheckResult, string> completed)
        {
            this.owner = owner;
            this.completed = completed;
        }

        /// <summary>The outcome of the last check; NoUpdate before the first.</summary>
        public UpdateCheckResult Result { get; private set; }

        /// <summary>Why the last check failed (a WebExceptionStatus or an HRESULT); 0 once an answer came.</summary>
        public int LastErrorCode { get; private set; }

        /// <summary>
        /// What the available update brings, for the update dialog. The directory gives no release
        /// notes, so this is the new version's number; "" when there is no update.
        /// </summary>
        public string sWhatsNew { get; private set; } = "";

        /// <summary>
        /// Checks for an update. With reportAll every outcome is reported (a check the user asked
        /// for); without it only an available update is. With async the check runs on a worker
        /// thread.
        /// </summary>
        public void checkForUpdate(bool reportAll, bool async)
        {
            if (async)
                new Thread(() => Check(reportAll)) { IsBackground = true }.Start();
            else
                Check(reportAll);
        }

        private void Check(bool reportAll)
        {
            string newVersion = "";
            try
            {
                string answer;
                using (System.Net.WebClient client = new System.Net.WebClient())
                    answer = client.DownloadString(BrareniaUrls.UpdateDirectoryUrl + BrareniaUrls.VersionsAnswerName);
                // The answer is "min|new#dyn"; the newest version stands between '|' and '#'.
                int hash = answer.IndexOf('#');
                string versions = hash < 0 ? answer : answer.Substring(0, hash);
                newVersion = versions.Substring(versions.IndexOf('|') + 1).Trim();
                bool newer = new Version(newVersion) > typeof(UpdateChecker).Assembly.GetName().Version;
                LastErrorCode = 0;
                sWhatsNew = newer ? newVersion : "";
                Result = newer ? UpdateCheckResult.UpdateIsAvailable : UpdateCheckResult.NoUpdate;
            }
            catch (Exception ex)
            {
                LastErrorCode = ex is System.Net.WebException we ? (int)we.Status : ex.HResult;
                Result = UpdateCheckResult.NoConnection;
            }

            if (!reportAll && Result != UpdateCheckResult.UpdateIsAvailable)
                return;
            if (owner != null && owner.IsHandleCreated)
                owner.BeginInvoke(completed, Result, newVersion);
            else
                completed(Result, newVersion);
        }
    }
}
