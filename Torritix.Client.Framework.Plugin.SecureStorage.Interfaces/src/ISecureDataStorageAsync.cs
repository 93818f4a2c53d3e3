using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// The secure storage plugin as other plugins use it: stores, named by caller and optional product
    /// id, that hold encrypted named data.
    /// </summary>
    public interface ISecureDataStorageAsync
    {
        Task<bool> IsHardwareSecurityTypeAvailableAsync(HardwareSecurityType hwSecType);

        Task<bool> StoreExistsAsync(string storeName, Guid? productId);

        Task<SecureStoreContext> CreateStoreAsync(string storeName, Guid? productId, SecurityContext context);

        Task<SecureStoreContext> OpenStoreAsync(string storeName, Guid? productId, SecurityContext context);

        Task CloseStoreAsync(SecureStoreContext storeContext);

        Task DeleteStoreAsync(SecureStoreContext storeContext);

        Task<bool> DataExistsAsync(SecureStoreContext storeContext, string dataName);

        Task SetDataAsync(SecureStoreContext storeContext, SecureDataInfo secureData);

        Task<SecureDataInfo> GetDataAsync(SecureStoreContext storeContext, string dataName);

        Task<IList<string>> GetDataNamesAsync(SecureStoreContext storeContext);

        Task DeleteDataAsync(SecureStoreContext storeContext, string dataName);
    }
}
