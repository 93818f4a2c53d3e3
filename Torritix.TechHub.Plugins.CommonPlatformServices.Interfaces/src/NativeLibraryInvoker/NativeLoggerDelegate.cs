using System.Runtime.InteropServices;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.NativeLibraryInvoker
{
    /// <summary>
    /// Native logger delegate.
    /// </summary>
    /// <param name="message">Native message.</param>
    public delegate void NativeLoggerDelegate([In][MarshalAs(UnmanagedType.LPStr)] string message);
}
