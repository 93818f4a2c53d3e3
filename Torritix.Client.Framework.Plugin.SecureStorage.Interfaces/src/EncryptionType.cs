namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// The cipher a store's key is made for.
    /// </summary>
    public enum EncryptionType
    {
        Aes,
    }
}
