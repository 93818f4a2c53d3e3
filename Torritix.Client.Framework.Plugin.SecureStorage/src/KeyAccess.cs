using Torritix.Client.Framework.Plugin.SecureStorage.DataEncryption.DataStorage;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.MicrosoftWrapperClasses;
using Microsoft.Data.Sqlite;
using SQLitePCL;
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Versioning;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    /// <summary>
    /// This will be used to store, load and delete the serialized secure key by using sqlite.
    /// </summary>
    internal class KeyAccess : IKeyAccess, IDisposable
    {
        /// <summary>DB version for our keystore</summary>
        private const long _CurrentDbVersion = 1;

        /// <summary>DB extension for our keystore file</summary>
        private const string _KeyStorageContainerExtension = "sqlite";
        /// <summary>
        /// A unique key tied to the application/product.
        /// </summary>
        private const string _KeyStorageContainerName = "KeyStore";

        /// <summary>
        /// This is the name of the db table with the file name as Key and serialized secure key as data.
        /// </summary>
        private const string _MetadataStoreName = "KeyStoreDetails";

        /// <summary>
        /// Shared context, created on the first GetDbContext call and reused afterwards.
        /// UpgradeVersionFrom0To1 and SetBackupType use it directly rather than through the
        /// per-call wrapper.
        /// </summary>
        private ISqLiteContext _globalContext;

        /// <summary>
        /// Last value passed to SetBackupType; None means no backup object is kept.
        /// </summary>
        private BackupType _backupType;

        /// <summary>
        /// Null until SetBackupType receives a type other than None, and set back to null when it
        /// later receives None.
        /// </summary>
        private Backup.DatabaseBackup? _databaseBackup;

        /// <summary>
        /// Handed to each per-operation LockContext built in GetDbContext.
        /// </summary>
        private readonly object _KeyDbLock = new object();

        /// <summary>
        /// Built once in the constructor from KeyFileName and used when the shared context is first
        /// created.
        /// </summary>
        public string ConnectionString { get; }

        /// <summary>
        /// Logging Service
        /// </summary>
        private readonly ILogger? _Log = null;

        /// <summary>
        /// Passed to AclsHelper when the container file's access rules are set.
        /// </summary>
        private readonly IFileSystemWrapper _FileSystemWrapper;

        /// <summary>
        /// The constructor's keyStorePath; it is also given to DatabaseBackup.
        /// </summary>
        public string StorageDirectory = string.Empty;
        /// <summary>
        /// Full path of the container file, or empty if CreateDbFileName failed.
        /// </summary>
        public string KeyFileName = string.Empty;

        /// <summary>
        /// _keyStore constructor
        /// </summary>
        /// <param name="keyStorePath">the path to the storage folder</param>
        /// <param name="log">Logging mechanism</param>
        [SupportedOSPlatform("windows")]
        public KeyAccess(string keyStorePath, ILogger? log)
        {
            // An empty path is rejected the same way as null, both with ArgumentNullException.
            if (string.IsNullOrEmpty(keyStorePath))
            {
                throw new ArgumentNullException(nameof(keyStorePath));
            }

            _Log = log;

            StorageDirectory = keyStorePath;

            _FileSystemWrapper = new FileSystemWrapper();

            // Example: keyStorePath "dir" gives "dir\KeyStore.sqlite" on Windows.
            KeyFileName = CreateDbFileName(keyStorePath, log);

            // Must be set before UpdateDatabase, because GetDbContext creates the shared context
            // from it.
            ConnectionString = SqLiteContext.CreateConnectionString(KeyFileName);

            // Runs the whole create-and-migrate sequence; a failure there is logged and then
            // propagates out of the constructor.
            UpdateDatabase();
        }

        /// <summary> Creates the name of the database. </summary>
        /// <param name="storageDirectory">The directory.</param>
        /// <param name="log">The log.</param>
        private static string CreateDbFileName(string storageDirectory, ILogger? log)
        {
            try
            {
                // The name is fixed, so each directory holds at most one key store file.
                return Path.Combine(storageDirectory, $"{_KeyStorageContainerName}.{_KeyStorageContainerExtension}");
            }
            catch (Exception e)
            {
                if (log != null)
                {
                    log.LogException("CreateDbFileName", e);
                }

                // Any exception from Path.Combine is logged and turned into an empty file name
                // instead of being thrown.
                return string.Empty;
            }
        }

        /// <summary> Updates the database. </summary>
        [SupportedOSPlatform("windows")]
        private void UpdateDatabase()
        {
            _Log?.LogDebug($"UpdateDatabase  - Entering: {KeyFileName}");
            try
            {
                CreateKeyStoreContainer();
                SetJournalModeAndSynchronous();

                // A fresh file has no table. CreateKeyStoreTable creates it with KeyData already
                // present and sets user_version to 1, so the version check below finds nothing to
                // migrate.
                if (!TableExists(_MetadataStoreName))
                {
                    _Log?.LogInfo("UpdateDatabase - Creating key store table");
                    CreateKeyStoreTable();
                }

                using (var context = GetDbContext())
                {
                    long dbVersion = GetUserVersionFromDb(context);
                    if (dbVersion < _CurrentDbVersion)
                    {
                        _Log?.LogDebug($"UpdateDatabase - Begin DB update process: from version {dbVersion} to version {_CurrentDbVersion} for '{KeyFileName}'");
                        // Steps up one version at a time. With _CurrentDbVersion at 1, a version-0
                        // file runs UpgradeVersionFrom0To1 once and leaves the loop at 1.
                        while (dbVersion < _CurrentDbVersion)
                        {
                            if (dbVersion == 0)
                            {
                                UpgradeVersionFrom0To1();
                                dbVersion++;
                                _Log?.LogInfo($"UpdateDatabase - UpgradeVersion from 0 to 1 : {KeyFileName}");
                            }
                        }

                        // The version is written once, after all steps, and then read back. A
                        // mismatch is only logged as a warning, not thrown.
                        SetUserVersionToDb(context, dbVersion);
                        long newDbVersion = GetUserVersionFromDb(context);
                        if (newDbVersion != dbVersion)
                        {
                            _Log?.LogWarning($"UpdateDatabase - Failed to update DB version to {dbVersion}. Stored version is {newDbVersion}: {KeyFileName}");
                        }
                    }
                    else if (dbVersion == _CurrentDbVersion)
                    {
                        // No upgrades to perform but it tells us the app is working with this vesion direction
                        _Log?.LogDebug($"UpdateDatabase - DB version {dbVersion} is already current for '{KeyFileName}'");
                    }
                    else
                    {
                        // Old version of library but with new version reflected in database file
                        _Log?.LogWarning($"UpdateDatabase - DB version {dbVersion} is ahead of expected version {_CurrentDbVersion} for '{KeyFileName}'");
                    }

                    _Log?.LogDebug($"UpdateDatabase - Vacuuming database: {KeyFileName}");
                    // VACUUM runs on every construction, whether or not a migration happened, and
                    // rebuilds the file to drop free pages.
                    context.Command.CommandText = "VACUUM";
                    context.Command.ExecuteNonQuery();
                    _Log?.LogDebug($"UpdateDatabase - Vacuuming complete.");
                }

                _Log?.LogDebug($"UpdateDatabase - Exiting: {KeyFileName}");
            }
            catch (Exception e)
            {
                _Log?.LogException("UpdateDatabase", e);
                // Rethrows the original exception after logging so the constructor's caller sees
                // the real cause.
                throw;
            }
        }

        /// <summary>
        /// Creates the shared context once, passing the static Open callback. It then returns a
        /// fresh wrapper pairing that context with a LockContext over _KeyDbLock, which callers
        /// dispose in a using block after each operation.
        /// </summary>
        private ISqLiteContext GetDbContext()
        {
            if (_globalContext == null)
            {
                _globalContext = new SqLiteContext(ConnectionString, null, _Log, Open, true);
            }

            return new SqLiteContext(_globalContext, new LockContext(_KeyDbLock));
        }

        /// <summary>
        /// This method sets the user_version to inform the code what DB schema this file was created with.
        /// </summary>
        /// <param name="context">sqlite database context</param>
        /// <param name="revision">user_version to set</param>
        private static void SetUserVersionToDb(ISqLiteContext context, long revision)
        {
            context.Command.CommandText = $"PRAGMA user_version = {revision}";
            context.Command.ExecuteNonQuery();
        }

        /// <summary>
        /// This method returns the user_version from stored DB, this indicates our DB schema version.
        /// </summary>
        /// <param name="context">sqlite database context</param>
        /// <returns>user_schema version otherwise zero</returns>
        private long GetUserVersionFromDb(ISqLiteContext context)
        {
            context.Command.CommandText = "PRAGMA user_version";
            // ExecuteScalar gives null when no row comes back, which is treated as version 0.
            object? versionObject = context.Command.ExecuteScalar();
            if (versionObject == null)
            {
                _Log?.LogDebug($"GetUserVersionFromDb - user_version is not present in database {KeyFileName}");
                return 0;
            }

            return (long)versionObject;
        }

        /// <summary>
        /// This method carries the v0 upto v1 db schema migration.
        /// </summary>
        private void UpgradeVersionFrom0To1()
        {
            // Returns early when KeyData already exists, for example in a table made by
            // CreateKeyStoreTable, so the ALTER does not fail with a duplicate column error.
            if (ColumnExistsInTable(_globalContext, _MetadataStoreName, "KeyData"))
            {
                return;
            }

            // The size is 1048576 (1024 * 1024), the same as in CreateKeyStoreTable; SQLite does
            // not enforce varchar lengths.
            string upgradeCommand = $"ALTER TABLE {_MetadataStoreName} ADD COLUMN [KeyData] varchar({1024 * 1024})";
            // Runs on the shared context directly, not through a wrapper from GetDbContext.
            _globalContext.Command.CommandText = upgradeCommand;
            _globalContext.Command.ExecuteNonQuery();
            _Log?.LogDebug("KeyAccess - UpgradeVersionFrom0to1 -- Upgraded Done. ");
        }

        private static bool ColumnExistsInTable(ISqLiteContext context, string tableName, string columnName)
        {
            // Reads the CREATE TABLE text stored in sqlite_master for the table; any match of the
            // column name within that text counts as present.
            context.Command.CommandText = "SELECT sql FROM sqlite_master where tbl_name= @tableName";
            context.Command.Parameters.AddOrUpdateWithValue("@tableName", tableName);
            object? responseObject = context.Command.ExecuteScalar();
            if (responseObject == null)
            {
                // No row means the table does not exist, so the column is reported as missing.
                return false;
            }

            string? columnDefinition = responseObject.ToString();
            if (string.IsNullOrEmpty(columnDefinition))
            {
                return false;
            }

            return columnDefinition.Contains(columnName);
        }

        /// <summary>
        /// Connection-open callback handed to the shared context; a null connection is ignored.
        /// </summary>
        private static void Open(SqliteConnection? connection)
        {
            connection?.Open();
        }

        /// <summary>
        /// backupInterval is in milliseconds, as the TimeSpan overload shows. A type other than
        /// None builds a DatabaseBackup on the shared connection and registers its handlers. None,
        /// when a backup exists, unregisters the handlers, calls PurgeBackup and drops the backup.
        /// None with no backup only records the type.
        /// </summary>
        public void SetBackupType(BackupType backupType, int backupInterval = 0)
        {
            _backupType = backupType;
            if (_backupType != BackupType.None)
            {
                // Uses _globalContext, which the constructor has already created through
                // UpdateDatabase.
                _databaseBackup = new Backup.DatabaseBackup(
                    StorageDirectory,
                    KeyFileName,
                    _KeyStorageContainerName,
                    _KeyStorageContainerExtension,
                    _globalContext,
                    _Log);

                // The backup is initialized before the hooks are attached, so it is ready when the
                // first event arrives.
                _databaseBackup.InitBackup(backupType, backupInterval);

                // Hook up backup handlers
                raw.sqlite3_update_hook(_globalContext.Connection.Handle, _databaseBackup.OnUpdateEvent, null);
                // Besides the native row-change hook registered on the connection handle just
                // above, the backup also follows the connection's open and close events.
                _globalContext.Connection.StateChange += _databaseBackup.OnStateChange;
            }
            else if (_databaseBackup != null)
            {
                // A null callback clears the native update hook. Both handlers are removed before
                // the backup is purged and disposed, so no further events reach it.
                raw.sqlite3_update_hook(_globalContext.Connection.Handle, (delegate_update)null, null);
                _globalContext.Connection.StateChange -= _databaseBackup.OnStateChange;
                _databaseBackup?.PurgeBackup();
                _databaseBackup?.Dispose();
                _databaseBackup = null;
            }
        }

        public void SetBackupType(BackupType backupType, TimeSpan backupInterval)
        {
            // Example: 1.5 seconds becomes 1500 ms. Convert.ToInt32 rounds fractional milliseconds
            // and throws OverflowException above Int32.MaxValue ms, about 24.8 days.
            SetBackupType(backupType, Convert.ToInt32(backupInterval.TotalMilliseconds));
        }

        [SupportedOSPlatform("windows")]
        private void CreateKeyStoreContainer()
        {
            if (!File.Exists(KeyFileName))
            {
                try
                {
                    // The redirection check runs before the file is created. Any failure,
                    // including one from the check, is rethrown as
                    // FailedToCreateStorageContainerException.
                    PathRedirectionHelper.CheckForPathRedirection(KeyFileName);
                    // Create a file of zero length
                    File.Create(KeyFileName).Close();
                }
                catch (Exception ex)
                {
                    _Log?.LogException("Error while creating key storage container " + KeyFileName, ex);
                    throw new FailedToCreateStorageContainerException(KeyFileName, ex);
                }

                _Log?.LogInfo("CreateKeyStoreContainer - New DB created " + KeyFileName);
            }

            try
            {
                // ACLs are applied on every construction, to new and existing files alike, with
                // the redirection check repeated first.
                PathRedirectionHelper.CheckForPathRedirection(KeyFileName);
                AclsHelper.SetFileAccessControlRules(KeyFileName, _Log, _FileSystemWrapper);
            }
            catch (Exception ex)
            {
                _Log?.LogException("Error while updating ACLs for key storage container " + KeyFileName, ex);
                throw new FailedToCreateStorageContainerException(KeyFileName, ex);
            }
        }

        private bool TableExists(string tableName)
        {
            try
            {
                using (var context = GetDbContext())
                {
                    // type='table' restricts the match to tables, so an index or view with the
                    // same name does not count.
                    string checkCommand = $"SELECT name FROM sqlite_master where type='table' and name= @tableName";
                    context.Command.CommandText = checkCommand;
                    context.Command.Parameters.AddOrUpdateWithValue("@tableName", tableName);
                    object? responseObject = context.Command.ExecuteScalar();
                    if (responseObject == null)
                    {
                        _Log?.LogInfo("Could not find " + tableName + " table in DB " + KeyFileName);
                        return false;
                    }
                    else
                    {
                        // A row whose name is blank is also treated as absent.
                        return !string.IsNullOrWhiteSpace(responseObject.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception while checking for " + tableName + " table in DB " + KeyFileName, e);
                throw;
            }
        }

        private void CreateKeyStoreTable()
        {
            try
            {
                using (var context = GetDbContext())
                {
                    // IF NOT EXISTS keeps this harmless if the table appeared after TableExists
                    // checked. KeyId is the primary key, so a second Save with the same id fails
                    // instead of overwriting.
                    string command = $"CREATE TABLE IF NOT EXISTS {_MetadataStoreName}(KeyId varchar(255) PRIMARY KEY, KeyData varchar({1024 * 1024}))";

                    var dbCommand = context.Command;
                    dbCommand.CommandText = command;
                    dbCommand.ExecuteNonQuery();

                    // Tables made here already have the version 1 layout, so user_version is set
                    // to 1 directly and no migration runs.
                    SetUserVersionToDb(context, 1);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the version write, is wrapped without logging;
                // UpdateDatabase logs it on the way out.
                throw new FailedToCreateStoreException(_KeyStorageContainerName, ex);
            }
        }

        private void SetJournalModeAndSynchronous()
        {
            using (var context = GetDbContext())
            {
                // WAL is stored in the database file and persists across connections. synchronous
                // = 1 is NORMAL, which in WAL mode syncs at checkpoints rather than at every
                // commit.
                context.Command.CommandText = "PRAGMA journal_mode = 'wal';";
                context.Command.ExecuteNonQuery();
                context.Command.CommandText = "PRAGMA synchronous = 1 ";
                context.Command.ExecuteNonQuery();
            }
        }

        public void Delete(string keyId)
        {
            try
            {
                using (var context = GetDbContext())
                {
                    string command = $"Delete from {_MetadataStoreName} where KeyId= @keyId";

                    var dbCommand = context.Command;
                    dbCommand.CommandText = command;
                    dbCommand.Parameters.AddOrUpdateWithValue("@keyId", keyId);
                    // Exactly one row must be removed. Deleting an id that is not stored (0 rows)
                    // raises SqliteException with SQLITE_IOERR, which is logged and rethrown like
                    // any other failure.
                    if (dbCommand.ExecuteNonQuery() != 1)
                    {
                        throw new SqliteException(null, SQLitePCL.raw.SQLITE_IOERR);
                    }
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception while deleting key from db", e);
                throw;
            }
        }

        public string? Load(string keyId)
        {
            string? serializedKey = null;
            try
            {
                using (var context = GetDbContext())
                {
                    string command = $"Select KeyData from {_MetadataStoreName} where KeyId= @keyId";

                    var dbCommand = context.Command;
                    dbCommand.CommandText = command;
                    dbCommand.Parameters.AddOrUpdateWithValue("@keyId", keyId);
                    object? responseObject = dbCommand.ExecuteScalar();
                    // No matching row leaves the result null. A stored NULL KeyData comes back as
                    // DBNull, not null, so it still reaches ToString.
                    if (responseObject != null)
                    {
                        serializedKey = responseObject.ToString();
                    }
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception while Loading serialized key from db", e);
                throw;
            }

            return serializedKey;
        }

        public bool Save(string keyId, string serializedKey)
        {
            try
            {
                using (var context = GetDbContext())
                {
                    // A plain INSERT: an id already present violates the KeyId primary key and
                    // throws, which is logged and rethrown rather than returned as false.
                    string command = $"Insert into {_MetadataStoreName} (KeyId, KeyData) values (@keyId,@keyData)";

                    var dbCommand = context.Command;
                    dbCommand.CommandText = command;
                    dbCommand.Parameters.AddOrUpdateWithValue("@keyId", keyId);
                    dbCommand.Parameters.AddOrUpdateWithValue("@keyData", serializedKey);
                    // False is returned only when the insert reports a row count other than 1.
                    if (dbCommand.ExecuteNonQuery() == 1)
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception while inserting key to db", e);
                throw;
            }

            return false;
        }

        public bool IsKeyPresent(string keyId)
        {
            try
            {
                int serializedKeyCount;
                using (var context = GetDbContext())
                {
                    // count is 0 or 1 because KeyId is the primary key; SQLite column names are
                    // case-insensitive, so keyId matches KeyId.
                    var command = $"Select count(keyId) from {_MetadataStoreName} where KeyId=@keyId";
                    var dbCommand = context.Command;
                    dbCommand.CommandText = command;
                    dbCommand.Parameters.AddOrUpdateWithValue("@keyId", keyId);

                    // Converts the Int64 count to int; the culture argument has no effect on a
                    // numeric value.
                    serializedKeyCount = Convert.ToInt32(dbCommand.ExecuteScalar(), CultureInfo.CurrentCulture);
                }

                // Any count other than exactly one is reported as absent.
                if (serializedKeyCount == 1)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception while fetching key", e);
                throw;
            }

            return false;
        }

        public bool RestoreDatabaseFromBackup()
        {
            // These four methods return false when no backup is configured, because a null result
            // does not equal true.
            return _databaseBackup?.RestoreDbFromBackup() == true;
        }

        public bool ProcessBackupDatabase()
        {
            return _databaseBackup?.ProcessBackupDatabase() == true;
        }

        public bool RollbackDatabase()
        {
            return _databaseBackup?.RollbackDatabase() == true;
        }

        public bool FinalizeRestoreDatabase()
        {
            return _databaseBackup?.FinalizeRestoreDatabase() == true;
        }

        #region IDisposable

        private bool _disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Dispose()
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here without doing anything.
            if (_disposedValue)
            {
                return;
            }

            if (disposing)
            {
                // Disposes the shared context, then clears every pooled SQLite connection in the
                // process, not only this file's, and finally disposes any backup.
                _globalContext?.Dispose();
                SqliteConnection.ClearAllPools();
                _databaseBackup?.Dispose();
            }

            _disposedValue = true;
        }

        #region IDisposable Support

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }

        #endregion IDisposable Support

        #endregion IDisposable
    }
}
