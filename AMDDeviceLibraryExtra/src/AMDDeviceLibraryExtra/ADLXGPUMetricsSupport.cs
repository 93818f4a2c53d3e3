/*
 * Turns a native IADLXGPUMetricsSupport pointer into a managed IDisposable, keeping the locker
 * object handed in by its creator and the Library it came with, on which AddRef is called during
 * construction. Get gives code inside the assembly the stored pointer, and every disposal route,
 * OnDispose or either Dispose overload, ends in ReleaseNative.
 */
using System;

namespace AMDDeviceLibraryExtra
{
    public sealed partial class ADLXGPUMetricsSupport : IDisposable
    {
        private unsafe adlx.IADLXGPUMetricsSupport* _metricsSupport;

        private object _locker;

        private Library _lib;

        internal unsafe ADLXGPUMetricsSupport(adlx.IADLXGPUMetricsSupport* metricsSupport, Library lib, object locker)
        {
            _metricsSupport = metricsSupport;
            _locker = locker;
            _lib = lib;
            _lib.AddRef();
            GC.KeepAlive(this);
        }

        private void OnDispose()
        {
            ReleaseNative();
        }

        internal unsafe adlx.IADLXGPUMetricsSupport* Get()
        {
            return _metricsSupport;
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
            // Keeps the object reachable until finalization has been suppressed.
            GC.KeepAlive(this);
        }
    }
}
