/*
 * Contract for building an encryption provider for a key, with Version2 as the default.
 */
namespace Torritix.Client.Framework.Plugin.SecureStorage.DataEncryption
{
    internal interface IEncryptionProviderFactory
    {
        IEncryptionProvider CreateEncryptionProvider(IKey key, CryptVersion cryptVersion = CryptVersion.Version2);
    }
}
