using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using System.IO;
using Torritix.Client.Framework.Plugin.SecureStorage.MicrosoftWrapperClasses;
using Torritix.Client.Framework.Plugin.SecureStorage.DataEncryption.DataStorage;
using SQLitePCL;
using Torritix.Client.Framework.Plugin.SecureStorage.Backup;
using System.Runtime.Versioning;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.Helpers;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    [SupportedOSPlatform("windows")]
    class DbDataAccess : IDbDataAccess, IDisposable
    {
        private const string _StorageContainerExtension = "sqlite";
        private const string _StorageContainerName = "DataStore";
        private const string _MetadataStoreName = "StoreDetails";

        public long CurrentDbVersion { get; } = 2L;
        public long CurrentDataVersion { get; } = 2L;
        private readonly ILogger _Log;

        private readonly IFileSystemWrapper _FileSystemWrapper;
        private ISqLiteContext _globalContext;          // Global DB context
        private readonly object _DataDbLock = new object();    // All store and individual data locks

        private BackupType _backupType = Interfaces.BackupType.None;
        private DatabaseBackup _databaseBackup = null;
        public readonly string ConnectionString;
        public readonly string FileName;
        public readonly string StorageDirectory;

        public DbDataAccess(string storageDirectory, ILogger logger)
        {
            _Log = logger;
            StorageDirectory = storageDirectory;
            _FileSystemWrapper = new FileSystemWrapper();
            FileName = CreateDbFileName(storageDirectory, logger);
            ConnectionString = SqLiteContext.CreateConnectionString(FileName);

            // The constructor does all schema work, so any failure to create, lock down or upgrade
            // the file surfaces here as an exception and no instance is returned.
            UpdateDatabase(); // Create SecureStorage parent directories, files, structures, etc., if not already done.
        }

        /// <summary>
        /// Retrieve the global DB context
        /// </summary>
        /// <returns>global context</returns>
        private ISqLiteContext GetDbContext()
        {
            if (_globalContext == null) // Only called from within lock
            {
                // The shared connection is created once, on first use, and kept open for the life
                // of this object. Open is passed in so it is the only step run when the connection
                // is opened.
                _globalContext = new SqLiteContext(ConnectionString, null, _Log, Open, true);
            }
            // Every caller gets a new context over the one shared connection, paired with a
            // LockContext on _DataDbLock. Callers wrap it in using so it is released when they
            // finish.
            return new SqLiteContext(_globalContext, new LockContext(_DataDbLock));
        }

        /// <summary>
        /// Set the user version + number for the DB
        /// </summary>
        /// <param name="context">any valid database context</param>
        /// <param name="revision">the number of the version to set</param>
        private static void SetUserVersionToDb(ISqLiteContext context, long revision)
        {
            context.Command.CommandText = $"PRAGMA user_version = {revision}";
            context.Command.ExecuteNonQuery();
        }

        /// <summary>
        /// Gets the user version number from the DB with the given context
        /// </summary>
        /// <param name="context">the database context to query</param>
        /// <returns>the database version number</returns>
        private long GetUserVersionFromDb(ISqLiteContext context)
        {
            context.Command.CommandText = "PRAGMA user_version";
            object version = context.Command.ExecuteScalar();
            if (version == null)
            {
                _Log?.LogDebug($"GetUserVersionFromDb - user_version is not present in database {FileName}");
                return 0;
            }
            // SQLite returns user_version as an integer, which Microsoft.Data.Sqlite gives back as
            // Int64, so the cast to long holds.
            return (long)version;
        }

        /// <summary>
        /// Ensure that the most current database code updates have been applied and the database is current
        /// Each version owns updating from the previous to self
        /// Newer version updates contain all of the older version updates
        /// </summary>
        /// <exception cref="Exception">any resulting exception after recording the event. It is not expected to recover from this.</exception>
        private void UpdateDatabase()
        {
            _Log?.LogDebug($"UpdateDatabase  - Entering: {FileName}");

            try
            {
                // The file must exist and have its access rules applied before any connection
                // touches it. Otherwise SQLite would create the file itself, without those rules.
                CreateStorageContainer(); // just in case it doesn't exist
                // Journal mode is set before any schema change, so the table creation and upgrades
                // below already run under WAL.
                SetJournalModeAndSynchronous();

                if (!TableExists(_MetadataStoreName))
                {
                    _Log?.LogInfo("UpdateDatabase - Creating metadata table");
                    // A new metadata table also resets user_version to 0. A new file then runs
                    // through every upgrade step below and ends with the same schema as an
                    // upgraded old file.
                    CreateMetaDataTable(_MetadataStoreName);
                }

                using (ISqLiteContext context = GetDbContext())
                {
                    long storedVersion = GetUserVersionFromDb(context);
                    if (storedVersion < CurrentDbVersion)
                    {
                        _Log?.LogDebug($"UpdateDatabase - Begin DB update process: from version {storedVersion} to version {CurrentDbVersion} for '{FileName}'");

                        // Each step upgrades by exactly one version and advances the counter. A
                        // file at version 0 runs 0→1 and then 1→2 in one pass.
                        while (storedVersion < CurrentDbVersion)
                        {
                            switch (storedVersion)
                            {
                                case 0:
                                    UpgradeVersionFrom0To1();
                                    storedVersion++;
                                    _Log?.LogInfo($"UpdateDatabase - UpgradeVersion from 0 to 1 : {FileName}");
                                    break;
                                case 1:
                                    UpgradeVersionFrom1To2();
                                    storedVersion++;
                                    _Log?.LogInfo($"UpdateDatabase - UpgradeVersion from 1 to 2 : {FileName}");
                                    break;
                             }
                        }

                        // The version is written only after every step has run. If a step throws,
                        // the stored version stays old and the steps run again on the next start.
                        // They check for their column first, so running them again adds nothing
                        // twice.
                        SetUserVersionToDb(context, storedVersion);
                        long resultingVersion = GetUserVersionFromDb(context);
                        if (resultingVersion != storedVersion)
                        {
                            _Log?.LogWarning($"UpdateDatabase - Failed to update DB version to {storedVersion}. Stored version is {resultingVersion}: {FileName}");
                        }
                    }
                    else if (storedVersion == CurrentDbVersion)
                    {
                        _Log?.LogDebug($"UpdateDatabase - DB version {storedVersion} is already current for '{FileName}'");
                    }
                    else
                    {
                        _Log?.LogWarning($"UpdateDatabase - DB version {storedVersion} is ahead of expected version {CurrentDbVersion} for '{FileName}'");
                    }

                    // This runs on every start, whatever the stored version. A store table listed
                    // in StoreDetails that lacks a Ver column gets one here.
                    MigrateTables0to1();

                    _Log?.LogDebug($"UpdateDatabase - Vacuuming database: {FileName}");
                    // VACUUM runs on every start after the upgrade to reclaim space and rebuild
                    // the file. SQLite refuses to run it inside an open transaction.
                    context.Command.CommandText = "VACUUM";
                    context.Command.ExecuteNonQuery();
                    _Log?.LogDebug($"UpdateDatabase - Vacuuming complete.");
                }

                _Log?.LogDebug($"UpdateDatabase - Exiting: {FileName}");
            }
            catch (Exception e) // anything that creates the SecureStorage directories, files, database structure, etc, must succeed, or we have to die completely and let it start up again.
            {
                _Log?.LogException("UpdateDatabase", e);
                // The error is logged and rethrown unchanged. The instance is unusable if startup
                // fails.
                throw; // throwing - caller should not generally attempt to handle errors
            }
        }

        /// <summary>
        /// After the version has been updated, migrate the schemaless database
        /// </summary>
        private void MigrateTables0to1()
        {
            // This reads the names listed in StoreDetails, not sqlite_master, so a table with no
            // metadata row is never migrated. It gets null when StoreDetails is empty, which the
            // check below covers.
            IList<string> tableNames = GetAllTableNames();
            if (tableNames != null && tableNames.Count > 0)
            {
                foreach (string table in tableNames)
                {
                    if (!ColumnExistsInTable(_globalContext, table, "Ver"))
                    {
                        // Existing rows get the default '1', so data written before this column
                        // existed reads back as version 1. New rows get CurrentDataVersion through
                        // Add.
                        _globalContext.Command.CommandText = "ALTER TABLE " + table + " ADD COLUMN [Ver] varchar default '1'";
                        _globalContext.Command.ExecuteNonQuery();
                        _Log?.LogDebug("MigrateTables0to1 - Upgraded table by adding version column to store table" + table);
                    }
                }
            }
        }

        /// <summary>
        /// Look at the sql column in the master table to see if the requested column exists
        /// </summary>
        /// <param name="context">any valid database context                      - must not be null</param>
        /// <param name="tableName">name of the table whose schema to check        - must not be null, empty, or whitespace.</param>
        /// <param name="columnName">name of the column to search for in the schema - must not be null, empty or whitespace</param>
        /// <returns>true if the column name appears in the table's schema</returns>
        private static bool ColumnExistsInTable(ISqLiteContext context, string tableName, string columnName)
        {
            // This reads the stored CREATE statement for the table. It reflects columns added
            // later by ALTER TABLE, because SQLite rewrites that text.
            context.Command.CommandText = "SELECT sql FROM sqlite_master where tbl_name = @tableName";
            context.Command.Parameters.AddOrUpdateWithValue("@tableName", tableName);
            object value = context.Command.ExecuteScalar();

            if (value == null)
            {
                // A missing table yields null here and counts as "column absent".
                return false;
            }

            string sqlSchemaString = value.ToString();
            // This is a plain substring test on the whole CREATE text. A match anywhere in that
            // text, not only a column name of exactly that spelling, returns true.
            return !string.IsNullOrEmpty(sqlSchemaString) && sqlSchemaString.Contains(columnName);
        }

        /// <summary>
        /// Version 1 has only the Metadata table so add the KeyId column
        /// </summary>
        private void UpgradeVersionFrom0To1()
        {
            if (!ColumnExistsInTable(_globalContext, _MetadataStoreName, "KeyId"))
            {
                // StoreDetails starts with only Name. Adding KeyId before Ver gives the column
                // order Name, KeyId, Ver, which the positional INSERT in AddMetaData depends on.
                _globalContext.Command.CommandText = "ALTER TABLE StoreDetails ADD COLUMN [KeyId] varchar";
                _globalContext.Command.ExecuteNonQuery();
                _Log?.LogDebug("UpgradeVersionFrom0to1 - Upgraded Version of db by adding key column to metadata store table");
            }
        }

        /// <summary>
        /// Version 2 adds the version column to the metadata table
        /// </summary>
        private void UpgradeVersionFrom1To2()
        {
            if (!ColumnExistsInTable(_globalContext, "StoreDetails", "Ver"))
            {
                // Stores that existed before this column get version '1' by default.
                _globalContext.Command.CommandText = "ALTER TABLE StoreDetails ADD COLUMN [Ver] varchar default '1'";
                _globalContext.Command.ExecuteNonQuery();
                _Log?.LogDebug($"UpgradeVersionFrom1To2 - Upgraded Version of db by adding key column to metadata store table");
            }
        }

        /// <summary>
        /// Open the database connection without launching any extension code
        /// </summary>
        /// <param name="connection"></param>
        private void Open(SqliteConnection connection)
        {
            // A null connection is ignored rather than throwing.
            connection?.Open();
        }

        /// <summary>
        /// Setting journal mode as WAL to handle multiple process concurrancy
        /// Setting synchronization mode as FULL to  force database file syncing twice - at beginning & ending of each transaction
        /// </summary>
        private void SetJournalModeAndSynchronous()
        {
            using (var globalContext = GetDbContext())
            {
                // WAL lets readers in other processes proceed while one writer commits. The
                // setting is stored in the file, so it persists beyond this connection.
                globalContext.Command.CommandText = "PRAGMA journal_mode = 'wal';";
                globalContext.Command.ExecuteNonQuery();
                // Value 1 is SQLite's NORMAL level.
                globalContext.Command.CommandText = "PRAGMA synchronous = 1 ";
                globalContext.Command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Get the Version of the store
        /// </summary>
        /// <param name="storeName">the name of the store</param>
        /// <returns>version of the store</returns>
        public long GetStoreVersion(string storeName)
        {
            string version;

            try
            {
                using (var dBContext = GetDbContext())
                {
                    string query = "SELECT Ver FROM StoreDetails WHERE Name =@storeName";
                    dBContext.Command.CommandText = query;
                    storeName = SanitizationHelper.SanitizeInput(storeName, _Log);
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@storeName", storeName);
                    // If there is no row for the store, ExecuteScalar returns null and ToString
                    // throws. That failure reaches the caller as
                    // FailedToGetMetaDataRecordException.
                    version = dBContext.Command.ExecuteScalar().ToString();
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception in retrieving store version " + storeName + " from MetaDataStore", e);
                throw new FailedToGetMetaDataRecordException(storeName, e);
            }

            // Ver is stored as text. For example "2" becomes 2. Text that is not numeric throws
            // FormatException here, outside the try block.
            return Convert.ToInt32(version);
        }

        /// <summary>
        /// Update the Version of the store
        /// </summary>
        /// <param name="storeName">the name of the store</param>
        /// <param name="version">the version of the store</param>
        /// <returns>1</returns>
        public int UpdateStoreVersion(string storeName, string version)
        {
            int result;

            try
            {
                using (var dBContext = GetDbContext())
                {
                    string query = "Update StoreDetails set Ver= @version where Name= @storeName";
                    dBContext.Command.CommandText = query;
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@version", version);
                    storeName = SanitizationHelper.SanitizeInput(storeName, _Log);
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@storeName", storeName);
                    // This returns the number of rows changed: 1 for a known store and 0 when no
                    // row has that name.
                    result = dBContext.Command.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception in updating data version " + version + " to store " + storeName, e);
                throw new FailedToUpdateMetaDataRecordException(storeName, e);
            }

            return result;
        }

        /// <summary>
        /// Get Version of data given the store and data name
        /// </summary>
        /// <param name="storeName">the name of the store</param>
        /// <param name="dataName">the name of the data</param>
        /// <returns>the version of the data in the store</returns>
        public long GetStoreDataVersion(string storeName, string dataName)
        {
            string version;

            try
            {
                using (var dBContext = GetDbContext())
                {
                    storeName = SanitizationHelper.SanitizeInput(storeName, _Log);
                    string query = "SELECT Ver FROM " + storeName + " WHERE Name =@dataName";
                    dBContext.Command.CommandText = query;
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@dataName", dataName);
                    // If there is no row for the data name, ExecuteScalar returns null and
                    // ToString throws. The failure is wrapped as
                    // FailedToGetDataFromStoreException.
                    version = dBContext.Command.ExecuteScalar().ToString();
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception in retrieving data version " + dataName + " from " + storeName, e);
                throw new FailedToGetDataFromStoreException(storeName, dataName, e);
            }

            // As with the store version, the text is converted here. A row from before migration
            // gives "1", which becomes 1.
            return Convert.ToInt32(version);
        }

        /// <summary>
        /// Udpate Version of data given name of the data and store
        /// </summary>
        /// <param name="storeName">the name of the store</param>
        /// <param name="dataName">the name of the data</param>
        /// <param name="version">the version of the data</param>
        /// <returns>the number of records updated</returns>
        public int SetStoreDataVersion(string storeName, string dataName, string version)
        {
            int result;

            try
            {
                using (var dBContext = GetDbContext())
                {
                    storeName = SanitizationHelper.SanitizeInput(storeName, _Log);
                    string query = "Update " + storeName + " set Ver= @version where Name= @dataName";
                    dBContext.Command.CommandText = query;
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@version", version);
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@dataName", dataName);
                    // The result is 0 when the data name does not exist. It never exceeds 1,
                    // because Name is the primary key.
                    result = dBContext.Command.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                _Log?.LogException($"Exception in updating data version {version} of data {dataName} to store {storeName}", e);
                throw new FailedToUpdateDataInStoreException(storeName, dataName, e);
            }

            return result;
        }

        /// <summary>
        /// Set data backup and recovery only if database backup is not enabled.
        /// Enable or disable data base backup.
        /// </summary>
        /// <param name="backupType">enum type</param>
        /// <param name="backupInterval">Backup duration</param>
        public void SetBackupType(BackupType backupType, int backupInterval = 0)
        {
            // The type is recorded before the try block, so it stays set even if the backup setup
            // below throws.
            _backupType = backupType;

            try
            {
                if (_backupType != BackupType.None)
                {
                    // The backup works on the shared connection, so that connection must already
                    // exist. The constructor guarantees this through UpdateDatabase.
                    _databaseBackup = new DatabaseBackup(StorageDirectory, FileName, _StorageContainerName, _StorageContainerExtension, _globalContext, _Log);

                    _databaseBackup?.InitBackup(backupType, backupInterval);

                    // Register the change notification using update hook
                    raw.sqlite3_update_hook(_globalContext.Connection.Handle, new delegate_update(_databaseBackup.OnUpdateEvent), null);

                    // Subscribe OnStateChange event
                    _globalContext.Connection.StateChange += _databaseBackup.OnStateChange;
                }
                else if (_databaseBackup != null)
                {
                    // Unsubscripe OnStateChange event
                    _globalContext.Connection.StateChange -= _databaseBackup.OnStateChange;
                    // Unregister the change notification
                    raw.sqlite3_update_hook(_globalContext.Connection.Handle, (delegate_update)null, null);
                    // When backup is turned off, the existing backup files are purged before the
                    // object is disposed. The field is cleared afterwards.
                    _databaseBackup?.PurgeBackup();
                    _databaseBackup?.Dispose();
                    _databaseBackup = null;
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception in setting backup type ", e);
                throw;
            }
        }

        /// <summary>
        /// Set data backup and recovery only if database backup is not enabled
        /// Enable or disable data base backup
        /// </summary>
        /// <param name="backupType">enum type</param>
        /// <param name="backupInterval">Backup duration</param>
        public void SetBackupType(BackupType backupType, TimeSpan backupInterval)
        {
            // The interval is passed on as whole milliseconds. For example, 5 minutes becomes
            // 300000. Convert.ToInt32 rounds fractions and throws OverflowException above
            // int.MaxValue ms, which is about 24.8 days.
            SetBackupType(backupType, Convert.ToInt32(backupInterval.TotalMilliseconds));
        }

        /// <summary>
        /// Create a new data store with store details in the created sqlite db
        /// </summary>
        /// <param name="storeName">the name of the store</param>
        /// <param name="keyId">the id number of the key</param>
        /// <returns>true if the create was successful</returns>
        /// <exception cref="FailedToCreateStoreException">if the create failed</exception>
        public bool Create(string storeName, string keyId)
        {
            // Empty or whitespace names are rejected with ArgumentNullException, even though the
            // value is not null.
            if (string.IsNullOrWhiteSpace(storeName))
            {
                throw new ArgumentNullException(nameof(storeName));
            }

            try
            {
                using (var dBContext = GetDbContext())
                {
                    storeName = SanitizationHelper.SanitizeInput(storeName, _Log);
                    // Each store is its own table. Name is the primary key, so each data name
                    // appears at most once per store.
                    string query = "CREATE TABLE " + storeName + " (Name varchar PRIMARY KEY, CreatedTs Varchar, UpdatedTs Varchar, ProtectedData Varchar, Ver varchar)";
                    dBContext.Command.CommandText = query;
                    dBContext.Command.ExecuteNonQuery();

                    // The metadata row is written after the table exists. If this insert fails,
                    // the table stays in place without a metadata row, and the whole call reports
                    // FailedToCreateStoreException.
                    AddMetaData(keyId, storeName);
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception in creating store " + storeName, e);
                throw new FailedToCreateStoreException(storeName, e);
            }

            return true;
        }

        /// <summary>
        /// Add keyid and version of the store in metadata store
        /// </summary>
        /// <param name="keyId">the key id to use as the store encryption key</param>
        /// <param name="storeName">the name of the store created</param>
        /// <returns>true if the add was successful</returns>
        private bool AddMetaData(string keyId, string storeName)
        {
            try
            {
                using (var dBContext = GetDbContext())
                {
                    // The insert lists no columns, so it relies on StoreDetails having exactly
                    // Name, KeyId and Ver, in that order, as the upgrades create them.
                    string query = "INSERT INTO StoreDetails VALUES(@Name,@KeyId,@Ver)";
                    dBContext.Command.CommandText = query;
                    storeName = SanitizationHelper.SanitizeInput(storeName, _Log);
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@Name", storeName);
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@KeyId", keyId);
                    // New stores are written at CurrentDataVersion, which is 2. It is stored in a
                    // varchar column and read back through Convert.ToInt32.
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@Ver", CurrentDataVersion);
                    dBContext.Command.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception in adding metadata for store " + storeName, e);
                throw new FailedToAddMetaDataRecordException(storeName, e);
            }

            return true;
        }

        /// <summary>
        /// Delete metadata of store - key id and store version
        /// </summary>
        /// <param name="storeName">the name of the store</param>
        /// <returns>true if the delete was successful</returns>
        private bool DeleteMetaData(string storeName)
        {
            try
            {
                using (var dBContext = GetDbContext())
                {
                    string query = "DELETE FROM StoreDetails where Name = @Name";
                    dBContext.Command.CommandText = query;
                    storeName = SanitizationHelper.SanitizeInput(storeName, _Log);
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@Name", storeName);
                    // Deleting a name that has no row still succeeds and returns true.
                    dBContext.Command.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception in deleting metadata for store " + storeName, e);
                throw new FailedToDeleteMetaDataRecordException(storeName, e);
            }

            return true;
        }


        /// <summary>
        /// Check if the table exists in database
        /// </summary>
        /// <param name="tableName">the name of the table</param>
        /// <returns>true if the table exists</returns>
        private bool TableExists(string tableName)
        {
            try
            {
                using (var dBContext = GetDbContext())
                {
                    string tableExistQuery = "SELECT name FROM sqlite_master where type='table' and name= @tableName";
                    SqliteCommand command = dBContext.Command;
                    command.CommandText = tableExistQuery;
                    tableName = SanitizationHelper.SanitizeInput(tableName, _Log);
                    command.Parameters.AddOrUpdateWithValue("@tableName", tableName);

                    object returnValue = command.ExecuteScalar();
                    if (returnValue == null)
                    {
                        _Log?.LogInfo("Could not find " + tableName + " table in DB " + FileName);
                        return false;
                    }

                    // A row found with a blank name still counts as "not existing".
                    return !string.IsNullOrWhiteSpace(returnValue.ToString());
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception while checking for " + tableName + " table in DB " + FileName, e);
                throw;
            }
        }


        /// <summary>
        /// Get the name of the tables in database
        /// </summary>
        /// <returns>list of table names</returns>
        private IList<string> GetAllTableNames()
        {
            IList<string> names = null;
            try
            {
                using (var dBContext = GetDbContext())
                {
                    string query = "SELECT Name FROM StoreDetails ";
                    dBContext.Command.CommandText = query;
                    using (SqliteDataReader reader = dBContext.Command.ExecuteReader())
                    {
                        // With no rows the method returns null, not an empty list. Callers must
                        // check for null.
                        if (reader.HasRows)
                        {
                            names = new List<string>();
                            while (reader.Read())
                            {
                                names.Add(reader["Name"].ToString());
                            }
                        }
                    }

                    return names;
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception while getting table names in DB " + FileName, e);
                throw;
            }
        }

        /// <summary>
        /// Creating metadata table in database file
        /// </summary>
        /// <param name="metaDataStore">the name of the database</param>
        private void CreateMetaDataTable(string metaDataStore)
        {
            try
            {
                using (var dBContext = GetDbContext())
                {
                    metaDataStore = SanitizationHelper.SanitizeInput(metaDataStore, _Log);
                    // IF NOT EXISTS makes this a no-op when the table is already there, but
                    // user_version is still reset to 0 on the next line. The caller only reaches
                    // this when the table is missing.
                    string query = "CREATE TABLE IF NOT EXISTS " + metaDataStore + " (Name varchar Primary key)";
                    dBContext.Command.CommandText = query;
                    dBContext.Command.ExecuteNonQuery();
                    SetUserVersionToDb(dBContext, 0);
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception in creating store MetaData", e);
                throw new FailedToCreateMetaDataStoreException(metaDataStore, e);
            }
        }


        /// <summary>
        /// Retrieving keyid and version of database based on store name
        /// </summary>
        /// <param name="storeName">the name of the database</param>
        /// <returns>the keyid of the store</returns>
        public string GetStoreMetaData(string storeName)
        {
            string keyId = null;

            try
            {
                using (var dBContext = GetDbContext())
                {
                    string query = "SELECT KeyId FROM StoreDetails WHERE Name =@storeName";
                    dBContext.Command.CommandText = query;
                    storeName = SanitizationHelper.SanitizeInput(storeName, _Log);
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@storeName", storeName);
                    // A missing store row makes ExecuteScalar return null, so the call fails with
                    // FailedToGetMetaDataRecordException instead of returning null. A present row
                    // with a null KeyId returns an empty string.
                    keyId = dBContext.Command.ExecuteScalar().ToString();
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception in retrieving record for store " + storeName + " from MetaDataStore", e);
                throw new FailedToGetMetaDataRecordException(storeName, e);
            }

            return keyId;
        }

        /// <summary>
        /// Check if the name exist in the store
        /// </summary>
        /// <param name="storeName">the name of the store</param>
        /// <param name="dataName">the name of the data to check for</param>
        /// <returns>true if the data exists in the store</returns>
        public bool DataExist(string storeName, string dataName)
        {
            bool dataExists = false;

            try
            {
                using (var dBContext = GetDbContext())
                {
                    storeName = SanitizationHelper.SanitizeInput(storeName, _Log);
                    string query = "Select count(name) FROM " + storeName + " where name = @dataName";
                    dBContext.Command.CommandText = query;
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@dataName", dataName);

                    // Name is the primary key, so the count is only ever 0 or 1, and 1 means
                    // present.
                    if (Convert.ToInt32(dBContext.Command.ExecuteScalar(), System.Globalization.CultureInfo.CurrentCulture) == 1)
                    {
                        dataExists = true;
                    }
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception in Checking the existence of data " + dataName + " in store " + storeName, e);
                throw;
            }

            return dataExists;
        }

        /// <summary>
        /// create sqlite file and store if the file dont exist
        /// </summary>
        /// <exception cref="FailedToCreateStorageContainerException">if the storage container failed to be created</exception>
        [SupportedOSPlatform("windows")]
        private void CreateStorageContainer()
        {
            // The file is created empty. SQLite accepts a zero-length file as a new database.
            if (!File.Exists(FileName))
            {
                try
                {
                    //PathRedirection only needs to be checked on Windows and has no relevance on other platforms
                    PathRedirectionHelper.CheckForPathRedirection(FileName);
                    File.Create(FileName).Close();
                }
                catch (Exception e)
                {
                    _Log?.LogException("Error while creating data storage container " + FileName, e);
                    throw new FailedToCreateStorageContainerException(FileName, e);
                }
                _Log?.LogInfo("CreateStorageContainer - New DB created " + FileName);
            }

            try
            {
                //PathRedirection only needs to be checked on Windows and has no relevance on other platforms
                PathRedirectionHelper.CheckForPathRedirection(FileName);
                AclsHelper.SetFileAccessControlRules(FileName, _Log, _FileSystemWrapper);
            }
            catch (Exception e)
            {
                _Log?.LogException("Error while updating ACLs for data storage container " + FileName, e);
                throw new FailedToCreateStorageContainerException(FileName, e);
            }
        }

        /// <summary>
        /// delete the row with certain name in the sql table store
        /// </summary>
        /// <param name="storeName">the name of the store</param>
        /// <param name="dataName">the name of the data to delete</param>
        public void Delete(string storeName, string dataName)
        {
            try
            {
                using (var dBContext = GetDbContext())
                {
                    storeName = SanitizationHelper.SanitizeInput(storeName, _Log);
                    string query = "Delete FROM " + storeName + " where Name = @dataName";
                    dBContext.Command.CommandText = query;
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@dataName", dataName);
                    dBContext.Command.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception in deleting data " + dataName + " from store " + storeName, e);
                throw new FailedToDeleteDataFromStoreException(storeName, dataName, e);
            }
        }


        /// <summary>
        /// delete store with the name in the sql db
        /// </summary>
        /// <param name="storeName">the name of the store to delete</param>
        public void Delete(string storeName)
        {
            try
            {
                using (var dBContext = GetDbContext())
                {
                    storeName = SanitizationHelper.SanitizeInput(storeName, _Log);
                    // The table is dropped first, and the metadata row is removed after. If the
                    // delete of metadata fails, the store table is already gone.
                    string query = "Drop table " + storeName;
                    dBContext.Command.CommandText = query;
                    dBContext.Command.ExecuteNonQuery();
                    DeleteMetaData(storeName);
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception in deleting store " + storeName, e);
                throw new FailedToDeleteStoreException(storeName, e);
            }
        }


        /// <summary>
        /// for heartbeat to check if the connection to the store still works
        /// devnote: unlike other filesystem versions, the sql connection will only be tested through the GetDbContext, nothing else is available as the database will be opened and closed each time
        /// </summary>
        /// <param name="storeName">the name of the store to test</param>
        /// <exception cref="FailedToOpenStoreException">if the store failed to open and the exception thrown</exception>
        public void Open(string storeName)
        {
            try
            {
                // Getting and releasing a context is the whole test. It fails if the shared
                // connection cannot be opened or the lock cannot be taken.
                using (GetDbContext())
                { }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception in Opening store " + storeName, e);
                throw new FailedToOpenStoreException(storeName, e);
            }
        }


        /// <summary>
        /// create the name of the file path to storage
        /// </summary>
        /// <param name="storageDirectory">the name of the directory</param>
        /// <param name="log">the logger to use</param>
        /// <returns>the full name of the directory to use</returns>
        private static string CreateDbFileName(string storageDirectory, ILogger log)
        {
            try
            {
                // The result is always DataStore.sqlite inside the given directory.
                return Path.Combine(storageDirectory, _StorageContainerName + "." + _StorageContainerExtension);
            }
            catch (Exception e)
            {
                log?.LogException("DBDataAccess - Exception on File path", e);
            }

            // An empty string is returned only when Path.Combine throws, for example on a null
            // directory. That value then reaches the connection string.
            return string.Empty;
        }


        /// <summary>
        /// Check if the store exists in the database
        /// </summary>
        /// <param name="storeName">The name of the store</param>
        /// <returns>true if the store exists</returns>
        public bool Exists(string storeName)
        {
            bool storeExists = false;

            try
            {
                using (var dBContext = GetDbContext())
                {
                    string query = "SELECT name FROM sqlite_master WHERE type = 'table' AND name = @storeName";
                    dBContext.Command.CommandText = query;
                    storeName = SanitizationHelper.SanitizeInput(storeName, _Log);
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@storeName", storeName);

                    // Any table with that name counts, including StoreDetails itself.
                    if (dBContext.Command.ExecuteScalar() != null)
                    {
                        storeExists = true;
                    }
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception in Checking the existence of store " + storeName, e);
                throw;
            }

            return storeExists;
        }


        /// <summary>
        /// Insert/Save datablock to store with Key as its name
        /// </summary>
        /// <param name="storeName">the name of the store</param>
        /// <param name="dataName">the name of the data</param>
        /// <param name="createdTime">the time when the data was created</param>
        /// <param name="updatedTime">the time when the data was last updated</param>
        /// <param name="protectedData">the protected data</param>
        public void Add(string storeName, string dataName, string createdTime, string updatedTime, string protectedData)
        {
            try
            {
                using (var dBContext = GetDbContext())
                {
                    storeName = SanitizationHelper.SanitizeInput(storeName, _Log);
                    // The new row is stamped with CurrentDataVersion. A name that already exists
                    // breaks the primary key and throws FailedToAddDataToStoreException.
                    string query = "INSERT INTO " + storeName + " (Name, CreatedTs, UpdatedTs, ProtectedData, Ver) Values(@dataName, @createdTime, @updatedTime, @protectedData, @Ver)";
                    dBContext.Command.CommandText = query;
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@dataName", dataName);
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@createdTime", createdTime);
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@updatedTime", updatedTime);
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@protectedData", protectedData);
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@Ver", CurrentDataVersion);
                    dBContext.Command.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception in adding data " + dataName + " to store " + storeName, e);
                throw new FailedToAddDataToStoreException(storeName, dataName, e);
            }
        }


        /// <summary>
        /// Update protected data and updated time for existing datablock with Key as its name
        /// </summary>
        /// <param name="storeName">the name of the store</param>
        /// <param name="dataName">the name of the data</param>
        /// <param name="updatedTime">the time when the data was last updated</param>
        /// <param name="protectedData">the protected data</param>
        /// <returns>number of updated data</returns>
        public int Update(string storeName, string dataName, string updatedTime, string protectedData)
        {
            int result;

            try
            {
                using (var dBContext = GetDbContext())
                {
                    storeName = SanitizationHelper.SanitizeInput(storeName, _Log);
                    string query = "Update " + storeName + " set ProtectedData= @protectedData,UpdatedTs= @updatedTime where Name= @dataName";
                    dBContext.Command.CommandText = query;
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@protectedData", protectedData);
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@updatedTime", updatedTime);
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@dataName", dataName);
                    // Returns 0 when the name does not exist. No row is inserted in that case.
                    result = dBContext.Command.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception in adding protected data " + dataName + " to store " + storeName, e);
                throw new FailedToUpdateDataInStoreException(storeName, dataName, e);
            }

            return result;
        }


        /// <summary>
        /// Retrieve data from DB with the given store name and data name
        /// </summary>
        /// <param name="storeName">the name of the store</param>
        /// <param name="dataName">the name of the data</param>
        /// <returns>the data stored in a TableStoreData</returns>
        public IStoreData Get(string storeName, string dataName)
        {
            TableStoreData storeData = null;

            try
            {
                using (var dBContext = GetDbContext())
                {
                    storeName = SanitizationHelper.SanitizeInput(storeName, _Log);
                    string query = "SELECT * FROM " + storeName + " where Name = @dataName";
                    dBContext.Command.CommandText = query;
                    dBContext.Command.Parameters.AddOrUpdateWithValue("@dataName", dataName);
                    using (SqliteDataReader reader = dBContext.Command.ExecuteReader())
                    {
                        if (reader.HasRows)
                        {
                            // Name is the primary key, so at most one row is read. The method
                            // returns null when the name is absent.
                            while (reader.Read())
                            {
                                storeData = new TableStoreData(reader["Name"].ToString(),
                                       reader["CreatedTs"].ToString(),
                                       reader["UpdatedTs"].ToString(),
                                       reader["ProtectedData"].ToString()
                                       );
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception getting protected data " + dataName + " from store " + storeName, e);
                throw new FailedToGetDataFromStoreException(storeName, dataName, e);
            }

            return storeData;
        }

        /// <summary>
        /// Get all the data names from a store or db
        /// </summary>
        /// <param name="storeName">the store or db name</param>
        /// <returns>the list of data names in the store</returns>
        public IList<string> GetDataNames(string storeName)
        {
            // This rejects null or empty store names before any query is run.
            Microsoft.Requires.NotNullOrEmpty(storeName, nameof(storeName));

            List<string> names = null;
            try
            {
                using (var dBContext = GetDbContext())
                {
                    storeName = SanitizationHelper.SanitizeInput(storeName, _Log);
                    string query = "SELECT Name FROM " + storeName + " ";
                    dBContext.Command.CommandText = query;
                    using (SqliteDataReader reader = dBContext.Command.ExecuteReader())
                    {
                        // With an empty store the method returns null, not an empty list.
                        if (reader.HasRows)
                        {
                            names = new List<string>();
                            while (reader.Read())
                            {
                                names.Add(reader["Name"].ToString());
                            }
                        }
                    }
                    return names;
                }
            }
            catch (Exception e)
            {
                _Log?.LogException("Exception getting protected data names from store " + storeName, e);
                throw;
            }
        }

        /// <summary>
        /// Restore database with restore from previous backup
        /// </summary>
        /// <returns>Return true if database restore success</returns>
        public bool RestoreDatabaseFromBackup()
        {
            // Without an enabled backup this returns false and does nothing. The three methods
            // below behave the same way.
            return _databaseBackup?.RestoreDbFromBackup() ?? false;
        }

        /// <summary>
        /// To process existing backup database to main database
        /// </summary>
        /// <returns>Return true if successful</returns>
        public bool ProcessBackupDatabase()
        {
           return _databaseBackup?.ProcessBackupDatabase() ?? false;
        }

        /// <summary>
        /// To rollback existing main database to backup database
        /// </summary>
        /// <returns>Return true if successful</returns>
        public bool RollbackDatabase()
        {
            return _databaseBackup?.RollbackDatabase() ?? false;
        }

        /// <summary>
        /// To finalize previous restored main database
        /// </summary>
        /// <returns>Return true if success</returns>
        public bool FinalizeRestoreDatabase()
        {
            return _databaseBackup?.FinalizeRestoreDatabase() ?? false;
        }

        #region IDisposable
        private bool _disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // The backup is disposed first because it uses the shared connection. Pooled
                    // connections are then cleared so no pooled handle keeps the file open once
                    // the shared connection is disposed.
                    _databaseBackup?.Dispose();
                    SqliteConnection.ClearAllPools();
                    _globalContext?.Dispose();
                }
                // Disposing is done once. Later calls do nothing.
                _disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }
}
