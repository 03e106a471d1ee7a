using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using AlnoZa.AppFxApi;
using AlnoZa.dlhpr_extern;

namespace AlnoZa.Utils
{
    /// <summary>
    /// Runs detection and download tasks for list items on its own worker threads, a few at a time
    /// (the info and content download slots), and reports through its handlers with the item's id
    /// and, for a playlist entry, the entry's id (0 for a single item).
    /// </summary>
    public class VideoDownloadHelper
    {
        /// <summary>What a task does with its item.</summary>
        public enum Mode
        {
            Detect,
            Download,
            ReDetect,
            ReDownloadAll,
            ReDownloadOnlyFailed
        }

        public delegate void OnDetectCompletedEventHandler(ulong itemId, ulong subItemId, object detectedItem);
        public delegate void OnCompletedEventHandler(ulong itemId, ulong subItemId);
        public delegate void OnPlaylistCompletedEventHandler(ulong itemId);
        public delegate void OnFullCompleteEventHandler();
        public delegate void OnProgressEventHandler(ulong itemId, ulong subItemId, object progressData);
        public delegate void OnCalcDownloadSpeedEventHandler(ulong itemId, ulong subItemId, double speedKBps);
        public delegate void OnErrorEventHandler(ulong itemId, ulong subItemId, int errorCode);

        /// <summary>Detection done: the last argument is a DliItem copy holding the title and, in its DliItemInfo, the streams.</summary>
        public OnDetectCompletedEventHandler detectCompletedEventHandler;
        public OnCompletedEventHandler downloadCompletedEventHandler;
        /// <summary>Every download task of a playlist has ended.</summary>
        public OnPlaylistCompletedEventHandler playlistDownloadCompletedEventHandler;
        /// <summary>Every detection task of a playlist has ended.</summary>
        public Action<ulong> playlistDetectCompletedEventHandler;
        /// <summary>The last download task has ended and nothing is left to do.</summary>
        public OnFullCompleteEventHandler fullCompleteEventHandler;
        /// <summary>Download progress as DownloadProgressData (percent, seconds, bytes per second).</summary>
        public OnProgressEventHandler progressEventHandler;
        public OnCalcDownloadSpeedEventHandler calcDownloadSpeedEventHandler;
        /// <summary>A task failed with an error code of VssErrCodes (HTTP status, network or helper code).</summary>
        public OnErrorEventHandler errorEventHandler;

        private class Task
        {
            public DliItem Item;
            public DliItem Parent;          // the playlist whose entry this is, when known
            public ulong ItemId, SubItemId;
            public bool Detect, Paused, Removed;
            public DlhprTransfer Transfer;
        }

        private readonly PropsProvider m_props;
        private readonly object m_presetExtension;
        private readonly ILogWriter m_log;
        private readonly List<Task> m_queue = new List<Task>();
        private readonly List<Task> m_running = new List<Task>();
        private readonly object m_lock = new object();

        /// <summary>
        /// The preset extension names downloaded files when no stream is selected
        /// (DownloadHelpers.BuildOutputFileName).
        /// </summary>
        public VideoDownloadHelper(PropsProvider props, object presetExtension, ILogWriter log)
        {
            m_props = props;
            m_presetExtension = presetExtension;
            m_log = log;
        }

        /// <summary>True when no task is queued, paused or running.</summary>
        public bool IsFinished
        {
            get
            {
                lock (m_lock)
                {
                    return m_queue.Count == 0 && m_running.TrueForAll(t => t.Removed);
                }
            }
        }

        /// <summary>
        /// Queues the item, or for a playlist its entries (checked ones for a download; not yet
        /// completed ones for Download, failed ones for ReDownloadOnlyFailed), at the given queue
        /// position (-1 for the end). An item that already has a task of the kind (detection or
        /// download) is not queued again. Items without an id get a new one.
        /// </summary>
        public void AddTask(DliItem item, Mode mode, int position)
        {
            bool detect = mode == Mode.Detect || mode == Mode.ReDetect;
            DliItemInfo info = (DliItemInfo)item.UserData;
            List<Task> tasks = new List<Task>();
            if (info.Id == 0)
            {
                info.Id = DlhprNative.NewJobId();
            }
            if (!item.IsMultiItem)
            {
                tasks.Add(NewTask(item, null, info.ParentId, detect));
            }
            else if (info.SubItems != null)
            {
                foreach (DliItem sub in info.SubItems)
                {
                    if (detect || (sub.Checked && (mode == Mode.ReDownloadAll
                        || (mode == Mode.Download && sub.State != DliItem.ItemState.Completed)
                        || (mode == Mode.ReDownloadOnlyFailed && sub.State == DliItem.ItemState.Failed))))
                    {
                        ((DliItemInfo)sub.UserData).ParentId = info.Id;
                        tasks.Add(NewTask(sub, item, info.Id, detect));
                    }
                }
            }
            lock (m_lock)
            {
                foreach (Task task in tasks)
                {
                    if (m_queue.Exists(t => t.Item == task.Item && t.Detect == detect) || m_running.Exists(t => t.Item == task.Item && t.Detect == detect))
                    {
                        continue;
                    }
                    if (position < 0 || position > m_queue.Count)
                    {
                        m_queue.Add(task);
                    }
                    else
                    {
                        m_queue.Insert(position++, task);
                    }
                    if (!detect)
                    {
                        // A row whose download waits or runs is not finished, as after the Download button.
                        task.Item.State = DliItem.ItemState.Enqueued;
                    }
                }
            }
            Pump();
        }

