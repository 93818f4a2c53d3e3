using System;
using System.Net;
using Torritix.Client.Framework.Plugin.Communication.Interfaces;
using Torritix.Client.Framework.Security.Interfaces;

namespace Torritix.Client.Framework.Plugin.DeviceManager
{
    /// <summary>
    /// Carries the server and the certificate checks for one Device Manager context. It sends
    /// nothing itself: the registration builds its REST client from these settings.
    /// </summary>
    public class DeviceManagerCommunicationProvider : ICommunicationProvider
    {
        public DeviceManagerCommunicationProvider(IServerInfo serverInfo, ISslCertVerifier remoteCertificateVerifier)
        {
            ServerInfo = serverInfo;
            RemoteCertificateVerifier = remoteCertificateVerifier;
        }

        [Obsolete("Property is obsolete and will be removed. Being replaced by SetSecureSecurityProtocol")]
        public bool UseTLS12
        {
            get => CurrentSecurityProtocol.HasFlag(SecurityProtocolType.Tls12);
            set
            {
                if (value)
                {
                    SetSecureSecurityProtocol(SecureSecurityProtocolType.Tls12);
                }
                else
                {
                    CurrentSecurityProtocol = SecurityProtocolType.SystemDefault;
                }
            }
        }

        public SecurityProtocolType CurrentSecurityProtocol { get; private set; } = SecurityProtocolType.SystemDefault;

        public void SetSecureSecurityProtocol(SecureSecurityProtocolType secureSecurityProtocolType = SecureSecurityProtocolType.Tls12)
        {
            CurrentSecurityProtocol = (SecurityProtocolType)secureSecurityProtocolType;
        }

        public ISslCertVerifier RemoteCertificateVerifier { get; set; }

        public IServerInfo ServerInfo { get; set; }

        public IWebProxy CustomProxyInfo { get; set; }

        public IServerResponse ResponseError { get; set; }
    }
}
