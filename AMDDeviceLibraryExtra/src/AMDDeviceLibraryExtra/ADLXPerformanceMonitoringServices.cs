/*
 * Carries a native IADLXPerformanceMonitoringServices pointer inside a managed IDisposable, along
 * with the locker object shared by its creator and the Library instance, whose AddRef the
 * constructor calls. Internal code fetches the pointer through Get; OnDispose and both Dispose
 * overloads hand teardown to ReleaseNative.
 */
using System;

namespace AMDDeviceLibraryExtra
{
    public sealed partial class ADLXPerformanceMonitoringServices : IDisposable
    {
        private unsafe adlx.IADLXPerformanceMonitoringServices* _monitoring;

        private object _locker;

        private Library _lib;

        /// <summary>
        /// Stores the caller's locker reference itself, so this wrapper holds the same object the
        /// caller has, not a new one.
        /// </summary>
        internal unsafe ADLXPerformanceMonitoringServices(adlx.IADLXPerformanceMonitoringServices* monitoring, Library lib, object locker)
        {
            _monitoring = monitoring;
            _locker = locker;
            _lib = lib;
            _lib.AddRef();
            GC.KeepAlive(this);
        }

        private void OnDispose()
        {
            ReleaseNative();
        }

        internal unsafe adlx.IADLXPerformanceMonitoringServices* Get()
        {
            return _monitoring;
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
