using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.TechHub.Sdk.Common
{
    /// <summary>
    /// Holds the items of a query result and disposes each of them when it is disposed itself, so a
    /// using block releases every item, including those the caller never looked at.
    /// </summary>
    /// <typeparam name="T">The item type.</typeparam>
    public sealed class DisposableEnumerable<T> : IEnumerable<T>, IDisposable
        where T : IDisposable
    {
        private readonly T[] _items;

        /// <summary>
        /// Reads the whole sequence at once, so every enumeration sees the same items and all of
        /// them can be disposed; a null sequence gives an empty one.
        /// </summary>
        /// <param name="items">The items to hold.</param>
        public DisposableEnumerable(IEnumerable<T> items)
        {
            _items = items?.ToArray() ?? Array.Empty<T>();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return ((IEnumerable<T>)_items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Disposes every item; an item that throws does not stop the others from being disposed.
        /// </summary>
        public void Dispose()
        {
            foreach (var item in _items)
            {
                item?.DisposeNoThrow();
            }
        }
    }
}
