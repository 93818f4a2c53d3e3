namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    using Org.BouncyCastle.Crypto;
    using Org.BouncyCastle.Crypto.Digests;
    using Org.BouncyCastle.Crypto.Engines;
    using Org.BouncyCastle.Crypto.Generators;
    using Org.BouncyCastle.Crypto.Modes;
    using Org.BouncyCastle.Crypto.Parameters;
    using Org.BouncyCastle.Security;
    using System;
    using System.Globalization;
    using System.IO;
    using System.Security.Cryptography;

    /// <summary>
    /// Implements ICryptoProvider on BouncyCastle primitives; instances hold no state, so one can
    /// be shared.
    /// </summary>
    public class BouncyCastleCryptoProvider : Torritix.Client.Framework.Plugin.SecureStorage.ICryptoProvider
    {
        #region Constructor
        /// <summary>
        /// Length of each random PBKDF2 salt, which becomes 32 hex digits in the salt header.
        /// </summary>
        internal const int _SaltLen = 16; // bytes

        // PBKDF2 Salt header names and format
        // Note: the header name should always be lower-case to comply with HTTP/2.0
        // and the HTTP signed headers specification.
        internal const string _SaltHeaderName = "x-dds-slt";
        /// <summary>
        /// The hex salt is placed inside the parentheses, giving "x-dds-slt(" plus 32 hex digits
        /// plus ")".
        /// </summary>
        internal const string _SaltHeaderNameFormat = "x-dds-slt({0})";

        // This is the number of PBKDF2 iterations used by the algorithm.
        // Note: This number must match between all processes that share secrets.
        // It cannot be changed after secrets have been created.
        internal const int _NumIterations = 88124; // Number of iterations

        public BouncyCastleCryptoProvider()
        {
        }

        #endregion
        #region Crypto API

        // HTTP Request Security headers. Note: data from URL happens to be a case-insensitive match also

        internal const string _AmzSignedHeadersUrlPart = "X-Amz-SignedHeaders=";

        /// <summary>
        /// Fills the buffer from the platform cryptographic random generator; numBytes of zero
        /// gives an empty array, a negative count throws.
        /// </summary>
        public byte[] GenerateRandomBytes(int numBytes)
        {
            byte[] salt = new byte[numBytes];
            using (RandomNumberGenerator rngCsp = RandomNumberGenerator.Create())
            {
                rngCsp.GetBytes(salt);
                return salt;
            }
        }

        /// <summary>
        /// Returns the 32-byte SHA-256 digest of the whole input; a null input throws.
        /// </summary>
        public byte[] Sha256Hash(byte[] input)
        {
            byte[] hash = null;

            Sha256Digest sha256Engine = new Sha256Digest();
            if (sha256Engine != null)
            {
                hash = new byte[32];
                sha256Engine.BlockUpdate(input, 0, input.Length);
                sha256Engine.DoFinal(hash, 0);
            }

            return hash;
        }

        #endregion Crypto API

        /// <summary>
        /// Any process holding the same secret and salt gets the same Base64 string, since the
        /// iteration count is fixed; 32 derived bytes give 44 Base64 characters.
        /// </summary>
        public static string CreateSecretSauceFromSecretAndSalt(string secret, byte[] salt)
        {
            // Convert the incoming key into a byte array.
            // Note: Specify the encoding explicitly to ensure the strings are consumable across
            // platforms.
            byte[] key = System.Text.Encoding.UTF8.GetBytes(secret);

            // Calculate a 256 bit derived key from the user service key and salt
            byte[] dk = Torritix.Client.Framework.Plugin.SecureStorage.BouncyCastleCryptoProvider.Pbkdf2HMacSha256(key,
                                                                                           salt,
                                                                                           Torritix.Client.Framework.Plugin.SecureStorage.BouncyCastleCryptoProvider._NumIterations);
            // Convert the derived key into a string which is used as the hmac key.
            string hmacKey = System.Convert.ToBase64String(dk);

            return hmacKey;
        }

        /// <summary>
        /// The caller must send saltParam as a signed header so the receiver can rebuild the same
        /// salt and key.
        /// </summary>
        public string CreateSecretSauceFromSecret(string secret, ref string saltParam)
        {

            // Get a random salt
            byte[] salt = GenerateRandomBytes(_SaltLen);

            // Convert the salt to string and save it out for adding it as a header in subsequent
            // HTTP request signing calls.
            string saltHexString = CryptoUtils.BytesToHexString(salt);
            // Invariant culture keeps the header text the same on every locale.
            saltParam = string.Format(System.Globalization.CultureInfo.InvariantCulture,
            Torritix.Client.Framework.Plugin.SecureStorage.BouncyCastleCryptoProvider._SaltHeaderNameFormat, saltHexString);

            return CreateSecretSauceFromSecretAndSalt(secret, salt);
        }

        /// <summary>
        /// Recovers the salt from the signed-headers list in a query string and derives the key
        /// from it. If several parts match, the last one wins. If no salt is found, the hex string
        /// stays empty and HexStringToBytes throws.
        /// </summary>
        public string CreateSecretSauceFromUrlAndSecret(string url, string secret)
        {
            var headerArray = url.Split('&');
            string signedHeaderValues = "";
            foreach (var h in headerArray)
            {
                // Compares without regard to case, so "x-amz-signedheaders=" also matches.
                if (h.StartsWith(
                    Torritix.Client.Framework.Plugin.SecureStorage.BouncyCastleCryptoProvider._AmzSignedHeadersUrlPart,
                    StringComparison.CurrentCultureIgnoreCase))
                {
                    signedHeaderValues = h.Substring(
                    Torritix.Client.Framework.Plugin.SecureStorage.BouncyCastleCryptoProvider._AmzSignedHeadersUrlPart.Length);
                }
            }

            string hexSaltString = "";
            string[] signedHeadersList = signedHeaderValues.Split(';');
            foreach (var s in signedHeadersList)
            {
                if (s.StartsWith(
                    Torritix.Client.Framework.Plugin.SecureStorage.BouncyCastleCryptoProvider._SaltHeaderName,
                    StringComparison.CurrentCultureIgnoreCase))
                {
                    hexSaltString = s.Substring(
                    Torritix.Client.Framework.Plugin.SecureStorage.BouncyCastleCryptoProvider._SaltHeaderName.Length);
                }
            }
            // Strips the parentheses added by the salt header format, so "x-dds-slt(0A1B)" leaves
            // "0A1B".
            hexSaltString = hexSaltString.TrimStart('(');
            hexSaltString = hexSaltString.TrimEnd(')');

            var saltBytes = CryptoUtils.HexStringToBytes(hexSaltString);

            return CreateSecretSauceFromSecretAndSalt(secret, saltBytes);
        }

    #region PBKDF2

    /// <summary>
    /// PBKDF2 HMAC SHA256 impl.
    /// </summary>
    /// <returns>The PBKDF2 dmac sha256.</returns>
    /// <param name="passwordBytes">Password bytes.</param>
    /// <param name="salt">Salt.</param>
    /// <param name="numIterations">Number iterations.</param>
    public static byte[] Pbkdf2HMacSha256(byte[] passwordBytes, byte[] salt, int numIterations)
    {
        const int derivedKeyLength = 32; // 256 bits
        // The length is given in bits, so 32 bytes becomes 256.
        return Pbkdf2HMacSha256(passwordBytes, salt, numIterations, derivedKeyLength * 8);
    }

    /// <summary>
    /// PBKDF2 HMAC SHA256 impl.
    /// </summary>
    /// <returns>The PBKDF2 dmac sha256.</returns>
    /// <param name="passwordBytes">Password bytes.</param>
    /// <param name="salt">Salt.</param>
    /// <param name="numIterations">Number iterations.</param>
    /// <param name="derivedKeyLengthInBits">The desired length of the resulting key in bits</param>
    public static byte[] Pbkdf2HMacSha256(byte[] passwordBytes, byte[] salt, int numIterations, int derivedKeyLengthInBits)
    {
        var pbekGenerator = new Pkcs5S2ParametersGenerator(new Sha256Digest());
        pbekGenerator.Init(passwordBytes, salt, numIterations);

        // The generator output is read back as raw key bytes.
        KeyParameter key = (KeyParameter)pbekGenerator.GenerateDerivedMacParameters(derivedKeyLengthInBits);

        return key.GetKey();
    }

    #endregion PBKDF2

    #region AES-GCM

    /// <summary>
    /// Returns ciphertext followed by the GCM tag.
    /// </summary>
    public byte[] AesgcmEncrypt(byte[] key, byte[] nonce, byte[] data)
    {
        return AesgcmCrypt(key, nonce, data, true, null);
    }

    public byte[] AesgcmEncrypt(byte[] key, byte[] nonce, byte[] data, byte[] additionalAuthenticatedData)
    {
        return AesgcmCrypt(key, nonce, data, true, additionalAuthenticatedData);
    }

    /// <summary>
    /// Maps the BouncyCastle tag failure to the storage interface exception, so callers need no
    /// BouncyCastle reference.
    /// </summary>
    public byte[] AesgcmDecrypt(byte[] key, byte[] nonce, byte[] ciphertext, byte[] additionalAuthenticatedData)
    {
        try
        {
            return AesgcmCrypt(key, nonce, ciphertext, false, additionalAuthenticatedData);
        }
        catch (Org.BouncyCastle.Crypto.InvalidCipherTextException e)
        {
            throw new Torritix.Client.Framework.Plugin.SecureStorage.Interfaces.InvalidCipherTextException("Invalid ciphertext", e);
        }
    }

    /// <summary>
    /// Here a tag mismatch throws the BouncyCastle InvalidCipherTextException itself.
    /// </summary>
    public byte[] AesgcmDecrypt(byte[] key, byte[] nonce, byte[] ciphertext)
    {
        return AesgcmCrypt(key, nonce, ciphertext, false, null);
    }

    /// <summary>
    /// The key must be 16, 24 or 32 bytes. The same nonce and key pair must never encrypt two
    /// messages.
    /// </summary>
    public static byte[] AesgcmCrypt(byte[] key, byte[] nonce, byte[] input, bool encrypt, byte[] additionalAuthenticatedData)
    {
        GcmBlockCipher c = new GcmBlockCipher(new AesEngine());
        ICipherParameters p = new ParametersWithIV(ParameterUtilities.CreateKeyParameter("AES", key), nonce);

        c.Init(encrypt, p);
        // GetOutputSize covers the tag, so encrypt output grows and decrypt output shrinks by the
        // tag length.
        byte[] output = new byte[c.GetOutputSize(input.Length)];
        int len = c.ProcessBytes(input, 0, input.Length, output, 0);
        if (additionalAuthenticatedData != null)
        {
            c.ProcessAadBytes(additionalAuthenticatedData, 0, additionalAuthenticatedData.Length);
        }
        // DoFinal writes the tag when encrypting. When decrypting, it checks the tag and throws if
        // it fails.
        c.DoFinal(output, len);

        return output;
    }

    #endregion AES-GCM

    #region AES-Key-Wrap

    /// <summary>
    /// RFC 3394 wrap; the key must be a multiple of 8 bytes, and the output is 8 bytes longer.
    /// </summary>
    public byte[] AesKeyWrap(byte[] key, byte[] kek)
    {
        Rfc3394WrapEngine w = new Rfc3394WrapEngine(new AesEngine());
        KeyParameter p = ParameterUtilities.CreateKeyParameter("AES", kek);

        w.Init(true, p);
        return w.Wrap(key, 0, key.Length);
    }

    /// <summary>
    /// An integrity check failure during unwrap becomes InvalidKeyWrapCipherTextException.
    /// </summary>
    public byte[] AesKeyUnwrap(byte[] wrappedKey, byte[] kek)
    {
        byte[] unwrappedKey;
        try
        {
            Rfc3394WrapEngine w = new Rfc3394WrapEngine(new AesEngine());
            KeyParameter p = ParameterUtilities.CreateKeyParameter("AES", kek);

            w.Init(false, p);
            unwrappedKey = w.Unwrap(wrappedKey, 0, wrappedKey.Length);
        }
        catch (Org.BouncyCastle.Crypto.InvalidCipherTextException e)
        {
            throw new Torritix.Client.Framework.Plugin.SecureStorage.Interfaces.InvalidKeyWrapCipherTextException("Invalid ciphertext", e);
        }
        return unwrappedKey;
    }
    #endregion AES-Key-Wrap

    }
}
