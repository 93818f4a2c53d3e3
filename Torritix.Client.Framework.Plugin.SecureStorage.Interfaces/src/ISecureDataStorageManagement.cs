using System;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Interfaces
{
    /// <summary>
    /// Backup and restore of the databases behind a secure data storage.
    /// </summary>
    public interface ISecureDataStorageManagement
    {
        void SetBackupType(BackupType backupType, int backupInterval = 0);

        void SetBackupType(BackupType backupType, TimeSpan backupInterval);

        bool RestoreDatabaseFromBackup();

        bool RollbackDatabase();

        bool FinalizeRestoreDatabase();
    }
}
