using System;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    /// <summary>
    /// Describes an object that provides for the containment and management of binary objects
    /// </summary>
    public interface IStorageContainer : IDisposable
    {
        /// <summary>
        /// Indicates whether the specified key object exists within this container
        /// </summary>
        /// <param name="storeName">The object identifier of the binary data to test for existence within this container.</param>
        /// <returns>True if the object exists within this container.</returns>
        bool StoreExists(string storeName);

        /// <summary>
        /// Creates a new store within this container with the specified name. This does not implicitly create or read any binary data within the store, just the store itslef.
        /// </summary>
        /// <param name="storeName">The name of the store to create</param>
        /// <param name="keyId">The encryption key unique identifier to use when managing data in the store</param>
        /// <returns>A reference to the store</returns>
        IStore CreateStore(string storeName, string keyId);

        /// <summary>
        /// Opens an exisiting store within this container
        /// </summary>
        /// <param name="storeName">The storename to open</param>
        IStore OpenStore(string storeName);

        /// <summary>
        /// Deletes the store identified by the specified identifier
        /// </summary>
        /// <param name="storeName">The identifier of the store to delete</param>
        void DeleteStore(string storeName);

        /// <summary>
        /// Deletes the specified storage object from this container.
        /// </summary>
        /// <param name="store">The object store to delelte</param>
        void DeleteStore(IStore store);

        /// <summary>
        /// Used to initialize this container for use by the caller.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Creates a new instance of this container using the specified backup parameter
        /// </summary>
        /// <param name="backupType">The backup type to set</param>
        /// <param name="backupInterval">Interval after which data should be persisted in milliseconds</param>
        void SetBackupType(BackupType backupType, int backupInterval = 0);

        /// <summary>
        /// TimeSpan form of the interval; it becomes whole milliseconds, so very long spans cannot
        /// be represented as an int.
        /// </summary>
        void SetBackupType(BackupType backupType, TimeSpan backupInterval);

        /// <summary>
        /// Backup operations are passed through to the underlying database backup.
        /// </summary>
        bool ProcessBackupDatabase();

        /// <summary>
        /// After a restore, call FinalizeRestoreDatabase to keep the result or RollbackDatabase to
        /// return to the earlier data.
        /// </summary>
        bool RestoreDatabaseFromBackup();

        bool RollbackDatabase();

        bool FinalizeRestoreDatabase();

        /// <summary>
        /// Returned as int here, while IDbDataAccess returns long versions.
        /// </summary>
        int GetDBVersion();

        /// <summary>
        /// Also returned as int, while the data access layer returns long.
        /// </summary>
        int GetDataVersion();
    }
}
