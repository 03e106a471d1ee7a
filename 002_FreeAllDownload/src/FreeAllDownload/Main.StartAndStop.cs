/*
 * Starts, cancels and stops downloads for the items in the main window's download list, and
 * numbers output file names before a batch begins. StartDownload checks the proxy login and
 * numbers pending items. It then either queues one item, or enqueues every startable item, checks
 * free disk space and hands those items to the download helper, and it keeps system sleep off
 * while a batch is pending. CleanUp removes queued tasks, deletes output and log files, and turns
 * sleep back on once the cancel-all button is disabled. outputIndex and finishPending carry state
 * between these calls, and outputIndex is read and advanced under fileNameLock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.DialogForms;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        #region Private methods
        /// <summary>
        /// Runs once per arming: the timer that raised the tick disables itself, the wait form is
        /// closed, and the URL stored in pollTimer.Tag is processed. A null or empty Tag ends the
        /// tick with nothing processed.
        /// </summary>
        private void OnPollTick(object sender, EventArgs e)
        {
            (sender as System.Windows.Forms.Timer).Enabled = false;

            waitForm.CloseForm();

            string url = pollTimer.Tag as string;
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            ProcessUrls(url, true, false, false, false, false);
        }

        private void StartDownload(DliItem item)
        {
            Log.Info(DebugMessages.StringTable.Get(12094));

            // A proxy with credentials must pass CheckProxy before anything starts; if the check
            // fails, the method returns without numbering, queuing or logging any item. Without
            // credentials the check is skipped entirely.
            if (bAuthRequired && CheckProxy(false))
            {
                UpdateProxySettings();
            }
            else if (bAuthRequired)
            {
                return;
            }

            LogItemDebugInfo(DebugMessages.StringTable.Get(12132), item);
            LogCurrentPreset();

            List<DliItem> itemsToStart = new List<DliItem>();

            // Numbers are assigned before any queuing, so each item's file name index is already
            // set when its task is added; items that already have an index keep it.
            AssignFileNameIndexes();

            if (GetProvider().getBool(Defs.PN.TagsEditingEnabled.ToString()))
            {
                AssignTrackNumbers();
            }

            // A single item is checked with CanStartItem(item, true) and queued; in this method,
            // the disk space check and task creation below happen only on the start-all path.
            if (item != null)
            {
                if (!CanStartItem(item, true))
                {
                    return;
                }

                QueueItem(item);
            }
            else
            {
                bool hasItems = false;

                foreach (DliItem listItem in downloadView.Items)
                {
                    // Items that fail CanStartItem(listItem, false) are skipped; each accepted
                    // item is enqueued, counted in processingItems for total progress and kept for
                    // task creation after the disk check.
                    if (!CanStartItem(listItem, false))
                    {
                        continue;
                    }

                    EnqueueItems(listItem);
                    hasItems = true;
                    processingItems.Add(listItem);
                    RefreshItemProgress(listItem);
                    itemsToStart.Add(listItem);
                }

                if (hasItems)
                {
                    // Check free space on output folder
                    ulong freeSpace;
                    // Free space is checked after the items were enqueued, so on failure
                    // CleanUp(null) removes the queued tasks, deletes the checked rows' files and
                    // resets their state before returning.
                    if (!HasEnoughDiskSpace(null, out freeSpace))
                    {
                        MessageBox.Show(string.Format(Utility.ResMan.GetString(DebugMessages.StringTable.Get(12152), DebugMessages.StringTable.Get(12160)),
                            GuiUtils.FormatFileSize(freeSpace, false),
                            Path.GetPathRoot(getOutputFolder())), getMainFormParent(),
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);

                        CleanUp(null);
                        return;
                    }

                    // Tasks are added while holding setSystemProxyLocker, so other code locking
                    // the same object waits until the whole batch is registered.
                    lock (setSystemProxyLocker)
                    {
                        if (itemsToStart.Count > 0)
                        {
                            foreach (DliItem toStart in itemsToStart)
                            {
                                AddDownloadTask(toStart, false);
                            }
                        }
                    }
                }
            }

            // System sleep is turned off only when no batch is already pending, so a second start
            // during a running batch does not call DeactivateSystemSleep again; CleanUp turns
            // sleep back on.
            if (!finishPending)
            {
                int previousState = SysUtils.DeactivateSystemSleep();
                Log.Debug(string.Format(DebugMessages.StringTable.Get(12166), previousState));
            }

            finishPending = true;

            UpdateControlStates();
            UpdateStatusInfo();

            Log.Debug(DebugMessages.StringTable.Get(12234));
        }

        private void AddDownloadTask(DliItem item, bool force = false)
        {
            CreateDownloadHelper().AddTask(item, VideoDownloadHelper.Mode.Download, -1);
        }

        /// <summary>
        /// Walks the list from the last row to the first, so lower rows get lower numbers, and
        /// numbers only Ready or PreReady items whose index is 0 or less. Example: outputIndex 1
        /// and three plain Ready rows 0, 1, 2 give row 2 index 1, row 1 index 2, row 0 index 3, and
        /// outputIndex ends at 4.
        /// </summary>
        private void AssignFileNameIndexes()
        {
            lock (fileNameLock)
            {
                if (!GetProvider().getBool(SettingKey.EnumerateOutputFileNames.ToString()))
                {
                    return;
                }

                int index = outputIndex;

                for (int i = downloadView.Items.Count - 1; i >= 0; i--)
                {
                    DliItem item = downloadView.Items[i];

                    if (item.State == DliItem.ItemState.Ready
                        || item.State == DliItem.ItemState.PreReady)
                    {
                        DliItemInfo itemInfo = item.UserData as DliItemInfo;

                        if (itemInfo.IndexToAddToFileName <= 0)
                        {
                            // A multi item takes the running index and reserves CheckedVideoCount
                            // numbers (index 5 with 3 checked videos moves the counter to 8), or
                            // gets 1 with SeparateEnumeration on and leaves the counter alone. Its
                            // checked sub-items get their zero-based position, or Count - position
                            // - 1 with ReverseEnumeration, so three children get 0, 1, 2 or 2, 1,
                            // 0.
                            if (item.IsMultiItem)
                            {
                                if (GetProvider().getBool(SettingKey.SeparateEnumeration.ToString()))
                                {
                                    itemInfo.IndexToAddToFileName = 1;
                                }
                                else
                                {
                                    itemInfo.IndexToAddToFileName = index;
                                    index += item.CheckedVideoCount;
                                }

                                foreach (DliItem child in itemInfo.CheckedSubItems)
                                {
                                    ((DliItemInfo)child.UserData).IndexToAddToFileName =
                                        GetProvider().getBool(SettingKey.ReverseEnumeration.ToString())
                                        ? itemInfo.CheckedSubItems.Count - itemInfo.CheckedSubItems.IndexOf(child) - 1
                                        : itemInfo.CheckedSubItems.IndexOf(child);
                                }

                                continue;
                            }

                            itemInfo.IndexToAddToFileName = index++;
                        }
                    }
                }

                outputIndex = index;
            }
        }

        /// <summary>
        /// Numbers one item the same way as AssignFileNameIndexes, but without the state and
        /// existing-index checks, so any earlier index of the item is replaced and the counter
        /// advances again.
        /// </summary>
        private void AssignFileNameIndex(DliItem item)
        {
            lock (fileNameLock)
            {
                if (!GetProvider().getBool(SettingKey.EnumerateOutputFileNames.ToString()))
                {
                    return;
                }

                int index = outputIndex;
                DliItemInfo itemInfo = item.UserData as DliItemInfo;

                if (item.IsMultiItem)
                {
                    if (GetProvider().getBool(SettingKey.SeparateEnumeration.ToString()))
                    {
                        itemInfo.IndexToAddToFileName = 1;
                    }
                    else
                    {
                        itemInfo.IndexToAddToFileName = index;
                        index += item.CheckedVideoCount;
                    }

                    foreach (DliItem child in itemInfo.CheckedSubItems)
                    {
                        ((DliItemInfo)child.UserData).IndexToAddToFileName =
                            GetProvider().getBool(SettingKey.ReverseEnumeration.ToString())
                            ? itemInfo.CheckedSubItems.Count - itemInfo.CheckedSubItems.IndexOf(child) - 1
                            : itemInfo.CheckedSubItems.IndexOf(child);
                    }
                }
                else
                {
                    itemInfo.IndexToAddToFileName = index++;
                }

                outputIndex = index;
            }
        }

        /// <summary>
        /// With an item, only that item's files are deleted through DeleteItemFiles. With null,
        /// every download and conversion task is removed, every checked row has its output files
        /// deleted and its state reset, and then the log files in the configured output folder are
        /// deleted.
        /// </summary>
        private void CleanUp(DliItem item)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug(DebugMessages.StringTable.Get(12272));
            }

            LogItemDebugInfo(DebugMessages.StringTable.Get(12302), item);

            if (item != null)
            {
                DeleteItemFiles(item, true);
            }
            else
            {
                CreateDownloadHelper().RemoveAllTasks();
                EnsureMediaConverter().removeAllTasks();
                // Waits one second after the tasks are removed and before their files are deleted.
                System.Threading.Thread.Sleep(1000);

                foreach (DliItem listItem in downloadView.Items)
                {
                    if (!listItem.Checked)
                    {
                        continue;
                    }

                    if (!listItem.IsMultiItem)
                    {
                        // Each deletion has its own try block and errors are ignored, so a missing
                        // or locked file does not stop the other deletions or the state reset.
                        try
                        {
                            File.Delete((listItem.UserData as DliItemInfo).OutputFileNameAfterDownloading);
                        }
                        catch
                        {
                        }

                        try
                        {
                            File.Delete((listItem.UserData as DliItemInfo).OutputFileNameAfterConversion);
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        DliItemInfo itemInfo = listItem.UserData as DliItemInfo;

                        foreach (DliItem child in itemInfo.CheckedSubItems)
                        {
                            if (!child.Checked)
                            {
                                continue;
                            }

                            try
                            {
                                File.Delete((child.UserData as DliItemInfo).OutputFileNameAfterDownloading);
                            }
                            catch
                            {
                            }

                            try
                            {
                                File.Delete((child.UserData as DliItemInfo).OutputFileNameAfterConversion);
                            }
                            catch
                            {
                            }
                        }

                        DownloadTools.DownloadHelpers.DeleteLogFiles(itemInfo.OutputFolder, false);
                    }

                    ResetItemState(listItem, 0ul);
                }

                DownloadTools.DownloadHelpers.DeleteLogFiles(GetProvider().getString(Defs.PN.OutputFolder.ToString()), true);
            }

            UpdateControlStates();
            UpdateStatusInfo();

            // This must come after UpdateControlStates, because finishPending is taken from the button
            // state that call sets.
            finishPending = cancelAllButton.Enabled;
            // The preset combo is usable only while cancel-all is disabled, that is, while no
            // batch is pending.
            SetPresetComboEnabled(!cancelAllButton.Enabled);

            // Sleep is re-enabled once nothing is pending, pairing with the DeactivateSystemSleep
            // call made when the batch started.
            if (!finishPending)
            {
                int previousState = SysUtils.ActivateSystemSleep();
                Log.Debug(string.Format(DebugMessages.StringTable.Get(12314), previousState));
            }

            if (Log.IsDebugEnabled)
            {
                Log.Debug(DebugMessages.StringTable.Get(12378));
            }
        }

        /// <summary>
        /// Collects the items that are Downloading, Paused, Converting or Processing into a
        /// separate list, passes each to ProcessDownloadItem with true, and stops the download
        /// helper only after all of them were handled. Items in any other state are left alone.
        /// </summary>
        private void StopActiveDownloads()
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug(DebugMessages.StringTable.Get(12408));
            }

            IList<DliItem> activeItems = new List<DliItem>();

            foreach (DliItem item in downloadView.Items)
            {
                if (item.State == DliItem.ItemState.Downloading
                    || item.State == DliItem.ItemState.Paused
                    || item.State == DliItem.ItemState.Converting
                    || item.State == DliItem.ItemState.Processing)
                {
                    activeItems.Add(item);
                }
            }

            foreach (DliItem item in activeItems)
            {
                ProcessDownloadItem(item, true);
            }

            CreateDownloadHelper().Stop();

            if (Log.IsDebugEnabled)
            {
                Log.Debug(DebugMessages.StringTable.Get(12442));
            }
        }
        #endregion

        /// <summary>Items started in this run; they count towards the total progress until the list is cleared.</summary>
        readonly List<DliItem> processingItems = new List<DliItem>();
        /// <summary>
        /// Guards outputIndex and the index assignments in AssignFileNameIndexes and
        /// AssignFileNameIndex, so two numbering passes do not interleave and hand out the same
        /// number.
        /// </summary>
        readonly object fileNameLock = new object();
        /// <summary>
        /// Held by StartDownload while it adds the batch's download tasks.
        /// </summary>
        readonly object setSystemProxyLocker = new object();
        /// <summary>Next number for output file names (EnumerateOutputFileNames).</summary>
        int outputIndex;
        /// <summary>True from the start of a batch until its finishing actions have run.</summary>
        bool finishPending;

        /// <summary>Caption of the messages shown over the main window.</summary>
        private string getMainFormParent()
        {
            return Text;
        }

        /// <summary>
        /// Status info here consists only of the total progress.
        /// </summary>
        private void UpdateStatusInfo()
        {
            RefreshTotalProgress();
        }

        /// <summary>The proxy in use needed a login: its credentials are set.</summary>
        bool bAuthRequired
        {
            // False when no proxy is set or it has no credentials; StartDownload then skips the
            // proxy check.
            get { return webProxy != null && webProxy.Credentials != null; }
        }
    }
}
