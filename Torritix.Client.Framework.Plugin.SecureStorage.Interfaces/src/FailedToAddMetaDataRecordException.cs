using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// Adding a store's metadata record failed.
    /// </summary>
    [Serializable]
    public sealed class FailedToAddMetaDataRecordException : Exception
    {
        public FailedToAddMetaDataRecordException(string storeName, Exception innerException)
            : base($"Failed to add metadata record for store {storeName}", innerException)
        {
        }
    }
}
