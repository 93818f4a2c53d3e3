using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// Deleting a store's metadata record failed.
    /// </summary>
    [Serializable]
    public sealed class FailedToDeleteMetaDataRecordException : Exception
    {
        public FailedToDeleteMetaDataRecordException(string storeName, Exception innerException)
            : base($"Failed to delete metadata record for store {storeName}", innerException)
        {
        }
    }
}
