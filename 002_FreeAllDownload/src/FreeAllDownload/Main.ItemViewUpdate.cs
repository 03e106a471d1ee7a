/*
 * Finishes a playlist row once its tasks end, refreshes a row's view, and saves an item's caption
 * tracks as SRT files. ProcessPlaylistItem moves itself to the UI thread and finds the top item by
 * id. It sets the playlist's duration, ready flag and estimated size, then waits while any checked
 * entry is still active. Only after that does it call UpdateItemView to refresh status, progress,
 * controls and the downloaded list, and report statistics for a completed or failed playlist.
 * DownloadSubtitleFile fetches each caption URL to a temporary file beside the media, converts it
 * and deletes it.
 */
#region

using System;
using System.IO;
using System.Net;

using AlnoZa.AppFx;

using AlnoZa.Utils;

#endregion

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        #region Methods

        private void ProcessPlaylistItem(ulong id)
        {
            // From a worker thread, Invoke runs this same method on the UI thread and the worker
            // waits for it, so everything below runs only on the UI thread.
            if (InvokeRequired)
            {
                VideoDownloadHelper.OnPlaylistCompletedEventHandler handler =
                    new VideoDownloadHelper.OnPlaylistCompletedEventHandler(ProcessPlaylistItem);
                Invoke(handler, new object[] { id });
                return;
            }

            DliItem item;
            if (!TryFindTopItem(id, out item))
                return;

            // Only a playlist row is finished here; a single item returns without any change.
            if (!item.IsMultiItem)
                return;

            item.Duration = (int) (item.UserData as DliItemInfo).SelectedVideosDuration;
            (item.UserData as DliItemInfo).ItemsReadyToDownload = true;
            DownloadTools.DownloadHelpers.UpdateEstimatedSize(item, true);

            // While any checked entry is neither Completed, Failed nor Cancelled, the row is left
            // for a later call, though the duration, flag and size above are already updated.
            if (HasActiveCheckedSubItems(item))
                return;

            UpdateItemView(item);

            if (!CollectStatistics)
                return;

            // Statistics go out only for Completed or Failed; a playlist in any other state
            // reports nothing.
            if (item.State == DliItem.ItemState.Completed)
            {
                ReportMediaItemDownloadedPath((item.UserData as DliItemInfo).UrlType,
                                              (item.UserData as DliItemInfo).OriginalUrl);
            }
            else if (item.State == DliItem.ItemState.Failed)
            {
                statistics_onDownloadMediaItemFailed((int) (item.UserData as DliItemInfo).LastError,
                                                     (item.UserData as DliItemInfo).OriginalUrl);
            }
        }

        private bool HasActiveCheckedSubItems(DliItem item) 
        {
            if (item == null)
                return false;

            DliItemInfo itemInfo = item.UserData as DliItemInfo;
            // A missing info object, or no checked entries, counts as nothing active, so such a
            // playlist goes straight on to its finish.
            if (itemInfo == null || itemInfo.CheckedSubItems == null || itemInfo.CheckedSubItems.Count == 0)
                return false;

            foreach(DliItem cur in itemInfo.CheckedSubItems)
            {
                if (cur.State != DliItem.ItemState.Completed && cur.State != DliItem.ItemState.Failed && cur.State != DliItem.ItemState.Cancelled)
                    return true;
            }
            return false;

        }

        private void UpdateItemView(DliItem item)
        {
            UpdateItemStatus(item);
            RefreshItemProgress(item);
            UpdateControlStates();

            if (playlistForm != null)
                playlistForm.DisableControls((item.UserData as DliItemInfo).Id);

            // Only completed items are added to the downloaded list, once (NotifyItemCompleted may have added it).
            if (item.State == DliItem.ItemState.Completed && !downloadItems.Contains(item))
                downloadItems.Add(item);

            downloadView.Refresh(true);
            UpdateStatusBar();
            ProcessViewItems();
        }

        private void DownloadSubtitleFile(DliItem item)
        {
            DliItemInfo itemInfo = item.UserData as DliItemInfo;

            if (itemInfo.CcUrls == null || itemInfo.CcUrls.Length == 0)
                return;

            // The converted file is preferred when it exists, so the captions are named after the
            // final media.
            string fileName = File.Exists(itemInfo.OutputFileNameAfterConversion)
                                  ? itemInfo.OutputFileNameAfterConversion
                                  : itemInfo.OutputFileNameAfterDownloading;
            fileName = FileUtils.CutFileNameSuffix(fileName, Path.GetExtension(fileName));

            string[] ccUrls = itemInfo.CcUrls;
            for (int i = 0; i < ccUrls.Length; i++)
            {
                string url = ccUrls[i];

                WebClient client = new WebClient();
                // The proxy is set only when GetWebProxy returns one; otherwise the client keeps
                // its default.
                if (GetWebProxy() != null)
                    client.Proxy = GetWebProxy();
                // The caption track is first saved under the media name without its extension as a
                // temporary file, then converted to SRT and deleted, so each track reuses the same
                // temporary name.
                client.DownloadFile(url, fileName);

                string language = "";
                try
                {
                    // The language is the text between "lang=" and the next "&" or the end, e.g.
                    // "...lang=en&fmt=x" gives "en"; without "lang=" it stays empty. If parsing
                    // throws, it is logged and the language stays empty.
                    int start = url.IndexOf("lang=");
                    if (start != -1)
                    {
                        start += 5;
                        int end = url.IndexOf("&", start);
                        language = url.Substring(start, (end == -1 ? url.Length : end) - start);
                    }
                }
                catch (Exception ex)
                {
                    DvsMain.Log.Debug("Failed to parse subtitle url " + url + ", error " + ex.ToString());
                }

                // A missing language becomes "_unknown". A found one is appended with no
                // separator: a temporary name "clip" with "en" gives "clipen.srt", and without a
                // language gives "clip_unknown.srt".
                if (language == "")
                    language = "_unknown" + language;

                string destFileName = Path.GetFileNameWithoutExtension(fileName) + language;
                destFileName = destFileName + ".srt";
                destFileName = Path.Combine(Path.GetDirectoryName(fileName), destFileName);

                // An existing SRT is not overwritten; an indexed name is used, so two tracks in
                // the same language both survive.
                if (File.Exists(destFileName))
                    destFileName = FileUtils.AppendIndexToFileName(destFileName);

                Google2SRTConverter.SaveToSrt(fileName, destFileName);

                // A failed delete is only logged and the loop continues.
                try
                {
                    File.Delete(fileName);
                }
                catch (Exception ex)
                {
                    DvsMain.Log.Debug("Failed to delete subtitle file, error " + ex.ToString());
                }
            }
        }

        #endregion

        /// <summary>
        /// Updating the status bar amounts to refreshing the total progress.
        /// </summary>
        private void UpdateStatusBar()
        {
            RefreshTotalProgress();
        }
    }
}
