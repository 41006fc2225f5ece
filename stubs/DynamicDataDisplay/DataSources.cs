// Stand-in for the DynamicDataDisplay chart library (a renderer we do not rebuild).
// It has only the data-source and ring-buffer members the program calls, and it does not draw.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;

namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
    #region Point sources

    /// <summary>
    /// A source of chart points.
    /// </summary>
    public interface IPointDataSource
    {
        // Raised when the underlying data changes
        event EventHandler DataChanged;
    }

    /// <summary>
    /// Maps each item of a collection to a point through an X and a Y mapping.
    /// </summary>
    public class EnumerableDataSource<T> : IPointDataSource
    {
        private readonly IEnumerable<T> data;
        private Func<T, double> xMapping;
        private Func<T, double> yMapping;

        public EnumerableDataSource(IEnumerable<T> data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            this.data = data;

            // Pass the collection's changes on, so a renderer would redraw
            INotifyCollectionChanged observable = data as INotifyCollectionChanged;
            if (observable != null)
            {
                observable.CollectionChanged += (sender, e) => RaiseDataChanged();
            }
        }

        public event EventHandler DataChanged;

        public void SetXMapping(Func<T, double> mapping)
        {
            xMapping = mapping;
            RaiseDataChanged();
        }

        public void SetYMapping(Func<T, double> mapping)
        {
            yMapping = mapping;
            RaiseDataChanged();
        }

        // The mapped points in source order; fails until both mappings are set
        public IEnumerable<Point> GetPoints()
        {
            if (xMapping == null || yMapping == null)
            {
                throw new InvalidOperationException("Both the X and the Y mapping must be set.");
            }
            foreach (T item in data)
            {
                yield return new Point(xMapping(item), yMapping(item));
            }
        }

        private void RaiseDataChanged()
        {
            EventHandler handler = DataChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    #endregion
}

namespace Microsoft.Research.DynamicDataDisplay.Common
{
    #region Ring array

    /// <summary>
    /// Fixed-capacity ring. Add appends; once full the oldest item is dropped, so only the newest
    /// Capacity items remain. Enumerates oldest to newest and raises a Reset on every Add.
    /// </summary>
    public class RingArray<T> : IEnumerable<T>, INotifyCollectionChanged
    {
        private readonly T[] items;
        private int start;   // index of the oldest item
        private int count;

        public RingArray(int capacity)
        {
            if (capacity <= 0)
            {
                throw new ArgumentOutOfRangeException("capacity");
            }
            items = new T[capacity];
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public int Capacity
        {
            get { return items.Length; }
        }

        public int Count
        {
            get { return count; }
        }

        public void Add(T item)
        {
            if (count < items.Length)
            {
                items[(start + count) % items.Length] = item;
                count++;
            }
            else
            {
                // Full: overwrite the oldest and move the start on
                items[start] = item;
                start = (start + 1) % items.Length;
            }

            NotifyCollectionChangedEventHandler handler = CollectionChanged;
            if (handler != null)
            {
                handler(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < count; i++)
            {
                yield return items[(start + i) % items.Length];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    #endregion
}
