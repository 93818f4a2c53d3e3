/*
 * Mirrors a fixed-size record for marshaling: a header followed by exactly eight port entries,
 * marshaled inline as a by-value array. The parameterless constructor fills every entry with
 * PORT_NONE and index 0; default(USB_TYPE_C_PORT_INFO_RECORD) skips it and leaves the array null.
 */
using System.Runtime.InteropServices;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public struct USB_TYPE_C_PORT_INFO_RECORD
    {
        const int MAX_USB_TYPE_C_PORT = 8;

        public USB_TYPE_C_PORT_INFO_HEADER UsbTypeCPortInfoHeader;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_USB_TYPE_C_PORT)]
        public USB_TYPE_C_PORT_INFO[] UsbTypeCPortInfo;
        public USB_TYPE_C_PORT_INFO_RECORD()
        {
            this.UsbTypeCPortInfoHeader = new USB_TYPE_C_PORT_INFO_HEADER();
            UsbTypeCPortInfo = new USB_TYPE_C_PORT_INFO[MAX_USB_TYPE_C_PORT];
            for (int i = 0; i < MAX_USB_TYPE_C_PORT; i++)
            {
                UsbTypeCPortInfo[i] = new USB_TYPE_C_PORT_INFO()
                {
                    PortLocation = USB_TYPE_C_PORT_LOCATION.PORT_NONE,
                    TypeCPortIndex = USB_TYPE_C_PORT_INDEX.TypeCPortIndex_0
                };
            }
        }
    }
}
