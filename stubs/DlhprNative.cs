// Stand-in for the native download helper dlhpr.dll, which AlnoZa.Utils.dlhpr and
// VideoDownloadHelper call. It does the helper's work in C#: it types links, finds links in text,
// pages and playlist files, asks a server about a link's media and fetches files over HTTP
// (HttpWebRequest, through the proxy given to init) or from file: links; frame sizes and lengths
// come from ffprobe, installed with ffmpeg. No site-specific resolving (video sites, sign-in,
// cookies) is done: every link is taken as a plain media file or a page of links.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using AlnoZa.Utils;

namespace AlnoZa.dlhpr_extern
{
    /// <summary>
    /// The helper's functions: properties, proxy, job ids, link typing, link lists and detection.
    /// </summary>
    internal static class DlhprNative
    {
        /// <summary>Url type of a link to one media file (no UrlType member: no playlist).</summary>
        internal const int UrlTypeFile = 0;

        /// <summary>
        /// Url type of a page or playlist file that lists media links: a playlist type whose
        /// entries are whole links (Main.ProcessPlaylistUrls), borrowed from the site lists.
        /// </summary>
        internal const int UrlTypePage = (int)UrlType.k_DM_URL_PLIST;

        /// <summary>Codes of FreeAllDownload.VssErrCodes that the helper returns.</summary>
        internal const int UnknownError = 1, GetVideoInfoFailed = 1000;

        private static readonly string[] MediaExtensions = { ".mp4", ".m4v", ".mov", ".webm", ".flv", ".3gp", ".mkv", ".avi", ".mp3", ".m4a", ".aac", ".ogg", ".opus", ".wav", ".flac", ".wma" };

        private static readonly Dictionary<string, string> s_properties = new Dictionary<string, string>();
        private static readonly List<KeyValuePair<string, WebRequest>> s_parsing = new List<KeyValuePair<string, WebRequest>>();
        private static IWebProxy s_proxy;
        private static string s_proxyUrl;
        private static int s_lastJobId;
        private static readonly object s_throttleLock = new object();
        private static DateTime s_nextFree;

        /// <summary>Sets the proxy of every request (and of ffprobe); an empty address means none.</summary>
        internal static void Init(string address, string port, string userName, string password)
        {
            WebProxy proxy = null;
            string proxyUrl = null;
            int number;
            if (!string.IsNullOrEmpty(address))
            {
                UriBuilder builder = new UriBuilder(address.Contains("://") ? address : "http://" + address);
                if (int.TryParse(port, out number))
                {
                    builder.Port = number;
                }
                proxy = new WebProxy(builder.Uri);
                if (!string.IsNullOrEmpty(userName))
                {
                    proxy.Credentials = new NetworkCredential(userName, password);
                    builder.UserName = Uri.EscapeDataString(userName);
                    builder.Password = Uri.EscapeDataString(password ?? "");
                }
                proxyUrl = builder.Uri.AbsoluteUri;
            }
            s_proxy = proxy;
            s_proxyUrl = proxyUrl;
        }

        internal static void SetProperty(string name, string value)
        {
            lock (s_properties)
            {
                s_properties[name] = value;
            }
        }

        /// <summary>The property as a number, or the default when it is unset or not a number.</summary>
        internal static long GetNumber(string name, long defaultValue)
        {
            string value;
            long result;
            lock (s_properties)
            {
                s_properties.TryGetValue(name, out value);
            }
            return long.TryParse(value, out result) ? result : defaultValue;
        }

        internal static uint NewJobId()
        {
            return (uint)Interlocked.Increment(ref s_lastJobId);
        }

        /// <summary>
        /// Normalizes a link and types it from the link itself: a page, a directory or a .m3u/.txt
        /// list is a page of links, anything else a media file; schemes other than http(s) and
        /// file are not supported (-1).
        /// </summary>
        internal static int AddJob(string url, out string normalized, out int urlType, out uint subtype, out uint id)
        {
            Uri uri;
            normalized = url.Trim();
            urlType = -1;
            subtype = 0;
            id = NewJobId();
            if (!Uri.TryCreate(normalized, UriKind.Absolute, out uri) && !Uri.TryCreate("http://" + normalized, UriKind.Absolute, out uri))
            {
                return 0;
            }
            normalized = uri.AbsoluteUri;
            if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.IsFile)
            {
                urlType = IsPage(uri) ? UrlTypePage : UrlTypeFile;
            }
            return 0;
        }

