using System;
using System.Collections.Generic;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Tpm2Lib;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Platform.Tpm
{
    /// <summary>
    /// Implements the functions to make use of the Tpm devices.
    /// </summary>
    internal sealed class TpmDevice : ITpmDevice, IDisposable
    {
        /// <summary>
        /// The ip address used when using a simulated Tpm
        /// </summary>
        private const string _SimulatorIpAddress = "127.0.0.1";

        /// <summary>
        /// The default port used when using a simulated Tpm
        /// </summary>
        private const int _SimulatorDefaultPort = 2321;

        /// <summary>
        /// The minimum supported Tpm version
        /// </summary>
        private const int _MinSupportedTpmVersion = 2;

        /// <summary>
        /// The handle index used for the persistent handle
        /// </summary>
        private const int _PersistentHandleIndex = 1000;

        /// <summary>
        /// The policy leaf name
        /// </summary>
        private const string _PolicyLeafName = "dcf-securestorage";

        /// <summary>
        /// The instance of this class implemented as a singleton
        /// </summary>
        private static ITpmDevice _instance = null;

        /// <summary>
        /// The synchronization lock
        /// </summary>
        private static object _syncLock = new object();

        /// <summary>
        /// The logger
        /// </summary>
        private readonly ILogger _Log;

        /// <summary>
        /// The Tpm Device
        /// </summary>
        private TcpTpmDevice _tcpTpmDevice;

        private TbsDevice _tbsDevice;

        /// <summary>
        /// To detect redundant calls.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// The connection timeout
        /// </summary>
        private const short _DefaultConnectionTimeout = 5000;

        /// <summary>
        /// Gets the singleton instance of the <see cref="TpmDevice"/> class.
        /// </summary>
        /// <param name="useSimulator">[Optional] Defines whether we should use the real tpm or a simulator. Default is to use the real TPM.</param>
        /// <returns>The instance of the TPM device singleton.</returns>
        public static ITpmDevice GetInstance(ILogger log, bool useSimulator = false)
        {

            // All reads and replacements of the singleton happen under this lock, so concurrent
            // first calls build only one device.
            lock (_syncLock)
            {
                // Only a request for the simulator can replace an existing instance; a later
                // request for the real TPM gets back whatever instance exists, simulator included.
                if (_instance != null && useSimulator && ((_instance as TpmDevice)?._tcpTpmDevice == null))
                {
                    _instance.Dispose();
                    _instance = null;
                }

                if (_instance != null)
                {
                    return _instance;
                }

                // The constructor never throws; if the device cannot be opened, Tpm is left null
                // and that instance is still cached and returned.
                _instance = new TpmDevice(log, useSimulator);
            }

            return _instance;

        }


        /// <summary>
        /// Startup the Tpm Tbs Device.
        /// <param name="useSimulator">[Optional] Defines whether we should use the real tpm or a simulator. Default is to use the real TPM.</param>
        /// </summary>
        internal TpmDevice(ILogger log, bool useSimulator)
        {
            _Log = log;

            if (useSimulator)
            {
                try
                {
                    // The simulator is reached over TCP on the local loopback address at its
                    // default port.
                    _tcpTpmDevice = new TcpTpmDevice(_SimulatorIpAddress, _SimulatorDefaultPort, false, false);
                    // The socket timeout is applied before Connect so an absent simulator fails
                    // after 5000 ms instead of blocking.
                    _tcpTpmDevice.SetSocketTimeout(_DefaultConnectionTimeout);
                    _tcpTpmDevice.Connect();

                    Tpm = new Tpm2(_tcpTpmDevice, Behavior.DebugNoUnique);
                    // A simulator must be power cycled and then started with Su.Clear before it
                    // accepts commands; the TBS path skips both because the operating system has
                    // already started the real TPM.
                    Tpm._GetUnderlyingDevice().PowerCycle();
                    Tpm.Startup(Su.Clear);
                }
                catch (Exception ex)
                {
                    _Log.LogError("Failed to create a simulated TPM device.");
                    _Log.LogException(ex);
                    // Callers must check Tpm for null; every TPM operation below dereferences it.
                    Tpm = null;
                }
            }
            else
            {
                try
                {
                    // The TBS device goes through the Windows TPM Base Services instead of talking
                    // to the chip directly.
                    _tbsDevice = new TbsDevice(true);
                    _tbsDevice.Connect();
                    Tpm = new Tpm2(_tbsDevice, Behavior.DebugNoUnique);
                }
                catch (Exception ex)
                {
                    _Log.LogError("Failed to create a TBS TPM device.");
                    _Log.LogException(ex);
                    Tpm = null;
                }
            }
        }
        /// <summary>
        /// Gets the TPM.
        /// </summary>
        /// <value>
        /// The TPM.
        /// </value>
        public Tpm2 Tpm { get; private set; }

        /// <inheritdoc/>
        [SupportedOSPlatform("windows")]
        public bool IsTpmSupportAvailable()
        {
            // A simulator is treated as always available, so the WMI checks below, which describe
            // only the physical chip, are skipped.
            if (Tpm?._GetUnderlyingDevice() is TcpTpmDevice)
            {
                return true;
            }

            IWmiAccessor wmiAccessor = new WmiAccessor(_Log);

            ITpmDeviceInfo tpmDeviceInfo = new TpmDeviceInfo(_Log);

            tpmDeviceInfo.Discover(wmiAccessor);

            // The revision and errata versions are discarded; only the major spec version decides
            // support.
            bool result = tpmDeviceInfo.GetParsedSpecVersion(out Version specVersion, out Version _, out Version _);

            try
            {
                // The checks run in this order so the log names the first failing state; each
                // failure returns false before the command probe runs.
                if (!tpmDeviceInfo.IsActivated)
                {
                    _Log.LogError("Tpm is Not activated");
                    return false;
                }
                else if (!tpmDeviceInfo.IsEnabled)
                {
                    _Log.LogError("Tpm is Not enabled");
                    return false;
                }
                else if (!tpmDeviceInfo.IsOwned)
                {
                    _Log.LogError("Tpm is Not owned");
                    return false;
                }
                else if (!tpmDeviceInfo.IsReady)
                {
                    _Log.LogError("Tpm is Not ready");
                    return false;
                }

                // Throws UnavailableTpmOperationException when a required command is missing,
                // which is caught below and turned into false.
                VerifyTpmCommands();
            }
            catch (UnavailableTpmOperationException ex)
            {
                _Log.LogError(ex.Message);
                return false;
            }
            catch (Exception ex)
            {
                _Log.LogError("Unexpected exception while verifying TPM commands. Ex: " + ex.Message);
                return false;
            }

            // Requires a parsed spec version with a major of at least 2; a TPM 1.2 or an
            // unparsable version reports as unsupported even when ready.
            return (tpmDeviceInfo.IsReady) && result && (specVersion.Major >= _MinSupportedTpmVersion);
        }

        /// <inheritdoc/>
        public byte[] GetRandom(ushort bytesRequested)
        {
            byte[] result;
            try
            {
                // The system RNG is the primary source; the TPM is used only if it throws.
                using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
                {
                    result = new byte[bytesRequested];
                    rng.GetBytes(result);
                }
            }
            catch (Exception ex)
            {
                _Log.LogError("KeyProtectorTpm - Error while creating a secure random with the crypto service provider.");
                _Log.LogException(ex);
                result = null;
            }

            if (result == null)
            {
                // Throws if Tpm is null, because this fallback is not guarded.
                result = Tpm.GetRandom(bytesRequested);
            }

            return result;
        }

        /// <inheritdoc/>
        public bool SealData(byte[] authValue,
                             byte[] entropy,
                             byte[] unprotectedData,
                             out byte[] publicBlob,
                             out byte[] privateBlob)

        {
            TpmHandle persistentHandle = null;
            bool bResult = false;
            bool newPrimaryCreated = false;
            bool persisted = false;

            // The out blobs start empty so a failed call never hands back partial data.
            publicBlob = Array.Empty<byte>();
            privateBlob = Array.Empty<byte>();
            try
            {
                // Create root of policy tree that defines the policy to access the object
                PolicyTree _policyTree = new PolicyTree(TpmAlgId.Sha256);

                // Create branch of policy tree that requires a policy secret to unlock the object
                _policyTree.Create(new PolicyAce[]{
                    new TpmPolicyAuthValue(),
                    _PolicyLeafName
                });

                // Get hash of policy tree needed to create sealed object with proper AuthPolicy
                TpmHash policyTreeHash = _policyTree.GetPolicyDigest();

                // Need a sealed data area to place our object into
                TpmPublic sealedDataTemplate = new TpmPublic(TpmAlgId.Sha256,
                    ObjectAttr.FixedTPM | ObjectAttr.FixedParent, // We want this to be stored in the TPM
                    policyTreeHash, // Using a policy to control access (see previous code for construction of this policy)
                    new KeyedhashParms(new NullSchemeKeyedhash()),
                    new Tpm2bDigestKeyedhash());

                // Define the sensitive part of our sealed object
                SensitiveCreate sensitiveData = new SensitiveCreate(authValue, unprotectedData);

                CreationData creationData;
                TkCreation creationTicket;
                byte[] creationHash;

                TpmPublic tpmPublic = null;
                TpmPrivate tpmPrivate = null;

                // First attempt to create the key using an existing handle in the tpm.
                try
                {
                    // First try the storage key already persisted at handle index 1000, which
                    // avoids the slow primary key creation.
                    persistentHandle = TpmHandle.Persistent(_PersistentHandleIndex);
                    tpmPrivate = Tpm.Create(
                        persistentHandle,
                        sensitiveData,
                        sealedDataTemplate,
                        null,
                        Array.Empty<PcrSelection>(),
                        out tpmPublic,
                        out creationData,
                        out creationHash,
                        out creationTicket);
                }
                catch (Exception ex)
                {
                    _Log.LogError("Error while creating tpm key with a pre existing handle. Regeneration of the srk public will be attempted next.");
                    _Log.LogException(ex);
                    tpmPrivate = null;
                }

                // If we failed to create it it's most likely because no object exists at the expected handle in the Tpm, and we're not in sync with the persisted public.
                // In that case, we need to (re)create it to make sure we select the right Tpm object and provide the expected public blob to re wrap the credential.
                if (tpmPrivate == null)
                {
                    try
                    {
                        // MakeStoragePrimary uses authValue and entropy, so the same inputs give
                        // back the same storage key that the earlier blobs were created under.
                        persistentHandle = MakeStoragePrimary(authValue, entropy);

                        tpmPrivate = Tpm.Create(
                            persistentHandle,
                            sensitiveData,
                            sealedDataTemplate,
                            null,
                            Array.Empty<PcrSelection>(),
                            out tpmPublic,
                            out creationData,
                            out creationHash,
                            out creationTicket);
                        newPrimaryCreated = true;
                    }
                    catch (Exception ex)
                    {
                        _Log.LogError("Error while creating tpm key.");
                        _Log.LogException(ex);
                        tpmPrivate = null;
                    }
                }

                if (tpmPrivate != null && tpmPublic != null)
                {
                    privateBlob = tpmPrivate.buffer;
                    // For a keyed-hash object the unique field is the digest; only this digest is
                    // returned, and UnsealData rebuilds the public area from it with the same
                    // template.
                    Tpm2bDigestKeyedhash newDigest = tpmPublic.unique as Tpm2bDigestKeyedhash;

                    if (newDigest == null)
                    {
                        throw new InvalidCipherTextException("Error while getting a valid wrapped key");
                    }

                    publicBlob = newDigest.buffer;

                    bResult = true;

                    // A storage key loaded from the persistent handle is already persisted; only a
                    // newly created transient primary needs EvictControl.
                    if (newPrimaryCreated)
                    {
                        // Persist the key under a know (re-usable) handle to speed up the process in subsequent calls, by not having to re-create it,
                        // which can take several seconds.
                        persisted = PersistPrimaryHandle(persistentHandle);
                    }
                }
            }
            catch (Exception)
            {
                bResult = false;
            }
            finally
            {
                // A new primary stays a transient object whether or not a persistent copy was made,
                // and must be flushed, or it would take up TPM object slots.
                if (persistentHandle != null && newPrimaryCreated)
                {
                    Tpm.FlushContext(persistentHandle);
                }
            }

            return bResult;
        }

        /// <inheritdoc/>
        public bool UnsealData(byte[] authValue,
                               byte[] entropy,
                               byte[] publicBlob,
                               byte[] privateBlob,
                               out byte[] unsealedData)
        {
            TpmHandle persistentHandle = null;
            TpmHandle keyHandle = null;
            AuthSession tpmSession = null;
            bool bResult = false;
            bool loadedNewPrimary = false;
            bool persisted = false;

            unsealedData = Array.Empty<byte>();
            try
            {
                // Create root of policy tree that defines the policy to access the object
                PolicyTree _policyTree = new PolicyTree(TpmAlgId.Sha256);

                // Create branch of policy tree that requires a policy secret to unlock the object
                _policyTree.Create(new PolicyAce[]{
                    new TpmPolicyAuthValue(),
                    _PolicyLeafName
                });

                // Get hash of policy tree needed to create sealed object with proper AuthPolicy
                TpmHash policyTreeHash = _policyTree.GetPolicyDigest();

                // The public area must match the one from SealData field by field, same policy
                // digest, attributes and scheme; otherwise Load rejects the private blob.
                Tpm2bDigestKeyedhash newDigest = new Tpm2bDigestKeyedhash(publicBlob);

                TpmPublic newTpmPublic = new TpmPublic(TpmAlgId.Sha256,
                    ObjectAttr.FixedTPM | ObjectAttr.FixedParent, // We want this to be stored in the TPM
                    policyTreeHash, // Using a policy to control access (see previous code for construction of this policy)
                    new KeyedhashParms(new NullSchemeKeyedhash()),
                    newDigest);

                TpmPrivate newTpmPrivate = new TpmPrivate(privateBlob);

                // First attempt to load the object using an existing handle in the Tpm
                try
                {
                    persistentHandle = TpmHandle.Persistent(_PersistentHandleIndex);
                    keyHandle = Tpm.Load(persistentHandle, newTpmPrivate, newTpmPublic);
                }
                catch (Exception ex)
                {
                    _Log.LogError("Error while loading an object into the tpm using a persistent handle. Will try re building the primary with the tpm seed.");
                    _Log.LogException(ex);
                    keyHandle = null;
                }

                // After failing to load it we re build the primary with the seed and attempt to load it again so we can re persist the last one found in the tpm.
                if (keyHandle == null)
                {
                    try
                    {
                        persistentHandle = MakeStoragePrimary(authValue, entropy);
                        keyHandle = Tpm.Load(persistentHandle, newTpmPrivate, newTpmPublic);
                        loadedNewPrimary = true;
                    }
                    catch (Exception ex)
                    {
                        _Log.LogError("Error while loading an object into the tpm.");
                        _Log.LogException(ex);
                        keyHandle = null;
                    }
                }

                if (keyHandle != null)
                {
                    // The object's auth value must be set because the policy contains
                    // TpmPolicyAuthValue, which needs the password in addition to the policy
                    // session.
                    keyHandle.SetAuth(authValue);

                    // PCR session will be used initially to ensure running correct OS
                    // policySession will allow us to do PCR policy and salted/encrypted
                    // HMAC authorization for the target object's use authorization (see below)
                    tpmSession = Tpm.StartAuthSessionEx(TpmSe.Policy, TpmAlgId.Sha256, 0);

                    // Replays the same policy branch used at seal time so the session digest
                    // matches the object's auth policy.
                    tpmSession.RunPolicy(Tpm, _policyTree, _PolicyLeafName, false);

                    // Satisfy authorization request for the password
                    unsealedData = Tpm[tpmSession].Unseal(keyHandle);

                    bResult = true;

                    if (loadedNewPrimary)
                    {
                        persisted = PersistPrimaryHandle(persistentHandle);
                    }
                }
            }
            catch (Exception ex)
            {
                _Log.LogError("Error while unsealing data with the tpm.");
                _Log.LogException(ex);
                bResult = false;
            }
            finally
            {
                if (tpmSession != null)
                {
                    // The policy session and the loaded object are transient and are always
                    // flushed, whether the call succeeds or fails.
                    Tpm.FlushContext(tpmSession);
                }

                if (keyHandle != null)
                {
                    Tpm.FlushContext(keyHandle);
                }

                if ((persistentHandle != null) && loadedNewPrimary)
                {
                    Tpm.FlushContext(persistentHandle);
                }
            }

            return bResult;
        }

        /// <inheritdoc/>
        public bool RsaEncryptData(byte[] authValue,
                                   byte[] entropy,
                                   byte[] unprotectedData,
                                   out byte[] keyPublic,
                                   out byte[] keyPrivate,
                                   out byte[] encryptedData)
        {
            TpmHandle persistentHandle = null;
            TpmHandle key = null;
            bool bResult = false;
            bool newPrimaryCreated = false;
            bool persisted = false;

            keyPublic = Array.Empty<byte>();
            keyPrivate = Array.Empty<byte>();
            encryptedData = Array.Empty<byte>();

            try
            {
                // Here we define the sensitive part of the key which (in this example) we specify
                // a known value to be used for the key's authorization value (a password in this case)
                SensitiveCreate sensitiveKeyData = new SensitiveCreate(authValue, null);

                // A 2048-bit RSA decrypt key with NoDA, so wrong auth values never trigger the TPM
                // dictionary-attack lockout.
                TpmPublic rsaKeyTemplate = new TpmPublic(
                    TpmAlgId.Sha256,
                    ObjectAttr.UserWithAuth |
                    ObjectAttr.SensitiveDataOrigin |
                    ObjectAttr.NoDA |
                    ObjectAttr.Decrypt |
                    ObjectAttr.FixedParent |
                    ObjectAttr.FixedTPM,
                    null,
                    new RsaParms(new SymDefObject(),
                                 new NullAsymScheme(),
                                 2048,
                                 0),
                    new Tpm2bPublicKeyRsa(entropy));

                CreationData creationData;
                TkCreation creationTicket;
                byte[] creationHash;

                TpmPublic tpmPublic = null;
                TpmPrivate tpmPrivate = null;

                // First attempt to create the key using an existing handle in the tpm.
                try
                {
                    persistentHandle = TpmHandle.Persistent(_PersistentHandleIndex);
                    tpmPrivate = Tpm.Create(
                        persistentHandle,
                        sensitiveKeyData,
                        rsaKeyTemplate,
                        null,
                        new PcrSelection[0],
                        out tpmPublic,
                        out creationData,
                        out creationHash,
                        out creationTicket);
                }
                catch (Exception ex)
                {
                    _Log.LogError("Error while creating rsa key with a pre existing handle. Regeneration of the srk will be attempted next.");
                    _Log.LogException(ex);
                    tpmPrivate = null;
                }

                // If we failed to create it it's most likely because no object exists at the expected handle in the Tpm, and we're not in sync with the persisted public.
                // In that case, we need to (re)create it to make sure we select the right Tpm object and provide the expected public blob to re wrap the credential.
                if (tpmPrivate == null)
                {
                    try
                    {
                        persistentHandle = MakeStoragePrimary(authValue, entropy);

                        tpmPrivate = Tpm.Create(
                            persistentHandle,
                            sensitiveKeyData,
                            rsaKeyTemplate,
                            null,
                            new PcrSelection[0],
                            out tpmPublic,
                            out creationData,
                            out creationHash,
                            out creationTicket);
                        newPrimaryCreated = true;
                    }
                    catch (Exception ex)
                    {
                        _Log.LogError("Error while creating rsa key.");
                        _Log.LogException(ex);
                        tpmPrivate = null;
                    }
                }

                if (tpmPrivate != null && tpmPublic != null)
                {
                    keyPrivate = tpmPrivate.buffer;
                    Tpm2bPublicKeyRsa rsaPublicKey = tpmPublic.unique as Tpm2bPublicKeyRsa;

                    if (rsaPublicKey == null)
                    {
                        throw new InvalidCipherTextException("Error while getting part of RSA key");
                    }

                    keyPublic = rsaPublicKey.buffer;

                    // Load key
                    TpmPrivate loadTpmPrivate = new TpmPrivate(keyPrivate);

                    // The new key has to be loaded under its parent before the TPM can use it for
                    // encryption.
                    key = Tpm.Load(persistentHandle, loadTpmPrivate, tpmPublic);

                    key.SetAuth(authValue);

                    // Now let's encrypt something
                    IAsymSchemeUnion scheme = new SchemeOaep(TpmAlgId.Sha1);

                    encryptedData = Tpm.RsaEncrypt(key, unprotectedData, scheme, null);

                    if (newPrimaryCreated)
                    {
                        // Persist the key under a know (re-usable) handle to speed up the process in subsequent calls, by not having to re-create it,
                        // which can take several seconds.
                        persisted = PersistPrimaryHandle(persistentHandle);
                    }

                    bResult = true;
                }
            }
            catch (Exception ex)
            {
                _Log.LogException(ex);
                bResult = false;
            }
            finally
            {
                if (key != null)
                {
                    Tpm.FlushContext(key);
                }

                if (persistentHandle != null && newPrimaryCreated)
                {
                    Tpm.FlushContext(persistentHandle);
                }
            }

            return bResult;
        }

        /// <inheritdoc/>
        public bool RsaDecryptData(byte[] authValue,
                                   byte[] entropy,
                                   byte[] keyPublic,
                                   byte[] keyPrivate,
                                   byte[] encryptedData,
                                   out byte[] decryptedData)
        {
            TpmHandle persistentHandle = null;
            TpmHandle key = null;
            bool bResult = false;

            decryptedData = Array.Empty<byte>();
            bool loadedNewPrimary = false;
            bool persisted = false;

            try
            {
                Tpm2bPublicKeyRsa rsaPublicKey = new Tpm2bPublicKeyRsa(keyPublic);

                // Load key
                TpmPublic newTpmPublic = new TpmPublic(
                    TpmAlgId.Sha256,
                    ObjectAttr.UserWithAuth |
                    ObjectAttr.SensitiveDataOrigin |
                    ObjectAttr.NoDA |
                    ObjectAttr.Decrypt |
                    ObjectAttr.FixedParent |
                    ObjectAttr.FixedTPM,
                    null,
                    new RsaParms(new SymDefObject(),
                                 new NullAsymScheme(),
                                 2048,
                                 0),
                    rsaPublicKey);

                TpmPrivate loadTpmPrivate = new TpmPrivate(keyPrivate);

                // First attempt to load the object using an existing handle in the Tpm
                try
                {
                    persistentHandle = TpmHandle.Persistent(_PersistentHandleIndex);
                    // The parent's auth is set because loading under a primary created with a
                    // non-empty auth value requires it.
                    persistentHandle.SetAuth(authValue);
                    key = Tpm.Load(persistentHandle, loadTpmPrivate, newTpmPublic);
                }
                catch (Exception ex)
                {
                    _Log.LogError("Error while loading an object into the tpm using a persistent handle. Will try re building the primary with the tpm seed.");
                    _Log.LogException(ex);
                    key = null;
                }

                // After failing to load it we re build the primary with the seed and attempt to load it again so we can re persist the last one found in the tpm.
                if (key == null)
                {
                    try
                    {
                        persistentHandle = MakeStoragePrimary(authValue, entropy);
                        persistentHandle.SetAuth(authValue);
                        key = Tpm.Load(persistentHandle, loadTpmPrivate, newTpmPublic);
                        loadedNewPrimary = true;
                    }
                    catch (Exception ex)
                    {
                        _Log.LogError("Error while loading an object into the tpm.");
                        _Log.LogException(ex);
                        key = null;
                    }
                }

                if (key != null)
                {
                    key.SetAuth(authValue);

                    // Now let's decrypt something
                    IAsymSchemeUnion scheme = new SchemeOaep(TpmAlgId.Sha1);

                    decryptedData = Tpm.RsaDecrypt(key, encryptedData, scheme, null);

                    bResult = true;

                    if (loadedNewPrimary)
                    {
                        // Persist the key under a know (re-usable) handle to speed up the process in subsequent calls, by not having to re-create it,
                        // which can take several seconds.
                        persisted = PersistPrimaryHandle(persistentHandle);
                    }

                    bResult = true;
                }
            }
            catch (Exception)
            {
                bResult = false;
            }
            finally
            {
                if (key != null)
                {
                    Tpm.FlushContext(key);
                }

                if (persistentHandle != null && loadedNewPrimary)
                {
                    Tpm.FlushContext(persistentHandle);
                }
            }

            return bResult;
        }

        /// <inheritdoc/>
        public void VerifyTpmCommands()
        {
            // These are every command the seal, unseal and RSA paths call; a missing one would
            // only otherwise fail in the middle of a workflow.
            var tpmCommands = new List<TpmCc>
            {
                TpmCc.Create,
                TpmCc.CreatePrimary,
                TpmCc.Load,
                TpmCc.Unseal,
                TpmCc.EvictControl,
                TpmCc.RsaEncrypt,
                TpmCc.RsaDecrypt,
            };

            foreach (TpmCc tpmCommand in tpmCommands)
            {
                if (!Tpm.Helpers.IsImplemented(tpmCommand))
                {
                    throw new UnavailableTpmOperationException($"Cancelling workflow because mandatory command {tpmCommand} is not implemented by the local TPM.");
                }
            }
        }

        /// <summary>
        /// Persists the storage key handle using Tpm2EvictControl.
        /// </summary>
        /// <param name="storageKeyHandle">The transient handle.</param>
        /// <returns>Returns whether the object was saved successfully.</returns>
        /// <exception cref="ArgumentNullException">storageKeyHandle</exception>
        private bool PersistPrimaryHandle(TpmHandle storageKeyHandle)
        {
            bool persisted = false;

            if (storageKeyHandle == null)
            {
                throw new ArgumentNullException("storageKeyHandle");
            }

            try
            {
                if (Tpm != null)
                {
                    TpmHandle permanentHandle = TpmHandle.Persistent(_PersistentHandleIndex);

                    // Evicts whatever is at the persistent index first, since EvictControl cannot
                    // persist onto an occupied handle; _AllowErrors keeps an empty slot from
                    // throwing.
                    Tpm._AllowErrors().EvictControl(TpmRh.Owner, permanentHandle, permanentHandle);

                    // Now persist it with Tpm2EvictControl and private Storage handle
                    Tpm.EvictControl(TpmRh.Owner, storageKeyHandle, permanentHandle);

                    persisted = true;
                }
            }
            catch (Exception ex)
            {
                _Log.LogError("PersistPrimaryHandle - Error while persisting primary handle with evict control.");
                _Log.LogException(ex);
            }

            return persisted;
        }

        /// <summary>Makes the storage primary key.</summary>
        /// <param name="authValue">The authentication value for the key.</param>
        /// <param name="entropy">The entropy.</param>
        /// <returns>The tpm handle.</returns>
        private TpmHandle MakeStoragePrimary(byte[] authValue, byte[] entropy)
        {
            // Null auth and entropy are treated as empty so the template and sensitive area can
            // always be built.
            byte[] authVal = authValue ?? Array.Empty<byte>();

            byte[] seed = entropy ?? Array.Empty<byte>();

            TpmPublic storagePrimaryTemplate = new TpmPublic(
                TpmAlgId.Sha256,
                ObjectAttr.SensitiveDataOrigin
                | ObjectAttr.Restricted
                | ObjectAttr.Decrypt
                | ObjectAttr.FixedParent
                | ObjectAttr.FixedTPM
                | ObjectAttr.UserWithAuth,
                null /* policy */,
                new RsaParms(
                    new SymDefObject(TpmAlgId.Aes, 128, TpmAlgId.Cfb),
                    new NullAsymScheme(),
                    2048,
                    0),
                new Tpm2bPublicKeyRsa(seed));

            SensitiveCreate storagePrimarySensitive = new SensitiveCreate(authVal, null);

            // CreatePrimary derives the key from the owner hierarchy seed and this template, so
            // identical inputs recreate the same key until that hierarchy is cleared.
            return Tpm.CreatePrimary(
                TpmRh.Owner,
                storagePrimarySensitive,
                storagePrimaryTemplate,
                null,
                new PcrSelection[0],
                out _,
                out _,
                out _,
                out _);
        }

        /// <summary>
        /// Releases allocated resources.
        /// </summary>
        /// <param name="disposing">whether to dispose or not</param>
        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // The underlying transport devices are disposed before the Tpm2 wrapper;
                // disposedValue makes repeat calls do nothing.
                if (disposing)
                {
                    if (_tbsDevice != null)
                    {
                        _tbsDevice.Dispose();
                    }

                    if (_tcpTpmDevice != null)
                    {
                        _tcpTpmDevice.Dispose();
                    }

                    if (Tpm != null)
                    {
                        Tpm.Dispose();
                    }
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Releases allocated resources .
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
