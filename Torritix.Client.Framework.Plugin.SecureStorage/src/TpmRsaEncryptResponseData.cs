/*
 * Packs a public key blob, a private key blob and a payload into one byte array, and parses such
 * an array back. The layout is a 16-bit length, the public key bytes, a 16-bit length, the private
 * key bytes, and then the payload filling the rest. The lengths go through BitConverter, so their
 * byte order is the machine's. The byte-array constructor reads this layout, GetKeyBytes writes
 * it, and the DataContract attributes also let the five properties be serialized directly.
 */
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;
using System;
using System.Runtime.Serialization;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    /// <summary>
    /// This class is not thread safe. The caller is responsible for ensuring thread safety when accessing
    /// attributes
    /// </summary>
    [DataContract]
    class TpmRsaEncryptResponseData
    {
        [DataMember]
        public Int16 PublicKeyDataLength { get; set; }
        [DataMember]
        public byte[] PublicKeyData { get; set; }

        [DataMember]
        public Int16 PrivateKeyDataLength { get; set; }
        [DataMember]
        public byte[] PrivateKeyData { get; set; }
        [DataMember]
        public byte[] PayloadData { get; set; }

        /// <summary>
        /// The two key arrays are dereferenced for their lengths, which are narrowed to Int16,
        /// while the payload is stored as given.
        /// </summary>
        public TpmRsaEncryptResponseData(byte[] publicKeyData, byte[] privateKeyData, byte[] payload)
        {
            PublicKeyData = publicKeyData;
            PublicKeyDataLength = (Int16)publicKeyData.Length;
            PrivateKeyData = privateKeyData;
            PrivateKeyDataLength = (Int16)privateKeyData.Length;
            PayloadData = payload;
        }

        public TpmRsaEncryptResponseData(byte[] keyBytes, ILogger log = null)
        {
            if (keyBytes == null)
            {
                throw new ArgumentNullException(nameof(keyBytes));
            }
            try
            {
                // For example, on a little-endian machine the bytes 03 00 A B C 02 00 D E P Q give
                // a 3-byte public key, a 2-byte private key copied from offset 7, and a payload of
                // 11 - 3 - 2 - 4 = 2 bytes copied from offset 9.
                PublicKeyDataLength = BitConverter.ToInt16(keyBytes, 0);
                PublicKeyData = new byte[PublicKeyDataLength];
                Buffer.BlockCopy(keyBytes, 2, PublicKeyData, 0, PublicKeyDataLength);

                PrivateKeyDataLength = BitConverter.ToInt16(keyBytes, PublicKeyDataLength + 2);
                PrivateKeyData = new byte[PrivateKeyDataLength];
                Buffer.BlockCopy(keyBytes, PublicKeyData.Length + 4, PrivateKeyData, 0, PrivateKeyDataLength);

                // The 4 covers the two 2-byte length prefixes. A truncated or inconsistent array
                // makes an allocation or BlockCopy throw, and the catch logs that and rethrows.
                var payloadLength = keyBytes.Length - PublicKeyDataLength - PrivateKeyDataLength - 4;

                PayloadData = new byte[payloadLength];
                Buffer.BlockCopy(keyBytes, PublicKeyData.Length + PrivateKeyData.Length + 4, PayloadData, 0, payloadLength);
            }
            catch (Exception e)
            {
                log?.LogFatal("Could not generate key data from byte array.");
                log?.LogException(e);
                throw;
            }

        }

        public byte[] GetKeyBytes(ILogger log = null)
        {
            if (PublicKeyData == null)
            {
                throw new ArgumentException("Invalid Data. Public Key Data is null");
            }
            if (PrivateKeyData == null)
            {
                throw new ArgumentException("Invalid Data. Private Key Data is null");
            }
            if (PayloadData == null)
            {
                throw new ArgumentException("Invalid Data. Payload Data is null");
            }
            try
            {
                // The prefixes are written from the stored length properties, while sizing and
                // copying use the arrays' actual lengths.
                var pubKeyLength = BitConverter.GetBytes(PublicKeyDataLength);
                var privKeyLength = BitConverter.GetBytes(PrivateKeyDataLength);

                // The total is 2 + public length + 2 + private length + payload length; for the
                // example above this is 11.
                var keyBytes = new byte[pubKeyLength.Length + PublicKeyData.Length + privKeyLength.Length + PrivateKeyData.Length + PayloadData.Length];
                Buffer.BlockCopy(pubKeyLength, 0, keyBytes, 0, pubKeyLength.Length);
                Buffer.BlockCopy(PublicKeyData, 0, keyBytes, pubKeyLength.Length, PublicKeyData.Length);
                Buffer.BlockCopy(privKeyLength, 0, keyBytes, pubKeyLength.Length + PublicKeyData.Length, privKeyLength.Length);
                Buffer.BlockCopy(PrivateKeyData, 0, keyBytes, pubKeyLength.Length + PublicKeyData.Length + privKeyLength.Length, PrivateKeyData.Length);
                Buffer.BlockCopy(PrivateKeyData, 0, keyBytes, pubKeyLength.Length + PublicKeyData.Length + privKeyLength.Length, PrivateKeyData.Length);
                Buffer.BlockCopy(PayloadData, 0, keyBytes, pubKeyLength.Length + PublicKeyData.Length + privKeyLength.Length + PrivateKeyData.Length, PayloadData.Length);

                return keyBytes;
            }
            catch (Exception e)
            {
                log.LogFatal("Could not obtain key bytes. Key data may be invalid.");
                log.LogException(e);
                throw;
            }

        }


    }
}
