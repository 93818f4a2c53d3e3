/*
 * Protects a key with the machine's TPM, using either sealing or RSA encryption, chosen at
 * construction, plus an authorization value kept on disk. The constructor loads that value from a
 * .dat file beside the executing assembly. If the file is missing, it instead takes random bytes
 * from the TPM, encrypts them with DPAPI in local-machine scope and writes them there as XML.
 * ProtectKey and UnprotectKey decrypt the authorization value and the optional entropy inside
 * using scopes, pass them to the TPM call, and pack or unpack the TPM outputs through
 * TpmSealedBlobData or TpmRsaEncryptResponseData. A blob can only be read back with the same
 * method, entropy and authorization file that produced it.
 */
using Torritix.Client.Framework.Helper;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;
using Torritix.Client.Framework.Plugin.SecureStorage.MicrosoftWrapperClasses;
using Torritix.Client.Framework.Plugin.SecureStorage.Platform.Tpm;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    /// <summary>
    /// Represents an object that can protect a secure key using the local TPM chip.
    /// </summary>
    [SupportedOSPlatform("windows")]
    internal class KeyProtectorTpm : IKeyProtector, IDisposable
    {
        /// <summary>
        ///  Path to Authvalue file
        /// </summary>
        private static string _AuthorizationValueUniqueId = "2F8C2D53-598E-425E-88EE-E1205AE04F1C";

        /// <summary>
        /// Authorization value file extension
        /// </summary>
        private const string _AuthValueFileExtension = ".dat";

        /// <summary>
        /// Constructs the encryption object.
        /// </summary>
        /// <param name="optionalEntropy">Optional entropy when unprotecting the bucket key. Cannot be changed between storing and retrieving it.</param>
        public KeyProtectorTpm(byte[]? optionalEntropy, ITpmDevice tpmDevice, ILogger? log, IFileSystemWrapper fileSystemWrapper, TpmProtectMethod tpmProtectMethod = TpmProtectMethod.RsaEncryption)
        {
            // Each dependency is required; a null device, log or file system wrapper throws
            // ArgumentNullException.
            _TpmDevice = tpmDevice ?? throw new ArgumentNullException("tpmDevice");
            _Log = log ?? throw new ArgumentNullException("log");
            _TpmProtectMethod = tpmProtectMethod;
            _FileSystemWrapper = fileSystemWrapper ?? throw new ArgumentNullException("fileSystemWrapper");

            if (optionalEntropy != null)
            {
                // The entropy stays wrapped in local-machine scope and is decrypted only when
                // used. It feeds both the TPM calls and the DPAPI protection of the authorization
                // file, so the same entropy must be given when reading back.
                _ProtectedEntropy = new ProtectedByteArray(optionalEntropy, null, DataProtectionScope.LocalMachine);
            }

            // Every instance loaded from the same directory uses the same authorization file.
            _AuthDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // Runs last, after the device, wrapper and entropy are set, because it may call the
            // TPM and needs the entropy to read the file.
            LoadAuthorizationValue();
        }

        /// <summary>
        /// Returns the type of key protection that is used.
        /// </summary>
        public KeyProtectionType Protection
        {
            get
            {
                return KeyProtectionType.Tpm;
            }
        }

        /// <summary>
        /// Protects a key for the local TPM chip.
        /// </summary>
        /// <param name="unprotectedKey">The key to be stored.</param>
        /// <returns>The key in byte array form.</returns>
        public byte[] ProtectKey(ProtectedByteArray unprotectedKey)
        {
            if (_AuthorizationValue == null)
            {
                // Guarded although the constructor either sets the value or throws.
                throw new InvalidOperationException("TPM authorization value is null");
            }

            using (var unprotectedKeyBytes = unprotectedKey.ToDecryptedBytes())
            using (var authorizationValueBytes = _AuthorizationValue.ToDecryptedBytes())
            {
                // Sealing returns the packed public key and sealed blob; RsaEncryption returns the
                // packed public key, private key and payload. A value matching neither case leaves
                // the switch and reaches the exception at the end.
                switch (_TpmProtectMethod)
                {
                    case TpmProtectMethod.Sealing:
                        // The entropy, or null when none was given, goes to the TPM call as extra
                        // input.
                        using (var optionalEntropyBytes = _ProtectedEntropy == null ? null : _ProtectedEntropy.ToDecryptedBytes())
                        {
                            byte[] publicKeyBlob;
                            byte[] sealedBlob;
                            // A false result from the device becomes a CryptographicException;
                            // nothing partial is returned.
                            if (_TpmDevice.SealData(
                                authorizationValueBytes.Data,
                                optionalEntropyBytes?.Data,
                                unprotectedKeyBytes.Data,
                                out publicKeyBlob,
                                out sealedBlob))
                            {
                                var sealedBlobData =
                                    new TpmSealedBlobData(publicKeyBlob, sealedBlob);

                                return sealedBlobData.GetKeyBytes();
                            }
                            else
                            {
                                throw new CryptographicException("Unable to seal data using the local tpm.");
                            }
                        }
                    case TpmProtectMethod.RsaEncryption:
                        using (var optionalEntropyBytes = _ProtectedEntropy == null ? null : _ProtectedEntropy.ToDecryptedBytes())
                        {
                            byte[] publicKeyData;
                            byte[] privateKeyData;
                            byte[] payloadData;
                            // Three outputs come back here, and all three are needed later by
                            // RsaDecryptData.
                            if (_TpmDevice.RsaEncryptData(
                                authorizationValueBytes.Data,
                                optionalEntropyBytes?.Data,
                                unprotectedKeyBytes.Data,
                                out publicKeyData,
                                out privateKeyData,
                                out payloadData))
                            {
                                var encryptResponseData =
                                    new TpmRsaEncryptResponseData(publicKeyData, privateKeyData, payloadData);

                                return (encryptResponseData.GetKeyBytes());
                            }
                            else
                            {
                                throw new CryptographicException("Unable to protect data using rsa key with the local tpm.");
                            }
                        }
                }
            }

            // Reached only for a TpmProtectMethod value that is neither Sealing nor RsaEncryption.
            throw new CryptographicException("Unable to determine what method to use to protect the key with the tpm.");
        }

        /// <summary>
        /// Unprotects the key.
        /// </summary>
        /// <param name="protectedKey">The secure key to be retrieved.</param>
        /// <returns>The raw data containing the key.</returns>
        public ProtectedByteArray UnprotectKey(byte[] protectedKey)
        {
            if (_AuthorizationValue == null)
            {
                throw new InvalidOperationException("TPM authorization value is null");
            }

            byte[] decryptedData;
            // using var keeps the decrypted authorization value until the method returns, so it
            // covers both branches.
            using var authorizationValueBytes = _AuthorizationValue.ToDecryptedBytes();
            switch (_TpmProtectMethod)
            {
                case TpmProtectMethod.Sealing:
                    using (var optionalEntropyBytes = _ProtectedEntropy == null ? null : _ProtectedEntropy.ToDecryptedBytes())
                    {
                        // Splits the stored bytes back into the public and private parts that
                        // ProtectKey's Sealing branch packed.
                        var sealedBlobData = new TpmSealedBlobData(protectedKey, log: null);
                        if (_TpmDevice.UnsealData(
                            authorizationValueBytes.Data,
                            optionalEntropyBytes?.Data,
                            sealedBlobData.PublicKeyData,
                            sealedBlobData.PrivateKeyData,
                            out decryptedData))
                        {
                            return (new ProtectedByteArray(decryptedData));
                        }
                        else
                        {
                            // Unlike ProtectKey, a failed TPM call returns null despite the
                            // non-null return type, so callers must check for null.
                            return (null!);
                        }
                    }
                case TpmProtectMethod.RsaEncryption:
                    using (var optionalEntropyBytes = _ProtectedEntropy == null ? null : _ProtectedEntropy.ToDecryptedBytes())
                    {
                        // Splits the stored bytes into the public key, private key and payload
                        // that ProtectKey's RsaEncryption branch packed.
                        var encryptResponseData = new TpmRsaEncryptResponseData(protectedKey, null);
                        if (_TpmDevice.RsaDecryptData(
                            authorizationValueBytes.Data,
                            optionalEntropyBytes?.Data,
                            encryptResponseData.PublicKeyData,
                            encryptResponseData.PrivateKeyData,
                            encryptResponseData.PayloadData,
                            out decryptedData))
                        {
                            return (new ProtectedByteArray(decryptedData));
                        }
                        else
                        {
                            return (null!);
                        }
                    }
            }

            // Reached only for a TpmProtectMethod value outside both cases.
            throw new CryptographicException("Unable to determine what method to use to unprotect the data with the tpm.");
        }

        // Loads the authorization value to use when interacting with the tpm.
        // If the file doesn't exist when we attempt to load it, a new authorization value
        // is created and then written out to the file.
        public void LoadAuthorizationValue()
        {
            // The file name is the fixed identifier string followed by .dat, placed in
            // _AuthDirectory.
            var authorizationValueFileName = Path.Combine(_AuthDirectory!, $"{_AuthorizationValueUniqueId}{_AuthValueFileExtension}");
            PathRedirectionHelper.CheckForPathRedirection(authorizationValueFileName);
            // The redirection check and the ACL update run before any read or write of the file.
            AclsHelper.SetFileAccessControlRules(authorizationValueFileName, _Log, _FileSystemWrapper);

            // Yields null when the file does not exist, which leads to a new value being created.
            var encryptedAuthValue = LoadTpmAuth(typeof(byte[]), authorizationValueFileName);
            if (encryptedAuthValue != null)
            {
                // Any deserialized type other than byte[] is rejected with an exception.
                if (encryptedAuthValue is byte[] encryptedByteArray)
                {
                    // encrypted auth value
                    using (var optionalEntropyBytes = _ProtectedEntropy == null ? null : _ProtectedEntropy.ToDecryptedBytes())
                    {
                        // Assigned to this instance's field; each instance holds its own copy of
                        // the auth value.
                        _AuthorizationValue = new ProtectedByteArray(ProtectedData.Unprotect(
                            encryptedByteArray,
                            optionalEntropyBytes?.Data,
                            DataProtectionScope.LocalMachine));
                    }
                }
                else
                {
                    throw new Exception("Authorization value for tpm is of an unexpected type.");
                }
            }
            else
            {
                // create and save a new auth value
                ProtectedByteArray authValue = new ProtectedByteArray(_TpmDevice.GetRandom(_DefaultAuthValueSize));

                // The new value is decrypted here only so DPAPI can protect it for the file; the
                // plain value stays held in authValue.
                using var authValueBytes = authValue.ToDecryptedBytes();
                using var optionalEntropyBytes = _ProtectedEntropy == null ? null : _ProtectedEntropy.ToDecryptedBytes();

                // With throwExceptions true, a write failure propagates from SaveTpmAuth as its
                // original exception. The value becomes this instance's authorization value only
                // after the write succeeds.
                if (SaveTpmAuth(
                    ProtectedData.Protect(authValueBytes.Data, optionalEntropyBytes?.Data, DataProtectionScope.LocalMachine),
                    authorizationValueFileName, true))
                {
                    _AuthorizationValue = authValue;
                }
                else
                {
                    throw new Exception("Unable to save new tpm authorization value to a file.");
                }
            }
        }

        // Writes the given object instance to a Xml formatted file.
        private static bool SaveTpmAuth(object o, string fileName, bool throwExceptions)
        {
            // FileMode.Create truncates an existing file, so a new value replaces any earlier one;
            // XmlSerializer writes a byte[] as base64 text. With throwExceptions false, any
            // failure becomes a false return.
            try
            {
                using FileStream fs = new FileStream(fileName, FileMode.Create);
                XmlSerializer xml = new XmlSerializer(o.GetType());
                xml.Serialize(fs, o);
                fs.Flush();
                return true;
            }
            catch (Exception)
            {
                if (throwExceptions)
                {
                    throw;
                }
            }

            return false;
        }

        private static object? LoadTpmAuth(Type objType, string fileName)
        {
            object? o = null;
            // Returns null only when the file is absent. A malformed file makes Deserialize throw
            // InvalidOperationException, which is not caught here.
            if (File.Exists(fileName))
            {
                using (FileStream fs = new FileStream(fileName, FileMode.Open))
                {
                    XmlSerializer xml = new XmlSerializer(objType);
                    o = xml.Deserialize(fs);
                }
            }

            return o;
        }

        /// <summary>
        /// Must be the same when protecting and unprotecting a key; the constructor's default is
        /// RsaEncryption.
        /// </summary>
        public enum TpmProtectMethod
        {
            Sealing,
            RsaEncryption
        }

        // The default size to use when creating the authorization value.
        private const ushort _DefaultAuthValueSize = 20; // 160 bits used as default tpm secret

        // The tpm device to use for encryption.
        private readonly ITpmDevice _TpmDevice;

        /// <summary>
        /// Logging Service
        /// </summary>
        private readonly ILogger? _Log = null;

        private readonly IFileSystemWrapper _FileSystemWrapper;

        /// <summary>
        /// Fixed at construction, it selects the branch in both ProtectKey and UnprotectKey.
        /// </summary>
        private readonly TpmProtectMethod _TpmProtectMethod;

        // Optional entropy when protecting the key.
        private readonly ProtectedByteArray? _ProtectedEntropy;

        // Authorization Value
        private ProtectedByteArray? _AuthorizationValue;

        /// <summary>
        /// Set once in the constructor from the assembly location.
        /// </summary>
        private string? _AuthDirectory;
        private bool disposedValue;
        #region IDisposable Support

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Disposes this instance's auth value only; other instances keep their own.
                _AuthorizationValue?.Dispose();
                // The entropy is released together with the authorization value.
                _ProtectedEntropy?.Dispose();
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
        }

        #endregion IDisposable Support
    }
}
