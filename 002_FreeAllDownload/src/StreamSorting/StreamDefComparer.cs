/*
 * Orders stream definitions for a format list, largest first by default. Compare picks one of
 * three paths: two audio streams go by size, and the other two paths are chosen by the
 * ByVideoFormat flag. Within a path the BySize and ByFrameSize flags choose the key. The result is
 * then negated, because the sort order is descending.
 */
using System.Collections.Generic;

namespace StreamSorting
{
    internal class StreamDefComparer : IComparer<AlnoZa.Utils.VssHelpers.StreamDef>
    {
        /// <summary>
        /// Set only in the constructor and never changed afterwards, so the Ascending branch below
        /// is not reached and every result is negated.
        /// </summary>
        private System.Windows.Forms.SortOrder sortOrder;

        bool bySize, byFrameSize, byVideoFormat;

        public bool BySize
        {
            get => bySize;
            set => bySize = value;
        }

        public bool ByFrameSize
        {
            get => byFrameSize;
            set => byFrameSize = value;
        }

        public bool ByVideoFormat
        {
            get => byVideoFormat;
            set => byVideoFormat = value;
        }

        internal StreamDefComparer()
        {
            sortOrder = System.Windows.Forms.SortOrder.Descending;
            // With only ByFrameSize set, a new comparer puts the tallest, then widest, frames
            // first.
            ByFrameSize = true;
        }

        public int Compare(AlnoZa.Utils.VssHelpers.StreamDef e, AlnoZa.Utils.VssHelpers.StreamDef m)
        {
            int result = 0;
            // Two audio streams are ordered by size alone, whatever the flags say, and the larger
            // comes first after negation; a pair with only one audio stream falls through to the
            // other paths.
            if (e.VideoFormat == m.VideoFormat && e.VideoFormat == AlnoZa.dlhpr_extern.WebMediaFormatType.MEDIA_FORMAT_TYPE_AUDIO)
            {
                if (e.Size < m.Size)
                    result = -1;
                else if (e.Size > m.Size)
                    result = 1;
            }
            else if (this.ByVideoFormat)
            {
                if (e.VideoFormat != m.VideoFormat)
                {
                    if (e.VideoFormat <= 0 || m.VideoFormat <= 0)
                    {
                        // If e's format is 0, result -1 is negated to 1 and e sorts after m; any
                        // other zero or negative case yields 1.
                        if (e.VideoFormat == 0)
                            result = -1;
                        else
                            result = 1;
                    }
                    else
                    {
                        // Both formats are positive here: 5 against 2 gives -1, negated to 1, so
                        // lower format values come first.
                        if (e.VideoFormat > m.VideoFormat)
                            result = -1;
                        else
                            result = 1;
                    }
                }
                else
                {
                    if (this.BySize)
                    {
                        if (e.Size < m.Size)
                            result = -1;
                        else if (e.Size > m.Size)
                            result = 1;
                        else
                            result = 0;
                    }

                    // This test runs after the size test, so when both flags are set frame height
                    // decides and the size result is discarded.
                    if (this.ByFrameSize)
                    {
                        if (e.FrameHeight < m.FrameHeight)
                            result = -1;
                        else if (e.FrameHeight > m.FrameHeight)
                            result = 1;
                        else
                            result = 0;
                    }
                }
            }
            else
            {
                if (this.ByFrameSize)
                {
                    // Height decides first and width only breaks ties; for example, 1920 wide
                    // against 1440 at equal height gives 1, negated so the wider stream comes
                    // first.
                    if (e.FrameHeight < m.FrameHeight)
                        result = -1;
                    else if (e.FrameHeight > m.FrameHeight)
                        result = 1;
                    else if (e.FrameWidth < m.FrameWidth)
                        result = -1;
                    else if (e.FrameWidth > m.FrameWidth)
                        result = 1;
                    else
                        result = 0;
                }

                // This test runs after the frame test, so when both flags are set size overwrites
                // the frame result.
                if (this.BySize)
                {
                    if (e.Size < m.Size)
                        result = -1;
                    else if (e.Size > m.Size)
                        result = 1;
                    else
                        result = 0;
                }
            }

            if (sortOrder == System.Windows.Forms.SortOrder.Ascending)
            {
                return result;
            }
            else if (sortOrder == System.Windows.Forms.SortOrder.Descending)
            {
                return -result;
            }

            return 0;
        }
    }
}
