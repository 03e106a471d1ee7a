using System.Collections.Generic;

namespace AlnoZa.Utils
{
    /// <summary>Tags and artwork written into a converted file.</summary>
    public class ConversionInfo
    {
        /// <summary>The artwork pictures found for a file, by source, and the one to use.</summary>
        public class ArtworkSet
        {
            private readonly Dictionary<ArtworkType, string> items = new Dictionary<ArtworkType, string>();

            /// <summary>Picture files by source.</summary>
            public Dictionary<ArtworkType, string> Items
            {
                get { return items; }
            }

            /// <summary>The source whose picture goes into the file.</summary>
            public ArtworkType UsableArtwork { get; set; }

            /// <summary>Adds or replaces the picture file of a source.</summary>
            public void Add(ArtworkType type, string fileName)
            {
                items[type] = fileName;
            }

            /// <summary>The picture file of <see cref="UsableArtwork"/>, or null when there is none.</summary>
            public string GetUsableArtworkFile()
            {
                string fileName;
                return items.TryGetValue(UsableArtwork, out fileName) ? fileName : null;
            }
        }

        private readonly ArtworkSet artworks = new ArtworkSet();

        public ArtworkSet Artworks
        {
            get { return artworks; }
        }

        /// <summary>The picture file put into the converted file.</summary>
        public string ArtworkFileName { get; set; }

        /// <summary>Whether a picture is put into the converted file.</summary>
        public bool AttachPicture { get; set; }

        public string Title { get; set; }

        public string Comment { get; set; }

        public string Year { get; set; }

        public int Track { get; set; }
    }
}
