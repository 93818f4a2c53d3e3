using System;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    /// <summary>
    /// Persistent and cached access to serialized keys, together with backup of that store.
    /// </summary>
    internal interface IKeyAccess : IDisposable
    {
        /// <summary>
        /// Saves the serialized key under the keyId to the persistent store.  The key is not cached.
        /// </summary>
        /// <param name="keyId">The UID of this key.</param>
        /// <param name="serializedKey">The serialized key.</param>
        /// <returns><code>true</code> if successful, <code>false</code> otherwise.</returns>
        bool Save(string keyId, string serializedKey);

        /// <summary>
        /// Loads the serialized key with the given keyId.  The key is cached.
        /// </summary>
        /// <param name="keyId">The UID of the key.</param>
        /// <returns>The serialized key if found, otherwise <code>null</code>.</returns>
        string Load(string keyId);

        /// <summary>
        /// Delete the key from the persistent store and remove it from the cache.
        /// </summary>
        /// <param name="keyId">The UID of the key.</param>
        void Delete(string keyId);

        /// <summary>
        /// Checks if a key is present. 
        /// </summary>
        /// <param name="keyId"></param>
        /// <returns></returns>
        bool IsKeyPresent(string keyId);

        /// <summary>
        /// Creates a new instance of this container using the specified backup parameter
        /// </summary>
        /// <param name="backupType">The backup type to set</param>
        /// <param name="backupInterval">Interval after which data should be persisted in milliseconds</param>
        void SetBackupType(BackupType backupType, int backupInterval = 0);

        /// <summary>
        /// TimeSpan form of the interval, given in milliseconds when the int overload is used.
        /// </summary>
        void SetBackupType(BackupType backupType, TimeSpan backupInterval);

        /// <summary>
        /// After a restore, call FinalizeRestoreDatabase or RollbackDatabase.
        /// </summary>
        bool RestoreDatabaseFromBackup();

        /// <summary>
        /// Returns true only when a backup copy was started.
        /// </summary>
        bool ProcessBackupDatabase();

        /// <summary>
        /// Puts back the data saved before the last restore.
        /// </summary>
        bool RollbackDatabase();

        /// <summary>
        /// Keeps the restored data and removes the temp copy and backup file.
        /// </summary>
        bool FinalizeRestoreDatabase();
    }
}
