using System;
using System.Net;
using Torritix.Client.Framework.Security.Interfaces;

namespace Torritix.Client.Framework.Plugin.Communication.Interfaces
{
    /// <summary>
    /// Values map directly onto SecurityProtocolType, so a combination such as Tls12 | Tls13 can be
    /// cast to that type unchanged.
    /// </summary>
    [Flags]
    public enum SecureSecurityProtocolType
    {
        Tls12 = SecurityProtocolType.Tls12,
        Tls13 = SecurityProtocolType.Tls13
    }
    /// <summary>
    /// Interface that describes communication providers. The purpose of this interface is to act as a light weight contract
    /// between CommunicationInterfaces and other consumers.
    /// </summary>
    public interface ICommunicationProvider
    {
        /// <summary>
        /// Flag indicating whether the communication provider shall use TLS 1.2 (if available).
        /// </summary>
        [System.Obsolete("Property is obsolete and will be removed. Being replaced by SetSecureSecurityProtocol")]
        bool UseTLS12 { get; set; }

        
        /// <summary>
        /// Exposes the protocol actually in effect, which may combine several flags.
        /// </summary>
        SecurityProtocolType CurrentSecurityProtocol { get; }

        /// <summary>
        /// Defaults to TLS 1.2 when called without an argument; replaces the obsolete UseTLS12
        /// flag.
        /// </summary>
        void SetSecureSecurityProtocol(SecureSecurityProtocolType secureSecurityProtocolType = SecureSecurityProtocolType.Tls12);

        /// <summary>
        /// Gets or sets the remote certificate verifier.
        /// </summary>
        ISslCertVerifier RemoteCertificateVerifier { get; set; }

        /// <summary>
        /// Gets or sets the server information. This is expected to be set by consumers prior to calling any
        /// communication calls.
        /// </summary>
        IServerInfo ServerInfo { get; set; }

        /// <summary>
        /// Gets or sets a custom proxy object.
        /// </summary>
        IWebProxy CustomProxyInfo { get; set; }

        /// <summary>
        /// The server response in the event of a Server error. This will allow client applications to make decisions based
        /// on the error and the response.
        /// </summary>
        IServerResponse ResponseError
        {
            get; set;
        }

    };
}
