/*
 * Packs a public key blob and a private key blob into one byte array with single-byte length
 * prefixes, and parses such an array back. The layout is one length byte, the public key bytes,
 * one length byte, and then the private key bytes. The parser reads nothing after the private key.
 * The byte-array constructor reads this layout after a minimum-length check, GetKeyBytes writes
 * it, and the DataContract attributes let the four properties be serialized directly.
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
    class TpmSealedBlobData
    {
        // Values cannot be less than 127 bytes
        private const byte _MinKeyLength = 127;

        [DataMember]
        public byte PublicKeyDataLength
        {
            get; set;
        }
        [DataMember]
        public byte[] PublicKeyData { get; set; }

        [DataMember]
        public byte PrivateKeyDataLength { get; set; }
        [DataMember]
        public byte[] PrivateKeyData { get; set; }

        /// <summary>
        /// Lengths are narrowed to byte, so only arrays of at most 255 bytes keep a matching
        /// prefix. A 300-byte array, for example, would be recorded as 44.
        /// </summary>
        public TpmSealedBlobData(byte[] publicKeyData, byte[] privateKeyData)
        {
            PublicKeyData = publicKeyData;
            PublicKeyDataLength = (byte)publicKeyData.Length;
            PrivateKeyData = privateKeyData;
            PrivateKeyDataLength = (byte)privateKeyData.Length;
        }

        public TpmSealedBlobData(byte[] keyBytes, ILogger log = null)
        {
            if (null == keyBytes)
            {
                throw new ArgumentNullException(nameof(keyBytes));
            }
            if (keyBytes.Length < _MinKeyLength)
            {
                throw new ArgumentException("Invalid key data.");
            }
            try
            {
                // Leaving the minimum length aside, the bytes 02 A B 03 C D E give a 2-byte public
                // key, a private length read from offset 3, and a 3-byte private key copied from
                // offset 4.
                int pubKeyLength = keyBytes[0];
                PublicKeyDataLength = keyBytes[0];
                PublicKeyData = new byte[pubKeyLength];
                Buffer.BlockCopy(keyBytes, 1, PublicKeyData, 0, keyBytes[0]);

                int prvKeyLength = keyBytes[pubKeyLength + 1];
                PrivateKeyDataLength = keyBytes[pubKeyLength + 1];
                PrivateKeyData = new byte[prvKeyLength];
                // An array too short for the lengths it declares makes this copy or the index
                // above throw, and the catch logs that and rethrows.
                Buffer.BlockCopy(keyBytes, pubKeyLength + 2, PrivateKeyData, 0, prvKeyLength);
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
                throw new ArgumentException("Invalid Key. Public Key Data is null");
            }
            if(PrivateKeyData == null)
            {
                throw new ArgumentException("Invalid Key. Private Key Data is null");
            }
            try
            {
                // Sized as both blobs plus two prefix bytes. This path applies no minimum length,
                // so its output may be shorter than the parser accepts.
                byte[] keyBlobBytes = new byte[PublicKeyData.Length + PrivateKeyData.Length + 2];
                keyBlobBytes[0] = (byte)PublicKeyData.Length;
                Buffer.BlockCopy(PublicKeyData, 0, keyBlobBytes, 1, PublicKeyData.Length);
                // The private length byte goes right after the public blob, matching the offset
                // the parser reads it from.
                keyBlobBytes[PublicKeyData.Length + 1] = (byte)PrivateKeyData.Length;
                Buffer.BlockCopy(PrivateKeyData, 0, keyBlobBytes, PublicKeyData.Length + 2, PrivateKeyData.Length);

                return keyBlobBytes;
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
