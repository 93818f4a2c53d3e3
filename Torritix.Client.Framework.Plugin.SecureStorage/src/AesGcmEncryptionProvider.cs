/*
 * Encrypts byte payloads by drawing a fresh random data key and nonce on each call, wrapping both
 * under the caller's key with AES key wrap, and encrypting the payload with AES-GCM under that
 * data key. The result is returned as UTF-8 JSON holding the key id, the wrapped blob and the
 * ciphertext. DecryptData reverses this path: it parses the JSON, checks that the key ids match,
 * unwraps the blob and slices the nonce and data key back out at the same offsets before
 * decrypting. The nonce and padding lengths come from the CryptVersion fixed at construction, so
 * data must be decrypted by a provider built with the same version that encrypted it.
 */
using Torritix.Client.Framework.Helper;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Runtime.Versioning;
using System.Text;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    [SupportedOSPlatform("windows")]
    internal class AesGcmEncryptionProvider : IEncryptionProvider
    {
        /// <summary>
        /// Supplies random bytes, key wrap and unwrap, and AES-GCM; the constructor rejects null.
        /// </summary>
        private readonly ICryptoProvider _CryptoProvider;

        /// <summary>
        /// The buffer that gets wrapped is laid out as [padding][nonce][data key]. For both
        /// versions these add up to 64 bytes (16+16+32 and 20+12+32), a multiple of 8 as AES key
        /// wrap needs, so only the split between padding and nonce differs.
        /// </summary>
        private const int _DataKeyLength = 32;
        private const int _NonceLength_V1 = 16;
        private const int _PadLength_V1 = 16;
        private const int _NonceLength_V2 = 12;
        private const int _PadLength_V2 = 20;
        private CryptVersion _CryptVersion;
        /// <summary>
        /// Static, so encryption and decryption are serialized across every instance of this
        /// provider in the process, not just within one instance.
        /// </summary>
        private static readonly object _CryptoLock = new object();
        /// <summary>
        /// One serializer per instance, used only inside the lock.
        /// </summary>
        private readonly DataContractJsonSerializer _Serializer = new DataContractJsonSerializer(typeof(AesGcmProtectedData));

        public string EncryptionProviderType => nameof(AesGcmEncryptionProvider);

        public AesGcmEncryptionProvider(ICryptoProvider cryptoProvider, CryptVersion cryptVersion)
        {
            _CryptoProvider = cryptoProvider ?? throw new ArgumentNullException(nameof(cryptoProvider));
            _CryptVersion = cryptVersion;
        }

        public CryptVersion CryptVersion
        {
            get { return _CryptVersion; }
        }

        public string EncryptData(IKey key, byte[] clearTextData)
        {
            // Read before taking the lock, since the lengths depend only on the version fixed at
            // construction.
            var nonceLength = NonceLength();
            var padLength = PadLength();
            lock (_CryptoLock)
            {
                // These checks run before the try, so they reach the caller as
                // ArgumentNullException rather than EncryptionFailedException.
                if (key == null) throw new ArgumentNullException(nameof(key));
                if (clearTextData == null) throw new ArgumentNullException(nameof(clearTextData));

                try
                {
                    var deserializedData = new AesGcmProtectedData
                    {
                        KeyId = key.KeyId,
                    };

                    // A new nonce and data key are drawn on every call, so encrypting the same
                    // clear text twice gives different output.
                    using (var nonce = new PinnedArray<byte>(_CryptoProvider.GenerateRandomBytes(nonceLength)))
                    {
                        using (var dataKeyBytes = new PinnedArray<byte>(_CryptoProvider.GenerateRandomBytes(_DataKeyLength)))
                        {
                            // The first padLength bytes of this buffer are never written, so they
                            // stay zero; the nonce and data key are copied in behind them.
                            using (var wrappedDataKeyAndNonceBytes = new PinnedArray<byte>(_DataKeyLength + nonceLength + padLength))
                            {
                                // For Version1 the nonce fills offsets 16 to 31; for the other
                                // version it fills 20 to 31. In both cases the data key then sits
                                // at 32 to 63.
                                Array.Copy(nonce.Data, 0, wrappedDataKeyAndNonceBytes.Data, padLength, nonceLength);
                                Array.Copy(dataKeyBytes.Data, 0, wrappedDataKeyAndNonceBytes.Data, padLength + nonceLength, _DataKeyLength);
                                using (var keyBytes = key.Bytes)
                                {
                                    // The caller's key bytes are needed only for the wrap and are
                                    // disposed right after it.
                                    deserializedData.WrappedKeyAndNonce = _CryptoProvider.AesKeyWrap(wrappedDataKeyAndNonceBytes.Data, keyBytes.Data);
                                }
                                // The payload is encrypted with the random data key and nonce, not
                                // with the caller's key.
                                deserializedData.CypherText = _CryptoProvider.AesgcmEncrypt(dataKeyBytes.Data, nonce.Data, clearTextData);
                                using (var memoryStream = new MemoryStream())
                                {
                                    _Serializer.WriteObject(memoryStream, deserializedData);
                                    // The serializer's bytes are turned into a string with UTF-8,
                                    // the same encoding DecryptData uses to read them back.
                                    return Encoding.UTF8.GetString(memoryStream.ToArray());
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure inside the try, including ones raised by the crypto provider or
                    // the serializer, is rethrown wrapped together with the key id.
                    throw new EncryptionFailedException(key.KeyId, ex);
                }
            }
        }

        public byte[] DecryptData(IKey key, string cypherText)
        {
            var nonceLength = NonceLength();
            var padLength = PadLength();
            lock (_CryptoLock)
            {
                try
                {
                    AesGcmProtectedData deserializedData;

                    using (var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(cypherText)))
                    {
                        deserializedData = (AesGcmProtectedData)_Serializer.ReadObject(memoryStream);
                    }

                    // Key ids are compared case-insensitively. The mismatch exception is thrown
                    // inside the try, so callers receive it as the inner exception of
                    // DecryptionFailedException.
                    if (string.Compare(key.KeyId, deserializedData.KeyId, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        throw new KeyMismatchException(key.KeyId, deserializedData.KeyId);
                    }

                    using (var keyBytes = (key.Bytes))
                    {
                        // The unwrapped buffer has the padding-nonce-key layout built by
                        // EncryptData; a different version on this side would read the nonce from
                        // the wrong offset.
                        using (var wrappedDataKeyAndNonceBytes = new PinnedArray<byte>(_CryptoProvider.AesKeyUnwrap(deserializedData.WrappedKeyAndNonce, keyBytes.Data)))
                        {
                            using (var nonce = new PinnedArray<byte>(nonceLength))
                            {
                                // Skips the zero padding and copies out only the nonce.
                                Array.Copy(wrappedDataKeyAndNonceBytes.Data, padLength, nonce.Data, 0, nonceLength);

                                using (var dataKeyBytes = new PinnedArray<byte>(_DataKeyLength))
                                {
                                    Array.Copy(wrappedDataKeyAndNonceBytes.Data, padLength + nonceLength, dataKeyBytes.Data, 0, _DataKeyLength);

                                    // The clear text comes straight from AES-GCM decryption; any
                                    // failure it raises is wrapped below.
                                    return _CryptoProvider.AesgcmDecrypt(dataKeyBytes.Data, nonce.Data, deserializedData.CypherText);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new DecryptionFailedException(key.KeyId, ex);
                }
            }
        }

        private int PadLength()
        {
            // Any version other than Version1 uses the V2 lengths.
            if (_CryptVersion == CryptVersion.Version1) return _PadLength_V1;
            else return _PadLength_V2;
        }
        private int NonceLength()
        {
            if (_CryptVersion == CryptVersion.Version1) return _NonceLength_V1;
            else return _NonceLength_V2;
        }

        /// <summary>
        /// Defines the JSON document written by EncryptData and read by DecryptData. Member names
        /// become the JSON names, so renaming one stops previously written data from parsing.
        /// </summary>
        [DataContract]
        internal class AesGcmProtectedData
        {
            [DataMember]
            public string KeyId { get; set; }
            [DataMember]
            public byte[] WrappedKeyAndNonce { get; set; }
            [DataMember]
            public byte[] CypherText { get; set; }
        }
    }
}
