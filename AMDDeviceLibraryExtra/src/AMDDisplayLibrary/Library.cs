/*
 * Keeps a native module handle and a context pointer, both null after construction, and sends
 * OnDispose, OnFinalize and both Dispose paths to Uninitialize, so explicit disposal and
 * finalization run the same teardown.
 */
using System;

namespace AMDDisplayLibrary
{
    /// <summary>
    /// Library management of AMD Display Library interop
    /// </summary>
    public sealed partial class Library : IDisposable
    {
        private unsafe HINSTANCE__* dll;

        private unsafe void* context;

        private void OnDispose()
        {
            Uninitialize();
        }

        private void OnFinalize()
        {
            Uninitialize();
        }

        /// <summary>
        /// Static, so every Library instance shares this single lock object.
        /// </summary>
        private static object locker = new object();

        public unsafe Library()
        {
            // IntPtr.Zero.ToPointer() is the null pointer.
            dll = (HINSTANCE__*)IntPtr.Zero.ToPointer();
            context = IntPtr.Zero.ToPointer();
        }

        protected void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Uninitialize();
            }
            else
            {
                Uninitialize();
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
