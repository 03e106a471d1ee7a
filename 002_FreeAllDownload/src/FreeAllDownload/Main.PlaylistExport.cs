/*
 * Handles the end of a download batch for the main window. Once every item in the download view
 * has reached a final state, it can pass the finished audio files to
 * VideoFunctions.CreateITunesPlaylist, then records that batch so later exports skip it.
 * ProcessDownloadedItems drives this: it calls AllItemsFinished, then ExportToItunes, which
 * gathers files through CollectPlayableFiles and TryAddAudioFile and builds the playlist on a
 * worker thread guarded by itunesLock. SaveM3uPlaylist writes an M3U of the same not-yet-recorded
 * completed items to the output folder. The shared downloadedItems list ties these steps together,
 * and static helpers write extra debug lines through the static this_ window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using AlnoZa.VideoUtils;
using AlnoZa.DialogForms;
using AlnoZa.AppFxApi;
using AlnoZa.AppFx;
using AlnoZa.Utils;
using System.Windows.Forms;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        /// <summary>
        /// Logs only when EnableExtraDebugLogs is above 1. At that setting, the first line (sent at
        /// level 1) and the item (sent at level 0) both pass WriteExtraDebugLog's own check. The
        /// setting is read through the static this_ window.
        /// </summary>
        public static void WriteExtraDebugLogDBG(string sFirstLine, DliItem it = null)
        {
            if (this_.GetProvider().get<int>(SettingKey.EnableExtraDebugLogs.ToString(), 0) > 1)
            {
                if (!string.IsNullOrEmpty(sFirstLine))
                    WriteExtraDebugLog(sFirstLine, 1);

                if (it != null)
                    WriteExtraDebugLog(it);
            }
        }

        /// <summary>
        /// Has no body, so a category change does nothing in this part of the class.
        /// </summary>
        public void OnCategoryChanged()
        {
            
        }

        /// <summary>
        /// Runs when a download finishes and refreshes that item's view. Only when every item in
        /// the view is cancelled, completed or failed does it export to iTunes (if iTunes is
        /// installed and CreateITunesPlaylist is on) and then refill downloadedItems.
        /// </summary>
        void ProcessDownloadedItems(ulong itemId)
        {
            Log.Debug("ALL DOWNLOADED");
            m_bShowOfferScreen = true;

            if (Log.IsDebugEnabled)
                Log.Debug("OnDownloadCompleted FindCompletedDliItem " + itemId );

            DliItem dlItemToConvert;
            // Stops early when the id matches no top-level item, so nothing is updated or
            // exported.
            if (!TryFindTopItem(itemId, out dlItemToConvert))
                return;

            UpdateItemView(dlItemToConvert);

            Log.Debug("iTunesHelper.IsITtunesInstalled " + iTunesHelper.IsITtunesInstalled);
            Log.Debug("GetProvider().getBool(AppFxApi.Defs.PN.CreateITunesPlaylist " + GetProvider().getBool(Defs.PN.CreateITunesPlaylist.ToString()));
            bool bIsConvertible = AllItemsFinished();
            Log.Debug("ALL DOWNLOADED. bIsConvertible " + bIsConvertible);

            // The export must run before downloadedItems is refilled, because CollectPlayableFiles
            // skips items already in that list. In the other order, the batch that just finished
            // would be left out of the playlist.
            if (iTunesHelper.IsITtunesInstalled && GetProvider().getBool(Defs.PN.CreateITunesPlaylist.ToString()) && bIsConvertible)
                ExportToItunes();

            if (!bIsConvertible)
                return;

            // Rebuilt from scratch with every finished item, failed and cancelled ones included,
            // so the next export and M3U only cover items that finish after this point.
            downloadedItems.Clear();

            foreach (DliItem it in downloadView.Items)
            {
                if (it.State == DliItem.ItemState.Cancelled || it.State == DliItem.ItemState.Completed || it.State == DliItem.ItemState.Failed)
                    downloadedItems.Add(it);
            }
        }

        /// <summary>
        /// A new M3U is built on every call, so nothing carries over from an earlier save. Items
        /// already in downloadedItems or not completed are skipped. A single item adds itself,
        /// while a multi-item adds only its checked sub-items, each filtered again by
        /// AddPlaylistTrack.
        /// </summary>
        private void SaveM3uPlaylist()
        {
            if (Log.IsDebugEnabled)
                Log.Debug("GoToLibrary");

            m3uPlaylist = new M3U();
            foreach (DliItem it in downloadView.Items)
            {
                if (downloadedItems.Contains(it) || it.State != DliItem.ItemState.Completed)
                    continue;

                DliItemInfo diItemInfo = ((DliItemInfo)it.UserData);

                if (!it.IsMultiItem)
                {
                    AddPlaylistTrack(it);
                    continue;
                }

                foreach (DliItem itSub in diItemInfo.CheckedSubItems)
                {
                    AddPlaylistTrack(itSub);
                }
            }

            m3uPlaylist.Save(GetProvider().getString(Defs.PN.OutputFolder.ToString()));
        }

        /// <summary>
        /// Adds nothing for a null item, an item that is not completed, one without DliItemInfo, or
        /// one with no downloaded file name.
        /// </summary>
        void AddPlaylistTrack(DliItem it)
        {
            if (it == null) return;

            if (it.State != DliItem.ItemState.Completed) return;

            DliItemInfo info = it.UserData as DliItemInfo;
            if (info == null) return;

            if (string.IsNullOrEmpty(info.OutputFileNameAfterDownloading)) return;
            
            // The converted file when there is one (the download is deleted after conversion).
            string file = File.Exists(info.OutputFileNameAfterConversion) ? info.OutputFileNameAfterConversion : info.OutputFileNameAfterDownloading;
            // The title is the chosen file name without its extension, and the duration is cut to
            // a whole number by the int cast.
            m3uPlaylist.AddTrack(Path.GetFileNameWithoutExtension(file),
                            file,
                            (int)info.TotalDuration);
        }

        /// <summary>
        /// The file list is filled before the worker thread starts and is not changed afterwards,
        /// so the thread and the message box below run side by side.
        /// </summary>
        private void ExportToItunes()
        {
            if (Log.IsDebugEnabled)
                Log.Debug("FindNotSupportedByItunes");

            IList<string> fileNames = new List<string>();
            bool bAnyUnsupported = CollectPlayableFiles(fileNames);

            Thread thrCreateiTunesPlaylist = new Thread(new ParameterizedThreadStart(CreateItunesPlaylistThread));
            thrCreateiTunesPlaylist.Start(fileNames);

            if (bAnyUnsupported && GetProvider().getBool(SettingKey.AskAboutItunesUnsupportedFiles.ToString()))
            {
                RestoreWindow();
                CheckedMessageBox msgBox = new CheckedMessageBox(this);
                bool dontShowAgain = false;
                msgBox.Show(
                    "An iTunes playlist was created." +
                    "\nCertain formats (MP4, OGG, WMA) are not supported by iTunes and need to be converted before importing them to iTunes." +
                    "\nTo convert them, use Advanced > Convert from the File Opener menu.", 
                    "FreeYouTubeToMP3 Converter", 
                    "You can change this behavior in the preferences.",
                    ref dontShowAgain, 
                    CheckedMessageBox.BtnsMode.SingleBtn);
                // Ticking the box stores false, so the warning stays hidden until the preference
                // is turned back on.
                GetProvider().set(SettingKey.AskAboutItunesUnsupportedFiles.ToString(), !dontShowAgain);
            }
        }

        /// <summary>
        /// Runs on its own thread. The name comes out as "FYT2MP3  - " plus the UTC short date,
        /// with two spaces because the prefix ends in one and the format adds another. A null or
        /// empty list skips the call, and any exception is logged and dropped, so the thread always
        /// reaches the exit log.
        /// </summary>
        void CreateItunesPlaylistThread(object oFileNames)
        {
            Log.Debug("CreateiTunesPlaylist calback STARTED");

            try
            {
                IList<string> fileNames = oFileNames as IList<string>;
                StringBuilder sb = new StringBuilder("FYT2MP3 ");
                sb.AppendFormat(" - {0}", DateTime.UtcNow.ToShortDateString());

                if (fileNames != null && fileNames.Count > 0)
                {
                    // Serializes playlist creation when export threads from several batches
                    // overlap.
                    lock (itunesLock)
                    {
                        VideoFunctions.CreateITunesPlaylist(fileNames, sb.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                Log.Debug("CreateiTunesPlaylist calback error " + e);
            }

            Log.Debug("CreateiTunesPlaylist calback EXITED");
        }

        /// <summary>
        /// true if there are any unsupported files 
        /// </summary>
        private bool CollectPlayableFiles(IList<string> fileNames)
        {
            bool anyNotitunesSupported = false;
            DliItemInfo iinfo;
            foreach (DliItem it in downloadView.Items)
            {
                // Same filter as SaveM3uPlaylist, except that Instagram photo items are also left
                // out.
                if (!downloadedItems.Contains(it) && it.State == DliItem.ItemState.Completed && (it.UserData as DliItemInfo).UrlType != (int)AlnoZa.dlhpr_extern.UrlType.k_INSTAGRAM_PHOTO)
                {
                    iinfo = it.UserData as DliItemInfo;
                    if (!it.IsMultiItem)
                        anyNotitunesSupported = TryAddAudioFile(it, fileNames) || anyNotitunesSupported;
                    else
                    {
                        foreach (DliItem multiSub in iinfo.CheckedSubItems)
                        {
                            // The call sits before || so it always runs. With the flag first,
                            // short-circuiting would stop adding files once one unsupported file
                            // had been seen.
                            anyNotitunesSupported = TryAddAudioFile(multiSub, fileNames) || anyNotitunesSupported;
                        }
                    }
                }
            }
            return anyNotitunesSupported;
        }

        /// <summary>
        /// Returns true only for a completed Convert item whose file is not .mp3, .aac or .m4a
        /// (compared ignoring case), and such a file is not added. For example, song.M4A is added
        /// and returns false, while clip.ogg returns true. Items of any other kind neither add a
        /// file nor set the flag.
        /// </summary>
        private bool TryAddAudioFile(DliItem it, IList<string> fileNames)
        {
            bool anyNotitunesSupported = false;
            DliItemInfo info = it.UserData as DliItemInfo;
            string completeFileName = File.Exists(info.OutputFileNameAfterConversion) ?
                                            info.OutputFileNameAfterConversion :
                                            info.OutputFileNameAfterDownloading;
            if (it.Kind == DliItem.ItemKind.Convert && it.State == DliItem.ItemState.Completed)
            {
                if (String.Compare(Path.GetExtension(completeFileName), ".mp3", true) == 0 ||
                    String.Compare(Path.GetExtension(completeFileName), ".aac", true) == 0 ||
                    String.Compare(Path.GetExtension(completeFileName), ".m4a", true) == 0)
                    fileNames.Add(completeFileName);
                else
                    anyNotitunesSupported = true;
            }
            return anyNotitunesSupported;
        }

        /// <summary>
        /// True when every item is cancelled, completed or failed, and also for an empty view. The
        /// loop does not stop at the first unfinished item, so every item's state is logged; once
        /// ret is false, the &amp;= keeps it false.
        /// </summary>
        private bool AllItemsFinished()
        {
            bool ret = true;
            foreach (DliItem it in downloadView.Items)
            {
                Log.Debug("IfAllConvertedFilesExist it.Url" + it.Url + " it.State" + it.State);

                if (it.State != DliItem.ItemState.Cancelled && it.State != DliItem.ItemState.Completed && it.State != DliItem.ItemState.Failed)
                    ret &= false;
            }
            return ret;
        }

        /// <summary>
        /// Does nothing unless the ShutDown setting is on and, when a real extender is present (not
        /// null and not DummyExtender), its own ShutDown value is also true. On OK it stops
        /// downloads before calling Functions.Shutdown and exiting the application.
        /// </summary>
        private void ShowShutdownWarning()
        {
            if (!GetProvider().getBool(Defs.PN.ShutDown.ToString()))
                return;

            if (appExtender != null && !(appExtender is DummyExtender) && !(bool)appExtender.Get(Defs.PN.ShutDown))
                return;

            ShutDownWarningForm f = new ShutDownWarningForm(this);
            DialogResult res = f.ShowModal();

            if (res == DialogResult.OK)
            {
                Log.Debug("REALLY SHUTDOWN");
                ShutdownDownloads();
                Functions.Shutdown(false, true);
                Application.Exit();
            }
        }

        /// <summary>The running main window, for the static debug helpers.</summary>
        static Main this_;
        /// <summary>
        /// Items already counted in a finished batch, which SaveM3uPlaylist and
        /// CollectPlayableFiles skip.
        /// </summary>
        readonly List<DliItem> downloadedItems = new List<DliItem>();
        /// <summary>
        /// Shared by all playlist worker threads of this window.
        /// </summary>
        readonly object itunesLock = new object();
        /// <summary>
        /// Replaced on each SaveM3uPlaylist call and filled through AddPlaylistTrack, which needs
        /// it set first.
        /// </summary>
        M3U m3uPlaylist;

        /// <summary>
        /// Writes the line to the log when extra debug logs are switched on (EnableExtraDebugLogs
        /// above 0); the level is the lowest setting that shows it.
        /// </summary>
        static void WriteExtraDebugLog(string text, int level = 0)
        {
            // For example, with the setting at 1, level 0 lines are written and level 1 lines are
            // not; with no window set, nothing is logged.
            if (this_ != null && this_.GetProvider().get<int>(SettingKey.EnableExtraDebugLogs.ToString(), 0) > level)
                Log.Debug(text);
        }

        /// <summary>
        /// Writes one line such as "Title [Completed] url -&gt; path". The path is the converted
        /// file name, or the downloaded name when that is null, and it is empty when the item has
        /// no DliItemInfo.
        /// </summary>
        static void WriteExtraDebugLog(DliItem item)
        {
            DliItemInfo info = item.UserData as DliItemInfo;
            WriteExtraDebugLog(string.Format("{0} [{1}] {2} -> {3}", item.Title, item.State, item.Url,
                info == null ? "" : info.OutputFileNameAfterConversion ?? info.OutputFileNameAfterDownloading));
        }
    }
}
