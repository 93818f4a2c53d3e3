using System;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    public class SuccessRegistrationResponse : ISuccessRegistrationResponse
    {
        public SuccessRegistrationResponse(string server, Guid agentId, string tenantId, bool publicKeyPinningEnabled)
        {
            Server = server;
            AgentId = agentId;
            TenantId = tenantId;
            PublicKeyPinningEnabled = publicKeyPinningEnabled;
        }

        public string Server { get; }

        public Guid AgentId { get; }

        public string TenantId { get; }

        public bool PublicKeyPinningEnabled { get; }
    }
}
