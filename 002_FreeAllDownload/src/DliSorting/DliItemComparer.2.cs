namespace DliSorting {
    using System;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using AlnoZa;
    using AlnoZa.Utils;

    /// <summary>
    /// Orders download list entries by one column; an entry whose details cannot be read compares
    /// as equal rather than failing the sort.
    /// </summary>
    internal class DliItemComparer : IComparer<DliItem> {
        private int column;
        private SortOrder direction;

        internal DliItemComparer() {
            this.Direction = SortOrder.Ascending;
            this.Column = -1;
        }

        internal int Column {
            get {
                return this.column;
            }
            set {
                this.column = value;
            }
        }

        internal SortOrder Direction {
            get {
                return this.direction;
            }
            set {
                this.direction = value;
            }
        }

        public int Compare(DliItem e, DliItem m) {
            int num = 0;
            DliItemInfo info;
            DliItemInfo info2;
            switch (this.Column) {
                case 0:
                    // Both lookups must succeed; if either fails, num stays 0 and the pair counts
                    // as equal.
                    if (J8tYXyOxnc1sSTlxnN.vBOYlvBZ3u72lQWUDq.aVR14YtRDM(e, out info) && J8tYXyOxnc1sSTlxnN.vBOYlvBZ3u72lQWUDq.aVR14YtRDM(m, out info2)) {
                        try {
                            num = info.Id.CompareTo(info2.Id);
                        }
                        catch (Exception) {
                            num = 0;
                        }
                    }
                    break;

                case 1: {
                    int order = CompareStrings(e.Title, m.Title);
                    // Folds the string comparison to -1, 0 or 1 so that negating it for descending
                    // order stays in range.
                    num = (order < 0) ? -1 : ((order > 0) ? 1 : 0);
                    break;
                }

                case 2:
                    // A duration that TimeSpan.Parse rejects, or a null one, lands in the catch
                    // and the pair counts as equal.
                    try {
                        double first = ParseDuration(e.Duration).TotalSeconds;
                        double second = ParseDuration(m.Duration).TotalSeconds;
                        num = (first < second) ? -1 : ((first > second) ? 1 : 0);
                    }
                    catch (Exception) {
                        num = 0;
                    }
                    break;

                case 3:
                    if (J8tYXyOxnc1sSTlxnN.vBOYlvBZ3u72lQWUDq.aVR14YtRDM(e, out info) && J8tYXyOxnc1sSTlxnN.vBOYlvBZ3u72lQWUDq.aVR14YtRDM(m, out info2)) {
                        try {
                            // Compares the size of the selected format only; a failing lookup of
                            // that format makes the pair equal.
                            ulong firstSize = info.GetSelectedFormat().Size;
                            ulong secondSize = info2.GetSelectedFormat().Size;
                            num = (firstSize < secondSize) ? -1 : ((firstSize > secondSize) ? 1 : 0);
                        }
                        catch (Exception) {
                            num = 0;
                        }
                    }
                    break;

                case 4:
                    if (J8tYXyOxnc1sSTlxnN.vBOYlvBZ3u72lQWUDq.aVR14YtRDM(e, out info) && J8tYXyOxnc1sSTlxnN.vBOYlvBZ3u72lQWUDq.aVR14YtRDM(m, out info2)) {
                        try {
                            num = info.UploadDate.CompareTo(info2.UploadDate);
                        }
                        catch (Exception) {
                            num = 0;
                        }
                    }
                    break;

                // Column -1, the starting value, and any unknown column leave the list order
                // unchanged.
                default:
                    num = 0;
                    break;
            }
            if (this.Direction == SortOrder.Ascending) {
                return num;
            }
            if (this.Direction == SortOrder.Descending) {
                // num here is 0 or comes from CompareTo or the folded comparisons, so negating it
                // reverses the order.
                return -num;
            }
            // SortOrder.None treats every pair as equal.
            return 0;
        }

        internal static int CompareStrings(object e, object m) {
            return ((string) e).CompareTo((string) m);
        }

        internal static TimeSpan ParseDuration(object e) {
            return TimeSpan.Parse((string) e);
        }
    }
}
