using System.Security.Cryptography;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    /// <summary>
    /// Version2 is the default crypt version used by IEncryptionProviderFactory.
    /// </summary>
    internal enum CryptVersion
    {
        /// <summary>
        /// Listed first, so Version1 has the value 0.
        /// </summary>
        Version1,
        /// <summary>
        /// Listed second, so Version2 has the value 1.
        /// </summary>
        Version2
    }

    /// <summary>
    /// Provides low-level crypto primitives.
    /// </summary>
    public interface ICryptoProvider
    {
        /// <summary>
        /// Generates an array of random bytes as specified by numBytes.
        /// </summary>
        /// <param name="numBytes">The number of bytes to generate.</param>
        /// <returns>An array of random bytes.</returns>
        byte[] GenerateRandomBytes(int numBytes);

        /// <summary>
        /// Calculates the <see href="https://en.wikipedia.org/wiki/SHA-2">SHA-256</see> hash of the specified input data.
        /// </summary>
        /// <param name="input">The data to calculate the hash of.</param>
        /// <returns>The SHA-256 value of the input data.</returns>
        byte[] Sha256Hash(byte[] input);

        /// <summary>
        /// Encrypts the specified key material with the specified key encryption key using the AES key wrap algorithm.
        /// See <see href="https://datatracker.ietf.org/doc/html/rfc3394">RFC 3394</see> for more information.
        /// </summary>
        /// <param name="key">The key to encrypt/wrap.</param>
        /// <param name="kek">The key encryption key to use when protecting the key.</param>
        /// <returns>The encrypted/wrapped key.</returns>
        byte[] AesKeyWrap(byte[] key, byte[] kek);

        /// <summary>
        /// Decrypts the specificed key encryption key using the AES key wrap algorithm.
        /// See <see href="https://datatracker.ietf.org/doc/html/rfc3394">RFC 3394</see> for more information.
        /// </summary>
        /// <param name="wrappedKey">The wrapped key to decrypt.</param>
        /// <param name="kek">THe key encryption key used to protect the key.</param>
        /// <returns></returns>
        byte[] AesKeyUnwrap(byte[] wrappedKey, byte[] kek);

        /// <summary>
        /// Encrypts the specified data with the specified key using the AES-GCM (Galois Counter Mode) algorithm.
        /// See <see href="https://en.wikipedia.org/wiki/Galois/Counter_Mode">Galois/Counter Mode</see> for more information.
        /// </summary>
        /// <param name="key">The encryption key.</param>
        /// <param name="nonce">The initialization vector. SHould be a random 12 byte value when encrypting.</param>
        /// <param name="data">The data to encrypt.</param>
        /// <returns>The encrypted data.</returns>
        byte[] AesgcmEncrypt(byte[] key, byte[] nonce, byte[] data);

        /// <summary>
        /// Decrypts the specified data with the specified key using the AES-GCM (Galois Counter Mode) algorithm.
        /// See <see href="https://en.wikipedia.org/wiki/Galois/Counter_Mode">Galois/Counter Mode</see> for more information.
        /// </summary>
        /// <param name="key">The decryption key.</param>
        /// <param name="nonce">The decryption initialization vector. Should match what was used for encrypting.</param>
        /// <param name="ciphertext">The encrypted data with authentication tag appened.</param>
        /// <returns>The decrypted data.</returns>
        byte[] AesgcmDecrypt(byte[] key, byte[] nonce, byte[] ciphertext);
    }
}
