/*
 * Contract for versioned, named stores of protected string data in a database. Callers create,
 * open and delete stores and add, update, get, list and delete entries by store and data name. It
 * also covers setting a backup type and triggering, restoring, rolling back and finalizing
 * backups.
 */
using System;
using System.Collections.Generic;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    internal interface IDbDataAccess : IDisposable
    {
        long CurrentDbVersion { get; }

        long CurrentDataVersion { get; }

        long GetStoreVersion(string storeName);

        long GetStoreDataVersion(string storeName, string dataName);

        bool Create(string storeName, string keyId);

        bool Exists(string storeName);

        void Open(string storeName);

        void Delete(string storeName, string dataName);

        void Delete(string storeName);

        void Add(string storeName, string dataName, string createdTime, string updatedTime, string protectedData);

        int Update(string storeName, string dataName, string updatedTime, string protectedData);

        IStoreData Get(string storeName, string dataName);

        void SetBackupType(BackupType backupType, int backupInterval = 0);

        void SetBackupType(BackupType backupType, TimeSpan backupInterval);

        /// <summary>
        /// Restore, rollback and finalize are named like the steps IBackup exposes and return
        /// success as a bool.
        /// </summary>
        bool RestoreDatabaseFromBackup();

        bool ProcessBackupDatabase();

        bool RollbackDatabase();

        bool FinalizeRestoreDatabase();

        IList<string> GetDataNames(string storeName);

        int UpdateStoreVersion(string storeName, string version);
    }
}
