using System;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    /// <summary>
    /// Describes an object that supports keyed access to binary objects
    /// </summary>
    public interface IKeyStorage : IDisposable
    {
        /// <summary>
        /// Names the storage kind that backs this instance.
        /// </summary>
        string StorageType { get; }

        /// <summary>
        /// Tests the existence of a key identified by the specified keyId
        /// </summary>
        /// <param name="keyId">The identifier of the key to test for existence</param>
        /// <returns>Whether the key exists in this storage</returns>
        bool KeyExists(string keyId);

        /// <summary>
        /// Keys are stored already serialized; the bool reports success.
        /// </summary>
        bool SaveKey(string keyId, string serializedKey);

        /// <summary>
        /// Returns the serialized key for the identifier.
        /// </summary>
        string LoadKey(string keyId);

        /// <summary>
        /// Deletes the key from this storage
        /// </summary>
        /// <param name="keyId">The identifier of the key to delete</param>
        void DeleteKey(string keyId);

        /// <summary>
        /// Initializes this storage for use
        /// </summary>
        void Initialize();

        /// <summary>
        /// Backup interval is in milliseconds; zero keeps the default.
        /// </summary>
        void SetBackupType(BackupType backupType, int backupInterval = 0);

        /// <summary>
        /// Returns true only when a backup copy was started.
        /// </summary>
        bool ProcessBackupDatabase();

        /// <summary>
        /// A restore should end with FinalizeRestoreDatabase to keep it or RollbackDatabase to undo
        /// it.
        /// </summary>
        bool RestoreDatabaseFromBackup();

        bool RollbackDatabase();

        bool FinalizeRestoreDatabase();
    }
}
