/*
 * Contract for encrypting clear bytes under a key into a string and decrypting such strings back,
 * tagged with a provider type and crypt version.
 */
using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    internal interface IEncryptionProvider
    {
        String EncryptionProviderType { get; }

        CryptVersion CryptVersion { get; }
        String EncryptData(IKey key, Byte[] clearTextData);

        Byte[] DecryptData(IKey key, String cypherText);
    }
}
