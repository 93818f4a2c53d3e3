using Torritix.Client.Framework.Security;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// The device facts that a registration sends and keys its records by.
    /// </summary>
    public interface IDeviceProperties
    {
        /// <summary>
        /// Reads the properties from the system and returns this same instance.
        /// </summary>
        IDeviceProperties Gather();

        string ServiceTag { get; set; }

        string OperatingSystem { get; set; }

        string OperatingSystemVersion { get; set; }

        HardwareId UniqueId { get; set; }

        string Fqdn { get; set; }

        string PlatformId { get; set; }

        PinnedArray<byte> EndpointSecureIdentity { get; set; }
    }
}
