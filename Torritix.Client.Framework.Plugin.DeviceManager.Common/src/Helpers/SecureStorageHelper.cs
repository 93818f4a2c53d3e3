using System;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces;
using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces.Exceptions;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Torritix.Client.Framework.Security;
using Torritix.Client.Framework.Security.Interfaces;

namespace Torritix.Client.Framework.Plugin.DeviceManager.Common.Helpers
{
    /// <summary>
    /// Keeps the registration of each server and tenant in the secure storage plugin: one store,
    /// with every value named by CommonFunctionality.UniqueValueName from the server URI, the
    /// tenant and the value's own name. The private keys are also DPAPI-protected at machine scope
    /// with entropy from the URI and tenant, so they only open for the record they belong to.
    /// A value that is not stored loads as null (or as Guid.Empty, zero or no flags).
    /// </summary>
    public class SecureStorageHelper
    {
        private const string StoreName = "DeviceManager";

        private const string AgentIdName = "AgentId";
        private const string TenantIdName = "TenantId";
        private const string IdentityCertificateName = "IdentityCertificate";
        private const string TenantSignerName = "TenantSigner";
        private const string TenantPrivateKeyName = "TenantPrivateKey";
        private const string TenantCertificatesName = "TenantCertificates";
        private const string DeviceValidationsName = "DeviceValidations";
        private const string RegistrationPublicKeyName = "RegistrationPublicKey";
        private const string RegistrationPrivateKeyName = "RegistrationPrivateKey";
        private const string EkPublicKeyName = "EkPublicKey";
        private const string EncryptionPublicKeyName = "EncryptionPublicKey";
        private const string EncryptionPrivateKeyName = "EncryptionPrivateKey";
        private const string EkEccCertName = "EkEccCertificate";
        private const string ServerDateTimeOffsetName = "ServerDateTimeOffset";

        private readonly ISecureDataStorageAsync _secureStorage;
        private readonly ILog _log;

        public SecureStorageHelper(ISecureDataStorageAsync secureStorage, ILog log, ICertificateStore certificateStore)
        {
            _secureStorage = secureStorage;
            _log = log;
        }

        /// <summary>
        /// Writes every value of a registration. It runs the storage calls synchronously on the
        /// thread pool, so a value that can't be written faults the task with an AggregateException
        /// holding the RegistrationStoreException; its SubError tells which value failed.
        /// </summary>
        public Task<bool> Store(Uri baseUri, string tenant, X509Certificate2 identityCert, Guid agentId, string tenantId,
            SecureByteArray tenantSigner, SecureByteArray privateKey, X509Certificate2Collection trustedSigners,
            DeviceValidations deviceValidations, SecureByteArray rkTpmPublicKey, SecureByteArray rkTpmPrivateKey,
            SecureByteArray ekTpmPublicKey, SecureByteArray encTpmPublicKey, SecureByteArray encTpmPrivateKey,
            string ekEccCert, TimeSpan serverDateTimeOffset)
        {
            return Task.Run(() =>
            {
                SecureStoreContext store = OpenStore(true).Result;
                try
                {
                    StoreValue(store, baseUri, tenant, AgentIdName, Encoding.UTF8.GetBytes(agentId.ToString("D")), 1).Wait();
                    StoreValue(store, baseUri, tenant, TenantIdName, tenantId == null ? null : Encoding.UTF8.GetBytes(tenantId), 2).Wait();
                    StoreValue(store, baseUri, tenant, IdentityCertificateName, identityCert?.RawData, 3).Wait();
                    StoreSecureValue(store, baseUri, tenant, TenantSignerName, tenantSigner, false, 4).Wait();
                    StoreSecureValue(store, baseUri, tenant, TenantPrivateKeyName, privateKey, true, 5).Wait();

                    var certificates = trustedSigners?.Cast<X509Certificate2>().Select(cert => Convert.ToBase64String(cert.RawData));
                    StoreValue(store, baseUri, tenant, TenantCertificatesName,
                        certificates == null ? null : Encoding.UTF8.GetBytes(string.Join("\n", certificates)), 6).Wait();

                    StoreValue(store, baseUri, tenant, DeviceValidationsName,
                        Encoding.UTF8.GetBytes(((int)deviceValidations).ToString(CultureInfo.InvariantCulture)), 7).Wait();
                    StoreSecureValue(store, baseUri, tenant, RegistrationPublicKeyName, rkTpmPublicKey, false, 8).Wait();
                    StoreSecureValue(store, baseUri, tenant, RegistrationPrivateKeyName, rkTpmPrivateKey, true, 9).Wait();
                    StoreSecureValue(store, baseUri, tenant, EkPublicKeyName, ekTpmPublicKey, false, 10).Wait();
                    StoreSecureValue(store, baseUri, tenant, EncryptionPublicKeyName, encTpmPublicKey, false, 11).Wait();
                    StoreSecureValue(store, baseUri, tenant, EncryptionPrivateKeyName, encTpmPrivateKey, true, 12).Wait();
                    StoreValue(store, baseUri, tenant, EkEccCertName, ekEccCert == null ? null : Encoding.UTF8.GetBytes(ekEccCert), 13).Wait();
                    StoreValue(store, baseUri, tenant, ServerDateTimeOffsetName,
                        Encoding.UTF8.GetBytes(serverDateTimeOffset.Ticks.ToString(CultureInfo.InvariantCulture)), 14).Wait();

                    _log?.Debug($"Stored the registration of agent {agentId}");
                    return true;
                }
                finally
                {
                    _secureStorage.CloseStoreAsync(store).Wait();
                }
            });
        }

