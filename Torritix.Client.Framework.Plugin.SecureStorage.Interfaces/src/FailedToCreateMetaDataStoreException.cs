using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// Creating the metadata table failed.
    /// </summary>
    [Serializable]
    public sealed class FailedToCreateMetaDataStoreException : Exception
    {
        public FailedToCreateMetaDataStoreException(string metaDataStore, Exception innerException)
            : base($"Failed to create metadata store {metaDataStore}", innerException)
        {
        }
    }
}
