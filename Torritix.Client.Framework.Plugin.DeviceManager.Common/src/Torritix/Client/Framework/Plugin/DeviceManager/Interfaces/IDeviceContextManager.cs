using System;
using System.Collections.Generic;
using System.Net;
using Torritix.Client.Framework.Security;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// The state a device manager keeps for one context: its device properties, its registration
    /// and what the registration gave.
    /// </summary>
    public interface IDeviceContextManager
    {
        IDeviceProperties DeviceProperties { get; set; }

        IDeviceRegistration DeviceRegistration { get; set; }

        bool IsRegistered { get; }

        PinnedArray<byte> ServerPublicKey { get; set; }

        Guid AgentId { get; }

        PinnedArray<byte> PiiObfuscationSeed { get; set; }

        string GetDeviceClaimJwt(IWebProxy webProxy, TimeSpan? utcOffset, IDictionary<string, string> extraClaims = null);

        byte[] GetDeviceClaimJwtSourceInfo();
    }
}
