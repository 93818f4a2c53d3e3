/*
 * Gives a Type-C port's location and index. The const members belong to the interface and are read
 * as, for example, IUSBTypeC.MAX_USB_TYPE_C_PORT.
 */
using System.Collections.Immutable;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface IUSBTypeC
    {
        public const int MAX_USB_TYPE_C_PORT = 8;
        public const int CBCLASS_VALUE = 0x11;
        public const int CBSELECT_VALUE = 0x20;

        USB_TYPE_C_PORT_LOCATION PortLocation { get; }

        USB_TYPE_C_PORT_INDEX TypeCPortIndex { get; }
    }
}
