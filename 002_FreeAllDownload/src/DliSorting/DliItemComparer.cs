/*
 * Orders DliItem objects for a sort by one field chosen through SortKey, then flips the result
 * according to SortDirection. Index, selected-format size and the two dates come from the
 * DliItemInfo attached to each item's UserData. Title and duration are read from the item itself.
 * Both properties are read on every Compare call, so changing them between sorts changes the next
 * ordering.
 */
using AlnoZa.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DliSorting
{
    internal class DliItemComparer : IComparer<DliItem>
    {
        private MediaFormatHelper.SortType sortKey;
        private SortOrder sortDirection;

        /// <summary>
        /// A new comparer sorts by ById in ascending order until a caller sets SortKey or
        /// SortDirection.
        /// </summary>
        internal DliItemComparer()
        {
            SortDirection = SortOrder.Ascending;
            SortKey = MediaFormatHelper.SortType.ById;
        }

        internal MediaFormatHelper.SortType SortKey
        {
            get => sortKey;
            set => sortKey = value;
        }

        internal SortOrder SortDirection
        {
            get => sortDirection;
            set => sortDirection = value;
        }

        public int Compare(DliItem x, DliItem y)
        {
            int result = 0;
            double xDuration;
            double yDuration;
            DliItemInfo xInfo, yInfo;

            // The as-cast yields null when UserData is not a DliItemInfo; every case that reads
            // xInfo or yInfo sits in a try block, so such an item compares equal to anything under
            // those keys.
            xInfo = x.UserData as DliItemInfo;
            yInfo = y.UserData as DliItemInfo;

            switch (SortKey)
            {
                case MediaFormatHelper.SortType.ById:
                    try
                    {
                        result = xInfo.VideoIndex.CompareTo(yInfo.VideoIndex);
                    }
                    catch (Exception ex)
                    {
                        result = 0;
                    }
                    break;
                case MediaFormatHelper.SortType.ByTitle:
                    // Only the sign of the string comparison is kept, mapped to 1 or -1, and equal
                    // titles leave result at 0.
                    if (x.Title.CompareTo(y.Title) > 0)
                    {
                        result = 1;
                    }
                    else if (x.Title.CompareTo(y.Title) < 0)
                    {
                        result = -1;
                    }
                    break;
                case MediaFormatHelper.SortType.ByDuration:
                    xDuration = x.Duration;
                    yDuration = y.Duration;

                    // Durations are compared directly, so equal durations leave result at 0.
                    if (xDuration > yDuration)
                    {
                        result = 1;
                    }
                    else if (xDuration < yDuration)
                    {
                        result = -1;
                    }
                    break;
                case MediaFormatHelper.SortType.BySize:
                    try
                    {
                        // Uses the size of whichever format each item currently has selected; for
                        // example, 500 against 300 gives 1.
                        UInt64 sz1 = xInfo.GetSelectedFormat().Size;
                        UInt64 sz2 = yInfo.GetSelectedFormat().Size;

                        if (sz1 > sz2)
                        {
                            result = 1;
                        }
                        else if (sz1 < sz2)
                        {
                            result = -1;
                        }

                    }
                    catch (Exception ex)
                    {
                        result = 0;
                    }
                    break;
                case MediaFormatHelper.SortType.ByUploadDate:
                    try
                    {
                        result = xInfo.UploadDate.CompareTo(yInfo.UploadDate);
                    }
                    catch (Exception ex)
                    {
                        result = 0;
                    }
                    break;
                case MediaFormatHelper.SortType.ByDownloadDate:
                    try
                    {
                        result = xInfo.DownloadDate.CompareTo(yInfo.DownloadDate);
                    }
                    catch (Exception ex)
                    {
                        result = 0;
                    }
                    break;
                // Any key without its own case treats all items as equal.
                default: result = 0; break;
            }
            // Descending negates the ascending answer, so 1 becomes -1; SortOrder.None falls
            // through to return 0, which makes every pair equal.
            if (SortDirection == SortOrder.Ascending)
            {
                return result;
            }
            else if (SortDirection == SortOrder.Descending)
            {
                return -result;
            }
            return 0;
        }
    }
}
