using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Interfaces
{
    /// <summary>
    /// The device manager as other plugins use it against the standard Device Manager service at a
    /// server URL: the device's JWT, re-registration, and signing and decryption with its TPM keys.
    /// It is the plugin that an agent creates, starts, stops and disposes.
    /// </summary>
    public interface IEnhancedDeviceManagerSimple : IFrameworkPlugin, IDisposable
    {
        event EventHandler<ResponseEventArgs> RegistrationResponse;

        Task<string> GetJwt(string server, IDictionary<string, string> extraClaims = null);

        Task<string> GetJwt(string server, IWebProxy webProxy, IDictionary<string, string> extraClaims = null);

        Task<string> GetJwt(string server, IWebProxy webProxy, TimeSpan? utcOffset, IDictionary<string, string> extraClaims = null);

        Task<byte[]> GetJwtSourceInfo(string server);

        Task<ReregisterStatus> Reregister(string server);

        Task<ReregisterStatus> Reregister(string server, IWebProxy webProxy);

        Task<(byte[], byte[])> Sign(byte[] data, string server);

        Task<(byte[], byte[])> Sign(byte[] data, string server, IWebProxy webProxy);

        Task<byte[]> Decrypt(byte[] ciphertext, string server);

        Task<byte[]> Decrypt(byte[] ciphertext, string server, IWebProxy webProxy);

        Task<string> GetTenantId(string server);
    }
}
