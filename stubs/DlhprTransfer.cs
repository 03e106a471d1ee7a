// Stand-in for the file transfer of the native download helper dlhpr.dll: fetches one link into
// a file over HTTP (or from a file: link), in parts over several connections when the server
// serves byte ranges. A transfer can be cancelled at any time and run again later; it then goes
// on from where it stopped with HTTP Range, or starts over when the server ignores the range.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

namespace AlnoZa.dlhpr_extern
{
    /// <summary>
    /// One file's transfer: the parts still to fetch, written into the output file.
    /// </summary>
    internal sealed class DlhprTransfer
    {
        /// <summary>What Run returns when the transfer was cancelled.</summary>
        internal const int CancelledCode = -1;

        /// <summary>Parts are made only for files of at least this many bytes per connection.</summary>
        private const long MinPartSize = 256 * 1024;

        internal readonly string Url;
        internal string File;
        internal volatile bool Cancelled;

        private long m_size = -1;
        private long[] m_start, m_pos, m_end;       // per part: first byte, next byte, last byte (-1: to the end)
        private readonly List<WebRequest> m_requests = new List<WebRequest>();
        private int m_error;

        internal DlhprTransfer(string url)
        {
            Url = url;
        }

        /// <summary>Bytes fetched so far.</summary>
        internal long Done
        {
            get
            {
                long done = 0;
                for (int i = 0; m_pos != null && i < m_pos.Length; i++)
                {
                    done += m_pos[i] - m_start[i];
                }
                return done;
            }
        }

        /// <summary>
        /// Fetches what is missing into File with up to the given connections and the speed limit
        /// (bytes per second, 0 for none), calling progress(done, size) about four times a second
        /// and once at the end (size -1 while unknown). Returns 0, CancelledCode or an error code.
        /// </summary>
        internal int Run(int connections, long speedLimit, Action<long, long> progress)
        {
            if (Cancelled)
            {
                return CancelledCode;
            }
            m_error = 0;
            try
            {
                if (m_pos == null)
                {
                    Split(connections);
                }
                using (FileStream fs = new FileStream(File, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
                {
                    List<Thread> threads = new List<Thread>();
                    for (int i = 0; i < m_pos.Length; i++)
                    {
                        int part = i;
                        if (m_end[i] < 0 || m_pos[i] <= m_end[i])
                        {
                            threads.Add(new Thread(() => Fetch(part, fs, speedLimit)) { IsBackground = true });
                            threads[threads.Count - 1].Start();
                        }
                    }
                    foreach (Thread thread in threads)
                    {
                        while (!thread.Join(250))
                        {
                            progress(Done, m_size);
                        }
                    }
                }
            }
            catch (Exception)
            {
                m_error = DlhprNative.UnknownError;     // the output file cannot be written
            }
            if (Cancelled)
            {
                return CancelledCode;
            }
            if (m_error != 0)
            {
                if (Done == 0)
                {
                    System.IO.File.Delete(File);    // nothing came: the failed attempt leaves no empty file
                }
                return m_error;
            }
            if (m_size >= 0 && Done < m_size)
            {
                return 12030;   // ERROR_INTERNET_CONNECTION_ABORTED: the answer ended early
            }
            m_size = Done;
            progress(Done, m_size);
            return 0;
        }

        /// <summary>Stops the transfer; Run returns CancelledCode. Clear Cancelled to run it again.</summary>
        internal void Cancel()
        {
            lock (m_requests)
            {
                Cancelled = true;
                AbortAll();
            }
        }

        private void AbortAll()
        {
            lock (m_requests)
            {
                foreach (WebRequest request in m_requests)
                {
                    request.Abort();
                }
            }
        }

        /// <summary>
        /// Plans the parts and empties the file: one part to the end, or one per connection when
        /// the server gives the size and serves byte ranges.
        /// </summary>
        private void Split(int connections)
        {
            long size = -1;
            bool ranges = false;
            string contentType;
            try
            {
                if (connections > 1 && !new Uri(Url).IsFile)
                {
                    DlhprNative.Ask(new Uri(Url), out size, out contentType, out ranges);
                }
            }
            catch (WebException)
            {
                // The transfer then runs as one part and reports the error itself.
            }
            int parts = ranges && size >= connections * MinPartSize ? connections : 1;
            m_start = new long[parts];
            m_pos = new long[parts];
            m_end = new long[parts];
            for (int i = 0; i < parts; i++)
            {
                m_start[i] = m_pos[i] = size * i / parts;
                m_end[i] = parts == 1 ? -1 : size * (i + 1) / parts - 1;
            }
            m_size = parts == 1 ? -1 : size;
            new FileStream(File, FileMode.Create).Dispose();
        }

        private void Fetch(int part, FileStream fs, long speedLimit)
        {
            WebRequest request = null;
            try
            {
                request = DlhprNative.CreateRequest(new Uri(Url));
                HttpWebRequest http = request as HttpWebRequest;
                if (http != null && m_end[part] >= 0)
                {
                    http.AddRange(m_pos[part], m_end[part]);
                }
                else if (http != null && m_pos[part] > 0)
                {
                    http.AddRange(m_pos[part]);
                }
                lock (m_requests)
                {
                    if (Cancelled)
                    {
                        return;
                    }
                    m_requests.Add(request);
                }
                using (WebResponse response = request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    if (m_pos[part] > 0 && (http == null || ((HttpWebResponse)response).StatusCode != HttpStatusCode.PartialContent))
                    {
                        // The range was ignored: a single part starts over, parts cannot go on.
                        if (m_pos.Length > 1)
                        {
                            m_error = DlhprNative.UnknownError;
                            AbortAll();
                            return;
                        }
                        m_pos[0] = 0;
                        lock (fs)
                        {
                            fs.SetLength(0);
                        }
                    }
                    if (m_size < 0 && response.ContentLength >= 0)
                    {
                        m_size = m_pos[part] + response.ContentLength;
                    }
                    byte[] buffer = new byte[65536];
                    int read;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0 && !Cancelled)
                    {
                        if (m_end[part] >= 0)
                        {
                            read = (int)Math.Min(read, m_end[part] + 1 - m_pos[part]);
                        }
                        lock (fs)
                        {
                            fs.Seek(m_pos[part], SeekOrigin.Begin);
                            fs.Write(buffer, 0, read);
                        }
                        m_pos[part] += read;
                        DlhprNative.Throttle(read, speedLimit);
                        if (m_end[part] >= 0 && m_pos[part] > m_end[part])
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (!Cancelled && m_error == 0)
                {
                    m_error = DlhprNative.ErrorCode(e);
                    AbortAll();
                }
            }
            finally
            {
                lock (m_requests)
                {
                    m_requests.Remove(request);
                }
            }
        }
    }
}
