/*
 * Persists serialized keys through a directory-backed key access layer and exposes backup,
 * restore, rollback and finalize operations on it. The constructor only records the directory and
 * logger. Initialize must run before any other member: it validates the directory, runs the path
 * redirection check, and only then creates the KeyAccess object that every key and backup method
 * forwards to. Key methods validate the id and use KeyExists to confirm presence or absence before
 * calling the access layer. Any failure the access layer raises is logged and rethrown wrapped in
 * a storage-specific exception, and Dispose releases the access layer once.
 */
using System;
using System.IO;
using System.Runtime.Versioning;
using Torritix.Client.Framework.Plugin.SecureStorage.Exceptions;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    class DbKeyStorage : IKeyStorage
    {
        private readonly ILogger _Log;
        /// <summary>
        /// Null until Initialize succeeds. While it is null, the backup methods throw
        /// SecureStorageNotInitializedException directly, and the key methods throw it through
        /// their KeyExists call.
        /// </summary>
        private IKeyAccess _keyAccess;

        /// <summary>
        /// Kept exactly as given; it is resolved to a full path only inside Initialize.
        /// </summary>
        private readonly string _KeyDirectory;

        #region IDisposable Support

        /// <summary>
        /// Guards Dispose(bool) so that the access layer is disposed at most once.
        /// </summary>
        private bool _disposedValue = false;

        #endregion

        /// <summary>
        /// Passed into the backup and restore failure exceptions to name the storage that failed.
        /// </summary>
        public string StorageType => "DbKeyStorage";

        public DbKeyStorage(String keyDirectory, ILogger log)
        {
            _Log = log;
            _KeyDirectory = keyDirectory;
        }

        /// <summary>
        /// Initialize this key storage. 
        /// </summary>
        [SupportedOSPlatform("windows")]
        public void Initialize()
        {
            // A null or empty directory stops initialization here and leaves _keyAccess null, so
            // later calls report the storage as not initialized.
            if (_KeyDirectory == null || String.IsNullOrEmpty(_KeyDirectory))
            {
                throw new NullReferenceException("_KeyDirectory is null or empty");
            }
            // The existence check and everything after it use the resolved full path, so a
            // relative directory is taken relative to the process working directory.
            var dataDir = new DirectoryInfo(_KeyDirectory);
            if (!dataDir.Exists)
            {
                _Log?.LogError("Directory provided for DB data storage does not exist.");
                throw new DirectoryNotFoundException("Directory " + dataDir.FullName + " provided for DB data storage does not exist.");
            }

            // The redirection check runs on the full path. Any exception it throws leaves
            // Initialize without creating the access layer.
            PathRedirectionHelper.CheckForPathRedirection(dataDir.FullName);

            // The access layer is created only after every check above has passed.
            _keyAccess = new KeyAccess(dataDir.FullName, _Log);
        }
        #region IKeyStorage Implementation
        public void DeleteKey(string keyId)
        {
            if (String.IsNullOrWhiteSpace(keyId))
            {
                throw new ArgumentNullException(nameof(keyId));
            }

            // KeyExists also performs the not-initialized check, so a missing access layer is
            // reported before a missing key.
            if (!KeyExists(keyId))
            {
                throw new KeyNotFoundException(keyId);
            }

            // Any failure from the access layer is logged with the key id and rethrown as
            // KeyLoadException, with the original exception as the inner one.
            try
            {
                _keyAccess.Delete(keyId);
            }
            catch (Exception ex)
            {
                _Log?.LogError("Failed to delete key id \"" + keyId + "\"!");
                throw new KeyLoadException(keyId, ex);
            }
        }

        public bool KeyExists(string keyId)
        {
            if (String.IsNullOrWhiteSpace(keyId))
            {
                throw new ArgumentNullException(nameof(keyId));
            }

            if(_keyAccess == null)
            {
                throw new SecureStorageNotInitializedException();
            }
            return _keyAccess.IsKeyPresent(keyId);
        }

        public string LoadKey(string keyId)
        {
            if (String.IsNullOrWhiteSpace(keyId))
            {
                throw new ArgumentNullException(nameof(keyId));
            }

            // The existence check comes first, so an unknown id raises KeyNotFoundException rather
            // than reaching the access layer.
            if (!KeyExists(keyId))
            {
                throw new KeyNotFoundException(keyId);
            }

            try
            {
                return _keyAccess.Load(keyId);
            }
            catch (Exception ex)
            {
                _Log?.LogError("Failed to load key id \"" + keyId + "\" from file!");
                throw new KeyLoadException(keyId, ex);
            }
        }

        public bool SaveKey(string keyId, string serializedKey)
        {
            if (String.IsNullOrWhiteSpace(keyId))
            {
                throw new ArgumentNullException(nameof(keyId));
            }

            if (String.IsNullOrWhiteSpace(serializedKey))
            {
                throw new ArgumentNullException(nameof(serializedKey));
            }

            // Saving never overwrites. An existing id raises KeyAlreadyExistsException, so
            // replacing a key takes a DeleteKey call first.
            if (KeyExists(keyId))
            {
                throw new KeyAlreadyExistsException(keyId);
            }

            try
            {
                // The bool returned by the access layer is passed back unchanged; exceptions from
                // it become KeySaveException.
                return _keyAccess.Save(keyId, serializedKey);
            }
            catch (Exception ex)
            {
                _Log?.LogError("Failed to store key id \"" + keyId + "\" to file!");
                throw new KeySaveException(keyId, ex);
            }
        }

        /// <summary>
        /// Change the backup type for this key storage.
        /// </summary>
        /// <param name="backupType">See <see cref="BackupType"/></param>
        /// <param name="backupInterval">Backup delay passed on to the key access layer.</param>
        public void SetBackupType(BackupType backupType, int backupInterval = 0)
        {
            // After this check _keyAccess is non-null, so the null-conditional call below always
            // reaches the access layer.
            if(_keyAccess == null)
            {
                throw new SecureStorageNotInitializedException();
            }
            try
            {
                _keyAccess?.SetBackupType(backupType, backupInterval);
            }
            catch (Exception ex)
            {
                _Log?.LogException("SetBackupType threw exception", ex);
                throw new FailedToSetBackupTypeException(StorageType, ex);
            }
        }

        /// <summary>
        /// Restore database from backup.
        /// </summary>
        public bool RestoreDatabaseFromBackup()
        {
            if (_keyAccess == null)
            {
                throw new SecureStorageNotInitializedException();
            }
            try
            {
                _keyAccess?.RestoreDatabaseFromBackup();
            }
            catch(Exception ex)
            {
                _Log?.LogException("RestoreDatabaseFromBackup threw exception", ex);
                throw new FailedToRestoreDatabaseFromBackupException(StorageType, ex);
            }
            // Returns true whenever the access layer call completes; a failure surfaces as an
            // exception, never as false. The same pattern holds for rollback, finalize and backup
            // processing.
            return true;
        }

        /// <summary>
        /// Rollback database in case of failed initialization after RestoreDatabasefromBackup
        /// </summary>
        public bool RollbackDatabase()
        {
            if (_keyAccess == null)
            {
                throw new SecureStorageNotInitializedException();
            }
            try
            {
                _keyAccess.RollbackDatabase();
            }
            catch (Exception ex)
            {
                _Log?.LogException("RollbackDatabase threw exception", ex);
                throw new FailedToRollbackDatabaseException(StorageType, ex);
            }
            return true;
        }

        /// <summary>
        /// Finalize database restore
        /// </summary>
        public bool FinalizeRestoreDatabase()
        {
            if (_keyAccess == null)
            {
                throw new SecureStorageNotInitializedException();
            }
            try
            {
                _keyAccess.FinalizeRestoreDatabase();
            }
            catch (Exception ex)
            {
                _Log?.LogException("FinalizeRestoreDatabase threw exception", ex);
                throw new FailedToFinalizeRestoreDatabaseException(StorageType, ex);
            }
            return true;
        }

        public bool ProcessBackupDatabase()
        {
            if (_keyAccess == null)
            {
                throw new SecureStorageNotInitializedException();
            }
            try
            {
                _keyAccess.ProcessBackupDatabase();
            }
            catch (Exception ex)
            {
                _Log?.LogException("ProcessBackupDatabase threw exception", ex);
                throw new FailedToProcessBackupDatabaseException(StorageType, ex);
            }
            return true;
        }

        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Only a disposing call releases the access layer. The flag is set either way, so any
        /// later call returns at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposedValue)
            {
                return;
            }
            if (disposing)
            {
                _keyAccess?.Dispose();
            }

            _disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
