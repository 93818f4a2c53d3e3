using System.Runtime.InteropServices;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
#pragma warning disable SA1201
    /// <summary>
    /// USB Type C Port Info Header struct.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct USB_TYPE_C_PORT_INFO_HEADER
    {
        /// <summary>
        /// Gets or sets the type C port info header version.
        /// </summary>
        [FieldOffset(0)]
        public byte Version;

        /// <summary>
        /// Gets or sets the number of USB type C ports.
        /// </summary>
        [FieldOffset(1)]
        public byte UsbPortCount;

        /// <summary>
        /// Gets or sets the unknown 2byte then reserved 1byte.
        /// </summary>
        [FieldOffset(2)]
        [MarshalAs(UnmanagedType.U2)]
        private ushort Reserved;
    }
}
