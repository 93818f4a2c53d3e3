/*
 * Wraps one native IADLXGPU pointer so managed code can dispose of it, keeping the shared locker
 * object it was created with and a Library on which it calls AddRef. Other code in the assembly
 * reaches the raw pointer through Get, and OnDispose and both Dispose paths delegate cleanup to
 * ReleaseNative.
 */
using System;

namespace AMDDeviceLibraryExtra
{
    public sealed partial class ADLXGPU : IDisposable
    {
        private unsafe adlx.IADLXGPU* _gpu;

        private object _locker;

        private Library _lib;

        internal unsafe ADLXGPU(adlx.IADLXGPU* gpu, Library lib, object locker)
        {
            _gpu = gpu;
            _locker = locker;
            _lib = lib;
            _lib.AddRef();
            GC.KeepAlive(this);
        }

        private void OnDispose()
        {
            ReleaseNative();
        }

        internal unsafe adlx.IADLXGPU* Get()
        {
            return _gpu;
        }

        protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // Both branches call ReleaseNative, whether disposing or finalizing.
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
            // Keeps this reachable until SuppressFinalize has run.
            GC.KeepAlive(this);
        }
    }
}
