/*
 * Turns the results of URL and playlist detection into items in the download list.
 * ParseUrlsFromText passes input text to dlhpr and then trims or reorders the returned list when
 * the input holds a YouTube playlist link. CreateItem builds an item in the Opening state and
 * attaches a DliItemInfo as its UserData, which ProcessUrlsCompleted later reads back.
 * ProcessUrlsCompleted is a PlaylistParser completion handler. It moves onto the UI thread, reads
 * leading '$' metadata entries, and then marks the item as a ready playlist or as failed. It may
 * also start downloading and report statistics. The two Ask methods show a dialog with a checkbox
 * and save both the answer and the don't-ask-again choice in the settings provider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Text;

namespace FreeAllDownload
{
    using AlnoZa.AppFx;
    using AlnoZa.AppFxApi;
    using AlnoZa.Utils;
    using AlnoZa.Presets;
    using AlnoZa.VideoUtils;

    public partial class Main : DvsMain
    {
        /// <summary>
        /// Completion callback for a playlist lookup. itemInfo holds metadata entries and
        /// playlistUrls holds the entries found, both joined by the same table separator. An empty
        /// playlistUrls either re-queues a subtype 1 link or marks the item failed.
        /// </summary>
        private void ProcessUrlsCompleted(uint itemId, int errorCode, string itemInfo, string playlistUrls)
        {
            List<string> separators, urlNames;
            string title, user, thumbnailUrl;
            List<string> playlistEntries;
            DliItem di;
            DliItemInfo di_info;
            int pos;
            string err;
            TestResult testResult;

            // The parser can complete on a worker thread. The handler re-enters itself through
            // Invoke, so every step after this runs on the UI thread, where the item and view
            // updates happen.
            if(InvokeRequired)
            {
                PlaylistParser.OnCompletedEventHandler handler = new PlaylistParser.OnCompletedEventHandler(ProcessUrlsCompleted);
                Invoke(handler, new object[] { itemId, errorCode, itemInfo, playlistUrls });
                return;
            }

            separators = new List<string>();
            separators.Add(DebugMessages.StringTable.GetString(11662));
            urlNames = new List<string>();
            if(!string.IsNullOrEmpty(itemInfo))
                urlNames = new List<string>(itemInfo.Split(separators.ToArray(), StringSplitOptions.RemoveEmptyEntries));
            title = null;
            user = null;
            thumbnailUrl = null;
            playlistEntries = new List<string>();

            // An item that is no longer among the top items is ignored, for example one removed
            // while detection was running.
            TryFindTopItem(itemId, out di);
            if(di == null)
                return;
            di_info = di.UserData as DliItemInfo;
            // When no playlist entries come back for a subtype 1 link, the item is removed and its
            // original URL is added again through ProcessUrls.
            if(string.IsNullOrEmpty(playlistUrls) && di_info.OriginalUrlSubtype == 1)
            {
                RemoveItem(di, false);
                // The item is removed first, so the re-added URL does not sit next to a stale
                // entry.
                ProcessUrls(di_info.OriginalUrl, false, true, true, false, false);
                return;
            }

            // Metadata entries come first and start with '$'. The loop stops at the first entry
            // that does not, so a '$' entry placed after a normal entry is not read. Empty entries
            // were already removed by the split, so index 0 always exists.
            for(int i = 0; i < urlNames.Count && urlNames[i][0] == '$'; i++)
            {
                // For each recognised prefix, the value is the text that begins one character
                // after the position where the marker string is found.
                if(urlNames[i].StartsWith(DebugMessages.StringTable.GetString(11668)))
                {
                    pos = urlNames[i].IndexOf(DebugMessages.StringTable.GetString(11684));
                    if(pos != -1)
                        title = urlNames[i].Substring(pos + 1);
                }
                else if(urlNames[i].StartsWith(DebugMessages.StringTable.GetString(11690)))
                {
                    pos = urlNames[i].IndexOf(DebugMessages.StringTable.GetString(11704));
                    if(pos != -1)
                        user = urlNames[i].Substring(pos + 1);
                }
                else if(urlNames[i].StartsWith(DebugMessages.StringTable.GetString(11710)))
                {
                    pos = urlNames[i].IndexOf(DebugMessages.StringTable.GetString(11726));
                    if(pos != -1)
                        thumbnailUrl = urlNames[i].Substring(pos + 1);
                    // An entry without the marker leaves thumbnailUrl null.
                    if(thumbnailUrl != null && thumbnailUrl.StartsWith(DebugMessages.StringTable.GetString(11732)))
                        thumbnailUrl = DebugMessages.StringTable.GetString(11740) + thumbnailUrl;
                }
            }

            // Title is only overwritten when metadata supplied one, while user and thumbnail are
            // assigned even when null.
            if(!string.IsNullOrEmpty(title))
                di.Title = title;
            di.ThumbnailUrl = thumbnailUrl;
            di.User = user;

            // WaitOne(0) checks the exit event without blocking. If exit was requested, the
            // metadata stays on the item but the view is not updated.
            if(appExitRequestedEvent.WaitOne(0))
                return;

            UpdateItemView(di);
            if(playlistUrls.Length > 0)
                playlistEntries = new List<string>(playlistUrls.Split(separators.ToArray(), StringSplitOptions.RemoveEmptyEntries));

            if(playlistEntries.Count > 0)
            {
                di.Kind = DliItem.ItemKind.Playlist;
                // In the playlist branch the title is assigned again, including a null value.
                di.Title = title;
                di.User = user;
                (di.UserData as DliItemInfo).InfoDetectedSuccessfully = true;
                // The list shows the playlist label, the number of entries and the items word in
                // the format column, instead of a media format.
                di.SelectedFormat = string.Format(DebugMessages.StringTable.GetString(11776), GetPlaylistText(), playlistEntries.Count, GetItemsText());
                // ProcessPlaylistUrls gets the playlist item's thumbnail along with the entries.
                ProcessPlaylistUrls(di, playlistEntries, di.Thumbnail);
                di.State = DliItem.ItemState.Ready;
                RefreshItems();
                UpdateControlStates();
                getBannerParamsAndShowBannerInThread(3000);

                bool fromCommandLine = !string.IsNullOrEmpty(CommandLineHelper.Urls) || !string.IsNullOrEmpty(CommandLineHelper.UrlsFilePath);
                // Auto-download starts when the saved setting is on, or when the URLs came from
                // the command line with its AutoDownload flag, or when the autoDownloadEnabled
                // field is set.
                if(GetProvider().getBool(SettingKey.AutoDownload.ToString()) || (fromCommandLine && CommandLineHelper.AutoDownload) || autoDownloadEnabled)
                {
                    // The file name index is assigned before StartDownload.
                    AssignFileNameIndex(di);
                    StartDownload(di);
                }

                if(!(appExtender is DummyExtender))
                    appExtender.DoAction(Defs.ACT.UpdateSize, this, EstimateTotalSize(), null, null);
            }
            else
            {
                di.State = DliItem.ItemState.Failed;
                // The component error code is mapped to an internal code. The stored message is
                // filled only if empty, and falls back to the generic detection error when the
                // code has no text of its own.
                di_info.LastError = VssErrCodes.ComponentErrorToInternalError((uint)errorCode);
                if(string.IsNullOrEmpty(di_info.LastErrorMessage))
                {
                    err = GetErrorText(di_info.LastError);
                    if(string.IsNullOrEmpty(err))
                        err = GetDetectionErrorText();
                    di_info.LastErrorMessage = err;
                }
                SetItemError(di, di_info.LastError, GetDetectionErrorText());

                // Test logging runs only when EnableTestLogs equals 1. With
                // RemoveUrlAfterProcessing, the last argument of WriteTestLog records whether the
                // item was removed without an exception.
                if(GetProvider().get<int>(SettingKey.EnableTestLogs.ToString(), 0) == 1)
                {
                    testResult = TestResult.DetectionFailed;
                    if(CommandLineHelper.RemoveUrlAfterProcessing)
                    {
                        try
                        {
                            RemoveItems(new List<DliItem>() { di });
                            WriteTestLog(di, testResult, true);
                        }
                        catch(Exception)
                        {
                            WriteTestLog(di, testResult, false);
                        }
                    }
                    else
                    {
                        WriteTestLog(di, testResult, true);
                    }
                }

                // A failed item may be the last one still running, so the overall completion
                // handler is checked here too.
                if(AllItemsFinished())
                    HandleFullComplete();
            }

            if(!CollectStatistics)
                return;
            // Items still in pendingItems are not reported as added.
            if(pendingItems.Contains(di))
                return;
            if(CollectStatisticsExtMethod)
                ReportMediaItemAddedWithName(di_info.UrlType, di_info.OriginalUrl);
            else
                ReportMediaItemAdded(di_info.UrlType);
        }

        /// <summary>
        /// Returns null for null or empty input. Otherwise it returns the list of URLs that dlhpr
        /// parsed, which may be empty.
        /// </summary>
        private IList<string> ParseUrlsFromText(string u)
        {
            string playlistPrefix;
            if(string.IsNullOrEmpty(u))
                return null;

            if(DvsMain.Log.IsDebugEnabled)
                DvsMain.Log.Debug("ParseUrlsFromInputString: " + u);

            playlistPrefix = "https://www.youtube.com/playlist?list=";
            string url = playlistPrefix + DebugMessages.StringTable.GetString(11884);
            int st = u.IndexOf(url);
            // The input is replaced when this playlist URL is found and at most 3 characters
            // follow it. Example: the URL at index 0 with u.Length equal to url.Length + 2 gives 2
            // <= 3, so it is replaced.
            if((st != -1) && (u.Length - url.Length - st <= 3))
                u = DownloadTools.DownloadHelpers.ReplacementPlaylistUrl;
            string parsedUrls = "";
            // dlhpr writes at most bufferSize characters into the builder. Setting Length and
            // Capacity to 0 afterwards drops the large buffer.
            uint bufferSize = 28000;
            this.Cursor = Cursors.WaitCursor;
            StringBuilder sb = new StringBuilder((int)bufferSize);
            dlhpr.parseUrlsFromText(u, sb, bufferSize);
            parsedUrls = sb.ToString();
            sb.Length = 0;
            sb.Capacity = 0;
            this.Cursor = Cursors.Default;
            List<string> urlNames = new List<string>();
            if(!string.IsNullOrEmpty(parsedUrls))
            {
                List<string> separators = new List<string>() { DebugMessages.StringTable.GetString(11890) };

                urlNames = new List<string>(parsedUrls.Split(separators.ToArray(), StringSplitOptions.RemoveEmptyEntries));
            }
            DvsMain.Log.Debug("   [http]: " + u.Length.ToString());
            {
                int prefixIndex = u.IndexOf(playlistPrefix);
                // The prefix is 38 characters long. When it appears at index 0 and u is at most 41
                // characters (a list id of up to 3 characters), a result of 25 URLs is cut to the
                // first 10.
                if((prefixIndex >= 0) && (u.Length <= prefixIndex + playlistPrefix.Length + 3) && (urlNames.Count > 10))
                {
                    urlNames.RemoveRange(10, urlNames.Count - 10);
                }

                // Unless ParseDMPlaylists is on, a playlist input keeps only its first parsed URL,
                // which makes the reversal below a no-op.
                if((prefixIndex >= 0) && !GetProvider().getBool(SettingKey.ParseDMPlaylists.ToString()) && (urlNames.Count > 1))
                {
                    urlNames.RemoveRange(1, urlNames.Count - 1);
                }

                if((prefixIndex >= 0) && (urlNames.Count > 1))
                {
                    // When a playlist input still has more than one URL, the list is returned in
                    // reverse order.
                    urlNames.Reverse();
                }

                return urlNames;
            }
        }

        private DliItem CreateItem(string url)
        {
            DliItem di;
            DliItemInfo di_info;
            if(DvsMain.Log.IsDebugEnabled)
                DvsMain.Log.Debug("CreateDliItem: ");
            // The item starts in the Opening state, and its DliItemInfo holds detection data such
            // as the original URL and the last error.
            di = new DliItem(url);
            di_info = new DliItemInfo();
            di.UserData = di_info;
            di.State = DliItem.ItemState.Opening;
            return di;
        }

        private void RestoreWindow()
        {
            // A minimised window is restored and activated so the dialog that follows appears in
            // front of the user.
            if(WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;

            Activate();
        }

        private bool AskPasteAsPlaylist(string url)
        {
            CheckedMessageBox messageBox;
            bool dontAskAgain;
            DialogResult dlgResult;

            messageBox = new CheckedMessageBox(this);
            dontAskAgain = false;
            RestoreWindow();
            dlgResult = messageBox.Show(GetAppTitle(), GetPasteAsPlaylistQuestion(), (string)GetDontAskAgainText2(), ref dontAskAgain);

            // The answer is saved as PasteVideoAsPlaylist and then read back from the provider, so
            // the return value matches what was stored. A ticked checkbox turns off
            // AskToPastePlaylist.
            GetProvider().set(SettingKey.PasteVideoAsPlaylist.ToString(), dlgResult == DialogResult.Yes);
            GetProvider().set(SettingKey.AskToPastePlaylist.ToString(), !dontAskAgain);
            return GetProvider().getBool(SettingKey.PasteVideoAsPlaylist.ToString());
        }

        private void AskPasteAddedUrls(string urlString, string urlName)
        {
            DialogResult result;
            bool dontAskAgain;
            string strMessageText;
            // Nothing is shown or saved once the user has chosen not to be asked again.
            if(!GetProvider().getBool(SettingKey.AskToPasteAddedUrls.ToString()))
                return;

            CheckedMessageBox messageBox = new CheckedMessageBox(this);
            dontAskAgain = false;
            strMessageText = "";
            // Without a URL name, the message leaves out the name and uses the shorter format
            // string.
            if(string.IsNullOrEmpty(urlName))
                strMessageText = string.Format(DebugMessages.StringTable.GetString(12010), new object[] { GetItemsText(), urlString, GetPasteQuestionText(), GetPasteHintText() });
            else
                strMessageText = string.Format(DebugMessages.StringTable.GetString(12048), new object[] { GetItemsText(), urlName, urlString, GetPasteQuestionText(), GetPasteHintText() });
            RestoreWindow();
            result = messageBox.Show(GetAppTitle(), strMessageText, (string)GetDontAskAgainText2(), ref dontAskAgain);
            // The answer is saved as PasteAddedUrls, and a ticked checkbox clears
            // AskToPasteAddedUrls so later calls return at once.
            GetProvider().set(SettingKey.PasteAddedUrls.ToString(), result == DialogResult.Yes);
            GetProvider().set(SettingKey.AskToPasteAddedUrls.ToString(), !dontAskAgain);
        }

        private void RefreshItems()
        {
            downloadView.Refresh(true);
        }

        private string GetDetectionErrorText()
        {
            return AlnoZa.YouTubeResources.Strings.DetectionError;
        }

        private static string GetItemsText()
        {
            return AlnoZa.Resources.CommonData.Videos;
        }

        private static string GetPasteAsPlaylistQuestion()
        {
            return AlnoZa.YouTubeResources.Strings.PasteAsPlaylistQuestion;
        }

        private static string GetPasteQuestionText()
        {
            return AlnoZa.YouTubeResources.Strings.PasteAgainQuestion;
        }

        private static string GetPasteHintText()
        {
            return AlnoZa.YouTubeResources.Strings.PasteAgainHint;
        }
    }
}
