using System;
using System.Collections.Generic;
using System.Text;
using AlnoZa.dlhpr_extern;

namespace AlnoZa.Utils
{
    /// <summary>
    /// Managed face of the native download helper: passes calls to it and writes its answers into
    /// the callers' buffers, cut to the buffer length given.
    /// </summary>
    public static class dlhpr
    {
        public const string s_pszConfig_downloadThreadCount = "com.alnoza.dlhpr.downloadThreadCount";
        public const string s_pszConfig_maxDownloadSpeed = "com.alnoza.dlhpr.maxDownloadSpeed";
        public const string s_pszConfig_videoCountLimitForPlaylists = "com.alnoza.dlhpr.videoCountLimitForPlaylists";
        public const string s_pszConfig_instagramType = "com.alnoza.dlhpr.instagramType";
        public const string s_pszConfig_optionsShow3DFormats = "com.alnoza.dlhpr.optionsShow3DFormats";

        // The separators the callers split the answers on: links found in text (Main.ParseUrlsFromText),
        // playlist entries (Main.ProcessUrlsCompleted) and the url/title parts of an entry
        // (Main.ProcessPlaylistUrls).
        private static readonly string TextUrlSeparator = DebugMessages.StringTable.GetString(11890);
        private static readonly string EntrySeparator = DebugMessages.StringTable.GetString(11662);
        private static readonly string EntryPartSeparator = DebugMessages.StringTable.GetString(12858);

        /// <summary>
        /// Sets the proxy for every request of the helper; an empty address means no proxy.
        /// </summary>
        public static void init(string proxyAddress, string proxyPort, string proxyUserName, string proxyPassword)
        {
            DlhprNative.Init(proxyAddress, proxyPort, proxyUserName, proxyPassword);
        }

        /// <summary>
        /// Sets a helper property, such as one of the s_pszConfig_ names.
        /// </summary>
        public static void setProperty(string name, string value)
        {
            DlhprNative.SetProperty(name, value);
        }

        /// <summary>
        /// Registers a link: writes the normalized link and returns its url type (see UrlType;
        /// -1 for a link the helper cannot handle), subtype and a new job id. Returns 0.
        /// </summary>
        public static int addJob_raw(string url, StringBuilder normalizedUrl, uint maxSize, ref int urlType, ref uint urlSubtype, ref uint urlId)
        {
            string normalized;
            int result = DlhprNative.AddJob(url, out normalized, out urlType, out urlSubtype, out urlId);
            Write(normalizedUrl, normalized, maxSize);
            return result;
        }

        /// <summary>
        /// The job's work ends with the call that used it, so there is nothing left to free.
        /// </summary>
        public static void dlhpr_removeJob(uint jobId)
        {
        }

        /// <summary>
        /// A page or playlist link is already in its normal form (addJob_raw made it so): writes
        /// it back with its type and subtype unchanged. Returns 0.
        /// </summary>
        public static int normalizePlaylistUrl(uint jobId, string url, ref int urlType, ref int subType, StringBuilder normalizedUrl, uint maxSize)
        {
            Write(normalizedUrl, url, maxSize);
            return 0;
        }

        /// <summary>
        /// Writes the media links of a page, one per line; nothing when there are none.
        /// </summary>
        public static void parsePageWithEmbeddedLinks(string url, StringBuilder links, uint maxSize)
        {
            List<string> found;
            DlhprNative.ParseLinks(url, null, out found);
            Write(links, string.Join(Environment.NewLine, found.ToArray()), maxSize);
        }

        /// <summary>
        /// Reads a page or playlist file: writes its entries (link and title) into playlist, as
        /// UTF-8 bytes one per char, for the caller to decode. Nothing is written into info, which
        /// carries the list's own title and author where a site gives them. Returns 0 or an error
        /// code.
        /// </summary>
        public static int parsePlaylist(string url, int urlType, int subType, StringBuilder info, uint infoSize, StringBuilder playlist, uint playlistSize)
        {
            List<string> links;
            int result = DlhprNative.ParseLinks(url, s_pszConfig_videoCountLimitForPlaylists, out links);
            StringBuilder entries = new StringBuilder();
            foreach (string link in links)
            {
                entries.Append(link).Append(EntryPartSeparator).Append(DlhprNative.TitleOf(new Uri(link))).Append(EntrySeparator);
            }
            info.Length = 0;
            Write(playlist, Encoding.GetEncoding(28591).GetString(Encoding.UTF8.GetBytes(entries.ToString())), playlistSize);
            return result;
        }

        /// <summary>
        /// Stops reading the given playlist, or every playlist for null.
        /// </summary>
        public static void stopParsingPlaylist(string url)
        {
            DlhprNative.StopParsing(url);
        }

        /// <summary>
        /// Writes the links found in the text (http, https and file links, and names of local
        /// files).
        /// </summary>
        public static void parseUrlsFromText(string text, StringBuilder urls, uint maxSize)
        {
            Write(urls, string.Join(TextUrlSeparator, DlhprNative.FindUrls(text).ToArray()), maxSize);
        }

        private static void Write(StringBuilder buffer, string text, uint maxSize)
        {
            buffer.Length = 0;
            buffer.Append(text, 0, Math.Min(text.Length, Math.Max((int)maxSize - 1, 0)));
        }
    }
}
