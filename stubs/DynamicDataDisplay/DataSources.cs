// Stand-in for the DynamicDataDisplay chart library (a renderer we do not rebuild).
// It has only the data-source and ring-buffer members the program calls, and it does not draw.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
    #region Point sources

    /// <summary>
    /// A source of chart points.
    /// </summary>
    public interface IPointDataSource
    {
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
            this.data = data;
        }

        public void SetXMapping(Func<T, double> mapping)
        {
            xMapping = mapping;
        }

        public void SetYMapping(Func<T, double> mapping)
        {
            yMapping = mapping;
        }
    }

    #endregion
}

namespace Microsoft.Research.DynamicDataDisplay.Common
{
    #region Ring array

    /// <summary>
    /// Fixed-capacity ring. Add appends; once full the oldest item is dropped, so only the newest
    /// capacity items remain. Enumerates oldest to newest.
    /// </summary>
    public class RingArray<T> : IEnumerable<T>
    {
        private readonly T[] items;
        private int start;   // index of the oldest item
        private int count;

        public RingArray(int capacity)
        {
            items = new T[capacity];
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
