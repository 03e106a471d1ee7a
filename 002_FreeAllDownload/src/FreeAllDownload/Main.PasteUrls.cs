/*
 * Turns pasted text into download-list rows. ProcessUrls parses the text into URLs, screens each
 * by length, shape and duplication, and inserts a row for it. It then registers the row with
 * dlhpr, which returns a normalized URL, a type code, a subtype and an id, and these route the row
 * to the video download helper or the playlist parser. Helper settings are pushed to dlhpr before
 * any URL is registered, and the whole batch runs under the stateHandle lock. ApplyPresetSettings
 * separately copies the selected preset into MediaConverter's static audio and video settings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlnoZa.AppFx;
using AlnoZa.AppFxApi;
using AlnoZa.Controls;
using AlnoZa.DialogForms;
using AlnoZa.Presets;
using AlnoZa.Properties;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using DownloadListItem = AlnoZa.Utils.DliItem;

namespace FreeAllDownload
{
    public partial class Main : DvsMain
    {
        /// <summary>
        /// Returns without change when no preset is selected; otherwise the audio fields go to
        /// setAudioPreset before the video fields go to setVideoPreset. GetSelectedPreset is called
        /// again for each field, so each value is whatever it returns at that moment.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyPresetSettings()
        {
            if (Log.IsTraceEnabled)
                Log.Trace("Setting convert preset");
            if (GetSelectedPreset() == null)
                return;

            AlnoZa.VideoUtils.MediaConverter.setAudioPreset(GetSelectedPreset().AudioFormat, GetSelectedPreset().AudioBitrate, GetSelectedPreset().AudioSampleRate, GetSelectedPreset().AudioChannels);
            AlnoZa.VideoUtils.MediaConverter.setVideoPreset(GetSelectedPreset().VideoCodec, GetSelectedPreset().Container, GetSelectedPreset().VideoFrameRate, GetSelectedPreset().VideoBitrate, GetSelectedPreset().VideoWidth, GetSelectedPreset().VideoHeight, true);
            Log.Debug(string.Format("Using preset #{0}. A:{1}k/{2}/{3} ch.", GetSelectedPreset().AudioFormat, GetSelectedPreset().AudioBitrate, GetSelectedPreset().AudioSampleRate, GetSelectedPreset().AudioChannels));
            Log.Debug(String.Format("Using preset = {0} container = {1} fps = {2} bitrate = {3}", GetSelectedPreset().VideoCodec, GetSelectedPreset().Container, GetSelectedPreset().VideoFrameRate, GetSelectedPreset().VideoBitrate));
            if (Log.IsTraceEnabled)
                Log.Trace("Convert preset set");
        }

        /// <summary>
        /// Decides from the program ID resolved from Id, not from the combo itself, except for the
        /// two downloader IDs, which also look at the current selection.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsPresetComboEnabled()
        {
            int index = presetComboBox.SelectedIndex;
            switch (Programs.GetProgramID(Id))
            {
                case Programs.ID.FreeYouTubeToiPhoneConverter:
                case Programs.ID.FreeYouTubeToiPodConverter:
                case Programs.ID.FreeYouTubeToMP3Converter:
                    return true;
                case Programs.ID.FreeDailymotionDownload:
                case Programs.ID.FreeYTVDownloader:
                    // For the two downloader IDs the first entry disables the combo: SelectedIndex
                    // 0, or -1 with nothing selected, gives false, while 2 gives true. The three
                    // converter IDs above always give true, and every other ID gives false.
                    if (index > 0)
                        return true;
                    else
                        return false;
                case Programs.ID.FreeYouTubeToDVDConverter:
                case Programs.ID.FreeYouTubeUploader:
                case Programs.ID.FreeAudioCDToMP3Converter:
                case Programs.ID.FreeDVDVideoConverter:
                case Programs.ID.FreeAudioToFlashConverter:
                default:
                    return false;

            }
        }

        /// <summary>
        /// Shows an information box owned by this form, with text and caption from the resource
        /// strings, and returns the button pressed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DialogResult ShowNoUrlsMessage(string InstructionText)
        {
            return MessageBoxEx.Show(this, AlnoZa.Properties.Resources.strNoURLs, AlnoZa.Properties.Resources.cption_NoURL_pasted, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Main paste pipeline. bFromUpdater suppresses the final no-URLs message, bForceVideo
        /// skips playlist detection, and checkForKnownUrls false skips the duplicate check.
        /// bFromQuickButtons also records each new row in pendingItems, and bAppendToEnd adds rows
        /// at the end instead of inserting them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessUrls(string dataText, bool bFromUpdater, bool bForceVideo = false, bool checkForKnownUrls = true, bool bFromQuickButtons = false, bool bAppendToEnd = false)
        {
            if (Log.IsDebugEnabled)
                Log.Debug("Check 3D option state");

            // Null or empty text returns before any helper property is written.
            if (string.IsNullOrEmpty(dataText))
                return;

            // The playlist video limit comes from settings but is forced to 20 while m_bActivated
            // is false. Like the next two values, it is set on dlhpr before the first addJob_raw
            // call so that the helper sees it for every URL in this paste.
            var videoCount = GetProvider().getInt(SettingKey.MaxVideoCountForPlaylist.ToString());
            if (!m_bActivated)
            {
                videoCount = 20;
            }

            dlhpr.setProperty(dlhpr.s_pszConfig_videoCountLimitForPlaylists, videoCount.ToString());

            // The last preset index is passed as text to the property named by
            // s_pszConfig_instagramType.
            var lastPresetIndex = GetProvider().getInt(Defs.PN.LastPresetIndex.ToString());
            dlhpr.setProperty(dlhpr.s_pszConfig_instagramType, lastPresetIndex.ToString());

            bool show3dFormats = GetProvider().Get(SettingKey.Show3DFormats.ToString(), false);
            // The helper takes this flag as the literal text "true" or "false".
            dlhpr.setProperty(dlhpr.s_pszConfig_optionsShow3DFormats, (show3dFormats) ? "true" : "false");

            // A null list ends the call; an empty list runs the loop zero times and falls through
            // to the end-of-paste handling.
            IList<string> urlList = ParseUrlsFromText(dataText);
            if (urlList == null)
                return;

            // Item-count refreshes are turned off while rows are added in bulk; the return paths
            // below turn them back on. bAddItem stays true until some URL is fully queued, and
            // untrustedURLtype records URLs dropped as unrecognized; together they decide the
            // no-URLs message.
            lock (stateHandle)
            {
                downloadView.RefreshUpdateOnItemCountChanged = false;
                DownloadListItem selectedItem = null;
                bool bAddItem = true;
                bool untrustedURLtype = false;

                for (int i = 0; i < urlList.Count; i++)
                {
                    string itemURL = urlList[i];
                    StringBuilder normalizedUrl;

                    if (!IsHelperValid(itemURL))
                    {
                        // The message shows at most 70 characters: a 100-character URL shows its
                        // first 70 followed by " ...". A box appears for each over-long URL, and
                        // the URL gets no row.
                        string shownUrl = itemURL.Substring(0, Math.Min(itemURL.Length, 70));

                        if (shownUrl.Length != itemURL.Length)
                            shownUrl += " ...";

                        MessageBox.Show(string.Format("{0}\n\n{1}\n{2}", shownUrl, GetTooManyVideosMessage(), GetChooseSpecificVideosMessage()), GetInformationText(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else if (!IsValidUrl(itemURL))
                    {
                        // A URL failing the shape check gets no row and no box here; it only
                        // counts toward the final no-URLs message.
                        untrustedURLtype = true;
                    }
                    else if (!checkForKnownUrls || IsUrlAlreadyQueued(itemURL))
                    {
                        // Reached when the duplicate check is off or IsUrlAlreadyQueued returns
                        // true, meaning there is no matching row or the user's PasteAddedUrls
                        // setting allows adding it again.
                        DownloadListItem item = null;
                        try
                        {
                            // If creating or inserting the row throws, the view is refreshed, the
                            // exception text is shown, and the loop moves on without registering
                            // the URL with the helper.
                            item = CreateItem(itemURL);
                            if (!bAppendToEnd)
                            {
                                downloadView.Items.Insert(item);
                            }
                            else
                            {
                                downloadView.Items.Add(item);
                            }
                            if (bFromQuickButtons)
                            {
                                pendingItems.Add(item);
                            }
                        }
                        catch (Exception ex)
                        {
                            downloadView.Refresh();
                            MessageBox.Show(ex.Message);
                            continue;
                        }
                        // The 4000-character buffer matches the limit in IsHelperValid. addJob_raw
                        // writes the normalized URL into the builder and returns the type code,
                        // subtype and id through the ref arguments.
                        int maxUrlSize = 4000;

                        normalizedUrl = new StringBuilder(maxUrlSize);
                        int normalizeReturnCode = 0;

                        uint urlSubtype = 0;
                        DliItemInfo info = item.UserData as DliItemInfo;
                        uint urlId = 0;
                        int addJobReturnValue = dlhpr.addJob_raw(item.Url, normalizedUrl, (uint)maxUrlSize, ref normalizeReturnCode, ref urlSubtype, ref urlId);
                        // A nonzero result is logged; for 100014 the call is repeated once with
                        // the same arguments. A second failure is logged here and again in the
                        // block below.
                        if (addJobReturnValue != 0)
                        {
                            Log.Info(string.Concat("addJob exit code: ", normalizeReturnCode, " onJobLoadFailed with code ", urlSubtype));
                            if (addJobReturnValue == 100014)
                            {
                                addJobReturnValue = dlhpr.addJob_raw(item.Url, normalizedUrl, (uint)maxUrlSize, ref normalizeReturnCode, ref urlSubtype, ref urlId);
                                if (addJobReturnValue != 0)
                                    Log.Error(string.Format("AddJob error code: {0}", addJobReturnValue));
                            }
                        }

                        if (Log != null)
                        {

                            // A result still nonzero marks the row Failed with the
                            // downloading-error text and restores the refresh flag. The method
                            // then returns at once, so later URLs in the same paste are not
                            // processed and the final selection step is skipped.
                            if (addJobReturnValue != 0)
                            {
                                Log.Error(String.Format("AddJob error code: {0}", addJobReturnValue));
                                info.LastError = (uint)addJobReturnValue;
                                info.DownloadSpeed = 0;
                                SetItemError(item, info.LastError, GetDownloadingErrorMessage());
                                item.State = DownloadListItem.ItemState.Failed;
                                downloadView.Refresh(true);
                                UpdateEmptyState();
                                downloadView.RefreshUpdateOnItemCountChanged = true;
                                return;
                            }
                        }

                        // The normalized text is read out before the builder is replaced with an
                        // empty one for the next helper call.
                        string normUrl = normalizedUrl.ToString();
                        normalizedUrl = new StringBuilder(maxUrlSize);
                        // For type code 8192 the helper is asked to parse the page for an embedded
                        // link, with the wait cursor shown around that blocking call. The
                        // placeholder row is removed either way.
                        if (normalizeReturnCode == 8192)
                        {
                            Cursor = Cursors.WaitCursor;
                            dlhpr.parsePageWithEmbeddedLinks(normUrl, normalizedUrl, (uint)maxUrlSize);
                            Cursor = Cursors.Default;

                            String retryUrl = normalizedUrl.ToString();
                            RemoveItem(item, false);
                            // No link found counts the URL as unrecognized and moves on. Otherwise
                            // the link is processed by a recursive call that appends at the end
                            // and passes bFromUpdater true, so that call shows no no-URLs box.
                            // This call then returns, so later URLs of this paste are not handled.
                            // The lock is re-entered by the same thread.
                            if (string.IsNullOrEmpty(retryUrl))
                            {
                                untrustedURLtype = true;
                                continue;
                            }
                            else
                            {
                                ProcessUrls(retryUrl, true, false, true, false, true);
                                return;
                            }
                        }

                        // The row now carries the normalized URL and becomes the candidate for
                        // selection after the loop; when several URLs are queued, the last one
                        // wins.
                        item.Url = normUrl;
                        selectedItem = item;

                        Cursor = Cursors.WaitCursor;
                        // When the type code is -7 and the UseCookies registry value is 0 (1 is
                        // assumed when it is absent), the user is asked whether to retry with
                        // cookies. Answering Yes writes 1 via SetUseCookies, waits 1.5 s and
                        // loops; the next pass clears ExitRequested, reads 1 and breaks. Answering
                        // No breaks at once. Only the registry value is re-read in this loop.
                        while (true)
                        {
                            if (ExitRequested)
                                ExitRequested = false;

                            if ((normalizeReturnCode == -7) && AlnoZa.Utils.Regedit.ReadInt(false, Programs.GetRegKey(Programs.ID.FreeStudio), Defs.CommonPN.UseCookies.ToString(), 1) == 0)
                            {
                                var result = MessageBox.Show(String.Format("{0}\n\n{1}", AlnoZa.Properties.Resources.cptn_cookiesIsFound, AlnoZa.Properties.Resources.strRetryDownload), GetInformationText(), MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                                if (result == DialogResult.Yes)
                                {
                                    SetUseCookies(true);
                                    Thread.Sleep(1500);
                                    continue;
                                }
                            }
                            break;
                        }
                        Cursor = Cursors.Default;

                        // The original pasted text, the type code and the helper id are kept on
                        // the row info; the id later keys the playlist parser task.
                        info.OriginalUrl = itemURL;
                        info.UrlType = normalizeReturnCode;
                        info.Id = urlId;

                        if (((normUrl.Length != 0) && (!(normUrl.Equals(item.Url)))))
                        {
                            item.Url = normUrl;
                            Log.Info("Replacing original URL to normalized URL: " + item.Url);
                        }

                        // Type codes -1, -2 and -3 mark the row Failed with GetVideoInfoFailed.
                        // LastErrorMessage is filled only if empty, from GetErrorText or else the
                        // no-video text. The row shows the URL-not-supported text, and the loop
                        // continues with the next URL.
                        if (normalizeReturnCode == -3 || normalizeReturnCode == -2 || normalizeReturnCode == -1)
                        {
                            info.LastError = VssErrCodes.GetVideoInfoFailed;
                            if (string.IsNullOrEmpty((info.LastErrorMessage)))
                            {
                                var text = GetErrorText(info.LastError);
                                if (string.IsNullOrEmpty(text))
                                {
                                    text = GetNoVideoToDownloadMessage();
                                }
                                info.LastErrorMessage = text;
                            }
                            SetItemError(item, info.LastError, GetUrlNotSupportedMessage());
                            item.State = DownloadListItem.ItemState.Failed;
                        }
                        else
                        {
                            // Routing: bForceVideo always means video. Otherwise, a type that
                            // IsUrlTypeSupported accepts with subtype 1 follows the
                            // PasteVideoAsPlaylist setting (true means playlist). Any other
                            // supported subtype means playlist, and an unsupported type means
                            // video.
                            bool bMoveToVideoDownload = bForceVideo;
                            if (!bMoveToVideoDownload)
                            {
                                bool playlist_flag = IsUrlTypeSupported((AlnoZa.dlhpr_extern.UrlType)info.UrlType);
                                if (playlist_flag && urlSubtype == 1)
                                {
                                    // This first read only feeds the log line; the prompt decision
                                    // re-reads the setting, and PasteVideoAsPlaylist is read after
                                    // AskPasteAsPlaylist returns.
                                    var askPlaylist = GetProvider().getBool(SettingKey.AskToPastePlaylist.ToString());
                                    Log.Debug($"Ask to paste playlist value: {askPlaylist}");

                                    if (GetProvider().getBool(SettingKey.AskToPastePlaylist.ToString()))
                                        AskPasteAsPlaylist(item.Url);

                                    bMoveToVideoDownload = !GetProvider().getBool(SettingKey.PasteVideoAsPlaylist.ToString());
                                }
                                else
                                    bMoveToVideoDownload = !playlist_flag;
                            }
                            if (bMoveToVideoDownload)
                            {
                                // Video rows go to the video download helper in Detect mode.
                                item.Kind = DownloadListItem.ItemKind.Video;
                                EnsureVideoDownloadHelper().AddTask(item, VideoDownloadHelper.Mode.Detect, 0);
                            }
                            else
                            {
                                maxUrlSize = 4000;
                                normalizedUrl = new StringBuilder(maxUrlSize);

                                // The type and subtype variables are seeded with addJob's values
                                // and passed by ref. When normalizePlaylistUrl returns 0, the URL,
                                // type and subtype are replaced with its output; otherwise only
                                // the subtype is set from addJob. OriginalUrlSubtype always keeps
                                // addJob's subtype.
                                int normalizePlaylistReturnedCode = -1;
                                int normalizePlaylistReturnedCode_urlType = normalizeReturnCode;
                                int normalizePlaylistReturnedCode_subType = (int)urlSubtype;
                                normalizePlaylistReturnedCode = dlhpr.normalizePlaylistUrl(urlId, item.Url, ref normalizePlaylistReturnedCode_urlType, ref normalizePlaylistReturnedCode_subType, normalizedUrl, (uint)maxUrlSize);
                                if (normalizePlaylistReturnedCode == 0)
                                {
                                    item.Url = normalizedUrl.ToString();

                                    info.UrlType = normalizePlaylistReturnedCode_urlType;
                                    info.UrlSubtype = normalizePlaylistReturnedCode_subType;
                                }
                                else
                                {
                                    info.UrlSubtype = (int)urlSubtype;
                                }
                                info.OriginalUrlSubtype = (int)urlSubtype;
                                item.Kind = DownloadListItem.ItemKind.Playlist;

                                // The row shows Opening while the playlist parser works on it,
                                // identified by the helper id.
                                item.State = DownloadListItem.ItemState.Opening;
                                GetPlaylistParser().AddTask(info.Id, item.Url, info.UrlType, normalizePlaylistReturnedCode_subType);
                            }
                        }
                        // A queued URL suppresses the no-URLs message. The builder is emptied and
                        // dropped before the next URL.
                        bAddItem = false;
                        normalizedUrl.Length = 0;
                        normalizedUrl.Capacity = 0;
                        normalizedUrl = null;
                        // When Log is set, the empty-list state and opening rows are refreshed;
                        // otherwise the form is closed.
                        if (Log != null)
                        {
                            UpdateEmptyState();
                            RefreshOpeningItemsState();
                        }
                        else
                        {
                            Close();
                        }
                    }
                }

                GC.Collect();
                // The no-URLs box appears only when no URL was queued, at least one was dropped as
                // unrecognized, and the call is not from the updater. For example, a paste
                // yielding only "abc" fails IsValidUrl and shows the box.
                if (bAddItem)
                {
                    if (untrustedURLtype && !bFromUpdater)
                    {
                        ShowNoUrlsMessage("");
                        downloadView.RefreshUpdateOnItemCountChanged = true;
                        return;
                    }
                }

                // Restores item-count refreshes, scrolls to the top and selects the last queued
                // row, refreshing again after selection.
                downloadView.RefreshUpdateOnItemCountChanged = true;
                downloadView.Position = 0f;
                downloadView.Refresh(true);
                if (selectedItem != null)
                {
                    downloadView.SelectItem(selectedItem);
                    downloadView.Refresh(true);
                }

                if (Log != null)
                    Log.Debug("Paste operation completed.");
            }
        }

        /// <summary>
        /// Stores 1 or 0 under UseCookies in the registry and sets ExitRequested, which the cookie
        /// loop in ProcessUrls clears on its next pass.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetUseCookies(bool on)
        {
            Regedit.WriteValue(false, Programs.GetRegKey(Programs.ID.FreeStudio), Defs.CommonPN.UseCookies.ToString(), on ? 1 : 0);
            ExitRequested = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetFileNameFromUrl(string url)
        {
            return $"{AlnoZa.Properties.Resources.cptn_adult_upload} {AlnoZa.Properties.Resources.cptn_adult_website}: {url.Substring(url.LastIndexOf('/') + 1)}";
        }

        /// <summary>
        /// A shape check only, with no scheme or host parsing. "a.com" fails because its first dot
        /// is at index 1 (below 3), and "abcd." fails because only 1 character (the dot) is counted
        /// from it (below 2). "abc.de" passes with its dot at 3 and 3 characters counted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsValidUrl(String item)
        {
            if (item.Length < 5)
            {
                return false;
            }
            int dotIndex = item.IndexOf(".");
            if (dotIndex < 3)
            {
                return false;
            }
            if (item.Length - dotIndex < 2)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true when no list item has exactly this URL. Items found in playlistStore are
        /// skipped. For the first other match the user is asked, and the PasteAddedUrls setting
        /// decides the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsUrlAlreadyQueued(String urlString)
        {
            if (Log.IsDebugEnabled)
                Log.Debug("Check for already added URLs");

            foreach (DownloadListItem item in downloadView.Items)
            {
                if (urlString != item.Url)
                {
                    continue;
                }
                if (playlistStore.Items.IndexOf(item) >= 0)
                {
                    continue;
                }

                AskPasteAddedUrls(urlString, item.Title);
                return GetProvider().getBool(SettingKey.PasteAddedUrls.ToString());
            }

            return true;
        }

        /// <summary>
        /// Links longer than the helper's 4000-character buffer (lists of many video ids) cannot be
        /// taken.
        /// </summary>
        private bool IsHelperValid(string url)
        {
            // A 4000-character URL fails and a 3999-character one passes.
            return url.Length < 4000;
        }

        /// <summary>The item fails with the error code; its row shows the message.</summary>
        private void SetItemError(DliItem item, uint error, string message)
        {
            item.SetError(error, message);
        }

        /// <summary>
        /// Caption for the information boxes shown by ProcessUrls.
        /// </summary>
        private static string GetInformationText()
        {
            return AlnoZa.Resources.CommonData.Information;
        }

        /// <summary>
        /// Together with the next getter, this forms the body of the over-long-URL message, after
        /// the truncated URL.
        /// </summary>
        private static string GetTooManyVideosMessage()
        {
            return AlnoZa.YouTubeResources.Strings.TooManyVideos;
        }

        private static string GetChooseSpecificVideosMessage()
        {
            return AlnoZa.YouTubeResources.Strings.ChooseSpecificVideos;
        }

        /// <summary>
        /// Row message when addJob_raw still fails after its retry.
        /// </summary>
        private static string GetDownloadingErrorMessage()
        {
            return AlnoZa.YouTubeResources.Strings.DownloadingError;
        }

        /// <summary>
        /// Row message for type codes -1, -2 and -3.
        /// </summary>
        private static string GetUrlNotSupportedMessage()
        {
            return AlnoZa.YouTubeResources.Strings.URLNotSupported;
        }

        /// <summary>
        /// Fallback stored in LastErrorMessage when GetErrorText gives nothing.
        /// </summary>
        private static string GetNoVideoToDownloadMessage()
        {
            return AlnoZa.YouTubeResources.Strings.NoVideoToDownload;
        }
    }
}