        private static bool IsPage(Uri uri)
        {
            string ext = Path.GetExtension(uri.AbsolutePath).ToLowerInvariant();
            return uri.AbsolutePath.EndsWith("/") || ext == ".html" || ext == ".htm" || ext == ".m3u" || ext == ".txt";
        }

        /// <summary>
        /// The links in a text: http(s) and file URLs, and lines that name an existing local file.
        /// </summary>
        internal static List<string> FindUrls(string text)
        {
            List<string> urls = new List<string>();
            foreach (string line in text.Split('\r', '\n'))
            {
                string path = line.Trim();
                if (path.Length > 0 && path.IndexOfAny(Path.GetInvalidPathChars()) < 0 && Path.IsPathRooted(path) && File.Exists(path))
                {
                    urls.Add(path);
                    continue;
                }
                foreach (Match m in Regex.Matches(line, @"(?:https?|file)://[^\s""'<>]+", RegexOptions.IgnoreCase))
                {
                    urls.Add(m.Value.TrimEnd('.', ',', ';'));
                }
            }
            return urls;
        }

        /// <summary>
        /// Reads a page or playlist file and returns its media links, at most the playlist limit
        /// (property videoCountLimitForPlaylists, 0 for none). A .m3u or .txt file gives every
        /// link line; a page gives its href/src links to media files. StopParsing(url) ends the
        /// read early.
        /// </summary>
        internal static int ParseLinks(string url, string limitProperty, out List<string> links)
        {
            links = new List<string>();
            KeyValuePair<string, WebRequest> job = new KeyValuePair<string, WebRequest>(url, null);
            try
            {
                Uri baseUri = new Uri(url);
                string text;
                job = new KeyValuePair<string, WebRequest>(url, CreateRequest(baseUri));
                lock (s_parsing)
                {
                    s_parsing.Add(job);
                }
                using (WebResponse response = job.Value.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    baseUri = response.ResponseUri;
                    text = reader.ReadToEnd();
                }
                string ext = Path.GetExtension(baseUri.AbsolutePath).ToLowerInvariant();
                bool list = ext == ".m3u" || ext == ".txt";
                IEnumerable<string> found = list ? text.Split('\r', '\n') : MatchValues(text, @"(?:href|src)\s*=\s*[""']?([^""'\s>]+)");
                long limit = limitProperty == null ? 0 : GetNumber(limitProperty, 0);
                foreach (string value in found)
                {
                    Uri link;
                    string s = WebUtility.HtmlDecode(value.Trim());
                    if (s.Length == 0 || s.StartsWith("#") || !Uri.TryCreate(baseUri, s, out link)
                        || !(link.Scheme == Uri.UriSchemeHttp || link.Scheme == Uri.UriSchemeHttps || link.IsFile)
                        || (!list && Array.IndexOf(MediaExtensions, Path.GetExtension(link.AbsolutePath).ToLowerInvariant()) < 0)
                        || links.Contains(link.AbsoluteUri))
                    {
                        continue;
                    }
                    if (limit > 0 && links.Count >= limit)
                    {
                        break;
                    }
                    links.Add(link.AbsoluteUri);
                }
                return links.Count > 0 ? 0 : GetVideoInfoFailed;
            }
            catch (Exception e)
            {
                return ErrorCode(e);
            }
            finally
            {
                lock (s_parsing)
                {
                    s_parsing.Remove(job);
                }
            }
        }

        private static IEnumerable<string> MatchValues(string text, string pattern)
        {
            foreach (Match m in Regex.Matches(text, pattern, RegexOptions.IgnoreCase))
            {
                yield return m.Groups[1].Value;
            }
        }

        /// <summary>Ends the reading of the given page, or of every page for null.</summary>
        internal static void StopParsing(string url)
        {
            lock (s_parsing)
            {
                foreach (KeyValuePair<string, WebRequest> job in s_parsing)
                {
                    if (url == null || job.Key == url)
                    {
                        job.Value.Abort();
                    }
                }
            }
        }

        /// <summary>The title a link gives its media: the file name without extension, else the host.</summary>
        internal static string TitleOf(Uri uri)
        {
            string name = Path.GetFileNameWithoutExtension(Uri.UnescapeDataString(uri.AbsolutePath.TrimEnd('/')));
            return string.IsNullOrEmpty(name) ? uri.Host : name;
        }

