/*
 * Orders DliItem objects for sorting by one of several keys, chosen through Type, in the direction
 * chosen through Order. Compare first branches on the direction and then on the key, so each key
 * is handled twice, with the descending branch returning the opposite sign of the ascending one.
 * Duration and Title are read from the item itself, while size, upload date, download date and
 * index come from a DliItemInfo held in the item's UserData. When one of those DliItemInfo-based
 * keys cannot be read, the pair compares as equal and no exception escapes the sort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AlnoZa.Utils;


namespace FreeYouTubeToMP3Converter.Sorting
{
    /// <summary>
    /// Implements IComparer so an instance can be passed to sorting methods such as
    /// List&lt;T&gt;.Sort; both settings are read afresh on every call, so a sort uses whatever
    /// values are set when it runs.
    /// </summary>
    internal class DliItemComparer : IComparer<DliItem>
    {
        /// <summary>
        /// Key the comparison uses; any value without a case in Compare makes every pair compare
        /// equal.
        /// </summary>
        private MediaFormatHelper.SortType sortType;
        /// <summary>
        /// Direction from the Windows Forms SortOrder enum; SortOrder.None falls through to the
        /// outer default and returns 0 for every pair.
        /// </summary>
        private SortOrder sortOrder;

        /// <summary>
        /// Starts as ascending by index, so a comparer used without configuration orders items by
        /// DliItemInfo.VideoIndex from smallest to largest.
        /// </summary>
        internal DliItemComparer()
        {
            this.Order = SortOrder.Ascending;
            this.Type = MediaFormatHelper.SortType.ById;
        }

        /// <summary>
        /// Plain accessor with no validation; any enum value is accepted, and only the keys handled
        /// in Compare produce an order.
        /// </summary>
        internal MediaFormatHelper.SortType Type
        {
            get
            {
                return this.sortType;
            }
            set
            {
                this.sortType = value;
            }
        }

        /// <summary>
        /// Plain accessor; setting None makes every pair compare equal, so a sort then imposes no
        /// order.
        /// </summary>
        internal SortOrder Order
        {
            get
            {
                return this.sortOrder;
            }
            set
            {
                this.sortOrder = value;
            }
        }

        /// <summary>
        /// Returns a negative number when x sorts before y, positive when after, and 0 when tied or
        /// when a DliItemInfo-based key could not be read. Each key is compared in ascending sense
        /// and the Descending branch flips the sign, e.g. VideoIndex 3 against 7 gives -1 ascending
        /// and 1 descending, putting 7 first.
        /// </summary>
        public int Compare(DliItem x, DliItem y)
        {
            // Holds the result of whichever key case runs; every case assigns it, and the inner
            // default sets 0.
            int retVal = 0;
            double xDuration, yDuration;
            switch (this.Order)
            {
                case SortOrder.Ascending:
                    switch (this.Type)
                    {
                        // Numeric compare of doubles; durations 120.5 against 90 give 1, so the
                        // longer item sorts later. If either value is NaN both tests fail and the
                        // pair counts as equal.
                        case MediaFormatHelper.SortType.ByDuration:
                            xDuration = x.Duration;
                            yDuration = y.Duration;
                            if (xDuration < yDuration)
                            {
                                retVal = -1;
                            }
                            else if (xDuration > yDuration)
                            {
                                retVal = 1;
                            }
                            else
                            {
                                retVal = 0;
                            }

                            break;
                        // The braces give each case its own scope so xInfo and yInfo can be
                        // declared again in later cases of the same switch.
                        case MediaFormatHelper.SortType.BySize:
                            {
                                try
                                {
                                    // The as cast yields null when UserData is not a DliItemInfo;
                                    // the member access that follows then throws and the catch
                                    // turns that into a tie.
                                    DliItemInfo xInfo = x.UserData as DliItemInfo;
                                    DliItemInfo yInfo = y.UserData as DliItemInfo;
                                    // Sizes are compared as ulong, so 1048576 against 2048 gives 1
                                    // and the larger file sorts later.
                                    ulong xSize = xInfo.GetSelectedFormat().Size;
                                    ulong ySize = yInfo.GetSelectedFormat().Size;
                                    if (xSize < ySize)
                                    {
                                        retVal = -1;
                                    }
                                    else if (xSize > ySize)
                                    {
                                        retVal = 1;
                                    }
                                    else
                                    {
                                        retVal = 0;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Any exception while reading the key, not only a null
                                    // UserData, is swallowed here and the pair is reported equal;
                                    // List<T>.Sort is not stable, so such items may end up in any
                                    // order among themselves.
                                    retVal = 0;
                                }
                                break;
                            }

                        case MediaFormatHelper.SortType.ByUploadDate:
                            {
                                try
                                {
                                    DliItemInfo xInfo = x.UserData as DliItemInfo;
                                    DliItemInfo yInfo = y.UserData as DliItemInfo;
                                    DateTime xUploadDate = xInfo.UploadDate;
                                    // DateTime.CompareTo places earlier dates first in this
                                    // ascending branch.
                                    retVal = xUploadDate.CompareTo(yInfo.UploadDate);
                                }
                                catch (Exception ex)
                                {
                                    retVal = 0;
                                }
                                break;
                            }

                        case MediaFormatHelper.SortType.ByDownloadDate:
                            {
                                try
                                {
                                    DliItemInfo xInfo = x.UserData as DliItemInfo;
                                    DliItemInfo yInfo = y.UserData as DliItemInfo;
                                    DateTime xDownloadDate = xInfo.DownloadDate;
                                    retVal = xDownloadDate.CompareTo(yInfo.DownloadDate);
                                }
                                catch (Exception ex)
                                {
                                    retVal = 0;
                                }
                                break;
                            }

                        case MediaFormatHelper.SortType.ById:
                            {
                                try
                                {
                                    DliItemInfo xInfo = x.UserData as DliItemInfo;
                                    DliItemInfo yInfo = y.UserData as DliItemInfo;
                                    int xId = xInfo.VideoIndex;
                                    // int.CompareTo gives -1, 0 or 1 here, a value the descending
                                    // branch negates.
                                    retVal = xId.CompareTo(yInfo.VideoIndex);
                                }
                                catch (Exception ex)
                                {
                                    retVal = 0;
                                }
                                break;
                            }

                        case MediaFormatHelper.SortType.ByTitle:
                            // String.Compare is culture-sensitive and treats null as smaller than
                            // any string, so an item with a null title sorts first in ascending
                            // order. It is called twice with the same arguments, once per sign
                            // test.
                            if (String.Compare(x.Title, y.Title) < 0)
                            {
                                retVal = -1;
                            }
                            else if (String.Compare(x.Title, y.Title) > 0)
                            {
                                retVal = 1;
                            }
                            else
                            {
                                retVal = 0;
                            }

                            break;
                        default:
                            retVal = 0;
                            break;
                    }

                    // Returns straight out of the method, so the ascending result is final and the
                    // descending case below is not reached.
                    return retVal;
                // Mirrors the ascending cases with every sign reversed, so equal keys still return
                // 0 and unreadable keys still give a tie.
                case SortOrder.Descending:
                    switch (this.Type)
                    {
                        case MediaFormatHelper.SortType.ByDuration:
                            xDuration = x.Duration;
                            yDuration = y.Duration;
                            // Reversed signs: duration 90 against 120.5 returns 1 here, placing
                            // the longer item first.
                            if (xDuration < yDuration)
                            {
                                retVal = 1;
                            }
                            else if (xDuration > yDuration)
                            {
                                retVal = -1;
                            }
                            else
                            {
                                retVal = 0;
                            }

                            break;
                        case MediaFormatHelper.SortType.BySize:
                            {
                                try
                                {
                                    DliItemInfo xInfo = x.UserData as DliItemInfo;
                                    DliItemInfo yInfo = y.UserData as DliItemInfo;
                                    ulong xSize = xInfo.GetSelectedFormat().Size;
                                    ulong ySize = yInfo.GetSelectedFormat().Size;
                                    if (xSize < ySize)
                                    {
                                        retVal = 1;
                                    }
                                    else if (xSize > ySize)
                                    {
                                        retVal = -1;
                                    }
                                    else
                                    {
                                        retVal = 0;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    retVal = 0;
                                }
                                break;
                            }

                        case MediaFormatHelper.SortType.ByUploadDate:
                            {
                                try
                                {
                                    DliItemInfo xInfo = x.UserData as DliItemInfo;
                                    DliItemInfo yInfo = y.UserData as DliItemInfo;
                                    DateTime xUploadDate = xInfo.UploadDate;
                                    // Multiplying by -1 reverses the order; DateTime.CompareTo
                                    // returns -1, 0 or 1, so later upload dates come first.
                                    retVal = xUploadDate.CompareTo(yInfo.UploadDate) * (-1);
                                }
                                catch (Exception ex)
                                {
                                    retVal = 0;
                                }
                                break;
                            }

                        case MediaFormatHelper.SortType.ByDownloadDate:
                            {
                                try
                                {
                                    DliItemInfo xInfo = x.UserData as DliItemInfo;
                                    DliItemInfo yInfo = y.UserData as DliItemInfo;
                                    DateTime xDownloadDate = xInfo.DownloadDate;
                                    // Same negation for download dates, so the most recently
                                    // downloaded item sorts first.
                                    retVal = xDownloadDate.CompareTo(yInfo.DownloadDate) * (-1);
                                }
                                catch (Exception ex)
                                {
                                    retVal = 0;
                                }
                                break;
                            }

                        case MediaFormatHelper.SortType.ById:
                            {
                                try
                                {
                                    DliItemInfo xInfo = x.UserData as DliItemInfo;
                                    DliItemInfo yInfo = y.UserData as DliItemInfo;
                                    int xId = xInfo.VideoIndex;
                                    // Negated index comparison: indices 3 and 7 give -1 * -1 = 1,
                                    // so the higher index comes first.
                                    retVal = (xId.CompareTo(yInfo.VideoIndex)) * (-1);
                                }
                                catch (Exception ex)
                                {
                                    retVal = 0;
                                }
                                break;
                            }

                        case MediaFormatHelper.SortType.ByTitle:
                            // With the signs swapped, a null title now sorts last, the reverse of
                            // the ascending branch.
                            if (String.Compare(x.Title, y.Title) < 0)
                            {
                                retVal = 1;
                            }
                            else if (String.Compare(x.Title, y.Title) > 0)
                            {
                                retVal = -1;
                            }
                            else
                            {
                                retVal = 0;
                            }

                            break;
                        default:
                            retVal = 0;
                            break;
                    }

                    return retVal;
                // Reached for SortOrder.None or any other value besides Ascending and Descending;
                // every pair is then a tie.
                default:
                    return 0;
            }
        }

    }
}
