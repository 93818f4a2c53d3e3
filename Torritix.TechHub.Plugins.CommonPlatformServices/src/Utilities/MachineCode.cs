/*
 * Copies a byte array into newly allocated memory that is readable, writable and executable, and
 * exposes its start address as a delegate of type T. Dispose frees that memory, so Delegate must
 * not be invoked after disposal.
 */
using System;
using System.Runtime.InteropServices;
using static PInvoke.Kernel32;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    public class MachineCode<T> : IDisposable where T : class
    {
        public MachineCode(byte[] asm)
        {
            if (asm == null) throw new ArgumentException("asm");

            // Reserves and commits exactly asm.Length bytes in one call.
            this._codeBuffer = VirtualAlloc(IntPtr.Zero, (nuint)asm.Length, AllocationType.MEM_RESERVE | AllocationType.MEM_COMMIT, MemoryProtection.PAGE_EXECUTE_READWRITE);
            if (this._codeBuffer == IntPtr.Zero) throw new Exception("failed to VirtualAlloc");

            Marshal.Copy(asm, 0, this._codeBuffer, asm.Length);

            this.Delegate = Marshal.GetDelegateForFunctionPointer(this._codeBuffer, typeof(T)) as T;
            if (this.Delegate == null) throw new ArgumentException("Delegate");
        }

        public T? Delegate;
        private IntPtr _codeBuffer;

        #region IDisposable

        public void Dispose()
        {
            if (this._codeBuffer != IntPtr.Zero)
            {
                VirtualFree(this._codeBuffer, 0, FreeType.MEM_RELEASE);
                // Zeroing the pointer makes repeated Dispose calls do nothing.
                this._codeBuffer = IntPtr.Zero;
            }
        }

        #endregion
    }
}
