/*
 * Hides how registration builders are built, so callers get an IDeviceRegistrationBuilder without
 * constructing EnhancedDeviceRegistrationBuilder themselves; the factory holds no state.
 */
using Torritix.Client.Framework.Plugin.DeviceManager.Common;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces;
using Tpm2Lib;

namespace Torritix.Client.Framework.Plugin.DeviceManager
{
    public class DeviceRegistrationBuilderFactory : IDeviceRegistrationBuilderFactory
    {
        public IDeviceRegistrationBuilder Create(string server, EnhancedRegistrationResourcePaths resourcePaths, Tpm2Device tpm2Device)
        {
            // Each call builds a new builder and passes the three arguments through unchanged;
            // nothing is cached between calls.
            return new EnhancedDeviceRegistrationBuilder(server, resourcePaths, tpm2Device);
        }
    }

    public interface IDeviceRegistrationBuilderFactory
    {
        IDeviceRegistrationBuilder Create(string server, EnhancedRegistrationResourcePaths resourcePaths, Tpm2Device tpm2Device);
    }
}
