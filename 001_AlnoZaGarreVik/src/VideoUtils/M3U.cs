using System;
using System.IO;
using System.Text;

namespace AlnoZa.VideoUtils
{
    /// <summary>
    /// An extended M3U playlist of finished files.
    /// </summary>
    public class M3U
    {
        private readonly StringBuilder tracks = new StringBuilder();

        /// <summary>
        /// Adds a file with its title and its length in seconds (-1 when unknown).
        /// </summary>
        public void AddTrack(string title, string path, int seconds)
        {
            tracks.AppendFormat("#EXTINF:{0},{1}\n{2}\n", seconds > 0 ? seconds : -1, title, path);
        }

        /// <summary>
        /// Writes the playlist into the folder as "Playlist yyyy-MM-dd HH-mm-ss.m3u8" and returns
        /// the file's path; earlier playlists are kept.
        /// </summary>
        public string Save(string folder)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, "Playlist " + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".m3u8");
            File.WriteAllText(path, "#EXTM3U\n" + tracks, new UTF8Encoding(false));
            return path;
        }
    }
}
