/*
 * Builds a REST communication provider that talks to the same server as an existing device manager
 * provider, copying its server info and certificate verifier and fixing the secure protocol to TLS
 * 1.2.
 */
using System;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.Communication.Interfaces;
using Torritix.Client.Framework.Plugin.Communication.Rest;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common
{
    internal static class CommunicationProviderFactory
    {
        public static ICommunicationProvider CreateCommunicationProvider(
            ICommunicationProvider deviceManagerCommunicationProvider, IAgent agent = null, ILog log = null)
        {
            if (deviceManagerCommunicationProvider == null)
                throw new ArgumentNullException(nameof(deviceManagerCommunicationProvider));

            var communicationProvider = new RestServiceProvider(agent, log)
            {
                ServerInfo = deviceManagerCommunicationProvider.ServerInfo,
                BaseUri = new Uri(deviceManagerCommunicationProvider.ServerInfo.ServerUrl),
                RemoteCertificateVerifier = deviceManagerCommunicationProvider.RemoteCertificateVerifier
            };

            communicationProvider.SetSecureSecurityProtocol(SecureSecurityProtocolType.Tls12);

            return communicationProvider;
        }
    }
}
