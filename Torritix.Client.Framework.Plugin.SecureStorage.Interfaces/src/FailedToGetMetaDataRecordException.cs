using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// Reading a store's metadata record failed.
    /// </summary>
    [Serializable]
    public sealed class FailedToGetMetaDataRecordException : Exception
    {
        public FailedToGetMetaDataRecordException(string storeName, Exception innerException)
            : base($"Failed to get metadata record for store {storeName}", innerException)
        {
        }
    }
}