        public async Task<Guid> LoadAgentId(Uri baseUri, string tenant)
        {
            string value = await LoadString(baseUri, tenant, AgentIdName).ConfigureAwait(false);
            return Guid.TryParse(value, out var agentId) ? agentId : Guid.Empty;
        }

        public Task<string> LoadTenantId(Uri baseUri, string tenant)
        {
            return LoadString(baseUri, tenant, TenantIdName);
        }

        public async Task<X509Certificate2> LoadIdentityCertificate(Uri baseUri, string tenant)
        {
            byte[] rawData = await LoadBytes(baseUri, tenant, IdentityCertificateName).ConfigureAwait(false);
            return rawData == null ? null : new X509Certificate2(rawData);
        }

        public Task<SecureByteArray> LoadTenantPrivateKey(Uri baseUri, string tenant)
        {
            return LoadSecureValue(baseUri, tenant, TenantPrivateKeyName, true);
        }

        public async Task<X509Certificate2Collection> LoadTenantCertificate(Uri baseUri, string tenant)
        {
            string value = await LoadString(baseUri, tenant, TenantCertificatesName).ConfigureAwait(false);
            if (value == null)
            {
                return null;
            }

            var certificates = new X509Certificate2Collection();
            foreach (var cert in value.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                certificates.Add(new X509Certificate2(Convert.FromBase64String(cert)));
            }

            return certificates;
        }

        public async Task<DeviceValidations> LoadDeviceValidations(Uri baseUri, string tenant)
        {
            string value = await LoadString(baseUri, tenant, DeviceValidationsName).ConfigureAwait(false);
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int flags)
                ? (DeviceValidations)flags
                : DeviceValidations.None;
        }

        public Task<SecureByteArray> LoadRegistrationPublicKey(Uri baseUri, string tenant)
        {
            return LoadSecureValue(baseUri, tenant, RegistrationPublicKeyName, false);
        }

        public Task<SecureByteArray> LoadRegistrationPrivateKey(Uri baseUri, string tenant)
        {
            return LoadSecureValue(baseUri, tenant, RegistrationPrivateKeyName, true);
        }

        public Task<SecureByteArray> LoadEkPublicKey(Uri baseUri, string tenant)
        {
            return LoadSecureValue(baseUri, tenant, EkPublicKeyName, false);
        }

        public Task<SecureByteArray> LoadEncryptionPublicKey(Uri baseUri, string tenant)
        {
            return LoadSecureValue(baseUri, tenant, EncryptionPublicKeyName, false);
        }

        public Task<SecureByteArray> LoadEncryptionPrivateKey(Uri baseUri, string tenant)
        {
            return LoadSecureValue(baseUri, tenant, EncryptionPrivateKeyName, true);
        }

        public Task<string> LoadEkEccCert(Uri baseUri, string tenant)
        {
            return LoadString(baseUri, tenant, EkEccCertName);
        }

