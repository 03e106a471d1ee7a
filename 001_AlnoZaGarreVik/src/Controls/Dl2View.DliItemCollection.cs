using System;
using System.Collections;
using System.Collections.Generic;
using AlnoZa.Utils;

namespace AlnoZa.Controls
{
    public partial class Dl2View
    {
        /// <summary>
        /// The rows of a download list view, top row first. Safe to change from several threads;
        /// enumeration runs over a copy taken when it starts. <see cref="Changed"/> tells the view
        /// after each change.
        /// </summary>
        public class DliItemCollection : IEnumerable<DliItem>
        {
            private readonly List<DliItem> items = new List<DliItem>();
            private readonly object syncRoot = new object();

            /// <summary>Raised after rows were added, removed or moved.</summary>
            public event EventHandler Changed;

            public int Count
            {
                get
                {
                    lock (syncRoot)
                    {
                        return items.Count;
                    }
                }
            }

            public DliItem this[int index]
            {
                get
                {
                    lock (syncRoot)
                    {
                        return items[index];
                    }
                }
            }

            public int IndexOf(DliItem item)
            {
                lock (syncRoot)
                {
                    return items.IndexOf(item);
                }
            }

            public bool Contains(DliItem item)
            {
                return IndexOf(item) >= 0;
            }

            /// <summary>Adds the row at the bottom.</summary>
            public void Add(DliItem item)
            {
                lock (syncRoot)
                {
                    items.Add(item);
                }
                OnChanged();
            }

            /// <summary>Adds the row at the top.</summary>
            public void Insert(DliItem item)
            {
                lock (syncRoot)
                {
                    items.Insert(0, item);
                }
                OnChanged();
            }

            /// <summary>Removes the row and, when asked, the rows of its sub-items shown in the list.</summary>
            public void Remove(DliItem item, bool withSubItems)
            {
                DliItemInfo info = item.UserData as DliItemInfo;
                lock (syncRoot)
                {
                    items.Remove(item);
                    if (withSubItems && info != null && info.SubItems != null)
                    {
                        items.RemoveAll(info.SubItems.Contains);
                    }
                }
                OnChanged();
            }

            /// <summary>Moves the row by the given number of places (negative is up); a row stops at either end.</summary>
            public void Move(DliItem item, int offset)
            {
                lock (syncRoot)
                {
                    int index = items.IndexOf(item);
                    if (index < 0)
                    {
                        return;
                    }
                    items.RemoveAt(index);
                    items.Insert(Math.Max(0, Math.Min(items.Count, index + offset)), item);
                }
                OnChanged();
            }

            public void Clear()
            {
                lock (syncRoot)
                {
                    items.Clear();
                }
                OnChanged();
            }

            public IEnumerator<DliItem> GetEnumerator()
            {
                lock (syncRoot)
                {
                    return new List<DliItem>(items).GetEnumerator();
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            private void OnChanged()
            {
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
