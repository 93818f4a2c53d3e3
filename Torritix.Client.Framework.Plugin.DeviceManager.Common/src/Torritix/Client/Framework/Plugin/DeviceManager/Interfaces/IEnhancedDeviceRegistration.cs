using System.Net;
using System.Security.Cryptography.X509Certificates;
using Torritix.Client.Framework.Plugin.Communication.Interfaces;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// A registration whose keys live in the TPM: it signs and decrypts with them.
    /// </summary>
    public interface IEnhancedDeviceRegistration : IDeviceRegistration
    {
        ReregisterStatus RegisterEndpoint(ITenantInfo tenantInfo, bool forceReregistration, IWebProxy webProxy);

        bool Sign(byte[] data, out byte[] digest, out byte[] signature, IWebProxy webProxy);

        bool Decrypt(byte[] cipherData, out byte[] data, IWebProxy webProxy);

        X509Certificate2 GetEkRsaCert();
    }
}
