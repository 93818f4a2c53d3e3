/*
 * Registers a device with a server using TPM 2.0 keys, then uses those keys to sign data, decrypt
 * data and back authorization tokens. Registration is a challenge round trip followed by a
 * registration request. In the challenge, the TPM proves with ActivateCredential that it holds
 * both the endorsement key and a new registration key. The request then sends a CSR, an encryption
 * public key and any endorsement certificates, and the results are cached in secure storage
 * through SecureStorageHelper. Registration, token and TPM certificate reads take one named system
 * mutex. Transient EK and SRK handles created along the way sit in TempEkHandle and TempSrkHandle
 * until the finally block of the outermost operation flushes them. Sign and Decrypt reload the
 * cached key blobs under the platform root key or SRK, and force a re-registration when those
 * blobs no longer load.
 */
namespace Torritix.Client.Framework.Plugin.DeviceManager
{
    using Common;
    using Common.Helpers;
    using Communication;
    using Communication.Interfaces;
    using Communication.Rest;
    using Torritix.Client.Framework.Common;
    using Torritix.Client.Framework.Interfaces;
    using Torritix.Client.Framework.Plugin.DeviceManager.Interfaces;
    using Torritix.Client.Framework.Plugin.DeviceManager.RequestResponse;
    using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
    using Torritix.Client.Framework.Security;
    using Torritix.Client.Framework.Security.Interfaces;
    using Microsoft.Win32;
    using RestSharp;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Threading;
    using Tpm2Lib;

    /// <summary>
    /// The device registration plugin
    /// </summary>
    public class EnhancedDeviceRegistration : DeviceRegistrationBase, IEnhancedDeviceRegistration
    {
        /// <summary>
        /// Named mutex in the Global\ namespace, so every process and session on the machine that
        /// opens this name shares one lock. RegisterEndpoint, the authorization methods and
        /// GetTpmCertFromTpm wait on it. A Windows mutex is re-entrant for its owning thread, so
        /// nested calls, such as RegisterEndpoint reading the ECC certificate, do not deadlock as
        /// long as each WaitOne is paired with one ReleaseMutex.
        /// </summary>
        private const string RegistrationMutexName = "Global\\F30F4661-BC25-4B23-A8C1-9CEA31080ADD";
        /// <summary>
        /// Label of the single leaf in the PCR policy tree that SealSourceInfoKey builds around the
        /// sealed AES key.
        /// </summary>
        private const string PolicyLeafName = "SealedDeviceRegistrationLeaf";
        /// <summary>
        /// Raw TPM response code that ProcessChallengeResponse compares with
        /// TpmException.RawResponse to choose a dedicated message. unchecked is needed because the
        /// literal is above int.MaxValue and wraps to a negative int.
        /// </summary>
        private const int TPM20_ERROR_ACTIVATECREDENTIAL = unchecked((int)0x80280400);

        /// <summary>
        /// The handle of the persisted RSA EK in the TPM
        /// </summary>
        public const uint EkRsaHandle = 0x81010001;

        /// <summary>
        /// The handle of the SRK in the TPM
        /// </summary>
        public const uint SrkHandle = 0x81000001;

        /// <summary>
        /// The handle of the PRK in the TPM
        /// </summary>
        public const uint PrkHandle = 0x81800001;

        /// <summary>
        /// The client PRK NVRAM Handle
        /// </summary>
        public const uint PrkNvHandle = 0x01400001;

        /// <summary>
        /// The 2048 bit RSA EK Cert handle
        /// </summary>
        public const int EkRsaCertHandle = 0x1C00002;

        /// <summary>
        /// The 256 bit ECC EK Cert handle
        /// </summary>
        public const int EkEccCertHandle = 0x1C0000A;

        /// <summary>
        /// The ECC P384 EK Cert handle
        /// </summary>
        public const int EkP384EccCertHandle = 0x1C00016;

        /// <summary>
        /// The block size to use for encryption / decryption
        /// </summary>
        public const int EncryptionBlockSize = 256;   // 2048 bits

        /// <summary>
        /// The registry path to the endorsement key RSA certificate
        /// </summary>
        public const string RegistryEkRsaCert = @"SYSTEM\CurrentControlSet\Services\TPM\WMI\Endorsement\EKCertStore\Certificates";

        /// <summary>
        /// The registry path to the endorsement key ECC certificate
        /// </summary>
        public const string RegistryEkEccCert = @"SYSTEM\CurrentControlSet\Services\TPM\WMI\Endorsement\EKCertStoreECC\Certificates";

        /// <summary>
        /// The name of the value containing the cert value
        /// </summary>
        public const string RegistryCertName = "Blob";

        /// <summary>
        /// TPM command wrapper built in the constructor with Behavior.Strict over the injected
        /// device. Every TPM call in the class goes through it, and Dispose releases it.
        /// </summary>
        private readonly Tpm2 _tpm;

        private bool disposedValue;                  // To detect redundant calls for Dispose

        /// <summary>
        /// Source of registry keys for GetTpmCertFromRegistry, the fallback used when an EK
        /// certificate cannot be read from TPM NV storage. Defaults to RegistryKeyFactory when none
        /// is injected.
        /// </summary>
        private readonly IRegistryKeyFactory _registryKeyFactory;

        /// <summary>
        /// The resource paths
        /// </summary>
        internal EnhancedRegistrationResourcePaths ResourcePaths { get; }

        /// <summary>
        /// The temporary EK handle
        /// </summary>
        internal TpmHandle TempEkHandle { get; set; }

        /// <summary>
        /// The temporary SRK handle
        /// </summary>
        internal TpmHandle TempSrkHandle { get; set; }

        /// <summary>
        /// The TPM public key for the registration key.
        /// </summary>
        public SecureByteArray RkTpmPublicKey { get; internal set; }

        /// <summary>
        /// The TPM private key for the registration key.
        /// </summary>
        internal SecureByteArray RkTpmPrivateKey { get; set; }

        /// <summary>
        /// The public key for the Endorsement Key.
        /// </summary>
        public SecureByteArray EkTpmPublicKey { get; internal set; }

        /// <summary>
        /// The TPM public key for the encryption key.
        /// </summary>
        public SecureByteArray EncTpmPublicKey { get; internal set; }

        /// <summary>
        /// The TPM private key for the encryption key.
        /// </summary>
        internal SecureByteArray EncTpmPrivateKey { get; set; }

        /// <summary>
        /// Sign the data using the enhanced registered key
        /// </summary>
        /// <param name="data">The data to sign</param>
        /// <param name="digest">Returns the digest of the data</param>
        /// <param name="signature">Returns the signature of the digest</param>
        /// <returns><c>True</c> if signing succeeded, <c>false</c> otherwise</returns>
        public bool Sign(byte[] data, out byte[] digest, out byte[] signature)
        {
            // Passes a null proxy, so any re-registration triggered by a registration key that no
            // longer loads talks to the server directly.
            return Sign(data, out digest, out signature, null);
        }

        /// <summary>
        /// Sign the data using the enhanced registered key
        /// </summary>
        /// <param name="data">The data to sign</param>
        /// <param name="digest">Returns the digest of the data</param>
        /// <param name="signature">Returns the signature of the digest</param>
        /// <param name="webProxy">Optional web proxy to use for the device registration that may have occurred if the registration key failed to load into the TPM</param>
        /// <returns><c>True</c> if signing succeeded, <c>false</c> otherwise</returns>
        public bool Sign(byte[] data, out byte[] digest, out byte[] signature, IWebProxy webProxy)
        {
            // Both outputs start null. Signature stays null on every failure, but digest may
            // already be set when the TPM failed only at the signing step.
            digest = null;
            signature = null;
            // Empty input is rejected along with null: with no data the hash loop would never run,
            // and SequenceComplete would never produce a digest or ticket.
            if (data == null || data.Length == 0)
            {
                Log.Error("Missing data to sign");
                throw new ArgumentNullException(nameof(data));
            }

            // Loads the cached registration key blobs under the parent key. When they do not load,
            // LoadRequiredKey forces a re-registration, which caches new blobs, but still returns
            // null; the retry inside the try block then loads the new key.
            TpmHandle registrationKeyHandle = LoadRequiredKey(true, out TpmPublic rkTpmPublicKey, out TpmPrivate rkTpmPrivateKey, webProxy);
            AuthSession session = null;
            string currentOperation = string.Empty;

            try
            {
                // A null handle here means re-registration was attempted, so this second load uses
                // whatever registration blobs that attempt left cached.
                if (registrationKeyHandle == null)
                {
                    currentOperation = "loading the registration key";
                    registrationKeyHandle = LoadKeyIntoTpm(true, out rkTpmPublicKey, out rkTpmPrivateKey);
                }

                // currentOperation is updated before each TPM stage so the catch block can report
                // which stage failed.
                currentOperation = "hashing the data";
                AuthValue nullAuth = _tpm.OwnerAuth;
                // Hashing runs inside the TPM because a restricted signing key only signs a digest
                // that comes with a TPM hash-check ticket. SequenceComplete returns that ticket in
                // validation.
                TpmHandle hashSequenceHandle = _tpm.HashSequenceStart(nullAuth, TpmAlgId.Sha256);
                // Data is fed in chunks of at most 1024 bytes. For 2500 bytes the loop sends 1024
                // and 1024 bytes with SequenceUpdate and completes the sequence with the last 452.
                const int maxUpdateSize = 1024;

                int index = 0;
                TkHashcheck validation = null;
                SignatureRsassa sigRsa;
                while (index < data.Length)
                {
                    byte[] nextData = data.Skip(index).Take(Math.Min(maxUpdateSize, data.Length - index)).ToArray();
                    // The last chunk always goes to SequenceComplete, so the sequence is closed
                    // exactly once and the digest and ticket are produced. This includes a chunk
                    // that ends exactly at the data length: a 1024-byte input takes this branch on
                    // its only pass.
                    if (index + maxUpdateSize < data.Length)
                    {
                        _tpm.SequenceUpdate(hashSequenceHandle, nextData);
                    }
                    else
                    {
                        digest = _tpm.SequenceComplete(hashSequenceHandle, nextData, TpmRh.Owner, out validation);
                    }

                    // Advancing by the full chunk size on the last pass is harmless, because index
                    // then reaches or passes data.Length and the loop ends.
                    index += maxUpdateSize;
                }

                currentOperation = "setting up the signing policy";
                // Satisfies the Sign branch of the registration key policy. The key was created
                // with that policy digest and without UserWithAuth, so the TPM accepts Sign on it
                // only through this policy session.
                session = StartAuthSession(true, "Sign");

                currentOperation = "signing the data";
                // The RSASSA SHA-256 scheme matches the scheme fixed in the key template by
                // CreateTpmKey. The validation ticket from the hash sequence lets the restricted
                // key sign this digest.
                sigRsa = _tpm[session].Sign(registrationKeyHandle, digest, new SchemeRsassa(TpmAlgId.Sha256), validation) as SignatureRsassa;
                signature = sigRsa.sig;

                return true;
            }
            catch (TpmException tpmEx)
            {
                // Only TPM failures are caught here; they become a retryable TpmOperationError
                // event and a false return. Other exceptions reach the caller after the finally
                // block runs.
                var errorMessage = $"Error {currentOperation}: {tpmEx.Message}";
                Log.Error(errorMessage);
                RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.TpmOperationError, errorMessage, (long)TpmErrors.ModifyData, true));
            }
            finally
            {
                // Every TPM object this call may have created is released, because loaded keys,
                // policy sessions and transient primaries occupy limited TPM slots until they are
                // flushed.
                if (registrationKeyHandle != null)
                {
                    _tpm.FlushContext(registrationKeyHandle);
                }

                if (session != null)
                {
                    _tpm.FlushContext(session);
                }

                // Flush the transient SRK if it was constructed for this Sign processing
                if (TempSrkHandle != null)
                {
                    // TempSrkHandle is set when GetParentHandle had to create the SRK during the
                    // key load. Clearing it after the flush stops later calls from reusing a
                    // handle the TPM no longer holds.
                    _tpm.FlushContext(TempSrkHandle);
                    TempSrkHandle = null;
                }
            }

