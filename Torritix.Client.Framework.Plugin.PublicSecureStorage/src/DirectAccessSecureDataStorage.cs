using System.Runtime.Versioning;

using Torritix.Client.Framework.Plugin.SecureStorage;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.MicrosoftWrapperClasses;

namespace Torritix.Client.Framework.Plugin.PublicSecureStorage
{
    /// <summary>
    /// Read-only view of the older unencrypted database, used as the migration source and disposed
    /// by the caller once migration finishes.
    /// </summary>
    [SupportedOSPlatform("windows")]
    internal class DirectAccessSecureDataStorage : SecureDataStorageBase
    {
        #region Constructors

        /// <summary>
        /// Creates the Secure Data Storage object.
        /// </summary>
        /// <param name="databasePath">Path to database to migrate from</param>
        /// <param name="logger">Logger used by the storage.</param>
        public DirectAccessSecureDataStorage(string databasePath, ILogger logger)
            : base(databasePath, logger, new FileSystemWrapper())
        {
            // The base constructor only stores the path; the databases must be initialized here
            // before StoreExistsAsync or OpenStoreAsync is called on the source.
            InitializeDatabases();
        }

        #endregion
    }
}