        /// <summary>
        /// Asks the server about a link (see Ask) and returns the media's stream (format from the
        /// extension and content type, size from the answer, frame size from ffprobe), title and
        /// length; a link that is no media file fails with GetVideoInfoFailed.
        /// </summary>
        internal static int Detect(string url, out VssHelpers.StreamDef stream, out string title, out double duration)
        {
            stream = null;
            title = null;
            duration = 0;
            try
            {
                Uri uri = new Uri(url);
                string contentType = "";
                long size;
                if (uri.IsFile)
                {
                    size = new FileInfo(uri.LocalPath).Length;
                }
                else
                {
                    bool acceptsRanges;
                    uri = Ask(uri, out size, out contentType, out acceptsRanges);
                }
                string ext = Path.GetExtension(uri.AbsolutePath).ToLowerInvariant();
                WebMediaFormatType format = FormatOf(ext, contentType);
                if (format == WebMediaFormatType.MEDIA_FORMAT_TYPE_UNKNOWN && Array.IndexOf(MediaExtensions, ext) < 0 && !contentType.StartsWith("video/"))
                {
                    return GetVideoInfoFailed;
                }
                stream = new VssHelpers.StreamDef(0, 0, 0, 0, format, false);
                stream.Id = NewJobId();
                stream.Size = size > 0 ? (ulong)size : 0;
                title = TitleOf(uri);
                ProbeMedia(uri, stream, out duration);
                return 0;
            }
            catch (Exception e)
            {
                return ErrorCode(e);
            }
        }

        /// <summary>
        /// Reads the frame size and length of the media with ffprobe (installed with ffmpeg);
        /// without it, or for media it cannot read, they stay 0.
        /// </summary>
        private static void ProbeMedia(Uri uri, VssHelpers.StreamDef stream, out double duration)
        {
            duration = 0;
            try
            {
                string source = uri.IsFile ? uri.LocalPath : uri.AbsoluteUri;
                ProcessStartInfo start = new ProcessStartInfo("ffprobe", "-v quiet -rw_timeout 15000000 -show_entries stream=width,height:format=duration -of default=nw=1 "
                    + (s_proxyUrl != null && !uri.IsFile ? "-http_proxy \"" + s_proxyUrl + "\" " : "") + "\"" + source + "\"");
                start.UseShellExecute = false;
                start.RedirectStandardOutput = true;
                start.CreateNoWindow = true;
                using (Process process = Process.Start(start))
                {
                    foreach (string line in process.StandardOutput.ReadToEnd().Split('\n'))
                    {
                        string[] pair = line.Trim().Split('=');
                        int number;
                        if (pair[0] == "width" && stream.FrameWidth == 0 && int.TryParse(pair[1], out number))
                        {
                            stream.FrameWidth = number;
                        }
                        else if (pair[0] == "height" && stream.FrameHeight == 0 && int.TryParse(pair[1], out number))
                        {
                            stream.FrameHeight = number;
                        }
                        else if (pair[0] == "duration")
                        {
                            double.TryParse(pair[1], NumberStyles.Float, CultureInfo.InvariantCulture, out duration);
                        }
                    }
                    process.WaitForExit();
                }
            }
            catch (Exception)
            {
                // No ffprobe: the stream has no frame size and the media no length.
            }
        }

        /// <summary>
        /// Asks the server about a link with HEAD, or with GET (reading only the headers) when the
        /// server refuses HEAD. Returns the link that answered, after redirects.
        /// </summary>
        internal static Uri Ask(Uri uri, out long size, out string contentType, out bool acceptsRanges)
        {
            for (int attempt = 0; ; attempt++)
            {
                WebRequest request = CreateRequest(uri);
                request.Method = attempt == 0 ? "HEAD" : "GET";
                try
                {
                    using (WebResponse response = request.GetResponse())
                    {
                        size = response.ContentLength;
                        contentType = (response.ContentType ?? "").ToLowerInvariant();
                        acceptsRanges = response.Headers["Accept-Ranges"] == "bytes";
                        request.Abort();
                        return response.ResponseUri;
                    }
                }
                catch (WebException e) when (attempt == 0 && (ErrorCode(e) == 405 || ErrorCode(e) == 501))
                {
                }
            }
        }

