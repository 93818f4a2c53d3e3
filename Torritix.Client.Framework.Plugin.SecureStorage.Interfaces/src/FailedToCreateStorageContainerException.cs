using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// Creating or opening a database file failed.
    /// </summary>
    [Serializable]
    public sealed class FailedToCreateStorageContainerException : Exception
    {
        public FailedToCreateStorageContainerException(string containerName, Exception innerException)
            : base($"Failed to create storage container {containerName}", innerException)
        {
        }
    }
}
