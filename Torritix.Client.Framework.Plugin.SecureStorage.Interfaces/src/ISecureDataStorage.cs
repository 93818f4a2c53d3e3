namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// Creates, opens and deletes stores by name.
    /// </summary>
    public interface ISecureDataStorage
    {
        bool IsHardwareSecurityTypeAvailable(HardwareSecurityType hwSecType);

        bool StoreExists(string storeName);

        ISecureStore CreateStore(string storeName, ISecurityContext context = null);

        ISecureStore OpenStore(string storeName, ISecurityContext context);

        void DeleteStore(string storeName);

        void DeleteStore(ISecureStore store);
    }
}
