/*
 * Wraps a block of unmanaged memory so it can be passed to native code as an IntPtr and released
 * deterministically. The abstract base holds the pointer, its byte size and an ownership flag, and
 * leaves the release step to each subclass through Free. The sealed subclasses fill the block from
 * a byte array, a UTF-16 string or a marshalled struct, and read it back. The copy constructor
 * moves a block into a new wrapper and empties the source, so the source no longer frees it.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Torritix.TechHub.Sdk.Common.Unmanaged
{
    public abstract class UnmanagedBuffer : IDisposable
    {
        #region Constructor, Destructor

        /// <summary>
        /// freeBuffer decides whether Dispose and the finalizer call Free; pass false when the
        /// block belongs to someone else.
        /// </summary>
        protected UnmanagedBuffer(IntPtr sPointer, int size, bool freeBuffer)
        {
            Pointer = sPointer;
            Size = size;

            _freeBuffer = freeBuffer;
        }

        /// <summary>
        /// Takes over the pointer, size and ownership flag, then zeroes the source's pointer and
        /// size, so disposing the source returns early and the block is released only through the
        /// new object.
        /// </summary>
        protected UnmanagedBuffer(UnmanagedBuffer unmanagedBuffer)
        {
            Pointer = unmanagedBuffer.Pointer;
            Size = unmanagedBuffer.Size;

            _freeBuffer = unmanagedBuffer._freeBuffer;

            unmanagedBuffer.Pointer = IntPtr.Zero;
            unmanagedBuffer.Size = 0;
        }

        ~UnmanagedBuffer() => Dispose(false);

        #endregion

        #region Abstracts

        protected abstract void Free(IntPtr objPointer);

        #endregion

        #region Properties

        protected IntPtr Pointer { get; private set; }

        public int Size { get; private set; }

        protected bool OwnsBuffer => _freeBuffer;

        #endregion

        #region Private fields

        private readonly bool _freeBuffer;

        #endregion

        #region IDisposable Interface

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The zero check makes repeated calls a no-op, and zeroing Pointer afterwards stops a
        /// second Dispose or the finalizer from freeing again; disposing is not consulted, so both
        /// paths free the same way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (Pointer == IntPtr.Zero)
                return;

            if (_freeBuffer)
                Free(Pointer);

            Pointer = IntPtr.Zero;
        }

        #endregion

        #region Conversion operators

        /// <summary>
        /// After Dispose, or after a move into another buffer, this yields IntPtr.Zero.
        /// </summary>
        public static implicit operator IntPtr(UnmanagedBuffer objBuffer) => objBuffer.Pointer;

        #endregion
    }

    public sealed class HGlobalBuffer : UnmanagedBuffer
    {
        #region Constructor

        public HGlobalBuffer(int iSize) : base(Allocate(iSize), iSize, true) { }

        public HGlobalBuffer(byte[] btarrValue) : base(Allocate(btarrValue.Length), btarrValue.Length, true) => Marshal.Copy(btarrValue, 0, Pointer, btarrValue.Length);

        public HGlobalBuffer(IntPtr pointer, int size, bool freeBuffer) : base(pointer, size, freeBuffer) { }

        public HGlobalBuffer(UnmanagedBuffer unmanagedBuffer) : base(unmanagedBuffer) { }

        #endregion

        #region Methods

        public byte[] AsArray()
        {
            var arr = new byte[Size];

            Marshal.Copy(Pointer, arr, 0, arr.Length);

            return arr;
        }

        #endregion

        #region UnmanagedBuffer overrides

        protected override void Free(IntPtr objPointer) => Marshal.FreeHGlobal(objPointer);

        #endregion

        #region Static methods

        /// <summary>
        /// A size of zero or less allocates nothing and leaves the pointer zero, so Dispose does
        /// nothing.
        /// </summary>
        private static IntPtr Allocate(int iSize) => iSize <= 0 ? IntPtr.Zero : Marshal.AllocHGlobal(iSize);

        #endregion
    }

    public sealed class HGlobalString : UnmanagedBuffer
    {
        #region Constructors

        public HGlobalString(int iSize) : base(Allocate(iSize), iSize, true) { }

        /// <summary>
        /// Size counts the UTF-16 bytes plus the two-byte terminator: "abc" gives 3 * 2 + 2 = 8.
        /// </summary>
        public HGlobalString(string strValue) : base(Allocate(strValue), strValue.Length * 2 + 2, true) { }

        public HGlobalString(IntPtr pointer, bool freeBuffer) : base(pointer, Marshal.PtrToStringUni(pointer).Length * 2 + 2, freeBuffer) { }

        public HGlobalString(UnmanagedBuffer unmanagedBuffer) : base(unmanagedBuffer) { }

        #endregion

        #region Methods

        public string AsString() => Marshal.PtrToStringUni(Pointer);

        #endregion

        #region UnmanagedBuffer overrides

        protected override void Free(IntPtr objPointer) => Marshal.FreeHGlobal(objPointer);

        #endregion

        #region Static methods

        private static IntPtr Allocate(string value) => Marshal.StringToHGlobalUni(value);

        private static IntPtr Allocate(int size) => size <= 0 ? IntPtr.Zero : Marshal.AllocHGlobal(size);

        #endregion
    }

    public sealed class HGlobalStructure<T> : UnmanagedBuffer where T : struct
    {
        #region Constants

        /// <summary>
        /// Marshalled size of T, computed once per closed type; it is both the allocation size and
        /// the value written into the size field.
        /// </summary>
        private static readonly int _size = Marshal.SizeOf(typeof(T));

        #endregion

        #region Delegates

        private delegate void SetSizeDelegate(ref T sValue, int iSize);

        #endregion

        #region Private Fields

        private static readonly object _setSizeSync = new();

        private static SetSizeDelegate _setSize;

        #endregion

        #region Constructor

        /// <summary>
        /// The size field is set in the local copy before marshalling, so the native block carries
        /// the struct's own size.
        /// </summary>
        public HGlobalStructure(Expression<Func<T, int>> sizeMember, T sValue) : base(Allocate(_size), _size, true)
        {
            UpdateSize(sizeMember, ref sValue);
            Marshal.StructureToPtr(sValue, Pointer, false);
        }

        public HGlobalStructure(Expression<Func<T, int>> sizeMember, ref T sValue) : base(Allocate(_size), _size, true)
        {
            UpdateSize(sizeMember, ref sValue);
            Marshal.StructureToPtr(sValue, Pointer, false);
        }

        public HGlobalStructure() : base(Allocate(_size), _size, true) { }

        public HGlobalStructure(ref T sValue) : base(Allocate(_size), _size, true) => Marshal.StructureToPtr(sValue, Pointer, false);

        public HGlobalStructure(IntPtr sPointer, bool freeBuffer) : base(sPointer, _size, freeBuffer) { }

        public HGlobalStructure(UnmanagedBuffer unmanagedBuffer) : base(unmanagedBuffer) { }

        #endregion

        #region UnmanagedBuffer overrides

        protected override void Dispose(bool disposing)
        {
            // This releases what marshalled fields own before the block itself is freed. It runs
            // only when the pointer is non-zero and the buffer is owned.
            if (Pointer != IntPtr.Zero && OwnsBuffer)
                Marshal.DestroyStructure(Pointer, typeof(T));

            base.Dispose(disposing);
        }

        #endregion

        #region Methods

        /// <summary>
        /// When the pointer is non-zero, the old contents are destroyed before the new value is
        /// written, which releases what the old marshalled fields owned.
        /// </summary>
        public void Update(ref T sValue) => Marshal.StructureToPtr(sValue, Pointer, Pointer != IntPtr.Zero);

        public T AsStructure() => (T)Marshal.PtrToStructure(Pointer, typeof(T));

        #endregion

        #region UnmanagedBuffer overrides

        protected override void Free(IntPtr objPointer) => Marshal.FreeHGlobal(objPointer);

        #endregion

        #region Static methods

        private static IntPtr Allocate(int size) => size <= 0 ? IntPtr.Zero : Marshal.AllocHGlobal(size);

        /// <summary>
        /// Compiles, once per T and under a double-checked lock, a delegate that assigns an int to
        /// the field named by the expression; later calls for the same T reuse it and ignore their
        /// own expression. The body must be a plain field access such as s =&gt; s.cbSize, or the
        /// casts throw.
        /// </summary>
        private static void UpdateSize(Expression<Func<T, int>> sizeMember, ref T sValue)
        {
            if (_setSize == null)
            {
                lock (_setSizeSync)
                {
                    if (_setSize == null)
                    {
                        var member = (FieldInfo)((MemberExpression)sizeMember.Body).Member;

                        var objParameter = Expression.Parameter(typeof(T).MakeByRefType(), "Structure");
                        var intParameter = Expression.Parameter(typeof(int), "Size");

                        _setSize = Expression.Lambda<SetSizeDelegate>(Expression.Assign(Expression.Field(objParameter, member), intParameter),
                                                                      objParameter, intParameter).Compile();
                    }
                }
            }

            _setSize(ref sValue, _size);
        }

        #endregion
    }
}