        private static WebMediaFormatType FormatOf(string ext, string contentType)
        {
            switch (ext)
            {
                case ".mp4": case ".m4v": case ".mov": return WebMediaFormatType.MEDIA_FORMAT_TYPE_MP4;
                case ".webm": return WebMediaFormatType.MEDIA_FORMAT_TYPE_WEBM;
                case ".flv": return WebMediaFormatType.MEDIA_FORMAT_TYPE_FLV;
                case ".3gp": return WebMediaFormatType.MEDIA_FORMAT_TYPE_3GP;
                case ".jpg": case ".jpeg": return WebMediaFormatType.MEDIA_FORMAT_TYPE_JPEG;
                case ".mp3": case ".m4a": case ".aac": case ".ogg": case ".opus": case ".wav": case ".flac": case ".wma": return WebMediaFormatType.MEDIA_FORMAT_TYPE_AUDIO;
            }
            switch (contentType.Split(';')[0].Trim())
            {
                case "video/mp4": return WebMediaFormatType.MEDIA_FORMAT_TYPE_MP4;
                case "video/webm": return WebMediaFormatType.MEDIA_FORMAT_TYPE_WEBM;
                case "video/x-flv": return WebMediaFormatType.MEDIA_FORMAT_TYPE_FLV;
                case "video/3gpp": return WebMediaFormatType.MEDIA_FORMAT_TYPE_3GP;
                case "image/jpeg": return WebMediaFormatType.MEDIA_FORMAT_TYPE_JPEG;
            }
            return contentType.StartsWith("audio/") ? WebMediaFormatType.MEDIA_FORMAT_TYPE_AUDIO : WebMediaFormatType.MEDIA_FORMAT_TYPE_UNKNOWN;
        }

        internal static WebRequest CreateRequest(Uri uri)
        {
            WebRequest request = WebRequest.Create(uri);
            HttpWebRequest http = request as HttpWebRequest;
            if (http != null)
            {
                http.Proxy = s_proxy;
                http.Timeout = 30000;
                http.ReadWriteTimeout = 30000;
                http.ServicePoint.ConnectionLimit = 64;     // the parts of several transfers run at once
            }
            return request;
        }

        /// <summary>
        /// The error code of a failed request: the HTTP status, the WinInet-style code of a
        /// network failure, 404 for a missing local file, else UnknownError.
        /// </summary>
        internal static int ErrorCode(Exception e)
        {
            WebException we = e as WebException;
            if (e is FileNotFoundException || e is DirectoryNotFoundException || (e != null && e.InnerException is FileNotFoundException))
            {
                return 404;
            }
            if (we == null)
            {
                return UnknownError;
            }
            if (we.Response is HttpWebResponse)
            {
                return (int)((HttpWebResponse)we.Response).StatusCode;
            }
            switch (we.Status)
            {
                case WebExceptionStatus.Timeout:
                    return 12002;       // ERROR_INTERNET_TIMEOUT
                case WebExceptionStatus.NameResolutionFailure:
                case WebExceptionStatus.ProxyNameResolutionFailure:
                    return 103007;      // no internet connection
                case WebExceptionStatus.ConnectFailure:
                    return 103006;      // connection refused
                case WebExceptionStatus.ConnectionClosed:
                case WebExceptionStatus.ReceiveFailure:
                case WebExceptionStatus.SendFailure:
                case WebExceptionStatus.KeepAliveFailure:
                    return 12030;       // ERROR_INTERNET_CONNECTION_ABORTED
                default:
                    return UnknownError;
            }
        }

        /// <summary>
        /// Holds all transfers together under the speed limit (bytes per second, 0 for none): each
        /// block read books its share of time after the blocks before it, and the reading thread
        /// sleeps until then. Idle time gives no credit.
        /// </summary>
        internal static void Throttle(int bytes, long limit)
        {
            TimeSpan wait;
            if (limit <= 0)
            {
                return;
            }
            lock (s_throttleLock)
            {
                DateTime now = DateTime.UtcNow;
                s_nextFree = (s_nextFree < now ? now : s_nextFree).AddSeconds((double)bytes / limit);
                wait = s_nextFree - now;
            }
            if (wait > TimeSpan.Zero)
            {
                Thread.Sleep(wait);
            }
        }
    }
}
