using System.Runtime.InteropServices;

namespace Torritix.Client.Framework
{
    /// <summary>
    /// An array pinned in memory, so that the garbage collector leaves no copy of secret data behind;
    /// it is cleared and unpinned when disposed.
    /// </summary>
    public sealed class PinnedArray<T> : IDisposable where T : struct
    {
        private GCHandle _handle;

        public PinnedArray(T[] data)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));
            _handle = GCHandle.Alloc(Data, GCHandleType.Pinned);
        }

        public PinnedArray(int length) : this(new T[length])
        {
        }

        /// <summary>
        /// A pinned copy of another pinned array.
        /// </summary>
        public PinnedArray(PinnedArray<T> other) : this((T[])other.Data.Clone())
        {
        }

        public T[] Data { get; }

        public int Length => Data.Length;

        public void Dispose()
        {
            if (_handle.IsAllocated)
            {
                Array.Clear(Data);
                _handle.Free();
            }
        }
    }
}
