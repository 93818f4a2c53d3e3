/*
 * Manages named stores kept in a database under one directory. Initialize validates the directory
 * and creates the data-access object; every other operation throws
 * SecureStorageNotInitializedException until it has run, and again after Dispose. Creating,
 * deleting and opening a store each first ask StoreExists, then call the data-access layer, and
 * hand back TableStore objects that share the same data-access instance. Failures are logged and
 * rewrapped in operation-specific exceptions, while exceptions already of that type are rethrown
 * unchanged so they are not wrapped twice. Backup, restore, rollback and version calls pass
 * straight through with the same guard.
 */
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using System;
using System.IO;
using System.Runtime.Versioning;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    [SupportedOSPlatform("windows")]
    internal class DbDataStorage : IStorageContainer, IDisposable
    {
        private readonly ILogger _Log;
        /// <summary>
        /// Null until Initialize runs and again after Dispose. Every public member other than the
        /// constructor, Initialize and Dispose checks it first.
        /// </summary>
        private IDbDataAccess _dataAccess;
        private readonly string _DataStoreDirectory;
        /// <summary>
        /// Makes Dispose idempotent.
        /// </summary>
        private bool _disposedValue;

        public static string StorageType => nameof(DbDataStorage);

        public DbDataStorage(string dataStoreDirectory, ILogger log)
        {
            _Log = log;
            _DataStoreDirectory = dataStoreDirectory;
        }

        [SupportedOSPlatform("windows")]
        public void Initialize()
        {
            // A null or empty directory is reported as NullReferenceException before any
            // file-system access.
            if (_DataStoreDirectory == null || String.IsNullOrEmpty(_DataStoreDirectory))
                throw new NullReferenceException("_DataStoreDirectory is null or empty");
            var DataStoreDir = new DirectoryInfo(_DataStoreDirectory);

            if (!DataStoreDir.Exists)
            {
                _Log?.LogError("Directory provided for DB data storage does not exist.");
                throw new DirectoryNotFoundException($"Directory {DataStoreDir.FullName} provided for DB data storage does not exist.");
            }

            // Runs after the existence check and before the data-access object is built. If a
            // redirection is detected, RedirectionDetectionException leaves the storage
            // uninitialized; an access-denied result from the check is let through.
            PathRedirectionHelper.CheckForPathRedirection(DataStoreDir.FullName);

            // The full path, not the caller's possibly relative string, is handed on.
            _dataAccess = new DbDataAccess(DataStoreDir.FullName, _Log);
        }

        public IStore CreateStore(string storeName, string keyId)
        {
            if (_dataAccess == null) throw new SecureStorageNotInitializedException();
            // StoreExists returns false when its query throws, so a failing query lets creation go
            // on to Create.
            if (StoreExists(storeName)) throw new StoreAlreadyExistsException(storeName);

            try
            {

                // A false result becomes a plain exception, which the general catch below wraps as
                // FailedToCreateStoreException.
                if (_dataAccess.Create(storeName, keyId) == false)
                    throw new Exception($"Error creating Store {storeName}");

                // The returned store shares this instance's data-access object rather than getting
                // its own.
                return new TableStore(storeName, keyId, _dataAccess, _Log);
            }
            catch (FailedToCreateStoreException ex)
            {
                _Log?.LogException(ex);
                throw;
            }
            catch (Exception ex)
            {
                _Log?.LogException(ex);
                throw new FailedToCreateStoreException(storeName, ex);
            }
        }

        public void DeleteStore(string storeName)
        {
            if (_dataAccess == null) throw new SecureStorageNotInitializedException();
            // Whitespace-only names are rejected here; CreateStore and OpenStore have no such
            // check of their own.
            if (string.IsNullOrWhiteSpace(storeName)) throw new ArgumentNullException(nameof(storeName));
            // Because StoreExists swallows errors, a failing existence query shows up here as
            // StoreNotFoundException, not as a delete failure.
            if (!StoreExists(storeName)) throw new StoreNotFoundException(storeName);

            try
            {
                _dataAccess.Delete(storeName);
            }
            catch (FailedToDeleteStoreException ex)
            {
                _Log?.LogException(ex);
                throw;
            }
            catch (Exception ex)
            {
                _Log?.LogException(ex);
                throw new FailedToDeleteStoreException(storeName, ex);
            }
        }
        public void DeleteStore(IStore store)
        {
            if (store == null) throw new ArgumentNullException(nameof(store));
            // Delegates by name, so the same guards and wrapping apply.
            DeleteStore(store.Name);
        }

        public IStore OpenStore(string storeName)
        {
            if (_dataAccess == null) throw new SecureStorageNotInitializedException();
            if (!StoreExists(storeName)) throw new StoreNotFoundException(storeName);
            try
            {
                _dataAccess.Open(storeName);

                // The cast relies on Initialize having created a DbDataAccess. The metadata read
                // back goes into the TableStore constructor slot that CreateStore fills with the
                // key id.
                var dbData = ((DbDataAccess)_dataAccess).GetStoreMetaData(storeName);
                return new TableStore(storeName, dbData, _dataAccess, _Log);
            }
            catch (FailedToOpenStoreException ex)
            {
                _Log?.LogException(ex);
                throw;
            }
            catch (Exception ex)
            {
                _Log?.LogException(ex);
                throw new FailedToOpenStoreException(storeName, ex);
            }
        }

        public bool StoreExists(string storeName)
        {
            if (_dataAccess == null) throw new SecureStorageNotInitializedException();

            bool exists = false;
            try
            {
                exists = _dataAccess.Exists(storeName);
            }
            catch (Exception ex)
            {
                // Errors are logged and reported as "does not exist" instead of being thrown.
                _Log?.LogException($"Exception while checking on the existence of store: \"{storeName}\"", ex);
            }
            return exists;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposedValue) return;

            // Only managed cleanup is done; with no finalizer, the false path just marks the
            // object disposed.
            if (disposing)
            {
                _dataAccess?.Dispose();
                // Clearing the field makes later calls throw SecureStorageNotInitializedException
                // instead of using a disposed object.
                _dataAccess = null;
            }

            _disposedValue = true;
        }

        public void Dispose() => Dispose(true);

        public void SetBackupType(BackupType backupType, int backupInterval = 0)
        {
            if (_dataAccess == null) throw new SecureStorageNotInitializedException();
            try
            {
                // The interval is passed through unchanged; the TimeSpan overload below feeds this
                // same call a value in milliseconds.
                _dataAccess.SetBackupType(backupType, backupInterval);
            }
            catch (Exception ex)
            {
                _Log?.LogException(ex);
                throw new FailedToSetBackupTypeException(StorageType, ex);
            }
        }

        public void SetBackupType(BackupType backupType, TimeSpan backupInterval)
        {
            if (_dataAccess == null) throw new SecureStorageNotInitializedException();
            try
            {
                // Convert.ToInt32 rounds the millisecond total to the nearest integer, so
                // TimeSpan.FromMinutes(5) gives 300000. Intervals above int.MaxValue milliseconds
                // (about 24.8 days) overflow, and that OverflowException is wrapped as
                // FailedToSetBackupTypeException.
                _dataAccess.SetBackupType(backupType, Convert.ToInt32(backupInterval.TotalMilliseconds));
            }
            catch (Exception ex)
            {
                _Log?.LogException(ex);
                throw new FailedToSetBackupTypeException(StorageType, ex);
            }
        }

        /// <summary>
        /// Restore, process, rollback and finalize all return the data-access result unchanged;
        /// only exceptions are logged and wrapped with the storage type name.
        /// </summary>
        public bool RestoreDatabaseFromBackup()
        {
            if (_dataAccess == null) throw new SecureStorageNotInitializedException();
            try
            {
                return _dataAccess.RestoreDatabaseFromBackup();
            }
            catch (Exception ex)
            {
                _Log?.LogException($"{nameof(RestoreDatabaseFromBackup)} threw exception", ex);
                throw new FailedToRestoreDatabaseFromBackupException(StorageType, ex);
            }
        }

        public bool ProcessBackupDatabase()
        {
            if (_dataAccess == null) throw new SecureStorageNotInitializedException();
            try
            {
                return _dataAccess.ProcessBackupDatabase();
            }
            catch (Exception ex)
            {
                _Log?.LogException($"{nameof(ProcessBackupDatabase)} threw exception", ex);
                throw new FailedToProcessBackupDatabaseException(StorageType, ex);
            }
        }

        public bool RollbackDatabase()
        {
            if (_dataAccess == null) throw new SecureStorageNotInitializedException();
            try
            {
                return _dataAccess.RollbackDatabase();
            }
            catch (Exception ex)
            {
                _Log?.LogException($"{nameof(RollbackDatabase)} threw exception", ex);
                throw new FailedToRollbackDatabaseException(StorageType, ex);
            }
        }

        public bool FinalizeRestoreDatabase()
        {
            if (_dataAccess == null) throw new SecureStorageNotInitializedException();
            try
            {
                return _dataAccess.FinalizeRestoreDatabase();
            }
            catch (Exception ex)
            {
                _Log?.LogException($"{nameof(FinalizeRestoreDatabase)} threw exception", ex);
                throw new FailedToFinalizeRestoreDatabaseException(StorageType, ex);
            }
        }

        public int GetDBVersion()
        {
            if (_dataAccess == null) throw new SecureStorageNotInitializedException();
            // Both version getters cast the data-access value to int and, unlike the backup calls,
            // have no try/catch, so errors propagate as raised.
            return (int)_dataAccess.CurrentDbVersion;
        }

        public int GetDataVersion()
        {
            if (_dataAccess == null) throw new SecureStorageNotInitializedException();
            return (int)_dataAccess.CurrentDataVersion;
        }
    }
}