        private Task NewTask(DliItem item, DliItem parent, ulong parentId, bool detect)
        {
            DliItemInfo info = (DliItemInfo)item.UserData;
            if (info.Id == 0)
            {
                info.Id = DlhprNative.NewJobId();
            }
            Task task = new Task { Item = item, Parent = parent, Detect = detect, ItemId = parentId != 0 ? parentId : info.Id, SubItemId = parentId != 0 ? info.Id : 0 };
            task.Transfer = detect ? null : new DlhprTransfer(item.Url);
            return task;
        }

        /// <summary>Pauses the item's (or its entries') download tasks. Returns 0, or 1 when it has none.</summary>
        public int PauseItem(DliItem item)
        {
            int result = 1;
            lock (m_lock)
            {
                foreach (Task task in Tasks(item))
                {
                    if (!task.Detect)
                    {
                        task.Paused = true;
                        task.Transfer.Cancel();
                        result = 0;
                    }
                }
            }
            return result;
        }

        /// <summary>Lets the item's paused tasks go on from where they stopped. Returns 0, or 1 when none was paused.</summary>
        public int ResumeItem(DliItem item)
        {
            int result = 1;
            lock (m_lock)
            {
                foreach (Task task in Tasks(item))
                {
                    if (task.Paused)
                    {
                        task.Paused = false;
                        result = 0;
                    }
                }
            }
            Pump();
            return result;
        }

        /// <summary>
        /// Drops the item's tasks without raising anything; running transfers stop. With
        /// deleteFiles, their partly written files are deleted.
        /// </summary>
        public void RemoveTask(DliItem item, bool deleteFiles)
        {
            Remove(Tasks(item), deleteFiles);
        }

        /// <summary>Drops every task without raising anything; running transfers stop.</summary>
        public void RemoveAllTasks()
        {
            List<Task> tasks;
            lock (m_lock)
            {
                tasks = new List<Task>(m_queue);
                tasks.AddRange(m_running);
            }
            Remove(tasks, false);
        }

        /// <summary>Stops and drops every task (as RemoveAllTasks).</summary>
        public void Stop()
        {
            RemoveAllTasks();
        }

        /// <summary>Stops and drops every task at shutdown.</summary>
        public void Close()
        {
            m_closed = true;
            Stop();
        }

        /// <summary>Set by Close: the owner's window may be gone before a task's last answer reaches it.</summary>
        private volatile bool m_closed;

        private List<Task> Tasks(DliItem item)
        {
            ulong id = ((DliItemInfo)item.UserData).Id;
            lock (m_lock)
            {
                List<Task> tasks = m_queue.FindAll(t => t.Item == item || (id != 0 && t.SubItemId != 0 && t.ItemId == id));
                tasks.AddRange(m_running.FindAll(t => t.Item == item || (id != 0 && t.SubItemId != 0 && t.ItemId == id)));
                return tasks;
            }
        }

