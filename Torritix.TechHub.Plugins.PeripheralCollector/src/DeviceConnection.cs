/*
 * Connection categories that peripheral lookups assign, with Unknown for unmatched devices.
 */
namespace Torritix.TechHub.Plugins
{
    enum DeviceConnection
    {
        UnknownDevice,
        InternalDevice,
        ExternalDevice,
        VirtualDevice
    }
}
