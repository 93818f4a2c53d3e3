using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    /// <summary>
    /// One named entry of a store, holding timestamps and the protected content.
    /// </summary>
    public interface IStoreData
    {
        /// <summary>
        /// The Name of the data, which is a unique "key" or "lookup" value to identify the data.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The time that the data was first created in the store. 
        /// </summary>
        DateTime Created { get; }

        /// <summary>
        /// The time that the data was last updated in the store.
        /// </summary>
        DateTime Updated { get; }

        /// <summary>
        /// The protected data, as a string
        /// </summary>
        string ProtectedData { get; set; }
    }
}
