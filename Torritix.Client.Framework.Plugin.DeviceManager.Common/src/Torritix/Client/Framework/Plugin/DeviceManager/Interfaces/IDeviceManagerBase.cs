using System;
using Torritix.Client.Framework.Security;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// A device manager that keeps a registration for each context it was asked for.
    /// </summary>
    public interface IDeviceManagerBase
    {
        string ServiceTag { get; }

        void SetDeviceProperties(IDeviceManagerContext deviceManagerContext, IDeviceProperties deviceProperties);

        IDeviceProperties GetDeviceProperties(IDeviceManagerContext deviceManagerContext);

        void SetDeviceRegistration(IDeviceManagerContext deviceManagerContext, IDeviceRegistration deviceRegistration);

        IDeviceRegistration GetDeviceRegistration(IDeviceManagerContext deviceManagerContext);

        bool IsRegistered(IDeviceManagerContext deviceManagerContext);

        PinnedArray<byte> ServerPublicKey(IDeviceManagerContext deviceManagerContext);

        Guid AgentId(IDeviceManagerContext deviceManagerContext);

        void SetPiiObfuscationSeed(IDeviceManagerContext deviceManagerContext, PinnedArray<byte> piiObfuscationSeed);
    }
}
