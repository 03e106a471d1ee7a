/*
 * Orders VideoFileInfo entries for sorting by combining optional format, size and height keys,
 * then applying a sort direction. The constructor picks descending order with the height key on,
 * and the setters switch keys between comparisons. Compare builds a raw result from the enabled
 * keys and negates it when the order is descending.
 */
namespace VideoFileSorting
{
    internal class VideoFileComparer : System.Collections.Generic.IComparer<AlnoZa.Utils.YoutubeRelatedTypes.VideoFileInfo>
    {
        /// <summary>
        /// Set only in the constructor; any value other than Ascending or Descending makes Compare
        /// return 0 for every pair.
        /// </summary>
        private System.Windows.Forms.SortOrder sortOrder;
        private bool sortBySize;
        private bool sortByHeight;
        private bool sortByFormat;

        public bool GetSortBySize() { return sortBySize; }

        public void SetSortBySize(bool value) { sortBySize = value; }

        public bool GetSortByHeight() { return sortByHeight; }

        public void SetSortByHeight(bool value) { sortByHeight = value; }

        public bool GetSortByFormat() { return sortByFormat; }

        public void SetSortByFormat(bool value) { sortByFormat = value; }

        internal VideoFileComparer()
        {
            sortOrder = System.Windows.Forms.SortOrder.Descending;
            SetSortByHeight(true);
        }

        /// <summary>
        /// Returns a negative value when first goes before second. The format branch runs only when
        /// the format flag is set. When both size and height are enabled, the height result replaces
        /// the size result.
        /// </summary>
        public int Compare(AlnoZa.Utils.YoutubeRelatedTypes.VideoFileInfo first, AlnoZa.Utils.YoutubeRelatedTypes.VideoFileInfo second)
        {
            int result = 0;

            if (GetSortByFormat())
            {
                if (first.VideoFormat != second.VideoFormat)
                {
                    // When both formats are positive, the larger one yields -1. For formats 3 and
                    // 5 the raw result is 1, and after descending negation it is -1, so format 3
                    // sorts first.
                    if (first.VideoFormat > 0 && second.VideoFormat > 0)
                    {
                        result = first.VideoFormat > second.VideoFormat ? -1 : 1;
                    }
                    else
                    {
                        // Formats differ here, so the result is -1 only when first's format is
                        // zero; any other non-positive case yields 1.
                        result = first.VideoFormat == 0 ? -1 : 1;
                    }
                }
                else
                {
                    if (GetSortBySize())
                    {
                        result = first.Size < second.Size ? -1 : first.Size > second.Size ? 1 : 0;
                    }
                    if (GetSortByHeight())
                    {
                        result = first.FrameHeight < second.FrameHeight ? -1 : first.FrameHeight > second.FrameHeight ? 1 : 0;
                    }
                }
            }
            else
            {
                if (GetSortBySize())
                {
                    result = first.Size < second.Size ? -1 : first.Size > second.Size ? 1 : 0;
                }
                if (GetSortByHeight())
                {
                    // Equal heights fall back to width. For 720x1280 against 720x960 the raw
                    // result is 1, then -1 after negation, so the wider file comes first.
                    result = first.FrameHeight < second.FrameHeight ? -1
                        : first.FrameHeight > second.FrameHeight ? 1
                        : first.FrameWidth < second.FrameWidth ? -1
                        : first.FrameWidth > second.FrameWidth ? 1 : 0;
                }
            }

            if (sortOrder == System.Windows.Forms.SortOrder.Ascending)
            {
                return result;
            }
            if (sortOrder == System.Windows.Forms.SortOrder.Descending)
            {
                return -result;
            }

            // Reached for SortOrder.None, which treats every pair as equal.
            return 0;
        }
    }
}
