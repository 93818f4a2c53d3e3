using System;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// A registration that holds: the device has an agent id with the server.
    /// </summary>
    public interface ISuccessRegistrationResponse : IRegistrationResponse
    {
        Guid AgentId { get; }
    }
}
