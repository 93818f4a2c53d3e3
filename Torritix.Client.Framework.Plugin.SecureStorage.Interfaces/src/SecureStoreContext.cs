using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// The handle a caller gets for an opened or created store; the plugin maps it to the store.
    /// </summary>
    [Serializable]
    public class SecureStoreContext
    {
        public SecureStoreContext(Guid storeReference)
        {
            StoreReference = storeReference;
        }

        public Guid StoreReference { get; }
    }
}