        private void Remove(List<Task> tasks, bool deleteFiles)
        {
            lock (m_lock)
            {
                foreach (Task task in tasks)
                {
                    task.Removed = true;
                    m_queue.Remove(task);
                    if (task.Transfer != null)
                    {
                        task.Transfer.Cancel();
                    }
                }
            }
            foreach (Task task in tasks)
            {
                if (deleteFiles && task.Transfer != null && task.Transfer.File != null)
                {
                    try
                    {
                        File.Delete(task.Transfer.File);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            Pump();
        }

        /// <summary>Starts queued tasks while slots are free.</summary>
        private void Pump()
        {
            lock (m_lock)
            {
                int infoSlots = Math.Max(1, m_props.get<int>("SlotsForInfoDownload", 2));
                int contentSlots = Math.Max(1, m_props.get<int>("SlotsForContentDownload", 1));
                foreach (Task task in m_queue.ToArray())
                {
                    if (task.Paused || m_running.FindAll(t => t.Detect == task.Detect && !t.Removed).Count >= (task.Detect ? infoSlots : contentSlots))
                    {
                        continue;
                    }
                    m_queue.Remove(task);
                    m_running.Add(task);
                    if (task.Transfer != null)
                    {
                        task.Transfer.Cancelled = false;
                    }
                    new Thread(() =>
                    {
                        try
                        {
                            Run(task);
                        }
                        catch (InvalidOperationException) when (m_closed)
                        {
                        }
                    }) { IsBackground = true }.Start();
                }
            }
        }

        private void Run(Task task)
        {
            object detected = null;
            int code;
            bool listDone, idle, rowEnded = false;
            try
            {
                code = task.Detect ? Detect(task, out detected) : Download(task);
            }
            catch (Exception e)
            {
                code = DlhprNative.ErrorCode(e);
            }
            lock (m_lock)
            {
                m_running.Remove(task);
                if (!task.Removed && code == DlhprTransfer.CancelledCode)
                {
                    m_queue.Insert(0, task);    // paused: it goes on when resumed
                }
                listDone = task.SubItemId != 0 && !m_queue.Exists(t => t.ItemId == task.ItemId && t.Detect == task.Detect)
                    && !m_running.Exists(t => t.ItemId == task.ItemId && t.Detect == task.Detect);
                idle = m_queue.Count == 0 && m_running.TrueForAll(t => t.Removed);
            }
            Pump();
            if (task.Removed || code == DlhprTransfer.CancelledCode)
            {
                return;
            }
            if (code != 0)
            {
                if (m_log != null)
                {
                    m_log.Debug("VideoDownloadHelper: " + task.Item.Url + " failed with " + code);
                }
                errorEventHandler?.Invoke(task.ItemId, task.SubItemId, code);
                // The error handler runs the finish itself once its row has ended (a playlist's row
                // ends only in the playlist handler below), so the row is not finished twice.
                rowEnded = !(task.Parent ?? task.Item).IsInProgress;
            }
            else if (task.Detect)
            {
                detectCompletedEventHandler?.Invoke(task.ItemId, task.SubItemId, detected);
            }
            else
            {
                downloadCompletedEventHandler?.Invoke(task.ItemId, task.SubItemId);
            }
            if (listDone && task.Detect)
            {
                playlistDetectCompletedEventHandler?.Invoke(task.ItemId);
            }
            else if (listDone)
            {
                playlistDownloadCompletedEventHandler?.Invoke(task.ItemId);
            }
            if (idle && !task.Detect && !rowEnded)
            {
                fullCompleteEventHandler?.Invoke();
            }
        }

        /// <summary>
        /// Asks the server about the item's link and makes the detected copy: title, length and,
        /// in its DliItemInfo, the media's stream.
        /// </summary>
        private int Detect(Task task, out object detected)
        {
            VssHelpers.StreamDef stream;
            string title;
            double duration;
            detected = null;
            int code = DlhprNative.Detect(task.Item.Url, out stream, out title, out duration);
            if (code != 0)
            {
                return code;
            }
            DliItemInfo info = new DliItemInfo();
            info.StreamDefs = new List<VssHelpers.StreamDef> { stream };
            DliItem copy = new DliItem(task.Item.Url);
            copy.Title = title;
            copy.Duration = duration;
            copy.UserData = info;
            // Main chooses a stream among the item's own streams before it takes the copy's (and
            // never takes them for a playlist entry), so the item gets them as well.
            ((DliItemInfo)task.Item.UserData).StreamDefs = info.StreamDefs;
            detected = copy;
            return 0;
        }

        /// <summary>
        /// Fetches the item's link into the output folder under the name BuildOutputFileName
        /// gives (with an index when the file exists and may not be overwritten), reporting
        /// progress and speed.
        /// </summary>
        private int Download(Task task)
        {
            DliItemInfo info = (DliItemInfo)task.Item.UserData;
            DlhprTransfer transfer = task.Transfer;
            if (transfer.File == null)
            {
                int index = task.Parent != null ? ((DliItemInfo)task.Parent.UserData).IndexToAddToFileName : -1;
                string folder = string.IsNullOrEmpty(info.OutputFolder) ? m_props.getString("OutputFolder") : info.OutputFolder;
                string file = Path.Combine(folder, DownloadTools.DownloadHelpers.BuildOutputFileName(m_props, task.Item, m_presetExtension, index));
                if (!m_props.getBool("OverrideExistingFiles") && File.Exists(file))
                {
                    file = FileUtils.AppendIndexToFileName(file);
                }
                if (folder.Length > 0)
                {
                    Directory.CreateDirectory(folder);
                }
                transfer.File = info.OutputFileNameAfterDownloading = FileUtils.MakeCorrectPathLenght(file);
                info.StartDownloadTime = DateTime.Now;
            }
            DateTime start = DateTime.Now;
            long startBytes = transfer.Done;
            long connections = DlhprNative.GetNumber(dlhpr.s_pszConfig_downloadThreadCount, m_props.get<int>("NumberOfConnections", 1));
            long speedLimit = DlhprNative.GetNumber(dlhpr.s_pszConfig_maxDownloadSpeed, m_props.get<int>("DownloadMaxSpeed", 0)) * 1024;
            int code = transfer.Run((int)connections, speedLimit, (done, size) =>
            {
                double seconds = (DateTime.Now - start).TotalSeconds;
                double speed = seconds > 0 ? (done - startBytes) / seconds : 0;
                if (task.Removed || task.Paused)
                {
                    return;
                }
                if (size > 0)
                {
                    progressEventHandler?.Invoke(task.ItemId, task.SubItemId, new FreeAllDownload.DownloadProgressData(100.0 * done / size, seconds, speed));
                }
                calcDownloadSpeedEventHandler?.Invoke(task.ItemId, task.SubItemId, speed / 1024);
            });
            if (code == 0)
            {
                info.TotalSize = (ulong)transfer.Done;
            }
            return code;
        }
    }
}
