// Stand-in for the RockId tag lookup service (an audio-fingerprint SDK and its tag server). The
// service can't be had here: an analysis finds nothing, every entry is empty, and the program goes
// on with the tags it already has.
namespace AlnoZa.RockId_EXTERN
{
    /// <summary>The names of the entries a lookup can return.</summary>
    public enum RockIdEntryIds
    {
        Artist,
        Release,
        ReleaseArtworkUrl,
        ReleaseDate,
        ReleaseGenre,
        Track,
        TrackNumber
    }
}

namespace AlnoZa.RockIdHelper
{
    /// <summary>Identifies a media file by its sound.</summary>
    public class RockIdHelper
    {
        /// <summary>
        /// Looks the file up and puts what is found into the dictionary. Returns 0: the lookup
        /// ran and found nothing.
        /// </summary>
        public int Analyze(string fileName, DictHelper dict)
        {
            return 0;
        }
    }

    /// <summary>The entries found by a lookup, by name. Nothing is ever found, so it holds none.</summary>
    public class DictHelper
    {
        /// <summary>The entry of that name: always empty.</summary>
        public Entry FindEntry(string name)
        {
            return new Entry();
        }

        /// <summary>Forgets every entry (there are none).</summary>
        public void Clear()
        {
        }

        /// <summary>One value of a lookup.</summary>
        public class Entry
        {
            /// <summary>The entry's text: "" (empty).</summary>
            public string GetValue()
            {
                return "";
            }
        }
    }
}
