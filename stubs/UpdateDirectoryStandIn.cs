// Stand-in for the company's update directory (the server behind BrareniaUrls.UpdateDirectoryUrl).
// It is a folder on this machine, reached by a file: URL, whose versions answer "min|new#dyn"
// names no newer version: the minimum is 0.0 and the newest version is the running one.
using System;
using System.IO;

namespace AlnoZa.AppFx
{
    internal static class UpdateDirectoryStandIn
    {
        /// <summary>The folder's file: URL, ending with a slash; the answer is written once per run.</summary>
        internal static readonly string Url = Publish();

        private static string Publish()
        {
            string folder = Path.Combine(Path.GetTempPath(), "FreeAllDownload-updates") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            string version = typeof(UpdateDirectoryStandIn).Assembly.GetName().Version.ToString();
            File.WriteAllText(Path.Combine(folder, BrareniaUrls.VersionsAnswerName), "0.0|" + version + "#" + version);
            return new Uri(folder).AbsoluteUri;
        }
    }
}
