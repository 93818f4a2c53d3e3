using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// The device manager against a custom registration service: its own resource paths, and the
    /// SHA-256 hashes (hex) of the root certificate public keys its TLS certificate is pinned to.
    /// </summary>
    public interface IEnhancedDeviceManagerCustom
    {
        Task<string> GetJwt(string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList, IDictionary<string, string> extraClaims = null);

        Task<string> GetJwt(string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList, IWebProxy webProxy, IDictionary<string, string> extraClaims = null);

        Task<string> GetJwt(string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList, IWebProxy webProxy, TimeSpan? utcOffset, IDictionary<string, string> extraClaims = null);

        Task<ReregisterStatus> Reregister(string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList);

        Task<ReregisterStatus> Reregister(string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList, IWebProxy webProxy);

        Task<(byte[], byte[])> Sign(byte[] data, string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList);

        Task<(byte[], byte[])> Sign(byte[] data, string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList, IWebProxy webProxy);

        Task<byte[]> Decrypt(byte[] ciphertext, string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList);

        Task<byte[]> Decrypt(byte[] ciphertext, string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList, IWebProxy webProxy);

        Task<string> GetAgentId(string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList);

        Task<string> GetTenantId(string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList);

        Task<IEnumerable<string>> GetTenantCertChain(string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList);

        Task<DeviceValidations> GetDeviceValidationFlags(string server, EnhancedRegistrationResourcePaths resourcePaths, List<string> certPinList);
    }
}
