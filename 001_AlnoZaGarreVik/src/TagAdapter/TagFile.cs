using System.IO;
using AlnoZa.AppFx;
using AlnoZa.Utils;
using AlnoZa.VideoUtils;
using TagLib;

namespace TagAdapter
{
    /// <summary>
    /// Reads and writes the tags and the cover picture of a media file (MP3, M4A/MP4, OGG, FLAC,
    /// ...) through TagLib#. Artist, album and genre are there for TagsInfo only.
    /// </summary>
    public class TagFile
    {
        /// <summary>
        /// Writes the set values of the info into the file; empty values leave the file's tag as
        /// it is. With AttachPicture the artwork file (or the usable one of the artwork set)
        /// becomes the cover, or a frame of the file's video when the set asks for FrameAsArtwork.
        /// </summary>
        public void Write(string path, ConversionInfo info)
        {
            using (TagLib.File file = Open(path))
            {
                Tag tag = file.Tag;
                uint year;
                if (!string.IsNullOrEmpty(info.Title))
                    tag.Title = info.Title;
                if (uint.TryParse(info.Year, out year))
                    tag.Year = year;
                if (info.Track > 0)
                    tag.Track = (uint)info.Track;
                if (!string.IsNullOrEmpty(info.Comment))
                    tag.Comment = info.Comment;

                TagsInfo tags = info as TagsInfo;
                if (tags != null)
                {
                    if (!string.IsNullOrEmpty(tags.Artist))
                        tag.Performers = new[] { tags.Artist };
                    if (!string.IsNullOrEmpty(tags.Album))
                        tag.Album = tags.Album;
                    if (!string.IsNullOrEmpty(tags.Genre))
                        tag.Genres = new[] { tags.Genre };
                }

                if (info.AttachPicture)
                    AttachPicture(file, path, info);
                file.Save();
            }
        }

        /// <summary>
        /// Fills the info from the file's tags (title, year, track, comment; artist, album and
        /// genre for TagsInfo).
        /// </summary>
        public void Read(string path, ConversionInfo info)
        {
            using (TagLib.File file = Open(path))
            {
                Tag tag = file.Tag;
                info.Title = tag.Title ?? "";
                info.Year = tag.Year > 0 ? tag.Year.ToString() : "";
                info.Track = (int)tag.Track;
                info.Comment = tag.Comment ?? "";

                TagsInfo tags = info as TagsInfo;
                if (tags != null)
                {
                    tags.Artist = tag.FirstPerformer ?? "";
                    tags.Album = tag.Album ?? "";
                    tags.Genre = tag.FirstGenre ?? "";
                }
            }
        }

        /// <summary>
        /// Opens the file with TagLib#, which types a file by its extension; a file named without
        /// one is typed by its content, from the format name ffprobe gives it.
        /// </summary>
        private static TagLib.File Open(string path)
        {
            if (Path.GetExtension(path).Length > 0)
                return TagLib.File.Create(path);
            string format = MediaConverter.RunTool("ffprobe", "-v error -show_entries format=format_name -of csv=p=0 " + MediaConverter.Quote(path)).Trim();
            return TagLib.File.Create(path, "taglib/" + (format.StartsWith("mov,") ? "mp4" : format.Split(',')[0]), ReadStyle.Average);
        }

        private static void AttachPicture(TagLib.File file, string path, ConversionInfo info)
        {
            string artworkFile = System.IO.File.Exists(info.ArtworkFileName) ? info.ArtworkFileName : info.Artworks.GetUsableArtworkFile();
            if (System.IO.File.Exists(artworkFile))
            {
                file.Tag.Pictures = new IPicture[] { new Picture(artworkFile) { Type = PictureType.FrontCover } };
                return;
            }
            if (info.Artworks.UsableArtwork != ArtworkType.FrameAsArtwork || !VideoFunctions.containsVideoStream(path))
                return;

            // A typical frame of the video ("thumbnail" filter) serves as the cover.
            string frame = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".jpg");
            MediaConverter.RunTool("ffmpeg", "-v error -nostdin -y -i " + MediaConverter.Quote(path) + " -vf thumbnail -frames:v 1 " + MediaConverter.Quote(frame));
            if (!System.IO.File.Exists(frame))
                return;
            file.Tag.Pictures = new IPicture[] { new Picture(frame) { Type = PictureType.FrontCover } };
            System.IO.File.Delete(frame);
        }
    }
}
