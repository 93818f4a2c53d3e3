using System;
using System.Collections.Generic;
using System.Net;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// The registration of this device with one Device Manager server and tenant, and the JWT it
    /// signs once registered.
    /// </summary>
    public interface IDeviceRegistration
    {
        event EventHandler<ResponseEventArgs> RegistrationResponse;

        Guid AgentID { get; }

        string TenantID { get; }

        DeviceValidations DeviceValidations { get; }

        /// <summary>
        /// The JWT signature algorithm: RS256, PS256 or PS384.
        /// </summary>
        string SignatureAlgorithm { get; set; }

        /// <summary>
        /// The JWT header that names the signing certificate: x5t#S256, x5t#S384 or x5c.
        /// </summary>
        string AuthenticationSource { get; set; }

        TimeSpan TokenLifetime { get; set; }

        string GetAuthorizationHeader(IWebProxy webProxy, TimeSpan? utcOffset, IDictionary<string, string> extraClaims = null);

        byte[] GetAuthorizationHeaderSourceInfo();

        IEnumerable<string> GetTenantCertificate();
    }
}
