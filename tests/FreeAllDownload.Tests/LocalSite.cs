using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace FreeAllDownload.Tests
{
    /// <summary>
    /// A web site on 127.0.0.1: python3's http.server serving a temporary folder that the test
    /// fills. It serves whole files only (no byte ranges). Dispose stops it and deletes the folder.
    /// </summary>
    public sealed class LocalSite : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "site-" + Guid.NewGuid().ToString("N"));
        public readonly string Url;
        private readonly Process server;
        private readonly System.Collections.Generic.List<string> log = new System.Collections.Generic.List<string>();

        public LocalSite()
        {
            Directory.CreateDirectory(Folder);
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            server = Process.Start(new ProcessStartInfo("python3", "-m http.server " + port + " --bind 127.0.0.1 --directory \"" + Folder + "\"")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
            });
            server.ErrorDataReceived += (s, e) => { lock (log) log.Add(e.Data); };
            server.BeginErrorReadLine();
            server.BeginOutputReadLine();
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("http.server did not start");
        }

        /// <summary>Writes a file into the site's folder; returns its link.</summary>
        public string Put(string name, byte[] bytes)
        {
            File.WriteAllBytes(Path.Combine(Folder, name), bytes);
            return Url + name;
        }

        /// <summary>Writes a file of random bytes into the site's folder; returns its link.</summary>
        public string Put(string name, int size)
        {
            var bytes = new byte[size];
            new Random(size).NextBytes(bytes);
            return Put(name, bytes);
        }

        /// <summary>How many requests for the file the site has logged so far.</summary>
        public int Requests(string name)
        {
            lock (log)
                return log.FindAll(l => l != null && l.Contains(" /" + name + " HTTP")).Count;
        }

        public void Dispose()
        {
            if (!server.HasExited)
                server.Kill();
            server.WaitForExit();
            server.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
