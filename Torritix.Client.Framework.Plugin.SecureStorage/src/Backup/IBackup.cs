using System;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;

namespace Torritix.Client.Framework.Plugin.SecureStorage.Backup
{
    /// <summary>
    /// Backup lifecycle: InitBackup, periodic copies, then restore followed by finalize or
    /// rollback, and purge.
    /// </summary>
    internal interface IBackup : IDisposable
    {
        /// <summary>
        /// Restore data base from backup
        /// </summary>
        /// <returns></returns>
        bool RestoreDbFromBackup();

        /// <summary>
        /// Initialize Back up 
        /// </summary>
        /// <param name="backupType"></param>
        /// <param name="backupInterval"></param>
        bool InitBackup(BackupType backupType, int backupInterval = 0);

        /// <summary>
        /// TimeSpan form of the interval, converted to whole milliseconds.
        /// </summary>
        bool InitBackup(BackupType backupType, TimeSpan backupInterval);

        /// <summary>
        /// Waits for pending copies before deleting backup files.
        /// </summary>
        void PurgeBackup();

        /// <summary>
        /// Restores the original database in case of any exceptions or errors and throws the exceptiion or error to the caller
        /// </summary>
        /// <returns></returns>
        bool RollbackDatabase();

        /// <summary>
        /// Returns false when the temp copy or the backup file is missing.
        /// </summary>
        bool FinalizeRestoreDatabase();
    }
}
