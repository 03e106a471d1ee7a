/*
 * Orders StreamDef entries for sorting: public switches choose which properties decide, and a
 * private direction is applied last. Two audio streams compare by Size alone. Otherwise, pairs are
 * either grouped by VideoFormat first or compared by frame dimensions and size directly. The
 * constructor sets descending order with ByFrameSize on, so taller frames come first by default.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using AlnoZa.Utils;
using AlnoZa.Utils.VssHelpers;

namespace App.StreamSorting
{
    internal partial class StreamDefComparer : IComparer<StreamDef>
    {
        #region Parameters

        /// <summary>
        /// Only Ascending returns the raw result; Descending negates it, and any other value makes
        /// every pair compare equal.
        /// </summary>
        private SortOrder sortOrder;
        public bool BySize
        {
            set;
            get;
        }

        public bool ByFrameSize
        {
            set;
            get;
        }
        public bool ByVideoFormat
        {
            set;
            get;
        }

        #endregion

        /// <summary>
        /// Example with the defaults: for heights 720 and 1080, Compare computes -1, negates it to
        /// 1, and the 1080 stream sorts first.
        /// </summary>
        internal StreamDefComparer()
        {
            RunExternalInit();
            SlJDNe3gX7Ijf6csTk2(this);
            sortOrder = SortOrder.Descending;
            ByFrameSize = true;
        }

        public int Compare(StreamDef x, StreamDef y)
        {
            int result = 0;


            // Audio pairs ignore every switch, so they order by size even when BySize is false.
            if (x.VideoFormat == y.VideoFormat && x.VideoFormat == AlnoZa.dlhpr_extern.WebMediaFormatType.MEDIA_FORMAT_TYPE_AUDIO)
            {
                if (x.Size < y.Size)
                    result = -1;
                else if (x.Size > y.Size)
                    result = 1;
                else
                    result = 0;
            }
            else if (ByVideoFormat)
            {
                if (x.VideoFormat != y.VideoFormat)
                {
                    // Under descending order, smaller positive format values sort first and a zero
                    // format sorts after any other.
                    if ((int)x.VideoFormat > 0 && (int)y.VideoFormat > 0)
                    {
                        if ((int)x.VideoFormat > (int)y.VideoFormat)
                            result = -1;
                        else
                            result = 1;
                    }
                    else if ((int)x.VideoFormat == 0)
                        result = -1;
                    else
                        result = 1;
                }
                else
                {
                    // BySize compares Size here, and ByFrameSize compares
                    // FrameHeight below.
                    if (BySize)
                    {
                        if (x.Size < y.Size)
                            result = -1;
                        else if (x.Size > y.Size)
                            result = 1;
                        else
                            result = 0;
                    }

                    // With both switches on, this FrameHeight result replaces the Size result, and
                    // FrameWidth is never consulted in this branch.
                    if (ByFrameSize)
                    {
                        if (x.FrameHeight < y.FrameHeight)
                            result = -1;
                        else if (x.FrameHeight > y.FrameHeight)
                            result = 1;
                        else
                            result = 0;
                    }
                }
            }
            else
            {
                // A height tie falls back to width, so 1280x720 ranks above 960x720.
                if (ByFrameSize)
                {
                    if (x.FrameHeight < y.FrameHeight)
                        result = -1;
                    else if (x.FrameHeight > y.FrameHeight)
                        result = 1;
                    else if (x.FrameWidth < y.FrameWidth)
                        result = -1;
                    else if (x.FrameWidth > y.FrameWidth)
                        result = 1;
                    else
                        result = 0;
                }

                // This check runs after the frame check and replaces its result, so with both
                // switches on only Size decides.
                if (BySize)
                {
                    if (x.Size < y.Size)
                        result = -1;
                    else if (x.Size > y.Size)
                        result = 1;
                    else
                        result = 0;
                }
            }
            if (sortOrder == SortOrder.Ascending)
            {
                return result;
            }
            else if (sortOrder == SortOrder.Descending)
            {
                return (-result);
            }
            else
            {
                return 0;
            }


        }

        /// <summary>
        /// The constructor calls this before assigning the sort defaults.
        /// </summary>
        internal static void RunExternalInit()
        {
            icc5Z0Uy14xW3OcQ08.PlatformHelper.Q415tqIzLyJ3q();
        }
    }
}
