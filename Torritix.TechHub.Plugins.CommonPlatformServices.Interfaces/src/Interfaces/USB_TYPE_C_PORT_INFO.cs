using System.Runtime.InteropServices;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
#pragma warning disable SA1201
    /// <summary>
    /// USB Type C Port Info structure.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct USB_TYPE_C_PORT_INFO
    {
        /// <summary>
        /// Gets or sets Port location.
        /// </summary>
        [FieldOffset(0)]
        public USB_TYPE_C_PORT_LOCATION PortLocation;

        /// <summary>
        /// Gets or sets Type C Port Index.
        /// </summary>
        [FieldOffset(4)]
        public USB_TYPE_C_PORT_INDEX TypeCPortIndex;
    }
}