        public async Task<TimeSpan> LoadServerDateTimeOffset(Uri baseUri, string tenant)
        {
            string value = await LoadString(baseUri, tenant, ServerDateTimeOffsetName).ConfigureAwait(false);
            return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out long ticks)
                ? TimeSpan.FromTicks(ticks)
                : TimeSpan.Zero;
        }

        /// <summary>
        /// Opens the store, or creates it when asked to; null when it does not exist and is not to
        /// be created.
        /// </summary>
        private async Task<SecureStoreContext> OpenStore(bool create)
        {
            var securityContext = new SecurityContext(SecurityContextType.Local, EncryptionType.Aes, HardwareSecurityType.None);
            if (await _secureStorage.StoreExistsAsync(StoreName, null).ConfigureAwait(false))
            {
                return await _secureStorage.OpenStoreAsync(StoreName, null, securityContext).ConfigureAwait(false);
            }

            return create ? await _secureStorage.CreateStoreAsync(StoreName, null, securityContext).ConfigureAwait(false) : null;
        }

        /// <summary>
        /// A null value deletes what was stored under the name, so no stale value outlives a new
        /// registration.
        /// </summary>
        private async Task StoreValue(SecureStoreContext store, Uri baseUri, string tenant, string name, byte[] value, long subError)
        {
            string dataName = CommonFunctionality.UniqueValueName(baseUri, tenant, name);
            try
            {
                if (value == null)
                {
                    if (await _secureStorage.DataExistsAsync(store, dataName).ConfigureAwait(false))
                    {
                        await _secureStorage.DeleteDataAsync(store, dataName).ConfigureAwait(false);
                    }

                    return;
                }

                using var data = new SecureDataInfo(dataName, value);
                await _secureStorage.SetDataAsync(store, data).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                throw new RegistrationStoreException($"Unable to store the registration {name}: {e.Message}", subError, e);
            }
        }

        private async Task StoreSecureValue(SecureStoreContext store, Uri baseUri, string tenant, string name, SecureByteArray value, bool dpapiProtect, long subError)
        {
            if (value == null)
            {
                await StoreValue(store, baseUri, tenant, name, null, subError).ConfigureAwait(false);
                return;
            }

            using SecureByteArray toStore = dpapiProtect ? CommonFunctionality.DpapiEncrypt(baseUri, tenant, value, _log) : new SecureByteArray(value);
            if (toStore == null)
            {
                throw new RegistrationStoreException($"Unable to protect the registration {name}", subError);
            }

            using var bytes = toStore.ToDecryptedBytes();
            await StoreValue(store, baseUri, tenant, name, bytes.Data, subError).ConfigureAwait(false);
        }

        private async Task<byte[]> LoadBytes(Uri baseUri, string tenant, string name)
        {
            SecureStoreContext store = await OpenStore(false).ConfigureAwait(false);
            if (store == null)
            {
                return null;
            }

            try
            {
                string dataName = CommonFunctionality.UniqueValueName(baseUri, tenant, name);
                if (!await _secureStorage.DataExistsAsync(store, dataName).ConfigureAwait(false))
                {
                    return null;
                }

                using var data = await _secureStorage.GetDataAsync(store, dataName).ConfigureAwait(false);
                using var bytes = data.Bytes;
                return bytes.Data.ToArray();
            }
            finally
            {
                await _secureStorage.CloseStoreAsync(store).ConfigureAwait(false);
            }
        }

        private async Task<string> LoadString(Uri baseUri, string tenant, string name)
        {
            byte[] value = await LoadBytes(baseUri, tenant, name).ConfigureAwait(false);
            return value == null ? null : Encoding.UTF8.GetString(value);
        }

        /// <summary>
        /// A DPAPI-protected value that no longer opens for this record loads as null.
        /// </summary>
        private async Task<SecureByteArray> LoadSecureValue(Uri baseUri, string tenant, string name, bool dpapiProtected)
        {
            byte[] value = await LoadBytes(baseUri, tenant, name).ConfigureAwait(false);
            if (value == null)
            {
                return null;
            }

            var stored = new SecureByteArray(value);
            if (!dpapiProtected)
            {
                return stored;
            }

            using (stored)
            {
                return CommonFunctionality.DpapiDecrypt(baseUri, tenant, stored, _log);
            }
        }
    }
}
