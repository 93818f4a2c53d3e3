/*
 * Holds a native IADLXGPUMetrics pointer behind a disposable class, storing the creator's locker
 * object and the Library, on which the constructor calls AddRef. Get returns the stored pointer
 * unchanged to callers inside the assembly; OnDispose and Dispose both end in ReleaseNative.
 */
using System;

namespace AMDDeviceLibraryExtra
{
    public sealed partial class ADLXGPUMetrics : IDisposable
    {
        private unsafe adlx.IADLXGPUMetrics* _metrics;

        private object _locker;

        private Library _lib;

        /// <summary>
        /// Internal, so only code in this assembly can wrap a pointer; the pointer is stored
        /// exactly as passed.
        /// </summary>
        internal unsafe ADLXGPUMetrics(adlx.IADLXGPUMetrics* metrics, Library lib, object locker)
        {
            _metrics = metrics;
            _locker = locker;
            _lib = lib;
            _lib.AddRef();
            GC.KeepAlive(this);
        }

        private void OnDispose()
        {
            ReleaseNative();
        }

        internal unsafe adlx.IADLXGPUMetrics* Get()
        {
            return _metrics;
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
            GC.KeepAlive(this);
        }
    }
}
