using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// Updating a store's metadata record failed.
    /// </summary>
    [Serializable]
    public sealed class FailedToUpdateMetaDataRecordException : Exception
    {
        public FailedToUpdateMetaDataRecordException(string storeName, Exception innerException)
            : base($"Failed to update metadata record for store {storeName}", innerException)
        {
        }
    }
}
