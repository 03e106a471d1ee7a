/*
 * Wraps a statistics manager and drives the in-app update flow for the main window. Each
 * statistics wrapper returns early when reporting is off and logs any exception instead of letting
 * it reach the caller. When the update check finishes, OnUpdateCheckerComplete asks the user what
 * to do and then either exits or shows the update panel. The install helper is created once and
 * reports progress, completion and errors back through handlers that move onto the UI thread.
 * UpdateLayout switches the panel between a progress state pinned above the status label and a
 * normal state placed under the top of the download view.
 */
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.SlibPinv;
using AlnoZa.Utils;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        #region statMgr wrappers

        /// <summary>
        /// NoInlining keeps the JIT from folding this wrapper into its caller, so it stays a
        /// separate frame in stack traces.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReportMediaItemAdded(int urlType, long downloadedBytes, string additionalParam)
        {
            // When CanReportStats is false the call is dropped silently, so callers never need
            // their own check.
            if (!CanReportStats())
                return;

            try
            {
                // The StatMgrException catch must come before the general Exception catch; C#
                // rejects a specific catch placed after a broader one.
                this.statManager.onMediaItemAdded(urlType, downloadedBytes, additionalParam);
            }
            catch (StatMgrException ex)
            {
                // Testing IsErrorEnabled first avoids building the long concatenated message when
                // error logging is off.
                if (Log.IsErrorEnabled)
                    Log.Error("statistics exception: system error = " + ex.SystemError + " custom error = " + ex.CustomError +
                        " ex.ToString() = " + ex.ToString());
            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("statistics exception: " + ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReportMediaItemDownloaded(int urlType)
        {
            if (!CanReportStats())
                return;

            try
            {
                // Same guard and logging as the wrappers around it; only the manager overload
                // called differs.
                this.statManager.onMediaItemDownloaded(urlType);
            }
            catch (StatMgrException ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("statistics exception: system error = " + ex.SystemError + " custom error = " + ex.CustomError +
                        " ex.ToString() = " + ex.ToString());
            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("statistics exception: " + ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReportMediaItemDownloadedState(bool successful)
        {
            if (!CanReportStats())
                return;

            try
            {
                // Forwards the outcome as onProgramCompleted, not as a per-item download event.
                this.statManager.onProgramCompleted(successful);
            }
            catch (StatMgrException ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("statistics exception: system error = " + ex.SystemError + " custom error = " + ex.CustomError +
                        " ex.ToString() = " + ex.ToString());
            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("statistics exception: " + ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void statistics_onMediaItemDownloaded(int urlType, long downloadedBytes)
        {
            if (!CanReportStats())
                return;

            try
            {
                // Public, unlike most wrappers here, so other classes can report a byte count for
                // a finished item.
                this.statManager.onMediaItemDownloaded(urlType, downloadedBytes);
            }
            catch (StatMgrException ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("statistics exception: system error = " + ex.SystemError + " custom error = " + ex.CustomError +
                        " ex.ToString() = " + ex.ToString());
            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("statistics exception: " + ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReportMediaItemDownloadedPath(int urlType, string additionalParam)
        {
            if (!CanReportStats())
                return;

            try
            {
                this.statManager.onMediaItemDownloaded(urlType, additionalParam);
            }
            catch (StatMgrException ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("statistics exception: system error = " + ex.SystemError + " custom error = " + ex.CustomError +
                        " ex.ToString() = " + ex.ToString());
            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("statistics exception: " + ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReportMediaItemDownloadedDetailed(int urlType, long downloadedBytes, string additionalParam)
        {
            // Guarded only by a null check on statManager rather than by CanReportStats, unlike
            // the other wrappers in this region.
            if (this.statManager == null)
                return;

            try
            {
                this.statManager.onMediaItemDownloaded(urlType, downloadedBytes, additionalParam);
            }
            catch (StatMgrException ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("statistics exception: system error = " + ex.SystemError + " custom error = " + ex.CustomError +
                        " ex.ToString() = " + ex.ToString());
            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("statistics exception: " + ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void statistics_onDownloadMediaItemFailed(int errorCode, string url = "")
        {
            if (!CanReportStats())
                return;

            try
            {
                // A null or empty url selects the one-argument overload, so an empty string is
                // never passed to the manager; the default value "" takes this path.
                if (string.IsNullOrEmpty(url))
                    this.statManager.onDownloadMediaItemFailed(errorCode);
                else
                    this.statManager.onDownloadMediaItemFailed(errorCode, url);
            }
            catch (StatMgrException ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("statistics exception: system error = " + ex.SystemError + " custom error = " + ex.CustomError +
                        " ex.ToString() = " + ex.ToString());
            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("statistics exception: " + ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void statistics_onConvertMediaItemFailed(int errorCode)
        {
            if (!CanReportStats())
                return;

            try
            {
                this.statManager.onConvertMediaItemFailed(errorCode);
            }
            catch (StatMgrException ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("statistics exception: system error = " + ex.SystemError + " custom error = " + ex.CustomError +
                        " ex.ToString() = " + ex.ToString());
            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("statistics exception: " + ex.ToString());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void statistics_flushStatistics()
        {
            if (!CanReportStats())
                return;

            try
            {
                // Reports are sent on through the manager's flushStatistics, under the same guard
                // and logging as the other wrappers.
                this.statManager.flushStatistics();
            }
            catch (StatMgrException ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("statistics exception: system error = " + ex.SystemError + " custom error = " + ex.CustomError +
                        " ex.ToString() = " + ex.ToString());
            }
            catch (Exception ex)
            {
                if (Log.IsErrorEnabled)
                    Log.Error("statistics exception: " + ex.ToString());
            }
        }

        #endregion statMgr wrappers

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCloseBannerClick(object sender, EventArgs e)
        {
            // Hides the whole progress area before the layout is recomputed, so
            // LayoutStartupControls sees the controls already hidden.
            this.contentPanel.Visible = false;
            this.updateStatusLabel.Visible = false;
            this.downloadProgressBar.Visible = false;

            LayoutStartupControls();

            // GetInstallHelper creates the helper if none exists yet, so Stop may be called on a
            // fresh, idle instance.
            GetInstallHelper().Stop();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateLayout(bool showProgress = false)
        {
            if (showProgress)
            {
                this.contentPanel.Visible = true;
                // Puts the panel directly above the status label; for example, label Top 500 and
                // panel Height 40 give panel Top 460.
                this.contentPanel.Top = this.statusLabel.Top - this.contentPanel.Height;
                // Spans the download view minus its scroller, plus 2 pixels.
                this.contentPanel.Width = this.downloadView.Width - this.downloadView.ScrollerWidth + 2;

                // The update label starts one pixel above the panel, so the two overlap by a
                // single pixel.
                this.updateStatusLabel.Top = this.contentPanel.Top - 1;
                this.updateStatusLabel.Width = this.contentPanel.Width;

                // The bar starts at 1, not 0, before the first progress event arrives.
                this.downloadProgressBar.Position = 1;
                this.downloadProgressBar.Visible = true;

                this.logoBox.Visible = false;
                this.productLabel.Text = "Converting service";
                this.helpLinkLabel.Visible = false;

                // Anchoring to the bottom keeps the progress panel above the status label when the
                // window is resized.
                this.contentPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                this.updateStatusLabel.Anchor = this.contentPanel.Anchor;
            }
            else
            {
                // Concatenating with "" turns the result into a string, and a null result becomes
                // an empty label.
                this.productLabel.Text = "" + Programs.GetHumanName(this.ProgramId);

                this.helpLinkLabel.Visible = true;
                // Places the help link at the right edge of the product label, one pixel higher.
                this.helpLinkLabel.Location = new Point(this.productLabel.Left + this.productLabel.Width, this.productLabel.Top - 1);
                this.helpLinkLabel.Text = "";

                this.contentPanel.Top = this.downloadView.Top;
                this.contentPanel.Width = this.downloadView.Width - this.downloadView.ScrollerWidth;

                this.updateStatusLabel.Width = this.contentPanel.Width;
                this.logoBox.Visible = true;
                // In the normal state the update label sits just below the panel instead of
                // overlapping it.
                this.updateStatusLabel.Top = this.contentPanel.Top + this.contentPanel.Height;

                // With no update checker the current visibility of both controls is left as it is.
                if (this.updateChecker != null)
                {
                    // Both controls are shown only when the last check found an update.
                    this.contentPanel.Visible = this.updateChecker.Result == UpdateCheckResult.UpdateIsAvailable;
                    this.updateStatusLabel.Visible = this.updateChecker.Result == UpdateCheckResult.UpdateIsAvailable;
                }

                this.contentPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                this.updateStatusLabel.Anchor = this.contentPanel.Anchor;
            }

            LayoutStartupControls();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnUpdateCheckerComplete(UpdateCheckResult result, string sNewVersion)
        {
            switch (result)
            {
                case UpdateCheckResult.UpdateIsAvailable:
                    {
                        // Calling GetInstallHelper creates the helper if needed; while it is
                        // running, a new result is ignored so the dialog does not appear again.
                        if (GetInstallHelper().IsRunning)
                            return;

                        // Stays 0 if the dialog throws, so a failed dialog falls through to the
                        // branch that shows the update panel.
                        int mbResult = 0;
                        try
                        {
                            mbResult = dlforms.showUpdateAvailable(this.updateChecker.sWhatsNew, Programs.GetHumanName(ProgramId));
                        }
                        catch (Exception ex1)
                        {
                            Log.Error("error: " + ex1.ToString());
                        }

                        // A result of 3 closes the program through OnExitClick; any other value
                        // shows the update panel.
                        if (mbResult == 3)
                        {
                            OnExitClick(this, null);
                            return;
                        }

                        // UpdateLayout(false) may set visibility from the checker's result, so the
                        // next two lines force both controls visible regardless.
                        UpdateLayout(false);
                        this.contentPanel.Visible = true;
                        this.updateStatusLabel.Visible = true;
                    }
                    break;

                case UpdateCheckResult.NoUpdate:
                    // Outside app mode an up-to-date result produces no message.
                    if (this.IsInAppMode)
                    {
                        MessageBox.Show((string)GetVersionUpToDateMessage(), Programs.GetHumanName(ProgramId),
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    break;

                case UpdateCheckResult.NoConnection:
                    {
                        // The warning text includes the checker's LastErrorCode.
                        string sMessage = string.Concat("Failed to check for updates: " + updateChecker.LastErrorCode, " (", ")");

                        this.ShowMessageBox(sMessage,
                            this.MainProgId,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private DownloadInstallHelper GetInstallHelper()
        {
            // Created lazily on first use; the three handlers are attached only at creation, so
            // they are wired exactly once.
            if (this.installHelper == null)
            {
                this.installHelper = new DownloadInstallHelper(DvsMain.Log, this.ProgramId);
                this.installHelper.progressEventHandler = new DownloadInstallHelper.OnProgressEventHandler(OnDownloadProgress);
                this.installHelper.completedEventHandler = new DownloadInstallHelper.OnCompletedEventHandler(Main_OnDownloadInstallHelperCompleted);
                // An error from the helper calls HideModalBanner, which restores the normal
                // layout.
                this.installHelper.errorEventHandler = new DownloadInstallHelper.OnErrorEventHandler(HideModalBanner);
            }

            return this.installHelper;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDownloadProgress(double eventFiringPercent)
        {
            // Helper events can arrive on another thread; Invoke runs this method again on the UI
            // thread and blocks the caller until it finishes.
            if (this.InvokeRequired)
            {
                this.Invoke(new VoidDoubleDelegate(this.OnDownloadProgress),
                    new object[] { eventFiringPercent });
                return;
            }

            // Progress events are dropped while the bar is hidden, for example after
            // OnCloseBannerClick.
            if (this.downloadProgressBar.Visible)
            {
                // The cast truncates, so 57.9 percent shows as 57.
                this.downloadProgressBar.Position = (int)eventFiringPercent;
                // Update repaints the bar at once instead of waiting for the message loop.
                this.downloadProgressBar.Update();
            }
        }

        /// <summary>The program id this build runs as.</summary>
        private Programs.ID ProgramId
        {
            // Recomputed from Id on every read; nothing is cached.
            get { return Programs.GetProgramID(Id); }
        }

        /// <summary>A failed installer download takes the progress area away again.</summary>
        private void HideModalBanner()
        {
            // Uses the same marshaling pattern as OnDownloadProgress, so the layout is changed
            // only on the UI thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(HideModalBanner));
                return;
            }
            UpdateLayout(false);
        }

        /// <summary>The new version's installer is there: the window closes so that it can run.</summary>
        private void Main_OnDownloadInstallHelperCompleted()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(Main_OnDownloadInstallHelperCompleted));
                return;
            }
            // The normal layout is restored before OnExitClick is called with an empty EventArgs.
            UpdateLayout(false);
            OnExitClick(this, EventArgs.Empty);
        }
    }
}
