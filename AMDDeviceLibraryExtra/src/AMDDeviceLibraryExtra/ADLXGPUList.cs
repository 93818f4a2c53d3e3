/*
 * Owns a native IADLXGPUList pointer for managed callers, along with the locker object passed in
 * by its creator and a Library whose AddRef is called once per wrapper. Get hands the pointer to
 * other types in the assembly, while OnDispose and Dispose route cleanup through ReleaseNative.
 */
using System;

namespace AMDDeviceLibraryExtra
{
    public sealed partial class ADLXGPUList : IDisposable
    {
        private unsafe adlx.IADLXGPUList* _gpus;

        private object _locker;

        private Library _lib;

        internal unsafe ADLXGPUList(adlx.IADLXGPUList* gpus, Library lib, object locker)
        {
            _gpus = gpus;
            _locker = locker;
            _lib = lib;
            _lib.AddRef();
            GC.KeepAlive(this);
        }

        private void OnDispose()
        {
            ReleaseNative();
        }

        internal unsafe adlx.IADLXGPUList* Get()
        {
            return _gpus;
        }

        protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // Both branches call ReleaseNative, so explicit and finalizer disposal behave the same.
            if (disposing)
            {
                ReleaseNative();
            }
            else
            {
                ReleaseNative();
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
            // Stops the finalizer from becoming eligible while Dispose is still executing.
            GC.KeepAlive(this);
        }
    }
}