            // Reached only after a TpmException was caught.
            return false;
        }

        /// <summary>
        /// Decrypt the data using the enhanced encryption key
        /// </summary>
        /// <param name="cipherData">The encrypted data to decrypt</param>
        /// <param name="data">Returns the decrypted data</param>
        /// <returns><c>True</c> if decryption succeeded, <c>false</c> otherwise</returns>
        public bool Decrypt(byte[] cipherData, out byte[] data)
        {
            // Delegates with no proxy for any re-registration the load triggers.
            return Decrypt(cipherData, out data, null);
        }

        /// <summary>
        /// Decrypt the data using the enhanced encryption key
        /// </summary>
        /// <param name="cipherData">The encrypted data to decrypt</param>
        /// <param name="data">Returns the decrypted data</param>
        /// <param name="webProxy">Optional web proxy to use for the device registration that may have occurred if the encryption key failed to load into the TPM</param>
        /// <returns><c>True</c> if decryption succeeded, <c>false</c> otherwise</returns>
        public bool Decrypt(byte[] cipherData, out byte[] data, IWebProxy webProxy)
        {
            data = null;
            // Null or empty ciphertext is rejected before any TPM work, so an empty call loads no
            // key.
            if (cipherData == null || cipherData.Length == 0)
            {
                Log.Error("Missing data to decrypt");
                throw new ArgumentNullException(nameof(data));
            }

            // Same load-or-reregister step as Sign, but for the encryption key, whose blobs are
            // cached by the last successful registration.
            TpmHandle encryptKeyHandle = LoadRequiredKey(false, out TpmPublic encTpmPublicKey, out TpmPrivate encTpmPrivateKey, webProxy);
            string currentOperation = string.Empty;

            try
            {
                // Load the encryption key in instances where the TPM may have been cleared
                if (encryptKeyHandle == null)
                {
                    currentOperation = "loading the encryption key";
                    encryptKeyHandle = LoadKeyIntoTpm(false, out encTpmPublicKey, out encTpmPrivateKey);
                }

                currentOperation = "decrypting the data";

                // Each RSA block can decrypt to a different length, so the plaintext pieces are
                // collected first and concatenated after the loop.
                var decryptedDataList = new System.Collections.Generic.List<byte[]>();

                // One reusable 256-byte buffer holds each ciphertext block, since a 2048-bit RSA
                // ciphertext is exactly one modulus long.
                byte[] cipherBytes = new byte[EncryptionBlockSize];
                // cipherData is consumed as consecutive whole 256-byte blocks, so its length is
                // expected to be a multiple of 256. For example, 768 bytes gives three RsaDecrypt
                // calls, at offsets 0, 256 and 512.
                for (int index = 0; index < cipherData.Length; index += EncryptionBlockSize)
                {
                    Buffer.BlockCopy(cipherData, index, cipherBytes, 0, EncryptionBlockSize);
                    // Password authorization works because the encryption key was created with
                    // UserWithAuth and an empty auth value. OAEP with SHA-256 must match how the
                    // sender encrypted, and the null argument means no OAEP label.
                    var tempData = _tpm[Auth.PW].RsaDecrypt(encryptKeyHandle, cipherBytes, new SchemeOaep(TpmAlgId.Sha256), null);
                    decryptedDataList.Add(tempData);
                }

                // Two passes over the pieces: the first sums their lengths so the output is
                // allocated once, and the second copies the pieces in order. Pieces of 190 and 40
                // bytes give a 230-byte result, with the second piece at offset 190.
                int totalSize = 0;
                foreach (var t in decryptedDataList)
                {
                    totalSize += t.Length;
                }

                int pos = 0;
                data = new byte[totalSize];

                foreach (var t in decryptedDataList)
                {
                    Buffer.BlockCopy(t, 0, data, pos, t.Length);
                    pos += t.Length;
                }

                return true;
            }
            catch (TpmException tpmEx)
            {
                var errorMessage = $"Error {currentOperation}: {tpmEx.Message}";
                Log.Error(errorMessage);
                RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.TpmOperationError, errorMessage, (long)TpmErrors.DictionaryAttackLockReset, true));
            }
            finally
            {
                // The loaded encryption key and any SRK created during the load are flushed on
                // every path. The cached blobs stay on the object for the next call.
                if (encryptKeyHandle != null)
                {
                    _tpm.FlushContext(encryptKeyHandle);
                }

                // Flush the transient SRK if it was constructed for this Decrypt processing
                if (TempSrkHandle != null)
                {
                    _tpm.FlushContext(TempSrkHandle);
                    TempSrkHandle = null;
                }
            }

            return false;
        }

        /// <summary>
        /// Creates an instance of the device registration plugin
        /// </summary>
        /// <param name="serviceTag">The device's service tag</param>
        /// <param name="tpmDevice">Object for communication to the TPM</param>
        /// <param name="secureStorage">object to store sensitive data</param>
        /// <param name="certificateStore">The certificate store to read from</param>
        /// <param name="deviceProperties">The device properties to use for the device registration</param>
        /// <param name="deviceManagerCommunicationProvider">The communication provider for Device Manager communication</param>
        /// <param name="agent">The parent agent</param>
        /// <param name="log">The logging interface</param>
        /// <param name="csrFactory">(Optional) CSR factory to use for creating certificate signing requests</param>
        /// <param name="registryKeyFactory">(Optional) Registry key factory</param>
        public EnhancedDeviceRegistration(string serviceTag, Tpm2Device tpmDevice, ISecureDataStorageAsync secureStorage, ICertificateStore certificateStore,
            IDeviceProperties deviceProperties, ICommunicationProvider deviceManagerCommunicationProvider, IAgent agent, ILog log,
            ICertificateSigningRequestFactory csrFactory = null, IRegistryKeyFactory registryKeyFactory = null)
            : this(serviceTag, null, tpmDevice, secureStorage, certificateStore, deviceProperties,
                  deviceManagerCommunicationProvider, agent, log, csrFactory, registryKeyFactory)
        {
        }

        /// <summary>
        /// Time the last challenge started. RegisterEndpoint uses it to ignore a new registration
        /// within one minute, and DateTime.MinValue lets the first attempt through.
        /// </summary>
        internal DateTime LastChallengeTimeUtc { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Set by RegisterEndpoint just before PerformRegistration sends a request built from a
        /// decrypted challenge.
        /// </summary>
        internal DateTime LastRegisterTimeUtc { get; set; } = DateTime.MinValue;

        /// <summary>
        /// Returns true when the authPolicy in the cached registration public area differs from the
        /// digest of GetPolicy(true). In that case it also disposes and clears both cached
        /// registration blobs, so the forced re-registration creates a new key. An empty cached
        /// public blob returns false. RkTpmPublicKey must already be loaded when this is called.
        /// </summary>
        private bool CheckRegistrationKey()
        {
            bool invalidRkPolicy = false;

            // Confirm the registration key has the current policy structure
            using (var rkPublicKeyTpmRepresentation = RkTpmPublicKey.ToDecryptedBytes())
            {
                if (rkPublicKeyTpmRepresentation.Length != 0)
                {
                    // The cached blob is the TPM wire form of the public area, and Marshaller
                    // rebuilds the TpmPublic object from it.
                    var rkMarshaller = new Marshaller(rkPublicKeyTpmRepresentation.Data);
                    TpmPublic rkPublicKey = rkMarshaller.Get<TpmPublic>();
                    if (rkPublicKey.authPolicy != GetPolicy(true).GetPolicyDigest())
                    {
                        // Re-register using the supported policy structure
                        invalidRkPolicy = true;
                        RkTpmPublicKey.Dispose();
                        RkTpmPrivateKey.Dispose();
                        RkTpmPublicKey = null;
                        RkTpmPrivateKey = null;
                    }
                }
            }

            return invalidRkPolicy;
        }

        /// <summary>
        /// Creates an instance of the device registration plugin
        /// </summary>
        /// <param name="serviceTag">The device's service tag</param>
        /// <param name="resourcePaths">The resource paths</param>
        /// <param name="tpmDevice">Object for communication to the TPM</param>
        /// <param name="secureStorage">object to store sensitive data</param>
        /// <param name="certificateStore">The certificate store to read from</param>
        /// <param name="deviceProperties">The device properties to use for the device registration</param>
        /// <param name="deviceManagerCommunicationProvider">The communication provider for Device Manager communication</param>
        /// <param name="agent">The parent agent</param>
        /// <param name="log">The logging interface</param>
        /// <param name="csrFactory">(Optional) CSR factory to use for creating certificate signing requests</param>
        /// <param name="registryKeyFactory">(Optional) Registry key factory</param>
        public EnhancedDeviceRegistration(string serviceTag, EnhancedRegistrationResourcePaths resourcePaths, Tpm2Device tpmDevice,
            ISecureDataStorageAsync secureStorage, ICertificateStore certificateStore, IDeviceProperties deviceProperties,
            ICommunicationProvider deviceManagerCommunicationProvider, IAgent agent, ILog log,
            ICertificateSigningRequestFactory csrFactory = null, IRegistryKeyFactory registryKeyFactory = null)
            : base(serviceTag, secureStorage, certificateStore, deviceProperties, deviceManagerCommunicationProvider, agent, log, csrFactory)
        {
            // A null resourcePaths falls back to the default path set used for the challenge and
            // register requests.
            ResourcePaths = resourcePaths ?? new EnhancedRegistrationResourcePaths();
            // A TPM device is mandatory. The Behavior.Strict wrapper created here is the one the
            // whole class shares.
            _tpm = new Tpm2(tpmDevice ?? throw new ArgumentNullException(nameof(tpmDevice)), Behavior.Strict);
            _registryKeyFactory = registryKeyFactory ?? new RegistryKeyFactory();

            // Configure to use enhanced registration protocol
            UseEnhanced = true;
            // These base-class settings select the enhanced protocol. The 3072-bit CSR key size is
            // the size RegisterEndpoint later demands of a cached identity certificate, and the
            // algorithm and authentication source strings are stored for the base class.
            CertProperties.KeySizeBits = 3072;
            SignatureAlgorithm = "PS384";
            AuthenticationSource = "x5t#S384";
            SigningAlgorithmType = SigningAlgorithmType.Enhanced;
        }

        /// <summary>
        /// Register the device using the enhanced registration protocol
        /// </summary>
        /// <param name="tenantInfo">The tenant information this device should register for</param>
        /// <param name="forceReregistration">If <c>true</c>, force a reregistration of the device.  If <c>false</c>, register the device only if the device doesn't have the SRK configured</param>
        /// <returns>Registration status</returns>
        public override ReregisterStatus RegisterEndpoint(ITenantInfo tenantInfo, bool forceReregistration)
        {
            // Registration without a proxy.
            return RegisterEndpoint(tenantInfo, forceReregistration, null);
        }

        /// <summary>
        /// Register the device using the enhanced registration protocol
        /// </summary>
        /// <param name="tenantInfo">The tenant information this device should register for</param>
        /// <param name="forceReregistration">If <c>true</c>, force a reregistration of the device.  If <c>false</c>, register the device only if the device doesn't have the SRK configured</param>
        /// <param name="webProxy">If not null, indicates that the server communication should use this proxy, but will fall back to not using the proxy upon error</param>
        /// <returns>Registration status</returns>
        public override ReregisterStatus RegisterEndpoint(ITenantInfo tenantInfo, bool forceReregistration, IWebProxy webProxy)
        {
            // The result starts as a failure and is only upgraded by the branches below. An
            // invalid tenant returns it at once, without taking the mutex.
            ReregisterStatus result = ReregisterStatus.FailedReregistration;
            if (!IsTenantInfoValid(tenantInfo))
            {
                return result;
            }

            try
            {
                X509Certificate2 identityCert = null;
                // The named mutex serializes registration with token generation and with other
                // processes. It is created without initial ownership and taken by WaitOne inside
                // the try, so the finally always releases it.
                using (Mutex registrationMutex = new(false, RegistrationMutexName))
                {
                    try
                    {
                        registrationMutex.WaitOne();

                        // Registration is needed when forced or when no valid server-signed
                        // identity certificate is stored. In the second case the cached encryption
                        // blobs are dropped, so CreateDeviceRegistrationRequest cannot reuse them.
                        bool needToRegister = forceReregistration;

                        if (!ValidServerSignedCertificate(BaseUri, tenantInfo.GetRegistryKeyUUIDComponent(), out identityCert))
                        {
                            EncTpmPublicKey?.Dispose();
                            EncTpmPublicKey = null;
                            EncTpmPrivateKey?.Dispose();
                            EncTpmPrivateKey = null;
                            needToRegister = true;
                        }

                        // Avoid reregistering if within 1 minute of the last failed registration attempt
                        TimeSpan timeSinceLastRegister = DateTime.UtcNow - LastChallengeTimeUtc;
                        // Rate limit: a needed registration is reported as IgnoredRegistration,
                        // without contacting the server, if a challenge started less than a minute
                        // ago (for example 40 seconds). The finally block still runs on this early
                        // return.
                        if (needToRegister && timeSinceLastRegister < TimeSpan.FromMinutes(1))
                        {
                            Log.Warning("Ignoring registration request since the last registration occurred less than 1 minute ago");
                            needToRegister = false;
                            result = ReregisterStatus.IgnoredRegistration;
                            return result;
                        }

                        if (needToRegister)
                        {
                            // The timestamp is recorded before the challenge, so a failing
                            // challenge also starts the one-minute quiet period.
                            LastChallengeTimeUtc = DateTime.UtcNow;
                            // wasWebProxyUsed comes back false when the challenge fell back to a
                            // direct connection. PerformRegistration then gets no proxy, so both
                            // calls use the route that worked.
                            byte[] challenge = PerformChallenge(tenantInfo, webProxy, out bool wasWebProxyUsed);
                            // An empty array marks any challenge failure. Only a decrypted
                            // challenge longer than one byte proceeds to the registration request.
                            if (challenge.Length > 1)
                            {
                                LastRegisterTimeUtc = DateTime.UtcNow;
                                if (PerformRegistration(challenge, wasWebProxyUsed ? webProxy : null))
                                {
                                    result = ReregisterStatus.Success;
                                }
                            }
                            else
                            {
                                Log.Error("Skipping registration since the challenge was not decrypted");
                            }
                        }
                        else
                        {
                            // No registration is needed, so the cached registration is loaded and
                            // three upgrade checks run in order. Each check is skipped once an
                            // earlier one has asked for re-registration.
                            LoadCachedRegistration(tenantInfo);
                            ServerDateTimeOffset = SecureStorageHelper.LoadServerDateTimeOffset(BaseUri, tenantInfo.GetRegistryKeyUUIDComponent()).Result;

                            // Determine if ECC should be used and it wasn't previously used
                            string cachedEccCert = SecureStorageHelper.LoadEkEccCert(BaseUri, tenantInfo.GetRegistryKeyUUIDComponent()).Result;
                            bool forceRegistration = false;
                            // First check: the server validated the ECC EK chain but not the RSA
                            // one, no ECC certificate was cached at the last registration, and the
                            // TPM or registry now yields one. Registering again lets the server
                            // see that certificate.
                            if (DeviceValidations.HasFlag(DeviceValidations.EcTpmEndorsementKeyCertChain) &&
                                !DeviceValidations.HasFlag(DeviceValidations.TpmEndorsementKeyCertChain) && string.IsNullOrWhiteSpace(cachedEccCert))
                            {
                                using (X509Certificate2 ekEccCert = GetEkEccCert())
                                {
                                    if (ekEccCert != null)
                                    {
                                        Log.Info("Reregistering the device - A valid TPM Endorsement Key (EK) ECC certificate is now available");
                                        forceRegistration = true;
                                    }
                                }
                            }

                            // Second check: the stored identity certificate's RSA key must be 3072
                            // bits, matching CertProperties.KeySizeBits. identityCert is non-null
                            // here, because this branch runs only when
                            // ValidServerSignedCertificate succeeded.
                            if (!forceRegistration)
                            {
                                // Validate the available identity certificate
                                using (var rsa = identityCert.GetRSAPublicKey())
                                {
                                    int keySize = rsa.KeySize;
                                    if (keySize != 3072)
                                    {
                                        Log.Info($"Reregistering the device - Last registration used a {keySize} key size, expected key size is 3072");
                                        forceRegistration = true;
                                    }
                                }
                            }

                            if (!forceRegistration)
                            {
                                // Third check: the cached registration key must carry the current
                                // policy digest. CheckRegistrationKey also clears stale key blobs.
                                forceRegistration = CheckRegistrationKey();
                                if (forceRegistration)
                                {
                                    Log.Info("Reregistering the device since the registration key policy is using a legacy format");
                                }
                            }

                            if (forceRegistration)
                            {
                                // The recursive call passes forceReregistration true on the same
                                // thread, so it re-enters the mutex already held. Its own
                                // one-minute check can still return IgnoredRegistration.
                                result = RegisterEndpoint(tenantInfo, true, webProxy);
                            }
                            else
                            {
                                Log.Info($"{nameof(RegisterEndpoint)} - Device is already registered with {nameof(AgentID)} {AgentID}, validation flags = {DeviceValidations}");
                                RaiseRegistrationEvent(new SuccessRegistrationResponse(Server, AgentID, TenantID, true));

                                // result is still FailedReregistration on this path, so it becomes
                                // NotNeeded once the success event has been raised.
                                if (result == ReregisterStatus.FailedReregistration)
                                {
                                    result = ReregisterStatus.NotNeeded;
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Flush the transient SRK if it was constructed for this registration processing
                        if (TempSrkHandle != null)
                        {
                            _tpm.FlushContext(TempSrkHandle);
                            TempSrkHandle = null;
                        }

                        // The identity certificate and the base PrivateKey loaded during request
                        // creation are disposed here, so they do not outlive the call. The next
                        // request that needs PrivateKey reloads it from storage.
                        identityCert?.Dispose();

                        PrivateKey?.Dispose();
                        PrivateKey = null;

                        // Released on every path, including the early IgnoredRegistration return.
                        registrationMutex.ReleaseMutex();
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from any step end here, including storage reads that block on
                // .Result. A WebException is flagged retryable in the event, and the method
                // returns the current result.
                bool retry = e is WebException;
                var message = $"Exception during registration processing: {e.Message}, retry = {retry}";
                Log.Error(e, message);
                RaiseRegistrationEvent(new ExceptionRegistrationResponse(Server, new AggregateException(message, e), retry));
            }

            return result;
        }

        /// <summary>
        /// A response counts as failed when its body did not deserialize, or when the provider's
        /// last recorded status is anything other than 200 OK.
        /// </summary>
        private static bool ServerResponseIsFailed<TResponseType>(TResponseType response, RestServiceProvider restServiceProvider)
        {
            return response == null || restServiceProvider.ResponseError.StatusCode != HttpStatusCode.OK;
        }

        /// <summary>
        /// Sends the EK public area and a registration key to the challenge endpoint and returns
        /// the secret the TPM recovers with ActivateCredential, or an empty array on any failure.
        /// The registration blobs and EK public area are cached on the object only when decryption
        /// succeeds. The registration key handle and any transient EK are flushed before the method
        /// returns.
        /// </summary>
        internal byte[] PerformChallenge(ITenantInfo tenantInfo, IWebProxy webProxy, out bool wasWebProxyUsed)
        {
            if (tenantInfo == null)
            {
                throw new ArgumentNullException(nameof(tenantInfo));
            }

            // Starts true when a proxy is given, and is cleared only if the call falls back to a
            // direct connection.
            wasWebProxyUsed = webProxy != null;
            Log.Info("Performing device registration challenge");
            TpmHandle rkHandle = null;

            try
            {
                // ekPersistedHandle is either the persistent EK handle or a transient one created
                // on the way. ProcessChallengeResponse needs it as the key handle for
                // ActivateCredential.
                TpmPublic ekPublicKey = GetEkPublicKey(out TpmHandle ekPersistedHandle);
                if (ekPublicKey == null)
                {
                    return Array.Empty<byte>();
                }

                // CreateTpmKey first tries to load a cached registration key, so a key left by an
                // earlier unfinished attempt is reused and sent again.
                rkHandle = CreateRegistrationKey(out TpmPublic rkTpmPublicKey, out TpmPrivate rkTpmPrivateKey);
                if (rkHandle == null)
                {
                    return Array.Empty<byte>();
                }

                string authorizationHeader = CreateAuthHeader(tenantInfo);
                var request = new ChallengeRequest(ServiceTag, ekPublicKey, rkTpmPublicKey);
                // The request carries the service tag and both public areas, letting the server
                // bind its challenge to the EK and the registration key together.
                RestRequest restRequest = new(GetUpdatedServiceUri(ResourcePaths.Challenge)) { Method = RestSharp.Method.POST };

                Log.Trace("Requesting challenge from " + GetUpdatedServiceUri(ResourcePaths.Challenge));

                // Setup the proxy if specified
                var restProvider = (RestServiceProvider)ServerCommunicationProvider;
                // The provider cast throws if the communication provider is another type, and the
                // outer catch reports that exception. When a proxy is given, it and its
                // credentials are set on both the provider and the request.
                if (webProxy != null)
                {
                    restProvider.CustomProxyInfo = webProxy;
                    restRequest.Credentials = webProxy.Credentials;
                    restRequest.UseDefaultCredentials = false;
                }
                ExecuteResult<ChallengeResponse, Dictionary<string, object>> response = null;
                // A WebException through the proxy is swallowed only when a proxy was given.
                // response then stays null and the fallback below retries directly; without a
                // proxy the exception reaches the outer catch.
                try
                {
                    response = restProvider.ExecutePostWithDefaultErrorData<ChallengeResponse, ChallengeRequest>(
                        restRequest, request, authorizationHeader);
                }
                catch (WebException) when (webProxy != null)
                {
                    // Ignore since the webProxy was specified, and will try again without using it
                }

                if (webProxy != null)
                {
                    // A failed proxy attempt is retried once without the proxy. Clearing
                    // CustomProxyInfo and the request credentials makes the second call go direct,
                    // and setting wasWebProxyUsed false tells RegisterEndpoint to skip the proxy
                    // for registration.
                    if (ServerResponseIsFailed(response?.Response, restProvider))
                    {
                        wasWebProxyUsed = false;
                        Log.Warning($"{nameof(PerformChallenge)} - Proxy call failed (HTTP status code = {restProvider.ResponseError.StatusCode}) response data null = {response == null}, Description - {restProvider.ResponseError.Description}, InternalError - {restProvider.ResponseError.InternalError}");
                        // Retry without using the proxy
                        restProvider.CustomProxyInfo = null;
                        restRequest.Credentials = null;
                        restRequest.UseDefaultCredentials = false;
                        response = restProvider.ExecutePostWithDefaultErrorData<ChallengeResponse, ChallengeRequest>(
                            restRequest, request, authorizationHeader);
                    }
                }

                // Covers both a direct call that failed and a fallback retry that also failed.
                if (response == null || ServerResponseIsFailed(response?.Response, restProvider))
                {
                    Log.Error($"{nameof(PerformChallenge)} - Failed (HTTP status code = {restProvider.ResponseError.StatusCode}) response data null = {response == null}, Description - {restProvider.ResponseError.Description}, InternalError - {restProvider.ResponseError.InternalError}");
                    RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.ServerChallenge,
                        restProvider.ResponseError.Description, restProvider.ResponseError.InternalError,
                        restProvider.ResponseError.StatusCode, true));
                    return Array.Empty<byte>();
                }

                Log.Trace("Received challenge response");
                // The TPM decrypts the challenge. An empty result means the server's blob could
                // not be activated with this TPM's keys.
                var decrypted = ProcessChallengeResponse(_tpm, ekPersistedHandle, ekPublicKey, rkHandle, rkTpmPublicKey, response.Response);
                if (decrypted != null && decrypted.Length > 0)
                {
                    // Only save the registration key if the challenge was decrypted, indicating the endpoint is who they say they are
                    RkTpmPublicKey = new(rkTpmPublicKey.GetTpmRepresentation());
                    RkTpmPrivateKey = new(rkTpmPrivateKey.GetTpmRepresentation());
                    EkTpmPublicKey = new(ekPublicKey.GetTpmRepresentation());
                }

                return decrypted;
            }
            catch (Exception e)
            {
                bool retry = e is WebException;
                var message = $"Exception during challenge processing: {e.Message}, retry = {retry}";
                Log.Error(e, message);
                RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.ServerChallenge, message, 0, HttpStatusCode.InternalServerError, retry));
            }
            finally
            {
                // The registration key is flushed even on success, because Sign and later steps
                // reload it from the cached blobs.
                if (rkHandle != null)
                {
                    _tpm.FlushContext(rkHandle);
                }

                // Flush the transient EK if it was constructed for this Challenge processing
                if (TempEkHandle != null)
                {
                    _tpm.FlushContext(TempEkHandle);
                    TempEkHandle = null;
                }
            }

            // Reached only after the catch block has reported an exception.
            return Array.Empty<byte>();
        }

        /// <summary>
        /// Fills the identity, validation flags and key blobs from secure storage for the tenant,
        /// with each load blocking on .Result. An empty stored AgentID means there is no cached
        /// registration, and the remaining fields are left untouched.
        /// </summary>
        private void LoadCachedRegistration(ITenantInfo tenantInfo)
        {
            if (!IsTenantInfoValid(tenantInfo))
            {
                return;
            }

            AgentID = SecureStorageHelper.LoadAgentId(BaseUri, tenantInfo.GetRegistryKeyUUIDComponent()).Result;
            if (AgentID.Equals(Guid.Empty))
            {
                Log.Trace("Cached registration is not available");
                return;
            }

            TenantID = SecureStorageHelper.LoadTenantId(BaseUri, tenantInfo.GetRegistryKeyUUIDComponent()).Result;
            DeviceValidations = SecureStorageHelper.LoadDeviceValidations(BaseUri, tenantInfo.GetRegistryKeyUUIDComponent()).Result;
            RkTpmPublicKey = SecureStorageHelper.LoadRegistrationPublicKey(BaseUri, tenantInfo.GetRegistryKeyUUIDComponent()).Result;
            RkTpmPrivateKey = SecureStorageHelper.LoadRegistrationPrivateKey(BaseUri, tenantInfo.GetRegistryKeyUUIDComponent()).Result;
            EkTpmPublicKey = SecureStorageHelper.LoadEkPublicKey(BaseUri, tenantInfo.GetRegistryKeyUUIDComponent()).Result;
            EncTpmPublicKey = SecureStorageHelper.LoadEncryptionPublicKey(BaseUri, tenantInfo.GetRegistryKeyUUIDComponent()).Result;
            EncTpmPrivateKey = SecureStorageHelper.LoadEncryptionPrivateKey(BaseUri, tenantInfo.GetRegistryKeyUUIDComponent()).Result;
            ServerDateTimeOffset = SecureStorageHelper.LoadServerDateTimeOffset(BaseUri, tenantInfo.GetRegistryKeyUUIDComponent()).Result;
        }

        /// <summary>
        /// Sends the registration request and, on a 200 response, updates the identity and persists
        /// everything through StoreRegistrationResponse. It first builds a request that reuses the
        /// stored identity certificate and encryption key, so the server can confirm them. A
        /// request with a fresh CSR is built only when the stored certificate or tenant private key
        /// is missing.
        /// </summary>
        private bool PerformRegistration(byte[] decryptedChallenge, IWebProxy webProxy)
        {
            Log.Info("Performing device registration request");
            var deviceRegistrationRequest = CreateDeviceRegistrationRequest(BaseUri, TenantInfo, decryptedChallenge, true, out TpmPublic encTpmPublicKey, out TpmPrivate encTpmPrivateKey);
            if (deviceRegistrationRequest == null)
            {
                Log.Trace("Creating a new CSR for registration");
                deviceRegistrationRequest = CreateDeviceRegistrationRequest(BaseUri, TenantInfo, decryptedChallenge, false, out encTpmPublicKey, out encTpmPrivateKey);
            }
            else
            {
                Log.Trace("Checking if the existing identity certificate is still good");
            }

            if (deviceRegistrationRequest == null)
            {
                Log.Error("Failed to create device registration request");
                return false;
            }

            Log.Trace("Created the registration request");

            string authorizationHeader = CreateAuthHeader(TenantInfo);
            Log.Trace("Created the authentication header");
            RestRequest request = new(GetUpdatedServiceUri(ResourcePaths.Register)) { Method = RestSharp.Method.POST };

            Log.Trace("Requesting registration from " + GetUpdatedServiceUri(ResourcePaths.Register));

            // Kept for comparison with the certificate the server returns: an equal base64 string
            // means the existing identity was confirmed rather than replaced.
            var previousCert = deviceRegistrationRequest.IdentityCert;

            // Setup the proxy if specified
            var restProvider = (RestServiceProvider)ServerCommunicationProvider;
            // Unlike PerformChallenge, a WebException here is not caught locally, so it propagates
            // to RegisterEndpoint's catch instead of falling back.
            if (webProxy != null)
            {
                restProvider.CustomProxyInfo = webProxy;
                request.Credentials = webProxy.Credentials;
                request.UseDefaultCredentials = false;
            }
            ExecuteResult<EnhancedDeviceRegistrationResponse, Dictionary<string, object>> response = null;
            response = restProvider.ExecutePostWithDefaultErrorData<EnhancedDeviceRegistrationResponse, EnhancedDeviceRegistrationRequest>(
               request, deviceRegistrationRequest, authorizationHeader);

            if (webProxy != null)
            {
                if (ServerResponseIsFailed(response?.Response, restProvider))
                {
                    Log.Warning($"Registration Proxy call failed (HTTP status code = {restProvider.ResponseError.StatusCode}) response data null = {response == null}, Description - {restProvider.ResponseError.Description}, InternalError - {restProvider.ResponseError.InternalError}");
                    // Retry without using the proxy
                    restProvider.CustomProxyInfo = null;
                    request.Credentials = null;
                    request.UseDefaultCredentials = false;
                    response = restProvider.ExecutePostWithDefaultErrorData<EnhancedDeviceRegistrationResponse, EnhancedDeviceRegistrationRequest>(
                        request, deviceRegistrationRequest, authorizationHeader);
                }
            }

            // Failure raises a retryable ServerRegistration event and returns false, and the
            // previously cached registration stays as it was.
            if (response == null || ServerResponseIsFailed(response?.Response, restProvider))
            {
                Log.Error($"Registration failed (HTTP status code = {restProvider.ResponseError.StatusCode}) response data null = {response == null}, Description - {restProvider.ResponseError.Description}, InternalError - {restProvider.ResponseError.InternalError}");
                RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.ServerRegistration,
                restProvider.ResponseError.Description, restProvider.ResponseError.InternalError,
                restProvider.ResponseError.StatusCode, true));
            }
            else
            {
                var nowUtc = DateTime.UtcNow;
                Log.Info("RegisterEndpoint - Successful registration for " + ServerCommunicationProvider.ServerInfo.ServerUrl);
                // ServerDateTimeOffset is server time minus local time. A server time 30 seconds
                // ahead of the local clock gives +30 seconds, and an epoch value of zero or below
                // resets the offset to zero.
                if (response.Response.EpochServerDateTime > 0)
                {
                    var serverDateTime = DateTimeOffset.FromUnixTimeSeconds(response.Response.EpochServerDateTime);
                    ServerDateTimeOffset = serverDateTime - nowUtc;
                }
                else
                {
                    ServerDateTimeOffset = TimeSpan.Zero;
                }
                // Guid.Parse throws FormatException on a malformed DeviceId. That exception
                // propagates to RegisterEndpoint's catch before anything is stored.
                AgentID = Guid.Parse(response.Response.DeviceId);
                TenantID = response.Response.TenantId;
                DeviceValidations = (DeviceValidations)response.Response.DeviceValidations;
                // The encryption blobs become the cached ones only here, after the server has
                // accepted the matching public key.
                EncTpmPublicKey = new(encTpmPublicKey.GetTpmRepresentation());
                EncTpmPrivateKey = new(encTpmPrivateKey.GetTpmRepresentation());

                // Persists the new identity together with the registration key and EK public area
                // captured by PerformChallenge, so later runs can restore them with
                // LoadCachedRegistration.
                StoreRegistrationResponse(response.Response.DeviceId, response.Response.TenantId,
                    response.Response.IdentityCert, response.Response.TenantPublicCert, DeviceValidations,
                    RkTpmPublicKey, RkTpmPrivateKey, EkTpmPublicKey, EncTpmPublicKey, EncTpmPrivateKey,
                    deviceRegistrationRequest.EkEccCertificate);

                if (response.Response.IdentityCert == previousCert)
                {
                    Log.Info("Current registration is still valid");
                }
                else
                {
                    Log.Info("Completed successful device registration");
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the registration body from the decrypted challenge, a CSR, the encryption public
        /// key and any EK certificates. With usePrevIdentityCert true, it returns null unless both
        /// the stored identity certificate and the tenant private key are available, which makes
        /// PerformRegistration fall back to a fresh request. It also returns null when no CSR can
        /// be created.
        /// </summary>
        internal EnhancedDeviceRegistrationRequest CreateDeviceRegistrationRequest(Uri baseUri, ITenantInfo tenantInfo, byte[] challenge, bool usePrevIdentityCert, out TpmPublic encPublic, out TpmPrivate encPrivate)
        {
            encPublic = null;
            encPrivate = null;

            X509Certificate2 identityCert = usePrevIdentityCert ? SecureStorageHelper.LoadIdentityCertificate(baseUri, tenantInfo.GetRegistryKeyUUIDComponent()).Result : null;
            if (usePrevIdentityCert)
            {
                if (identityCert == null)
                {
                    Log.Trace("Identity certificate is not available");
                    return null;
                }

                // The tenant private key is loaded into the base PrivateKey property only if it is
                // not already there, and RegisterEndpoint's finally disposes it after the call.
                if (PrivateKey == null)
                {
                    PrivateKey = SecureStorageHelper.LoadTenantPrivateKey(BaseUri, TenantInfo.GetRegistryKeyUUIDComponent()).Result;
                    if (PrivateKey == null)
                    {
                        Log.Trace("Tenant private key is not available");
                        return null;
                    }
                }
            }

            // The encryption key is reused only when the identity is being reused. Otherwise a new
            // one is created, and PerformRegistration caches its blobs after a successful
            // response.
            GetEncryptionKey(usePrevIdentityCert, out encPublic, out encPrivate);

            // A using statement accepts a null certificate; when present, the certificate is
            // disposed once the request has been built.
            using (identityCert)
            {
                Log.Trace("Creating the CSR");
                ICertificateSigningRequest csr = CreateCertificateSigningRequest(identityCert != null);
                // A null CSR aborts the request.
                if (csr == null)
                {
                    return null;
                }

                Log.Debug("Creating the registration request");
                // The challenge goes back base64 encoded, and the CSR PEM is reduced to its base64
                // body. The encryption key is sent as its TPM public area, so the server can
                // encrypt data that Decrypt later opens.
                var request = new EnhancedDeviceRegistrationRequest
                {
                    ServiceTag = ServiceTag,
                    Challenge = Convert.ToBase64String(challenge),
                    Tenant = tenantInfo.TenantName,
                    Csr = StripToBase64Only(csr.PublicPem),
                    EncryptionKey = Convert.ToBase64String(encPublic.GetTpmRepresentation()),
                    IdentityCert = identityCert != null ? Convert.ToBase64String(identityCert.RawData) : null
                };

                Log.Trace("Retrieving the RSA certificate");
                // Both EK certificates are optional, and each one found and validated is attached.
                // StoreRegistrationResponse also saves the ECC one for the upgrade check in
                // RegisterEndpoint.
                using (X509Certificate2 ekRsaCert = GetEkRsaCert())
                {
                    if (ekRsaCert != null)
                    {
                        request.EkRsaCertificate = Convert.ToBase64String(ekRsaCert.GetRawCertData());
                    }
                }

                Log.Trace("Retrieving the ECC certificate");
                using (X509Certificate2 ekEccCert = GetEkEccCert())
                {
                    if (ekEccCert != null)
                    {
                        request.EkEccCertificate = Convert.ToBase64String(ekEccCert.GetRawCertData());
                    }
                }

                return request;
            }
        }

        /// <summary>
        /// Returns the EK public area and handle from, in order: the persistent handle, a new EK
        /// created and persisted by CreateEk, or the transient EK an earlier call in the same
        /// operation left in TempEkHandle. If reading the transient EK fails, both are cleared so
        /// the next call creates a fresh one. The caller's finally must flush TempEkHandle.
        /// </summary>
        internal TpmPublic GetEkPublicKey(out TpmHandle ekHandle)
        {
            ekHandle = new TpmHandle(EkRsaHandle);
            TpmPublic result;
            if (HandleExists(ekHandle))
            {
                result = ReadPublic(ekHandle, "persistent Endorsement", TpmErrors.PublicEkReadError, false);
            }
            else if (TempEkHandle == null)
            {
                result = CreateEk(out ekHandle);
            }
            else
            {
                result = ReadPublic(TempEkHandle, "transient Endorsement", TpmErrors.TempEkReadError, true);
                if (result != null)
                {
                    ekHandle = TempEkHandle;
                }
                else
                {
                    ekHandle = null;
                    TempEkHandle = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Retrieve the RSA X509Certificate2 object for the EK from the TPM
        /// </summary>
        /// <returns>The EK Cert</returns>
        public X509Certificate2 GetEkRsaCert()
        {
            return GetEkRsaCert(_tpm);
        }

        /// <summary>
        /// Retrieve the ECC X509Certificate2 object for the EK from the TPM
        /// </summary>
        /// <returns>The EK Cert</returns>
        public X509Certificate2 GetEkEccCert()
        {
            return GetEkEccCert(_tpm);
        }

        internal X509Certificate2 GetEkRsaCert(Tpm2 tpm)
        {
            var ekRsaHandle = new TpmHandle(EkRsaCertHandle);
            return GetTpmCert(tpm, ekRsaHandle, "EK RSA");
        }

        internal X509Certificate2 GetEkEccCert(Tpm2 tpm)
        {
            var ekEccHandle = new TpmHandle(EkEccCertHandle);
            // The P256 index is tried first, and the P384 index only when no valid certificate
            // came back. GetTpmCert also consults the registry, so a valid ECC certificate in the
            // registry is returned before the P384 NV index is read.
            X509Certificate2 cert = GetTpmCert(tpm, ekEccHandle, "EK ECC P256");
            if (cert != null)
            {
                return cert;
            }
            ekEccHandle = new TpmHandle(EkP384EccCertHandle);
            return GetTpmCert(tpm, ekEccHandle, "EK ECC P384");
        }

        /// <summary>
        /// TPM NV storage is tried first, and the registry only when that yields no valid
        /// certificate.
        /// </summary>
        private X509Certificate2 GetTpmCert(Tpm2 tpm, TpmHandle handle, string certType)
        {
            X509Certificate2 result = GetTpmCertFromTpm(tpm, handle, certType);
            result ??= GetTpmCertFromRegistry(handle, certType);

            return result;
        }

        /// <summary>
        /// Reads a certificate from a TPM NV index, under the registration mutex, in chunks no
        /// larger than the TPM's NV buffer limit. It returns the certificate only if it passes the
        /// RSA or ECC check. Any failure is logged as a warning and yields null, so callers fall
        /// back to the registry.
        /// </summary>
        private X509Certificate2 GetTpmCertFromTpm(Tpm2 tpm, TpmHandle handle, string certType)
        {
            X509Certificate2 result = null;
            Mutex registrationMutex = null;
            try
            {
                registrationMutex = new(false, RegistrationMutexName);
                registrationMutex.WaitOne();

                // Read the EK Cert from the TPM
                if (tpm.GetCapability(Cap.TpmProperties, (uint)TpmPt.NvBufferMax, 1, out ICapabilitiesUnion cap) == 1)
                {
                    // GetCapability returned exactly one property, the TPM's maximum NV read size,
                    // which caps each NvRead. dataSize from the NV public area gives the total
                    // certificate length.
                    ushort buffMax = (ushort)((TaggedTpmPropertyArray)cap).tpmProperty[0].value;
                    ushort currentRead = tpm.NvReadPublic(handle, out _).dataSize;
                    ushort index = 0;
                    var certData = new System.Collections.Generic.List<byte>();
                    // For example, a 1400-byte certificate with a 1024-byte limit is read as 1024
                    // bytes at offset 0, then 376 bytes at offset 1024. An index of size 0 reads
                    // nothing and leaves result null.
                    while (currentRead > 0)
                    {
                        ushort oldBufSize = Math.Min(currentRead, buffMax);
                        // The index itself is the authorization handle, used with an empty
                        // password session.
                        byte[] tempBuf = tpm[Auth.PW].NvRead(handle, handle, oldBufSize, index);
                        if (tempBuf != null)
                        {
                            certData.AddRange(tempBuf);
                        }
                        currentRead -= oldBufSize;
                        index += oldBufSize;
                    }

                    if (certData.Any())
                    {
                        Log.Trace("Located " + certType + " data in the TPM");
                        result = new X509Certificate2([.. certData]);

                        // The handle selects the check: the RSA index is compared against this
                        // TPM's own EK, while both ECC indices only have their key algorithm
                        // checked.
                        bool valid = handle.handle == EkRsaCertHandle ? ValidateEkRsaCert(result) : ValidateEkEccCert(result);
                        if (!valid)
                        {
                            // Certificate is not matching expected format, ignore it
                            result.Dispose();
                            result = null;
                        }
                    }
                }
                else
                {
                    Log.Warning($"Unable to retrieve the TPM NV buffer max value for {certType} retrieval");
                }
            }
            catch (TpmException tpmEx)
            {
                Log.Warning($"Unable to retrieve the {certType} certificate from TPM: {tpmEx.Message}");
            }
            catch (Exception e)
            {
                Log.Warning($"Unable to retrieve the {certType} certificate from TPM: {e.Message}");
                result?.Dispose();
                result = null;
            }
            finally
            {
                // The null checks cover a Mutex constructor that threw before the lock was taken.
                registrationMutex?.ReleaseMutex();
                registrationMutex?.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Reads the certificate store kept in the 64-bit registry view. The RSA handle maps to one
        /// path, both ECC handles map to the other, and any other handle returns null. Each
        /// subkey's Blob value is tried in turn, so the outcome comes from the last subkey holding
        /// a non-empty Blob, after validation.
        /// </summary>
        private X509Certificate2 GetTpmCertFromRegistry(TpmHandle handle, string certType)
        {
            X509Certificate2 result = null;
            try
            {
                string regPath;
                switch (handle.handle)
                {
                    case EkRsaCertHandle:
                        regPath = RegistryEkRsaCert;
                        break;

                    case EkEccCertHandle:
                    case EkP384EccCertHandle:
                        regPath = RegistryEkEccCert;
                        break;

                    default:
                        return result;
                }

                using (IRegistryKey key = _registryKeyFactory.OpenKey(regPath, RegistryView.Registry64))
                {
                    if (key != null)
                    {
                        foreach (var name in key.EnumSubKeys())
                        {
                            var cert = name.QueryValue<byte[]>(RegistryCertName, null);
                            if (cert != null && cert.Any())
                            {
                                Log.Trace("Located " + certType + " data in the registry");
                                result = new X509Certificate2(cert);

                                bool valid = handle.handle == EkRsaCertHandle ? ValidateEkRsaCert(result) : ValidateEkEccCert(result);
                                if (!valid)
                                {
                                    // Certificate is not matching expected format, ignore it
                                    result.Dispose();
                                    result = null;
                                }
                            }

                            // Each enumerated subkey is disposed after use, while the using block
                            // disposes the enclosing key.
                            name.Dispose();
                        }
                    }
                    else
                    {
                        Log.Info($"The {certType} certificate location does not exist in the registry");
                    }
                }
            }
            catch (Exception e)
            {
                Log.Warning($"Unable to retrieve the {certType} certificate from registry: {e.Message}");
                result?.Dispose();
                result = null;
            }

            return result;
        }

        /// <summary>
        /// Accepts the certificate only if it holds an rsaEncryption key (OID 1.2.840.113549.1.1.1)
        /// whose modulus and exponent equal the EK public area read from this TPM, which ties the
        /// certificate to this device. The GetEkPublicKey call may create a transient EK and set
        /// TempEkHandle.
        /// </summary>
        internal bool ValidateEkRsaCert(X509Certificate2 cert)
        {
            var rsa = cert.GetRSAPublicKey();
            if (rsa == null)
            {
                Log.Warning("The item in the EK RSA certificate location does not contain a RSA public key");
                return false;
            }

            string algOid = cert.GetKeyAlgorithm();
            if (algOid != "1.2.840.113549.1.1.1")
            {
                Log.Warning($"The item in the EK RSA certificate location has an invalid OID value of {algOid}");
                return false;
            }

            var parms = rsa.ExportParameters(false);
            // Both certificate readers catch any exception raised in this comparison and drop the
            // certificate.
            var tpmPublicKey = GetEkPublicKey(out _);
            var tpmRsaParms = (RsaParms)tpmPublicKey.parameters;
            byte[] tpmModulus = (tpmPublicKey.unique as Tpm2bPublicKeyRsa).buffer;
            // A TPM exponent of 0 means the default public exponent, so the library's default
            // exponent bytes are used. Otherwise the 32-bit value is written big-endian: 65537
            // becomes 00 01 00 01.
            byte[] tpmExponent = tpmRsaParms.exponent != 0 ? Globs.HostToNet(tpmRsaParms.exponent) : RsaParms.DefaultExponent;
            bool sameModulus = tpmModulus.SequenceEqual(parms.Modulus);
            if (!sameModulus)
            {
                Log.Warning($"Modulus mismatch between TPM EK RSA key and cert");
                return false;
            }

            // At most one leading zero byte is stripped from each side before comparing. This way
            // 00 01 00 01 from the TPM and 01 00 01 from the certificate both compare as 01 00 01.
            if (tpmExponent[0] == 0)
            {
                tpmExponent = tpmExponent.Skip(1).ToArray();
            }
            if (parms.Exponent[0] == 0)
            {
                parms.Exponent = parms.Exponent.Skip(1).ToArray();
            }
            bool sameExponent = tpmExponent.SequenceEqual(parms.Exponent);
            if (!sameExponent)
            {
                Log.Warning($"Exponent mismatch between TPM EK RSA key and cert");
                return false;
            }

            return true;
        }

        /// <summary>
        /// ECC EK certificates are checked only for the id-ecPublicKey algorithm OID. The curve and
        /// key are not compared with the TPM.
        /// </summary>
        private bool ValidateEkEccCert(X509Certificate2 cert)
        {
            string algOid = cert.GetKeyAlgorithm();
            if (algOid != "1.2.840.10045.2.1")
            {
                Log.Warning($"The item in the EK ECC certificate location has an invalid OID value of {algOid}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the persistent platform root key handle when ReadPublic succeeds on it.
        /// Otherwise it returns null with publicKey null, logging the missing key as information
        /// rather than as an error.
        /// </summary>
        private TpmHandle GetPlatformRootKey(out TpmPublic publicKey)
        {
            publicKey = null;
            var rootKeyHandle = new TpmHandle(PrkHandle);

            try
            {
                publicKey = _tpm.ReadPublic(rootKeyHandle, out _, out _);
                Log.Info("Using the Torritix Platform Root Key");
                return rootKeyHandle;
            }
            catch (TpmException)
            {
                // Log and move on to the SRK
                Log.Info("Torritix Platform Root Key is unavailable");
            }

            return null;
        }

        /// <summary>
        /// Retrieve the parent key (SRK / PRK) handle
        /// </summary>
        /// <param name="publicKey">Returns the TPM public key</param>
        /// <returns>The TPM handle to the SRK / PRK or null if the SRK / PRK does not exist</returns>
        public TpmHandle GetParentHandle(out TpmPublic publicKey)
        {
            // The platform root key is preferred. Without it, the SRK is found the same three ways
            // GetEkPublicKey finds the EK, and a transient SRK left in TempSrkHandle must be
            // flushed by the caller's finally. A key created with FixedParent loads only under its
            // own parent, so a parent change makes cached blobs fail to load and leads to
            // re-registration.
            TpmHandle rootKeyHandle = GetPlatformRootKey(out publicKey);
            if ((rootKeyHandle != null) && (publicKey != null))
            {
                return rootKeyHandle;
            }

            rootKeyHandle = new TpmHandle(SrkHandle);

            if (HandleExists(rootKeyHandle))
            {
                publicKey = ReadPublic(rootKeyHandle, "persistent Storage Root", TpmErrors.PublicSrkReadError, false);
            }
            else if (TempSrkHandle == null)
            {
                publicKey = CreateSrk(out rootKeyHandle);
            }
            else
            {
                publicKey = ReadPublic(TempSrkHandle, "transient Storage Root", TpmErrors.TempSrkReadError, true);
                if (publicKey != null)
                {
                    rootKeyHandle = TempSrkHandle;
                }
                else
                {
                    rootKeyHandle = null;
                    TempSrkHandle = null;
                }
            }

            return rootKeyHandle;
        }

        /// <summary>
        /// Builds a two-branch PolicyOR tree whose digest becomes each key's authPolicy. The
        /// registration key allows only ActivateCredential or Sign, and the encryption key only
        /// RsaDecrypt or RsaEncrypt. StartAuthSession and ProcessChallengeResponse pass the branch
        /// names to RunPolicy, and changing the tree changes the digest, so CheckRegistrationKey
        /// would then treat cached registration keys as outdated.
        /// </summary>
        internal static PolicyTree GetPolicy(bool useRegistrationKey)
        {
            var policyTree = new PolicyTree(TpmAlgId.Sha256);
            var branchNode = new TpmPolicyOr();
            policyTree.SetPolicyRoot(branchNode);

            if (useRegistrationKey)
            {
                // Add the activate credential branch
                branchNode.AddPolicyBranch(new TpmPolicyCommand(TpmCc.ActivateCredential, "Activate", null));

                // Add the sign branch
                branchNode.AddPolicyBranch(new TpmPolicyCommand(TpmCc.Sign, "Sign", null));

                return policyTree;
            }

            // Add the decrypt branch
            branchNode.AddPolicyBranch(new TpmPolicyCommand(TpmCc.RsaDecrypt, "RsaDecrypt", null));

            // Add the encrypt branch
            branchNode.AddPolicyBranch(new TpmPolicyCommand(TpmCc.RsaEncrypt, "RsaEncrypt", null));

            return policyTree;
        }

        /// <summary>
        /// Starts a SHA-256 policy session and satisfies the named branch of the matching GetPolicy
        /// tree. The caller owns the session and must flush it.
        /// </summary>
        private AuthSession StartAuthSession(bool useRegistrationKey, string policyBranch)
        {
            AuthSession session = _tpm.StartAuthSessionEx(TpmSe.Policy, TpmAlgId.Sha256);
            PolicyTree policy = GetPolicy(useRegistrationKey);
            session.RunPolicy(_tpm, policy, policyBranch);

            return session;
        }

        /// <summary>
        /// Generate the policy session for the platform pass
        /// </summary>
        /// <param name="tpm">The TPM to use</param>
        /// <returns>The policy session from the PRK binding policy to use in subsequent calls to the PRK</returns>
        public AuthSession CreatePrkAuthSession(Tpm2 tpm)
        {
            // Builds the policy session that keys under the platform root key are created and
            // loaded with: a password policy followed by PolicyOR over two fixed digests. The
            // caller flushes the session after its single use. A TpmException is reported as a
            // non-retryable event and rethrown, so the caller's own handler also sees it.
            AuthSession session;
            string errorMsg = "start PRK auth session";
            TpmErrors tpmErrors = TpmErrors.BindingAuthSession;
            try
            {
                // Create an authorization session
                session = _tpm.StartAuthSessionEx(TpmSe.Policy, TpmAlgId.Sha256);

                errorMsg = "invoke PRK policy";
                tpmErrors = TpmErrors.BindingAuthSessionPolicy;

                PolicyTree policyForPrk = new(TpmAlgId.Sha256);
                // The normalized policy holds a single PolicyPassword entry, so the command using
                // this session supplies the object's auth value as a password.
                policyForPrk.CreateNormalizedPolicy(new PolicyAce[][] { new PolicyAce[] { new TpmPolicyPassword() } });

                // Run the created policy to invoke it
                session.RunPolicy(tpm, policyForPrk, null);

                errorMsg = "invoke PRK policy OR";
                tpmErrors = TpmErrors.BindingAuthSessionPolicy;

                var pBufferNoTorritix = new Tpm2bDigest(new byte[] { 0x6f, 0xb5, 0xcf, 0xef, 0xfb, 0x7a, 0x0d, 0x16, 0xdd, 0x97, 0x86, 0xbb, 0x41, 0xb1, 0x14, 0xcd, 0x8c, 0x49, 0xff, 0x25, 0x1d, 0x22, 0x26, 0xd5, 0xeb, 0x3a, 0x29, 0x42, 0xd0, 0xe7, 0x82, 0xfc });

                var pBufferTorritix = new Tpm2bDigest(new byte[] { 0x8f, 0xcd, 0x21, 0x69, 0xab, 0x92, 0x69, 0x4e, 0x0c, 0x63, 0x3f, 0x1a, 0xb7, 0x72, 0x84, 0x2b, 0x82, 0x41, 0xbb, 0xc2, 0x02, 0x88, 0x98, 0x1f, 0xc7, 0xac, 0x1e, 0xdd, 0xc1, 0xfd, 0xdb, 0x0e });

                var pArray = new Tpm2bDigest[2] { pBufferNoTorritix, pBufferTorritix };

                // PolicyOR succeeds only if the digest reached so far equals one of the listed
                // values, which is why the password policy runs first. It then replaces the
                // session digest with the OR of the list.
                _tpm.PolicyOR(session, pArray);

                return session;
            }
            catch (TpmException tpmEx)
            {
                var errorMessage = $"Failed to {errorMsg}, {tpmEx.Message}";
                Log.Error(errorMessage);
                RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.TpmOperationError,
                                           errorMessage, (long)tpmErrors, false));
                throw;
            }
        }

        /// <summary>
        /// Create the private and public portions of the registration key
        /// </summary>
        /// <param name="publicKey">Returns the public portion</param>
        /// <param name="privateKey">Returns the private portion</param>
        /// <returns>Handle to the registration key in the TPM or <c>null</c> if the registration key could not be created</returns>
        public TpmHandle CreateRegistrationKey(out TpmPublic publicKey, out TpmPrivate privateKey)
        {
            // Returns a loaded handle that the caller must flush, or null if the key could not be
            // created or loaded.
            CreateTpmKey(true, out TpmHandle handle, out publicKey, out privateKey);
            return handle;
        }

        /// <summary>
        /// Create the private and public portions of the encryption key
        /// </summary>
        /// <param name="publicKey">Returns the public portion</param>
        /// <param name="privateKey">Returns the private portion</param>
        public void CreateEncryptionKey(out TpmPublic publicKey, out TpmPrivate privateKey)
        {
            // Only the blobs are produced; the encryption key is never loaded, so there is no
            // handle to flush.
            CreateTpmKey(false, out _, out publicKey, out privateKey);
        }

        /// <summary>
        /// Creates a 2048-bit RSA key under the parent, bound to the GetPolicy digest for its role,
        /// and loads it only for the registration role. A TPM failure is reported as a retryable
        /// KeyCreation event. Any policy session is flushed in the finally block.
        /// </summary>
        internal void CreateTpmKey(bool useRegistrationKey, out TpmHandle handle, out TpmPublic publicKey, out TpmPrivate privateKey)
        {
            handle = null;
            publicKey = null;
            privateKey = null;
            AuthSession session = null;
            string keyType = useRegistrationKey ? "registration" : "encryption";
            try
            {
                if (useRegistrationKey)
                {
                    // Try to load it first if using the RK, since it may have been created following last registration attempt,
                    // but registration couldn't succeed.  If that fails, create a new key.
                    Log.Debug("Attempting to load the existing registration key into the TPM");
                    handle = LoadKeyIntoTpm(true, out publicKey, out privateKey);
                    if (handle != null)
                    {
                        return;
                    }
                }

                Log.Debug($"Loading the parent key for the {keyType} key");
                // GetParentHandle may create a transient SRK and leave it in TempSrkHandle for the
                // caller to flush.
                TpmHandle parentHandle = GetParentHandle(out _);

                Log.Trace($"Creating the {keyType} public key");
                PolicyTree policy = GetPolicy(useRegistrationKey);

                // Common attributes: NoDA keeps failed authorizations from counting toward
                // dictionary-attack lockout, FixedTPM and FixedParent stop the key from being
                // duplicated, and SensitiveDataOrigin makes the TPM generate the private part.
                var objectAttributes = ObjectAttr.NoDA | ObjectAttr.FixedParent | ObjectAttr.SensitiveDataOrigin | ObjectAttr.FixedTPM;
                ISchemeAsymUnion scheme;
                if (useRegistrationKey)
                {
                    // The registration key is a restricted signing key. Without UserWithAuth, and
                    // with AdminWithPolicy, both Sign and the admin-role ActivateCredential must
                    // go through its policy branches.
                    objectAttributes |= ObjectAttr.Restricted | ObjectAttr.Sign | ObjectAttr.AdminWithPolicy;
                    scheme = new SchemeRsassa(TpmAlgId.Sha256);
                }
                else
                {
                    // The encryption key is an unrestricted decryption key usable with password
                    // authorization, which Decrypt relies on. Its null scheme lets each RsaDecrypt
                    // call choose OAEP.
                    objectAttributes |= ObjectAttr.Decrypt | ObjectAttr.UserWithAuth;
                    scheme = new NullAsymScheme();
                }

                // Exponent 0 selects the default public exponent.
                TpmPublic template = new(TpmAlgId.Sha256, objectAttributes, policy.GetPolicyDigest(),
                    new RsaParms(new SymDefObject(), scheme, 2048, 0), new Tpm2bPublicKeyRsa());

                // A platform root key parent needs the policy session from CreatePrkAuthSession,
                // which the finally block flushes. An SRK parent takes the empty password.
                if (parentHandle.handle == PrkHandle)
                {
                    Log.Trace($"Creating the {keyType} private key under PRK");
                    session = CreatePrkAuthSession(_tpm);
                    privateKey = _tpm[session].Create(parentHandle, new SensitiveCreate(null, null),
                                                     template, null, new System.Collections.Generic.List<PcrSelection>().ToArray(),
                                                     out publicKey, out CreationData _, out byte[] _, out TkCreation _);
                }
                else
                {
                    Log.Trace($"Creating the {keyType} private key under SRK");
                    // Create the private portion of the key
                    privateKey = _tpm[Auth.PW].Create(parentHandle, new SensitiveCreate(null, null),
                                                     template, null, new System.Collections.Generic.List<PcrSelection>().ToArray(),
                                                     out publicKey, out CreationData _, out byte[] _, out TkCreation _);
                }


                string publicKeyName = $"Successfully created the {keyType} key with public hash " + Convert.ToBase64String(publicKey.GetName());
                Log.Trace(publicKeyName);

                if (useRegistrationKey)
                {
                    Log.Debug("Loading the registration key");
                    // A registration key that cannot be loaded is treated as not created: the
                    // outputs are cleared, and PerformChallenge then stops.
                    handle = LoadKey(keyType, parentHandle, publicKey, privateKey);
                    if (handle == null)
                    {
                        publicKey = null;
                        privateKey = null;
                    }
                }
            }
            catch (TpmException tpmEx)
            {
                var errorMessage = $"Failed to create the {keyType} key: {tpmEx.Message}";
                Log.Error(errorMessage);
                RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.TpmOperationError,
                                           errorMessage, (long)TpmErrors.KeyCreation, true));
            }
            finally
            {
                if (session != null)
                {
                    _tpm.FlushContext(session);
                }
            }
        }

        /// <summary>
        /// Used by Sign and Decrypt. It loads the cached registration on first use, then tries to
        /// load the key. On failure it forces a re-registration for the global tenant and still
        /// returns null, so the caller must retry the load itself.
        /// </summary>
        internal TpmHandle LoadRequiredKey(bool useRegistrationKey, out TpmPublic publicKey, out TpmPrivate privateKey, IWebProxy webProxy = null)
        {
            if (AgentID.Equals(Guid.Empty))
            {
                LoadCachedRegistration(CreateGlobalTenantInfo());
            }

            TpmHandle handle = LoadKeyIntoTpm(useRegistrationKey, out publicKey, out privateKey);
            if (handle == null)
            {
                string keyStr = useRegistrationKey ? "Registration" : "Encryption";
                Log.Warning($"{keyStr} key can't be loaded into the TPM so re-register");
                // The status RegisterEndpoint returns is not used; a successful re-registration
                // shows only in the newly cached blobs.
                RegisterEndpoint(CreateGlobalTenantInfo(), true, webProxy);
            }

            return handle;
        }

        /// <summary>
        /// Unmarshals the cached TPM blobs for the requested role and loads them under the current
        /// parent. When loading fails, the cached encryption blobs are cleared, and the
        /// registration blobs too when the registration key was requested. Missing blobs return
        /// null without touching the TPM.
        /// </summary>
        internal TpmHandle LoadKeyIntoTpm(bool useRegistrationKey, out TpmPublic publicKey, out TpmPrivate privateKey)
        {
            publicKey = null;
            privateKey = null;
            SecureByteArray pubKeys;
            SecureByteArray privKeys;
            string keyType = useRegistrationKey ? "registration" : "encryption";
            if (useRegistrationKey)
            {
                pubKeys = RkTpmPublicKey;
                privKeys = RkTpmPrivateKey;
            }
            else
            {
                pubKeys = EncTpmPublicKey;
                privKeys = EncTpmPrivateKey;
            }

            if (pubKeys == null || privKeys == null)
            {
                Log.Info("Cached " + keyType + " keys are unavailable");
                return null;
            }

            // Decrypted copies of the blobs exist only inside these using blocks.
            using (var pubKeyTpmRepresentation = pubKeys.ToDecryptedBytes())
            using (var privKeyTpmRepresentation = privKeys.ToDecryptedBytes())
            {
                var pubKeyMarshaller = new Marshaller(pubKeyTpmRepresentation.Data);
                publicKey = pubKeyMarshaller.Get<TpmPublic>();

                var privKeyMarshaller = new Marshaller(privKeyTpmRepresentation.Data);
                privateKey = privKeyMarshaller.Get<TpmPrivate>();
            }

            TpmPublic parentPublic;
            TpmHandle parentHandle = GetParentHandle(out parentPublic);

            TpmHandle handle = LoadKey(keyType, parentHandle, publicKey, privateKey);
            if (handle == null)
            {
                if (useRegistrationKey)
                {
                    RkTpmPublicKey.Dispose();
                    RkTpmPublicKey = null;
                    RkTpmPrivateKey.Dispose();
                    RkTpmPrivateKey = null;
                }
                
                EncTpmPublicKey?.Dispose();
                EncTpmPublicKey = null;
                EncTpmPrivateKey?.Dispose();
                EncTpmPrivateKey = null;
            }

            return handle;
        }

        /// <summary>
        /// Loads a key pair under the parent with the authorization that parent needs and returns a
        /// handle the caller must flush. A TpmException becomes a retryable KeyLoad event and a
        /// null return.
        /// </summary>
        private TpmHandle LoadKey(string keyName, TpmHandle parentHandle, TpmPublic publicKey, TpmPrivate privateKey)
        {
            AuthSession session = null;
            try
            {
                Log.Trace($"Loading {keyName} key with public hash " + Convert.ToBase64String(publicKey.GetName()));

                TpmHandle loadedKeyHandle;
                if (parentHandle.handle == PrkHandle)
                {
                    session = CreatePrkAuthSession(_tpm);
                    loadedKeyHandle = _tpm[session].Load(parentHandle, privateKey, publicKey);
                }
                else
                {
                    loadedKeyHandle = _tpm[Auth.PW].Load(parentHandle, privateKey, publicKey);
                }

                return loadedKeyHandle;
            }
            catch (TpmException tpmEx)
            {
                var errorMessage = $"Failed to load the {keyName} key: {tpmEx.Message}";
                Log.Error(errorMessage);
                RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.TpmOperationError,
                                           errorMessage, (long)TpmErrors.KeyLoad, true));
            }
            finally
            {
                if (session != null)
                {
                    _tpm.FlushContext(session);
                }
            }

            return null;
        }

        /// <summary>
        /// Turns the server's credential blob into the decrypted challenge with
        /// TPM2_ActivateCredential. The three base64 fields are checked and decoded first, and each
        /// failure raises a non-retryable DecryptChallenge event and returns an empty array. TPM
        /// failures raise a retryable event instead. Both policy sessions are flushed on every
        /// path.
        /// </summary>
        internal byte[] ProcessChallengeResponse(Tpm2 tpm, TpmHandle ekHandle, TpmPublic ekPublic, TpmHandle rkHandle, TpmPublic rkPublic, ChallengeResponse challengeResponse)
        {
            Log.Info("Processing the challenge response");
            var decryptedChallenge = Array.Empty<byte>();

            AuthSession rkSession = null;
            AuthSession ekSession = null;

            try
            {
                if (challengeResponse == null)
                {
                    var errorMessage = "Failed to decrypt the challenge due to missing response";
                    Log.Error(errorMessage);
                    RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.DecryptChallenge, errorMessage, false));
                    return decryptedChallenge;
                }

                if (string.IsNullOrWhiteSpace(challengeResponse.CipherChallenge))
                {
                    var errorMessage = "Failed to decrypt the challenge due to missing challenge";
                    Log.Error(errorMessage);
                    RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.DecryptChallenge, errorMessage, false));
                    return decryptedChallenge;
                }

                if (string.IsNullOrWhiteSpace(challengeResponse.CipherRandomSeed))
                {
                    var errorMessage = "Failed to decrypt the challenge due to missing random seed";
                    Log.Error(errorMessage);
                    RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.DecryptChallenge, errorMessage, false));
                    return decryptedChallenge;
                }

                if (string.IsNullOrWhiteSpace(challengeResponse.IntegrityHmac))
                {
                    var errorMessage = "Failed to decrypt the challenge due to missing HMAC";
                    Log.Error(errorMessage);
                    RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.DecryptChallenge, errorMessage, false));
                    return decryptedChallenge;
                }

                // Parse out the challenge response
                byte[] randomSeed;
                try
                {
                    randomSeed = Convert.FromBase64String(challengeResponse.CipherRandomSeed);
                }
                catch (Exception e)
                {
                    var errorMessage = $"Failed to decrypt the challenge due to error decoding random seed: {e.Message}";
                    Log.Error(errorMessage);
                    RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.DecryptChallenge, errorMessage, false));
                    return decryptedChallenge;
                }

                byte[] cipherChallenge;
                try
                {
                    cipherChallenge = Convert.FromBase64String(challengeResponse.CipherChallenge);
                }
                catch (Exception e)
                {
                    var errorMessage = $"Failed to decrypt the challenge due to error decoding challenge: {e.Message}";
                    Log.Error(errorMessage);
                    RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.DecryptChallenge, errorMessage, false));
                    return decryptedChallenge;
                }

                byte[] hmac;
                try
                {
                    hmac = Convert.FromBase64String(challengeResponse.IntegrityHmac);
                }
                catch (Exception e)
                {
                    var errorMessage = $"Failed to decrypt the challenge due to error decoding HMAC: {e.Message}";
                    Log.Error(errorMessage);
                    RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.DecryptChallenge, errorMessage, false));
                    return decryptedChallenge;
                }

                // IdObject pairs the integrity HMAC with the encrypted credential, as
                // ActivateCredential expects, while the seed is passed separately.
                var idObject = new IdObject(hmac, cipherChallenge);
                var rkPolicy = GetPolicy(true);

                // Create the signing session
                rkSession = tpm.StartAuthSessionEx(TpmSe.Policy, rkPublic.nameAlg);
                // The registration key session follows the Activate branch, since the key's policy
                // admits ActivateCredential only through that branch.
                rkSession.RunPolicy(tpm, rkPolicy, "Activate");

                // The EK session runs PolicySecret on the endorsement hierarchy with an empty
                // password, because the EK has no UserWithAuth and must be used through a policy.
                var ekEncDataPolicy = new PolicyTree(ekPublic.nameAlg);
                ekEncDataPolicy.SetPolicyRoot(new TpmPolicySecret(TpmRh.Endorsement, false, 0, null, null, String.Empty, null));
                ekSession = tpm.StartAuthSessionEx(TpmSe.Policy, ekPublic.nameAlg);
                ekSession.RunPolicy(tpm, ekEncDataPolicy);

                // Sessions follow handle order: the first authorizes the registration key as the
                // object being activated, and the second authorizes the EK that decrypts the seed.
                decryptedChallenge = tpm[rkSession, ekSession].ActivateCredential(rkHandle, ekHandle, idObject, randomSeed);

                Log.Info("Successfully decrypted the challenge");
                return decryptedChallenge;
            }
            catch (TpmException tpmEx)
            {
                // Unable to decrypt the challenge, most likely not connected to the server
                string errorMessage;
                // One specific raw response code gets a dedicated message about missing admin
                // rights; every other TPM error keeps the library's message.
                if ((int)tpmEx.RawResponse == TPM20_ERROR_ACTIVATECREDENTIAL)
                {
                    errorMessage = "TPM ActivateCredential interaction requires admin rights and current program does not have them";
                }
                else
                {
                    errorMessage = "Failed to decrypt the challenge, " + tpmEx.Message;
                }

                Log.Error(errorMessage);
                RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.TpmOperationError, errorMessage, (long)TpmErrors.UnsealData, true));
            }
            finally
            {
                if (rkSession != null)
                {
                    _tpm.FlushContext(rkSession);
                }

                if (ekSession != null)
                {
                    _tpm.FlushContext(ekSession);
                }
            }

            return decryptedChallenge;
        }

        /// <summary>
        /// Get the authorization header
        /// </summary>
        /// <param name="extraClaims">(Unused) Additional claims to add to the token</param>
        /// <returns>The authorization header</returns>
        public override string GetAuthorizationHeader(IDictionary<string, string> extraClaims = null)
        {
            // Every overload ends in the three-argument version; this one passes no proxy and no
            // UTC offset.
            return GetAuthorizationHeader(null, null, extraClaims);
        }

        /// <summary>
        /// Get the authorization token
        /// </summary>
        /// <param name="webProxy">A web proxy to use for the request that may have been used to register the device</param>
        /// <returns>The authorization token</returns>
        /// <param name="extraClaims">(Unused) Additional claims to add to the token</param>
        public override string GetAuthorizationHeader(IWebProxy webProxy, IDictionary<string, string> extraClaims = null)
        {
            return GetAuthorizationHeader(webProxy, null, extraClaims);
        }

        /// <summary>
        /// Get the authorization token
        /// </summary>
        /// <param name="webProxy">A web proxy to use for the request that may have been used to register the device</param>
        /// <param name="utcOffset">Offset from the device UTC time to use for the token date fields</param>
        /// <param name="extraClaims">(Unused) Additional claims to add to the token</param>
        /// <returns>The authorization token</returns>
        public override string GetAuthorizationHeader(IWebProxy webProxy, TimeSpan? utcOffset, IDictionary<string, string> extraClaims = null)
        {
            using Mutex authMutex = new(false, RegistrationMutexName);
            try
            {
                // The token path holds the registration mutex for its whole run, so registration
                // in another thread or process cannot change the cached identity midway. Nested
                // RegisterEndpoint calls re-enter the mutex on this thread.
                authMutex.WaitOne();

                // AgentID is checked in three stages: load from the cache, register through the
                // base class if still empty, and return an empty header if it is still empty after
                // that.
                if (base.AgentID.Equals(Guid.Empty))
                {
                    // Force load the cached values so that the prior EK may be used to validate the current EK
                    LoadCachedRegistration(CreateGlobalTenantInfo());
                }

                if (base.AgentID.Equals(Guid.Empty))
                {
                    base.RegisterEndpoint(webProxy);
                }

                if (base.AgentID.Equals(Guid.Empty))
                {
                    Log.Error("Failed to generate the JWT bearer token since the device is not registered");
                    return string.Empty;
                }

                // Ensure the cached EK matches the current EK
                bool matched = false;
                // The current EK public area is compared byte for byte with the cached one. A
                // mismatch, or no cached EK at all, forces a re-registration before the header is
                // built.
                TpmPublic ekPublicKey = GetEkPublicKey(out _);
                if (EkTpmPublicKey != null)
                {
                    using (var ekPublicKeyTpmRepresentation = EkTpmPublicKey.ToDecryptedBytes())
                    {
                        matched = ekPublicKeyTpmRepresentation.Data.SequenceEqual(ekPublicKey.GetTpmRepresentation());
                        Log.Info($"Cached endorsement key match: {matched}");
                    }
                }
                else
                {
                    Log.Info("Cached endorsement key is unavailable");
                }

                if (!matched)
                {
                    Log.Info("Forcing a new registration since the cached EK was not matched");
                    // Force a new registration for this case as that is the intent of this feature
                    RegisterEndpoint(CreateGlobalTenantInfo(), true, webProxy);
                }

                if (base.AgentID.Equals(Guid.Empty))
                {
                    var errorMessage = "Failed to re-register after a cached EK mismatch";
                    Log.Error(errorMessage);
                    RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.ServerRegistration, errorMessage, (long)TpmErrors.PublicEkReadError, false));
                    return string.Empty;
                }

                // The base class builds the header from the registration state prepared above.
                return base.GetAuthorizationHeader(webProxy, utcOffset, extraClaims);
            }
            finally
            {
                // Flush the transient EK if it was constructed for this Get Auth processing
                if (TempEkHandle != null)
                {
                    // GetEkPublicKey may have created a transient EK for the comparison. It is
                    // flushed here, while the mutex is still held.
                    _tpm.FlushContext(TempEkHandle);
                    TempEkHandle = null;
                }

                authMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Get the authorization header source information blob, encrypted with AES-GCM and with the AES key sealed to the TPM.
        /// Each part is prefixed with its 4 byte length, in this order:
        /// encrypted data, sealed private blob, sealed public blob, nonce, tag, entropy
        /// </summary>
        /// <returns>The authorization header source information</returns>
        public override byte[] GetAuthorizationHeaderSourceInfo()
        {
            // An empty result means a failure at any step; the blob is assembled only after the
            // data has been encrypted and its key sealed.
            var sourceInfo = Array.Empty<byte>();
            using Mutex authMutex = new(false, RegistrationMutexName);
            {
                try
                {
                    authMutex.WaitOne();

                    // Force load the cached values so that the prior AgentId may be used to validate the registration
                    if (AgentID.Equals(Guid.Empty))
                    {
                        LoadCachedRegistration(CreateGlobalTenantInfo());
                    }

                    // Ensure the device is registered
                    if (AgentID.Equals(Guid.Empty))
                    {
                        Log.Error("Failed to get the JWT bearer token source information since the device is not registered");
                        return Array.Empty<byte>();
                    }

                    // Ensure the TPM supports the required commands
                    if (!TpmSupportsSealingSourceInfo())
                    {
                        Log.Error("Failed to get the JWT bearer token source information since the TPM does not support sealing source info");
                        return Array.Empty<byte>();
                    }

                    // Get the serialized source info blob
                    var tokenSourceInfo = base.GetAuthorizationHeaderSourceInfo();

                    // Encrypt the data
                    if (!EncryptSourceInfo(tokenSourceInfo, out byte[] encryptedData, out byte[] keyToSeal, out byte[] tag, out byte[] nonce))
                    {
                        Log.Error("Failed to encrypt the JWT bearer token source information");
                        return Array.Empty<byte>();
                    }

                    // Seal the encryption key
                    if (!SealSourceInfoKey(keyToSeal, out byte[] entropy, out byte[] publicBlob, out byte[] privateBlob))
                    {
                        Log.Error("Failed to seal the JWT bearer token source information encryption key");
                        return Array.Empty<byte>();
                    }

                    // Add the encrypted data and the sealed blob
                    sourceInfo = CombineByteArraysWithLengths(encryptedData, privateBlob, publicBlob, nonce, tag, entropy);
                }
                finally
                {
                    authMutex.ReleaseMutex();
                }
            }

            return sourceInfo;
        }

        /// <summary>
        /// Returns false if any command needed to seal now or unseal later is not implemented, or
        /// if the check itself throws. The check is skipped for a TcpTpmDevice.
        /// </summary>
        private bool TpmSupportsSealingSourceInfo()
        {
            // Skip checking the commands when using the TCP TPM device since the implemented command check doesn't work for it
            if (_tpm?._GetUnderlyingDevice() is TcpTpmDevice)
            {
                return true;
            }

            try
            {
                // List of mandatory commands needed by TPM seal operation and subsequent unseal operations
                // TPM_CC_Create, TPM_CC_Load, TPM_CC_Unseal, TPM_CC_PolicyPCR, TPM_CC_FlushContext
                TpmCc[] mandatoryCommands = [TpmCc.Create, TpmCc.Load, TpmCc.Unseal, TpmCc.PolicyPCR, TpmCc.FlushContext];
                foreach (TpmCc command in mandatoryCommands)
                {
                    if (!_tpm.Helpers.IsImplemented(command))
                    {
                        Log.Error($"Cancelling workflow because mandatory command {command} is not implemented by the local TPM.");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Unexpected exception while verifying TPM commands. Ex: " + ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Encrypts with AES-256-GCM under a fresh random 32-byte key and a random nonce of the
        /// largest size AesGcm accepts (12 bytes), producing a 16-byte tag. GCM ciphertext is
        /// exactly as long as the plaintext. The key is returned in clear so SealSourceInfoKey can
        /// seal it.
        /// </summary>
        private bool EncryptSourceInfo(byte[] dataToEncrypt, out byte[] encryptedData, out byte[] keyToSeal, out byte[] tag, out byte[] nonce)
        {
            encryptedData = Array.Empty<byte>();
            keyToSeal = new byte[32];
            tag = new byte[AesGcm.TagByteSizes.MaxSize];
            nonce = new byte[AesGcm.NonceByteSizes.MaxSize];

            // Generate a unique AES key for AES GCM encryption
            RandomNumberGenerator.Fill(keyToSeal);
            RandomNumberGenerator.Fill(nonce);

            // The encrypted data has the same length as the source data
            encryptedData = new byte[dataToEncrypt.Length];

            try
            {
                // The tag size given to the constructor must equal the tag buffer's length, and
                // both come from TagByteSizes.MaxSize.
                using var aesGcm = new AesGcm(keyToSeal, AesGcm.TagByteSizes.MaxSize);
                aesGcm.Encrypt(nonce, dataToEncrypt, encryptedData, tag);
            }
            catch (Exception e)
            {
                Log.Error("Failed to encrypt source information data : " + e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Seals the AES key as the data of a keyed-hash object under the SRK, with a PCR 6 policy
        /// as its authPolicy and no UserWithAuth. The TPM will therefore unseal it only through a
        /// policy session showing that PCR 6 still holds the value read now. It returns the private
        /// buffer, the public unique buffer and 25 random entropy bytes, and logs failures and
        /// returns false.
        /// </summary>
        private bool SealSourceInfoKey(byte[] dataToSeal, out byte[] entropy, out byte[] publicBlob, out byte[] privateBlob)
        {
            bool status = false;
            TpmHandle srkHandle = null;

            // Initialize the output variables
            publicBlob = Array.Empty<byte>();
            privateBlob = Array.Empty<byte>();
            entropy = new byte[25];
            RandomNumberGenerator.Fill(entropy);

            try
            {
                // Only PCR 6 of the SHA-256 bank is read, and its current value is captured in the
                // policy.
                var pcrRegisters = new[] { (uint)6 };
                PcrSelection pcr = new(TpmAlgId.Sha256, pcrRegisters);
                _tpm.PcrRead(new[] { pcr }, out var pcrSelections, out var pcrValues);
                PcrValueCollection pcrValueList = new(pcrSelections, pcrValues);

                var policyTree = new PolicyTree(TpmAlgId.Sha256);
                // The tree holds one PolicyPCR ace labelled with PolicyLeafName, and its digest
                // becomes the sealed object's authPolicy.
                policyTree.Create(new PolicyAce[] { new TpmPolicyPcr(pcrValueList), PolicyLeafName });
                TpmHash rootPolicyDigest = policyTree.GetPolicyDigest();

                // The sealed object is bound to this TPM and its parent
                TpmPublic publicTemplateKeyed = new(TpmAlgId.Sha256, ObjectAttr.FixedTPM | ObjectAttr.FixedParent, rootPolicyDigest,
                                                    new KeyedhashParms(new NullSchemeKeyedhash()), new Tpm2bDigestKeyedhash());

                // Declare "out" parameters for TPM 2.0 Create() API
                TpmPublic outPub = null;
                TpmPrivate outPrivate = null;

                var sens = new SensitiveCreate(null, dataToSeal);
                // The sealed object is created directly under the persistent SRK handle with
                // password auth, without the platform root key or transient fallbacks that
                // GetParentHandle uses.
                srkHandle = new TpmHandle(SrkHandle);
                TpmPrivate clientPrivateBlob = _tpm.Create(srkHandle, sens, publicTemplateKeyed,
                                                     null, Array.Empty<PcrSelection>(),
                                                     out outPub, out _, out _, out _);

                if (clientPrivateBlob != null && outPub != null)
                {
                    Tpm2bDigestKeyedhash finalKey = outPub.unique as Tpm2bDigestKeyedhash;
                    if (finalKey == null)
                    {
                        Log.Error("Error while getting a valid wrapped key");
                        status = false;
                    }
                    publicBlob = finalKey.buffer;
                    privateBlob = clientPrivateBlob.buffer;
                    status = true;
                }
            }
            catch (Exception e)
            {
                Log.Error("Error while sealing data with the tpm : " + e.Message);
                status = false;
            }

            return status;
        }

        /// <summary>
        /// Output size is the sum of each part's length plus 4 bytes per part: parts of 3 and 2
        /// bytes give 4+3+4+2 = 13 bytes. BitConverter writes each length in the machine's byte
        /// order, which is little-endian on common hardware.
        /// </summary>
        private static byte[] CombineByteArraysWithLengths(params byte[][] arrays)
        {
            // Get output size
            var output = new byte[arrays.Sum(a => a.Length + 4)];
            var index = 0;
            foreach (var array in arrays)
            {
                BitConverter.GetBytes(array.Length).CopyTo(output, index);
                index += 4;
                Buffer.BlockCopy(array, 0, output, index, array.Length);
                index += array.Length;
            }

            return output;
        }

        /// <summary>
        /// Reuses the cached encryption blobs only when asked to and when both halves are present.
        /// Otherwise it creates a new, unloaded key, and the outputs stay null if creation fails.
        /// </summary>
        private void GetEncryptionKey(bool usePrevious, out TpmPublic encPublic, out TpmPrivate encPrivate)
        {
            if (usePrevious && EncTpmPublicKey != null && EncTpmPrivateKey != null)
            {
                Log.Trace("Reusing the encryption key");
                using (var pubKeyTpmRepresentation = EncTpmPublicKey.ToDecryptedBytes())
                {
                    var encPublicKeyMarshaller = new Marshaller(pubKeyTpmRepresentation.Data);
                    encPublic = encPublicKeyMarshaller.Get<TpmPublic>();
                }

                using (var privKeyTpmRepresentation = EncTpmPrivateKey.ToDecryptedBytes())
                {
                    var encPrivateKeyMarshaller = new Marshaller(privKeyTpmRepresentation.Data);
                    encPrivate = encPrivateKeyMarshaller.Get<TpmPrivate>();
                }
            }
            else
            {
                CreateEncryptionKey(out encPublic, out encPrivate);
            }
        }

        /// <summary>
        /// Lists handles from the start of the persistent range (0x81000000) and looks for an exact
        /// match. A more-data flag or any exception is logged and yields false, so callers create a
        /// transient key instead.
        /// </summary>
        internal bool HandleExists(TpmHandle tpmHandle)
        {
            var result = false;
            try
            {
                if (_tpm.GetCapability(Cap.Handles, 0x81000000, uint.MaxValue, out var cap) != 0)
                {
                    throw new InvalidOperationException("Too much data returned");
                }

                foreach (TpmHandle handle in ((HandleArray)cap).handle)
                {
                    if (handle.handle == tpmHandle.handle)
                    {
                        result = true;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Warning($"Failure checking for the existence of the {tpmHandle.handle} persisted key, {e.Message}");
            }

            return result;
        }

        /// <summary>
        /// Returns the public area of a loaded object, or null. A TpmException raises a
        /// TpmOperationError event carrying the caller's error code and retry flag.
        /// </summary>
        private TpmPublic ReadPublic(TpmHandle tpmHandle, string keyName, TpmErrors tpmError, bool retry)
        {
            TpmPublic publicKey = null;
            try
            {
                publicKey = _tpm.ReadPublic(tpmHandle, out var _, out var _);
            }
            catch (TpmException tpmEx)
            {
                var errorMessage = $"Failed to retrieve the {keyName} Key: {tpmEx.Message}";
                Log.Error(errorMessage);
                RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.TpmOperationError,
                    errorMessage, (long)tpmError, retry));
            }

            return publicKey;
        }

        /// <summary>
        /// Creates the RSA 2048 endorsement primary from the template constants below and tries to
        /// persist it at EkRsaHandle. The transient handle is recorded in TempEkHandle for the
        /// caller to flush. EvictControl runs with errors allowed, so a failed persist leaves only
        /// the transient key; a creation failure clears TempEkHandle and returns null.
        /// </summary>
        internal TpmPublic CreateEk(out TpmHandle ekHandle)
        {
            ekHandle = null;
            TpmPublic publicKey = null;
            try
            {
                // Without UserWithAuth, every use of this EK needs a policy session, which
                // ProcessChallengeResponse supplies.
                ObjectAttr ekObjectAttr = ObjectAttr.FixedTPM | ObjectAttr.FixedParent | ObjectAttr.SensitiveDataOrigin |
                                          ObjectAttr.AdminWithPolicy | ObjectAttr.Restricted | ObjectAttr.Decrypt;

                byte[] authPolicy = { 0x83, 0x71, 0x97, 0x67, 0x44, 0x84, 0xB3, 0xF8, 0x1A, 0x90, 0xCC, 0x8D, 0x46,
                                      0xA5, 0xD7, 0x24, 0xFD, 0x52, 0xD7, 0x6E, 0x06, 0x52, 0x0B, 0x64, 0xF2, 0xA1, 0xDA,
                                      0x1B, 0x33, 0x14, 0x69, 0xAA };


                TpmPublic RSAEKtemplate = new(
                            nameAlg: TpmAlgId.Sha256,
                            objAttrs: ekObjectAttr,
                            authPolicy: authPolicy,
                            parms: new RsaParms(
                                        symmetric: new SymDefObject(TpmAlgId.Aes, 128, TpmAlgId.Cfb),
                                        scheme: new NullAsymScheme(),
                                        keyBits: 2048,
                                        exponent: 0),
                            unique: new Tpm2bPublicKeyRsa());

                //create EK
                ekHandle = _tpm[Auth.PW].CreatePrimary(TpmRh.Endorsement, new SensitiveCreate(null, null), RSAEKtemplate, null, new PcrSelection[] { },
                                                     out publicKey, out _, out _, out _);

                //persist EK
                _tpm._AllowErrors().EvictControl(TpmHandle.RhOwner, ekHandle, new TpmHandle(EkRsaHandle));

                // The transient handle stays loaded after persisting; keeping it in TempEkHandle
                // lets the outer operation flush it.
                TempEkHandle = ekHandle;
                Log.Trace("Successfully created the Endorsement Key");
            }
            catch (TpmException tpmEx)
            {
                TempEkHandle = null;
                var errorMessage = "Error creating the transient Endorsement Key: " + tpmEx.Message;
                Log.Error(errorMessage);
                RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.TpmOperationError, errorMessage, (long)TpmErrors.EndorsementKeyCreation, true));
            }

            return publicKey;
        }

        /// <summary>
        /// Follows the same pattern as CreateEk for the storage root: an owner-hierarchy restricted
        /// decryption key with an empty password, persisted at SrkHandle if possible and recorded
        /// in TempSrkHandle for flushing.
        /// </summary>
        internal TpmPublic CreateSrk(out TpmHandle srkHandle)
        {
            srkHandle = null;
            TpmPublic publicKey = null;

            try
            {
                // UserWithAuth with an empty password is why SRK parents are used with Auth.PW,
                // and NoDA keeps wrong passwords from counting toward lockout.
                ObjectAttr srkObjectAttr = ObjectAttr.Restricted | ObjectAttr.FixedTPM | ObjectAttr.SensitiveDataOrigin |
                                               ObjectAttr.UserWithAuth | ObjectAttr.NoDA | ObjectAttr.FixedParent |
                                               ObjectAttr.Decrypt;

                TpmPublic RSASRKtemplate = new(
                            nameAlg: TpmAlgId.Sha256,
                            objAttrs: srkObjectAttr,
                            authPolicy: null,
                            parms: new RsaParms(
                                        symmetric: new SymDefObject(TpmAlgId.Aes, 128, TpmAlgId.Cfb),
                                        scheme: new NullAsymScheme(),
                                        keyBits: 2048,
                                        exponent: 0),
                            unique: new Tpm2bPublicKeyRsa());

                //create SRK
                srkHandle = _tpm[Auth.PW].CreatePrimary(TpmRh.Owner, new SensitiveCreate(null, null), RSASRKtemplate, null, new PcrSelection[] { },
                                                     out publicKey, out _, out _, out _);

                //persist SRK
                _tpm._AllowErrors().EvictControl(TpmHandle.RhOwner, srkHandle, new TpmHandle(SrkHandle));

                TempSrkHandle = srkHandle;
                Log.Trace("Successfully created the Storage Root Key");
            }
            catch (TpmException tpmEx)
            {
                TempSrkHandle = null;
                var errorMessage = "Error creating the transient Storage Root Key: " + tpmEx.Message;
                Log.Error(errorMessage);
                RaiseRegistrationEvent(new FailureRegistrationResponse(Server, DeviceManagerError.TpmOperationError,
                                           errorMessage, (long)TpmErrors.StorageRootKeyCreation, true));
            }

            return publicKey;
        }

        /// <summary>
        /// Dispose cleanly
        /// </summary>
        /// <param name="disposing">Indicates if disposing of resources</param>
        protected virtual void Dispose(bool disposing)
        {
            // Runs once. With disposing true it releases the TPM connection and the cached
            // registration key blobs, and the flag is set even when disposing is false.
            if (!disposedValue)
            {
                if (disposing)
                {
                    _tpm?.Dispose();
                    RkTpmPublicKey?.Dispose();
                    RkTpmPublicKey = null;
                    RkTpmPrivateKey?.Dispose();
                    RkTpmPrivateKey = null;
                }

                disposedValue = true;
            }
        }
        /// <summary>
        /// Disposes the object and frees up the allocated resources
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            // Tells the runtime that no finalization is needed after explicit disposal.
            GC.SuppressFinalize(this);
        }
    }
}
