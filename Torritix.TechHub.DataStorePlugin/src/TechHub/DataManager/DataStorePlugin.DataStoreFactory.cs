using Torritix.TechHub.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Exceptions.DataManager;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;

namespace Torritix.TechHub.DataManager;

/// <summary>
/// DataStore plugin interface.
/// </summary>
public sealed partial class DataStorePlugin
{
    public enum DataStoreType
    {
        SQLite = 0,
        ODBC = 1,
        OleDb = 2,
        Oracle = 3
    }

    /// <summary>
    /// Provides an instance of the IDataStore which is requested to be created.
    /// </summary>
    /// <remarks>
    /// This code could be put inside the "DataStorePlugin.DataStore" property as it used 
    /// to be but this way it makes it clearer that the DataStore instance is
    /// being created by initialization and not on demand.
    /// </remarks>
    private static class DataStoreFactory
    {
        /// <summary>
        /// Create an <see cref="IDataStore"/> object of the specified <paramref name="dataStoreType"/> type.
        /// </summary>
        /// <param name="dataStoreType">Used to select the store type to create.</param>
        /// <param name="dataSource">The actual data source. It has to match the data storet type provided.</param>
        /// <param name="version">The data store format version.</param>
        /// <param name="log">A logger.</param>
        /// <returns>
        /// An <see cref="IDataStore"/> reflecting the storage method.
        /// </returns>
        /// <exception cref="DataStoreException"></exception>
        public static IDataStore CreateDataStore(DataStoreType dataStoreType, string dataSource, int version, IDtpLog log)
        {
            if (dataStoreType == DataStoreType.SQLite)
            {
                return new SQLiteDataStore(dataSource, version, log);
            }

            // if this is reached and you really support special data store operations,
            // start black listing the type from the switch above, for clear runtime exception.
            EnumValidator.Validate(dataStoreType);
            throw new DataStoreException($"No data store is implemented for {dataStoreType}");
        }

        internal enum FileCheckBehavior
        {
            Ignore = 1,
            Delete = 2
        }

        internal static void DeleteFileSystemItem(string path, FileCheckBehavior behavior, IDtpLog log)
        {
            void DeleteFileSystemItemImpl(string itemPath, FileCheckBehavior checkBehavior, bool takeOwnership)
            {
                if (checkBehavior != FileCheckBehavior.Delete)
                {
                    log.Warning($"Access rule check failed but behavior is {checkBehavior}");
                    return;
                }

                FileAttributes attributes = File.GetAttributes(itemPath);

                if (attributes.HasFlag(FileAttributes.Directory))
                {
                    if (takeOwnership) TakeOwnership(new(itemPath));
                    Directory.Delete(itemPath, true);
                    log.Info("Deleted untrusted directory");
                    return;
                }

                if (takeOwnership) AclHelper.SetAccessRules(new FileInfo(itemPath));
                File.Delete(itemPath);
                log.Info("Deleted untrusted file");
            }

            void TakeOwnership(DirectoryInfo root)
            {
                foreach (DirectoryInfo? di in root.EnumerateDirectories()) TakeOwnership(di);

                foreach (FileInfo? fi in root.EnumerateFiles()) AclHelper.SetAccessRules(fi);

                AclHelper.SetAccessRules(root);
            }

            try
            {
                DeleteFileSystemItemImpl(path, behavior, true);
            }
            catch (Exception e)
            {
                string message = $"Failed to delete untrusted DB path.";
                log.Error(message).Debug(e, $"{message} ({path})");
                log.Error(message).Debug("Try the following way alternatively.");
                try
                {
                    DeleteFileSystemItemImpl(path, behavior, false);
                }
                catch (Exception ex)
                {
                    string msg = $"Still failed to delete untrusted DB path.";
                    log.Error(msg).Debug(ex, $"{msg} ({path})");
                    throw;
                }
            }
        }

        private class SQLiteDataStore :
                                         DebugExProperty,
                                         IDataStore
        {
            private const int MaximumDatabaseSizeBeforeOptimization = 1024 * 1024 * 1024; // 1 GB
            private const FileCheckBehavior CurrentFileCheckBehavior = FileCheckBehavior.Delete;
            private readonly IDtpLog _log;
            private readonly SQLiteConnectionStringBuilder _connectionStringBuilder = null!;
            private readonly string _connectionString = string.Empty;
            private bool _disposedValue;

            /// <summary>
            /// PLATFORM's internal table 
            /// </summary>
            private const string RefTableName = "5600d978-2148-4700-a8a3-a6493afb72e7";
            private const string RefTableNameColumn = "TableName";
            private const string RefTableVersionColumn = "TableVersion";
            IDataTable? ReferenceTable;

            public string DataSource { get; init; }
            public int Version { get; init; }


            public SQLiteDataStore(string dataSource, int version, IDtpLog log) :base(log)
            {
                _log = log;
                DataSource = dataSource;
                Version = version;
                // create the connection string
                _connectionStringBuilder = new SQLiteConnectionStringBuilder
                {
                    DataSource = DataSource,
                    Version = Version,
                    Pooling = true,
                    JournalMode = SQLiteJournalModeEnum.Wal,
                    BusyTimeout = 4 * 60 * 1000  // wait maximum 4 minutes in case of busy db, then throw exception
                };
                _connectionString = _connectionStringBuilder.ConnectionString;
                _log.Debug("Connection String = " + _connectionString);

                try
                {
                    CreateDatabaseAsync(CancellationToken.None).Wait();
                }
                catch (Exception ex) when (ex is not DataStoreException)
                {
                    throw new DataStoreException(ex);
                }
            }

            public async Task<IDataTable> CreateTableAsync(string tableName, VersionInfo tableVersion, IEnumerable<ColumnInfo> tableSchema, CreationDisposition creationDisposition, CancellationToken ct)
            {
                EnumValidator.Validate(creationDisposition);

                try
                {
                    ValidateTableAndSchema(tableName, tableVersion, tableSchema);

                    // does the table exists?
                    IDataTable? existingTable = await GetExistingTableAsync(tableName, ct);
                    if (existingTable is not null)
                    {
                        // return the table if meets defined criteria
                        if (tableName == RefTableName || (existingTable.TableVersion == tableVersion && await IsSchemaIdenticalAsync(tableName, tableSchema, ct)))
                        {
                            return await OpenTableAsync(tableName, tableVersion, tableSchema, ct);
                        }

                        // does not meet the criteria fail if we are not allowed to recreate table
                        if (creationDisposition is CreationDisposition.OpenOnly or CreationDisposition.CreateWithoutDrop)
                        {
                            throw ExceptionExtension.CreateExceptionAndLog<SchemaMismatchException>($"Failure while creating or opening requested table", _log,
                              $"The Table {tableName} already exists with different schema and/or version (version: {tableVersion}) than specified");
                        }

                        // if we are allowed, set to drop first
                        if (creationDisposition is CreationDisposition.CreateAndDrop)
                        {
                            _log.Info($"Table {tableName} already exists, dropping it, as requested");
                            await DeleteTableAsync(existingTable.TableName, ct);
                        }
                    }

                    // if the table doesn't exist and we are setup for open, we fail, no table with the provided version is available
                    if (creationDisposition is CreationDisposition.OpenOnly)
                    {
                        throw ExceptionExtension.CreateExceptionAndLog<DataStoreException>($"Cannot open a table that does not exist", _log,
                                   $"Table {tableName} with provided schema and version: {tableVersion} does not exist");
                    }

                    // Now we create a brand new table
                    return await CreateNewTableAsync(tableName, tableVersion, tableSchema, ct);
                }
                catch (Exception ex) when (ex is not DataStoreException)
                {
                    throw new DataStoreException(ex);
                }
            }

            public async Task DeleteTableAsync(string tableName, CancellationToken ct)
            {
                if (string.IsNullOrWhiteSpace(tableName))
                {
                    throw new ArgumentNullException(nameof(tableName));
                }
                try
                {
                    IDataTable? table = await GetExistingTableAsync(tableName, ct);
                    await using SQLiteConnection? connection = await GetConnectionAsync(ct);
                    await using DbTransaction? transaction = await connection.BeginTransactionAsync(ct);
                    try
                    {
                        await using SQLiteCommand? command = (SQLiteCommand)table.CreateCommand(connection, $"Drop Table \"{table.TableName.Replace("\"", "\"\"")}\"");
                        await command.ExecuteNonQueryAsync(ct);
                        await transaction.CommitAsync(ct);

                        // remove reference to the table from the ref table too...
                        IDbDataParameter p = CreateParameter(RefTableNameColumn, table.TableName);
                        if (await ReferenceTable!.DeleteRecordAsync(p, "=", ct) != 1)
                        {
                            const string message = "Failed to remove the table entry from reference table";
                            _log.Error(message).Debug($"{message}, table {table.TableName}");
                            throw new DataStoreException(message);
                        }

                        _log.Info($"Successfully dropped table {tableName}");
                    }
                    catch (Exception e)
                    {
                        _log.Error($"Failed to delete table {table.TableName}").Debug(e);
                        await transaction.RollbackAsync(ct);
                        throw;
                    }
                }
                catch (Exception ex) when (ex is not DataStoreException)
                {
                    throw new DataStoreException(ex);
                }
            }

            public DateTimeOffset ParseDateTimeDbFormat(string value)
            {
                if (!DateTimeOffset.TryParseExact(value, "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out DateTimeOffset result))
                {
                    throw new DataStoreException($"Failed to parse {value} as a DateTimeOffset");
                }
                return result;
            }

            public IDbDataParameter CreateParameter(string name, object? value, DbType dbType)
            {
                try
                {
                    if (value != null && dbType == DbType.DateTimeOffset)
                    {
                        if (value is string v)
                        {
                            DateTimeOffset dateTimeOffset = v.ParseToUtcTime();
                            value = dateTimeOffset.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                        }
                        else if (value is DateTimeOffset t)
                        {
                            DateTime dt = t.UtcDateTime;
                            value = dt.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            throw new ArgumentException($"Saving as {DbType.DateTimeOffset} requires a valid {nameof(DateTimeOffset)} or a string already formatted as yyyy-MM-dd HH:mm:ss.fff");
                        }
                    }

                    return new DataStoreParameter { ParameterName = name, DbType = dbType, SourceVersion = DataRowVersion.Current, Value = value ?? DBNull.Value };
                }
                catch (Exception ex)
                {
                    throw new DataStoreException($"Cannot create parameter {name} with DB type {dbType} and value {value ?? "null"}", ex);
                }
            }

            public IDbDataParameter CreateParameter(string name, string value)
            {
                return CreateParameter(name, value, DbType.String);
            }

            public IDbDataParameter CreateParameter(string name, int value)
            {
                return CreateParameter(name, value, DbType.Int32);
            }

            public IDbDataParameter CreateParameter(string name, byte[] value)
            {
                return CreateParameter(name, value, DbType.Binary);
            }

            public IDbDataParameter CreateParameter(string name, Guid value)
            {
                return CreateParameter(name, value, DbType.Guid);
            }

            public IDbDataParameter CreateParameter(string name, DateTimeOffset value)
            {
                return CreateParameter(name, value.UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), DbType.DateTimeOffset);
            }

            public IDbDataParameter CreateParameter(string name, TimeSpan value)
            {
                return CreateParameter(name, value, DbType.Time);
            }

            public IDbCommand CreateCommand(IDbConnection connection, string commandText)
            {
                return new SQLiteCommand(commandText, connection as SQLiteConnection);
            }

            public async Task OptimizeDbAsync(int sizeThreshold, CancellationToken ct)
            {
                async Task ApplyVacuumOnDatabase(CancellationToken ct)
                {
                    // Vacum operation require an exclusive lock on the database, don't want to surprise
                    // other persons trying to access the database while the work is being done...
                    // Never reuse a pooled connection
                    SQLiteConnection.ClearAllPools();
                    // call the GC to also close the file handle import if GC doesn't close it it will raise an exception and we won't have a chance to work on the db
                    GC.Collect();
                    // wait for the CG to close file handles
                    GC.WaitForPendingFinalizers();

                    using (SQLiteConnection connection = await GetConnectionForOptimizationAsync(ct))
                    {
                        await using SQLiteCommand? command = (SQLiteCommand)CreateCommand(connection, "vacuum");
                        await command.ExecuteNonQueryAsync(ct);
                    }

                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }

                async Task<SQLiteConnection> GetConnectionForOptimizationAsync(CancellationToken ct)
                {
                    SQLiteConnectionStringBuilder? connectionStringBuilder = new()
                    {
                        DataSource = _connectionStringBuilder.DataSource,
                        Version = _connectionStringBuilder.Version,
                        Pooling = false, // open the connection where we will close it explicitly
                        JournalMode = _connectionStringBuilder.JournalMode
                    };
                    SQLiteConnection? connection = new(connectionStringBuilder.ConnectionString);

                    await connection.OpenAsync(ct);
                    return connection;
                }

                try
                {
                    if (sizeThreshold < 0)
                    {
                        throw new ArgumentOutOfRangeException(nameof(sizeThreshold), $"Must be greater or equal to zero");
                    }
                    long sizeBefore = new FileInfo(DataSource).Length;
                    if (sizeBefore < sizeThreshold)
                    {
                        return;
                    }

                    Performance performance = new();
                    await performance.MeasureExecution(() => ApplyVacuumOnDatabase(ct));

                    long sizeAfter = new FileInfo(DataSource).Length;
                    if (sizeBefore == sizeAfter)
                    {
                        return;
                    }

                    double percentage = ((sizeBefore - sizeAfter) * 100.0) / sizeBefore;
                    _log.Info($"The database was reduced by {percentage:0.0} % ({sizeBefore:n0} -> {sizeAfter:n0}) in {performance.ExecutionTimeSpan.TotalMilliseconds:N0}ms");
                }
                catch (Exception e)
                {
                    _log.Error("Error while optimizing the database").Debug(e);
                    throw;
                }
            }

            public async Task<ITransactionalConnection> BeginTransactionAsync(CancellationToken ct) =>
                await TransactionalConnection.CreateAsync(_connectionString).ConfigureAwait(false);

            /// <summary>
            /// Create a database file to be used by this DataStore.
            /// </summary>
            private async Task CreateDatabaseAsync(CancellationToken ct)
            {
                // Prepare the folder and database files... 
                CreateDbFolder();
                await PrepareDbFileAsync(ct);

                long len = new FileInfo(DataSource).Length;
                if (len >= MaximumDatabaseSizeBeforeOptimization)
                {
                    _log.Warning($"Database optimization recommended. Current size: {len:N0} bytes ({HumanReadableSize(len)}).");
                }

                ReferenceTable = await CreateOrOpenReferenceTableAsync(CancellationToken.None);

                #region local functions

                void CreateDbFolder()
                {
                    CleanupPath();
                    string folder = Path.GetDirectoryName(DataSource)!;
                    if (Directory.Exists(folder)) CheckAccessRules(folder, CurrentFileCheckBehavior);
                    if (!Directory.Exists(folder))
                    {
                        _log.Debug("About to create Database directory");
                        Directory.CreateDirectory(folder);
                        _log.Info("Database directory created");
                    }
                    SetAccessRules(folder);
                }


                async Task PrepareDbFileAsync(CancellationToken ct)
                {
                    if (File.Exists(DataSource)) CheckAccessRules(DataSource, CurrentFileCheckBehavior);

                    bool isValid = await CheckIntegrity(ct);
                    if (isValid) isValid = await CheckContent(ct);
                    if (isValid) return;

                    BackupDatabase();

                    _log.Debug($"Creating the database file.");
                    SQLiteConnection.CreateFile(DataSource);
                    _log.Info($"Database created");
                    SetAccessRules(DataSource);
                }

                Task<bool> CheckIntegrity(CancellationToken ct)
                {
                    _log.Warning("Database integrity check is currently disabled.");
                    return Task.FromResult(true);
                }

                async Task<bool> CheckContent(CancellationToken ct)
                {
                    try
                    {
                        await using SQLiteConnection connection = await GetConnectionAsync(ct);

                        // check for reference table -- reference table is an exception and hardcoded
                        if (!TableExists(RefTableName, connection))   // hardcoded
                        {
                            _log.Error($"No Reference Table");
                            return false;
                        }

                        // get all table names frem the ref table
                        IEnumerable<string>? refTableCatalog = GetReferenceTableCatalog(connection);
                        if (refTableCatalog == null)  // empty ref table
                        {
                            _log.Error($"Empty Reference Table");
                            return false;
                        }

                        IEnumerable<string>? dbCatalog = GetDatabaseCatalog(connection);
                        if (dbCatalog == null)  // empty db
                        {
                            _log.Error($"The Reference Table is the only table in the DB");
                            return false;
                        }

                        // check for unknown tables in db catalog
                        string unknown = dbCatalog!.Except(refTableCatalog!).Single();
                        if (string.CompareOrdinal(unknown, RefTableName) != 0)
                        {
                            _log.Error($"Unexpected {unknown} table in DB ");
                            return false;
                        }

                        // check for tables registered in ref table which are not in db
                        if (refTableCatalog!.Except(dbCatalog!).Any())
                        {
                            _log.Error("One or more unexpected tables in Reference Table");
                            return false;
                        }

                        return true;
                    }
                    catch (Exception e)
                    {
                        _log.Error("Mismatch between reference table content and actual DB content").Debug(e);
                        return false;
                    }
                }

                IEnumerable<string>? GetReferenceTableCatalog(SQLiteConnection connection) => GetCatalog(connection, "select TableName from [5600d978-2148-4700-a8a3-a6493afb72e7]"); // hardcoded
                IEnumerable<string>? GetDatabaseCatalog(SQLiteConnection connection) => GetCatalog(connection, "SELECT name FROM sqlite_master WHERE type='table'"); // hardcoded

                IEnumerable<string>? GetCatalog(SQLiteConnection connection, string commandText)
                {
                    try
                    {
                        using SQLiteCommand command = new(commandText, connection);
                        using DataSet dataset = new();
                        using SQLiteDataAdapter adapter = new(command);
                        int read = adapter.Fill(dataset);
                        if (read < 1) throw new DtpException("Empty query result");
                        return dataset.Tables[0].Rows.Cast<DataRow>().Select(row => row.Field<string>(0)!);
                    }
                    catch (Exception e)
                    {
                        _log.Error($"Cannot retrieve any row from the table").Debug(e);
                        return null;
                    }
                }

                void BackupDatabase()
                {
                    if (!File.Exists(DataSource))
                    {
                        return;
                    }

                    string backup = DataSource + "." + DateTime.UtcNow.ToString("yyyy-MM-dd_HHmmssZ") + ".bak"; // we don't need this bak file to be saved
                    try
                    {
                        // Prior to this database being actually used and its table being used, it should never leave any idle connection 
                        // and it did, per the logs.
                        SQLiteConnection.ClearAllPools();
                        // Call the GC to also close the file handle import if GC doesn't close it it will raise
                        // an exception and we won't have a chance to rename the db file ...
                        GC.Collect();
                        // wait for the CG to close file handles
                        GC.WaitForPendingFinalizers();

                        // renaming might fail, if pooling is on, there are still idle connections to the database.
                        _log.Debug($"Backing up the database to {backup}");
                        File.Move(DataSource, backup);
                        _log.Info($"Database was backed up");
                    }
                    catch (Exception e)
                    {
                        _log.Error($"Cannot backup the database").Debug(e, backup);
                        DeleteDbFile();
                    }
                }

                void DeleteDbFile()
                {
                    try
                    {
                        _log.Debug($"Deleting the database.");
                        File.Delete(DataSource);
                        _log.Info($"Database deleted.");
                    }
                    catch (Exception e)
                    {
                        _log.Error($"The database could not be deleted").Debug(e);
                    }
                }

                static string HumanReadableSize(long bytes)
                {
                    string[] sizes = ["B", "KB", "MB", "GB", "TB", "PB", "EB"];

                    if (bytes < 1024)
                    {
                        return $"{bytes} {sizes[0]}"; // Already small
                    }

                    int order = (int)Math.Log(bytes, 1024);
                    order = Math.Min(order, sizes.Length - 1); // Cap at Exabytes max

                    double val = bytes / Math.Pow(1024, order);
                    return $"{val:0.##} {sizes[order]}";
                }

                #endregion
            }

            private void CleanupPath()
            {
                // path consists of 2 folders the last of which is the sub-folder and the first of which is the
                // %ProgramData%, if the first folder is removed the whole path is removed or at least we work under
                // that assumption.
                string path = Path.GetDirectoryName(DataSource)!;

                // forcefully ignore and delete untrusted folders or reparse points such as symlinks
                if (RemoveIfSymlink(new DirectoryInfo(path)))
                {
                    return;
                }

                // or files that prevent DB from being created later 
                FileInfo fi = new(path);
                if (fi.Exists)
                {
                    _log.Error($"Removing the file \"{fi.FullName}\".");
                    fi.Delete();
                    return;
                }

                RemoveIfSymlink(new FileInfo(DataSource));
            }
            bool RemoveIfSymlink(FileSystemInfo fi)
            {
                if (fi.IsSymLink())
                {
                    _log.Error($"Removing the {(fi is FileInfo ? "file" : "folder")} \"{fi.FullName}\" reparse point.");
                    fi.Delete();
                    return true;
                }

                return false;
            }

            private async Task<SQLiteConnection> GetConnectionAsync(CancellationToken ct)
            {
                SQLiteConnection connection = new(_connectionString);
                await connection.OpenAsync(ct);
                return connection;
            }

            /// <summary>
            /// Convert the given list of .NET types to SQLite types.
            /// </summary>
            /// <remarks>
            /// See https://stackoverflow.com/questions/8915522/convert-type-to-string
            /// </remarks>
            private static IEnumerable<string> ConvertTypesToSQLiteTypes(IEnumerable<Type> types) =>
                types.Select(t => ToSqlType(t)).ToList();

            /// <summary>
            /// Convert the given .NET type to a SQLite type.
            /// </summary>
            /// <remarks>
            /// Visit https://www.sqlite.org/datatype3.html
            /// </remarks>
            /// See https://stackoverflow.com/questions/8915522/convert-type-to-string
            private static string ToSqlType(Type type)
            {
                switch (type.Name)
                {
                    // ReSharper disable StringLiteralTypo
                    case "SByte":
                    case "Int16":
                    case "Int32":
                    case "Int64":
                    case "Byte":
                    case "UInt16":
                    case "UInt32":
                    case "Boolean":
                        // source: https://www.sqlite.org/datatype3.html
                        // The value is a signed integer, stored in 1, 2, 3, 4, 6, or 8 bytes depending on the magnitude of the
                        // value.
                        return "INTEGER";
                    // ReSharper restore StringLiteralTypo

                    case "Single":
                    case "Double":
                        // source: https://www.sqlite.org/datatype3.html
                        // The value is a floating point value, stored as an 8-byte IEEE floating point number.
                        return "REAL";

                    // ReSharper disable StringLiteralTypo
                    case "Guid":
                    case "String":
                    case "Version":
                    case "TimeSpan":
                    case "DateTime":
                    case "DateTimeOffset":
                        // source: https://www.sqlite.org/datatype3.html
                        // The value is a text string, stored using the database encoding (UTF-8, UTF-16BE or
                        // UTF-16LE). 
                        // ReSharper disable once StringLiteralTypo
                        return "TEXT";
                    // ReSharper restore StringLiteralTypo

                    case "Byte[]":
                        // source: https://www.sqlite.org/datatype3.html
                        // The value is a blob of data, stored exactly as it was input.
                        return "BLOB";

                    default:
                        throw new DtpException("Unexpected .NET type!");
                }
            }

            /// <summary>
            /// Create the (internal) Reference Table.
            /// </summary>
            private async Task<IDataTable> CreateOrOpenReferenceTableAsync(CancellationToken ct)
            {
                VersionInfo v = new(0, 0, 0, 2);  // ref table has internal version
                ColumnInfo[] tableSchema = new[] {
                                            new ColumnInfo(RefTableNameColumn, typeof(System.String),   ColumnConstraint.PrimaryKeyNotNull),
                                            new ColumnInfo(RefTableVersionColumn, typeof(System.String), ColumnConstraint.NotNull),
                    };
                return await CreateTableAsync(RefTableName, v, tableSchema, CreationDisposition.CreateAndDrop, ct);
            }


            /// <summary>
            /// Update the Reference Table (each user created table need to be maintained in the ReferenceTable for
            /// legacy reasons.
            /// </summary>
            /// <param name="tableName"></param>
            /// <param name="tableVersion"></param>
            /// <param name="ct"></param>
            /// <exception cref="DataStoreException"></exception>
            private async Task UpdateReferenceTableAsync(string tableName, VersionInfo tableVersion, CancellationToken ct)
            {
                // This table is a special case. We don't need this table cleared/updated...
                if (tableName == RefTableName)
                {
                    throw new ArgumentException("The reference table cannot be added", nameof(tableName));
                }

                IDbDataParameter p = CreateParameter(RefTableNameColumn, tableName);
                await ReferenceTable!.DeleteRecordAsync(p, "=", ct);

                string version = $"{tableVersion.Major}.{tableVersion.Minor}.{tableVersion.Release}.{tableVersion.Build}";
                IDbDataParameter[] ps = new IDbDataParameter[] { CreateParameter(RefTableNameColumn, tableName), CreateParameter(RefTableVersionColumn, version) };

                int count = await ReferenceTable!.CreateRecordAsync(ps, ct);
                if (count != 1)
                {
                    const string message = "Failed to update the reference table";
                    _log.Error(message).Trace($"{message} for table {tableName}");
                    throw new DataStoreException(message);
                }
            }

            /// <summary>
            /// Get the information about an existing table.
            /// </summary>
            private async Task<IDataTable?> GetExistingTableAsync(string tableName, CancellationToken ct)
            {
                bool exists = await TableExistsAsync(tableName, ct);
                if (!exists)
                {
                    return null;
                }

                // internal table or ..
                if (tableName.Equals(RefTableName)) // that's not good! special case...
                {
                    return new DataTable(tableName, new VersionInfo(0, 0, 0, 1), _connectionString, _log);
                }

                // .. user table
                try
                {
                    string commandText = $"Select * from '{RefTableName}'";
                    await using SQLiteConnection connection = await GetConnectionAsync(ct);
                    await using SQLiteCommand command = new(commandText, connection);
                    using DataSet dataSet = new();
                    using SQLiteDataAdapter adapter = new(command);
                    _ = adapter.Fill(dataSet, RefTableName);
                    System.Data.DataTable? table = dataSet.Tables[0];

                    // do we have the row's reference?
                    if (!(table?.Rows is { Count: > 0 } && table.Rows[0] != null))
                    {
                        _log.Debug($"{tableName} does not exist");
                        return null;
                    }

                    foreach (DataRow row in table.Rows.Cast<DataRow>())
                    {
                        VersionInfo v = new(0, 0, 0, 1);

                        if (row.Field<string>(RefTableNameColumn)!.Equals(tableName))
                        {
                            string? version = row.Field<string>(RefTableVersionColumn);
                            string[]? parts = (version?.Split("."));
                            if (parts == null)
                            {
                                throw new DataStoreException("Version present in database shouldn't be null");
                            }
                            v = new(uint.Parse(parts[0]), uint.Parse(parts[1]), uint.Parse(parts[2]), uint.Parse(parts[3]));
                            _log.Trace($"Table " + tableName + " already exists with version: " + version);

                            // return an appropriate implementation of IDataTable with the version fields filled in...
                            return new DataTable(tableName, v, _connectionString, _log);
                        }
                        ct.ThrowIfCancellationRequested();
                    }

                    _log.Debug($"{tableName} does not exist in the {RefTableName} reference table.");
                    return null;
                }
                catch (Exception e)
                {
                    _log.Error($"Failed to check if {tableName} exists").Debug(e);
                    throw;
                }
            }

            /// <summary>
            /// Check if a table exists.
            /// </summary>
            /// <param name="tableName">The name of the table.</param>
            private async Task<bool> TableExistsAsync(string tableName, CancellationToken ct)
            {
                // need to open a connection specifically, for there is no connection parameter
                // in this version of the method (so that the caller use its "managed" connection)

                SQLiteConnection connection = new(_connectionString);
                try
                {
                    await connection.OpenAsync(ct);
                    return TableExists(tableName, connection);
                }
                finally { connection?.Dispose(); }
            }

            /// <summary>
            /// Check if a table exists.
            /// </summary>
            /// <param name="tableName">The name of the table.</param>
            /// <param name="connection">The connection on which the request should be made.</param>
            private bool TableExists(string tableName, SQLiteConnection connection)
            {
                try
                {
                    string commandText = $"Select name from 'sqlite_schema' Where type = 'table' Order by name";
                    using SQLiteCommand command = new(commandText, connection);
                    using DataSet dataSet = new();
                    using SQLiteDataAdapter adapter = new(command);
                    int read = adapter.Fill(dataSet, "sqlite_schema");
                    if (read < 1)
                    {
                        return false;
                    }

                    foreach (DataRow row in dataSet.Tables[0].Rows.Cast<DataRow>())
                    {
                        string found = row.Field<string>("name")!;
                        if (found.Equals(tableName) || ((found.Equals(RefTableName) && RefTableName.Equals(tableName))))
                        {
                            return true;
                        }
                    }

                    return false;
                }
                catch (Exception e)
                {
                    _log.Error($"Failed to check if {tableName} exists").Debug(e);
                    throw;
                }
            }

            /// <summary>
            /// Validate the given table's properties and schema before interacting with the database.
            /// </summary>
            /// <param name="tableName">Table's name.</param>
            /// <param name="tableVersion">Table's version.</param>
            /// <param name="tableSchema">Table's schema.</param>
            /// <exception cref="ArgumentNullException"></exception>
            /// <exception cref="ArgumentException"></exception>
            private static void ValidateTableAndSchema(string tableName, VersionInfo tableVersion, IEnumerable<ColumnInfo> tableSchema)
            {
                if (string.IsNullOrWhiteSpace(tableName))
                {
                    throw new ArgumentNullException(nameof(tableName));
                }

                if (string.IsNullOrWhiteSpace(tableName))
                {
                    throw new ArgumentException("Table name cannot be empty or whitespace", nameof(tableName));
                }

                if (tableVersion == null || string.IsNullOrWhiteSpace(tableVersion.ToString()))
                {
                    throw new ArgumentNullException(nameof(tableVersion));
                }

                if (tableSchema?.Any() != true)
                {
                    throw new ArgumentNullException(nameof(tableSchema));
                }

                tableName = SQLiteHelper.Canonicalize(tableName);
                if (tableSchema.Where(p => p.Constraint == ColumnConstraint.PrimaryKeyNotNull).Count() > 1)
                {
                    throw new InvalidOperationException($"A table cannot have more than one primary key.");
                }
                foreach (ColumnInfo item in tableSchema)
                {
                    SQLiteHelper.ValidateColumnType(item.Type);
                }
            }

            /// <summary>
            /// Check if the given schema matches what we have in the database.
            /// </summary>
            /// <param name="tableName">Table's name.</param>
            /// <param name="tableSchema">Table's schema.</param>
            private async Task<bool> IsSchemaIdenticalAsync(string tableName, IEnumerable<ColumnInfo> tableSchema, CancellationToken ct)
            {
                SQLiteConnection connection = await GetConnectionAsync(ct);
                try
                {
                    try
                    {
                        using SQLiteCommand command = new()
                        {
                            Connection = connection,
                            CommandText = "SELECT * FROM pragma_table_info(@tableName)",
                        };
                        command.Parameters.AddWithValue("@tableName", tableName);

                        await using DbDataReader reader = await command.ExecuteReaderAsync();
                        int columnCount = 0;

                        while (await reader.ReadAsync())
                        {
                            string columnName = reader.GetString("name");

                            ColumnInfo? column = tableSchema.FirstOrDefault(o => o.Name == columnName);
                            if (column == null)
                            {
                                _log.Error($"The {tableName} table contains the unknown {columnName} column.");
                                return false;
                            }

                            string type = reader.GetString("type");
                            if (type != ToSqlType(column.Type))
                            {
                                _log.Error($"Unexpected {type} type for column {columnName} in the {tableName} table.");
                                return false;
                            }

                            bool pk = reader.GetInt32("pk") == 1;
                            if (pk != (column.Constraint == ColumnConstraint.PrimaryKeyNotNull))
                            {
                                _log.Error($"Unexpected {(pk ? "non PRIMARY KEY" : "PRIMARY KEY")} for column {columnName} in the {tableName} table.");
                                return false;
                            }

                            bool notNull = reader.GetInt32("notnull") == 1;

                            if(pk && !notNull)
                            {
                                if(columnName.ToUpper() != "ID" || column.Type != typeof(long))
                                     throw new System.Data.InvalidConstraintException("Primary Key has to be not null");
                            }

                            if (!pk && notNull != column.Constraint is ColumnConstraint.NotNull or ColumnConstraint.NotNullUnique)
                            {
                                _log.Error($"Unexpected {(notNull ? "NOT NULL" : "NULL")} for column {columnName} in the {tableName} table.");
                                return false;
                            }

                            columnCount++;
                        }

                        int tableColCount = tableSchema.Count();
                        if (columnCount != tableColCount)
                        {
                            _log.Error($"Incorrect amount of columns in the {tableName} table (existing: {columnCount} expected: {tableColCount}");
                            return false;
                        }

                        // now we know the columns in db match the type and constraint, let's check unique indexes (2 operations -- 3rd if found)
                        IEnumerable<string> uniqueColumns = tableSchema.Where(c => c.Constraint is ColumnConstraint.Unique or ColumnConstraint.NotNullUnique).Select(c => c.Name);
                        if (uniqueColumns.Any())
                        {
                            // check really unique columns in DB match this list
                            List<string> uniqueDbColumns = await GetUniqueColumnsAsync(connection, tableName);
                            foreach (string? uniqueDbColumn in uniqueDbColumns)
                            {
                                if (uniqueColumns.FirstOrDefault(dbColumn => uniqueDbColumn == dbColumn) == null)
                                {
                                    _log.Error($"The column {uniqueDbColumn} from the {tableName} table should be UNIQUE.");
                                    return false;
                                }
                            }
                        }

                        _log.Verbose($"{tableName} schema is correct.");
                        return true;
                    }
                    catch (Exception e) when (e is not DbException)
                    {
                        _log.Error(e);
                        return false;
                    }
                }
                finally { connection?.Dispose(); }
            }

            private async Task<List<string>> GetUniqueColumnsAsync(SQLiteConnection connection, string tableName)
            {
                List<string> uniqueColumns = new();

                // get all unique indexes of the table
                List<string> uniqueIndexes = await GetUniqueIndexesAsync(connection, tableName);

                // for each unique index enumerate through all the columns
                foreach (string? uniqueIndex in uniqueIndexes)
                {
                    using SQLiteCommand command = new()
                    {
                        Connection = connection,
                        CommandText = "SELECT * FROM pragma_index_info(@uniqueIndex)",
                    };
                    command.Parameters.AddWithValue("@uniqueIndex", uniqueIndex);
                    await using DbDataReader reader = await command.ExecuteReaderAsync();

                    while (await reader.ReadAsync())
                    {
                        string columnName = reader.GetString("name");
                        uniqueColumns.Add(columnName);
                    }
                }

                return uniqueColumns;
            }

            // <summary>
            // helper used to retrieve the list of unique indexes in a table
            // </summary>
            // <param name="connection">the DB connection</param>
            // <param name="tableName">the table to parse</param>
            // <returns>
            // a list of unique indeces ('u' type in the 'origin' column in pragma).
            // </returns>
            private static async Task<List<string>> GetUniqueIndexesAsync(SQLiteConnection connection, string tableName)
            {
                using SQLiteCommand command = new()
                {
                    Connection = connection,
                    CommandText = "SELECT * FROM pragma_index_list(@tableName)",
                };

                command.Parameters.AddWithValue("@tableName", tableName);
                await using DbDataReader reader = await command.ExecuteReaderAsync();

                List<string> uniqueIndexes = new();

                while (await reader.ReadAsync() &&
                (reader.GetInt32("unique") == 1 && reader.GetString("origin") == "u"))
                {
                    uniqueIndexes.Add(reader.GetString("name"));
                }

                return uniqueIndexes;
            }

            /// <summary>
            /// Create a table in the database.
            /// </summary>
            /// <param name="tableName">The name of the table to be created.</param>
            /// <param name="tableVersion">The version of the new table.</param>
            /// <param name="tableSchema">The columns of the new table.</param>
            private async Task<IDataTable?> CreateNewTableAsync(string tableName, VersionInfo tableVersion, IEnumerable<ColumnInfo> tableSchema, CancellationToken ct)
            {
                // base and constrain header
                IEnumerable<string> columns = FormatColumnData(tableSchema);
                _log.Verbose($"Creating table {tableName}");

                // Forcing a separate transaction, for this method in never called within any other context.
                SQLiteConnection connection = await GetConnectionAsync(ct);
                try
                {
                    await using DbTransaction transaction = await connection.BeginTransactionAsync(ct);
                    try
                    {
                        const bool with_STRICT = true;

                        string sqlStatement = $"CREATE TABLE \"{tableName.Replace("\"", "\"\"")}\" ({String.Join(",", columns)})";
                        if (with_STRICT)
                        {
                            sqlStatement += " STRICT";
                        }
                        using SQLiteCommand command = new(sqlStatement, connection);
                        
                        // Added STRICT to prevent a change in a field after insertion. (https://www.sqlite.org/stricttables.html)
                        // `ID` and `TableID` are currently allowed to be changed and DTP has both fields (maybe that's a bug in DTP) 
                        // which break that rule but it's required the run HW.data and other thing in the overview. 
                        // Library version must be >= 3.5.18 to support "STRICT" DB format version is set to 3.
                        await command.ExecuteNonQueryAsync(ct);
                        await transaction.CommitAsync(ct);

                        // We are again here in a special case where we operate on the ref table immediately
                        // as soon as we create a new one... outside any transaction (-:
                        if (tableName != RefTableName)
                        {
                            await UpdateReferenceTableAsync(tableName, tableVersion, ct);
                        }
                        _log.Verbose($"Table {tableName} created successfully");

                        // return an appropriate implementation of IDataTable with the fields filled in...
                        return new DataTable(tableName, tableVersion, _connectionString, _log);
                    }
                    catch (Exception e)
                    {
                        _log.Error($"Failed to create {tableName}").Debug(e);
                        await transaction.RollbackAsync(ct);
                        throw;
                    }
                }
                finally { connection?.Dispose(); }
            }

            /// <summary>
            /// Format the column data for an SQL statement.
            /// </summary>
            /// <param name="tableSchema">The column information about a dataset.</param>
            private static IEnumerable<string> FormatColumnData(IEnumerable<ColumnInfo> tableSchema)
            {
                IEnumerable<string> sqliteTypeMap = ConvertTypesToSQLiteTypes(tableSchema.Select(s => s.Type));
                List<string> customCommands = new(tableSchema.Count());

                int i = 0;
                foreach (ColumnInfo? column in tableSchema)
                {
                    string constraint = column.Constraint switch
                    {
                        ColumnConstraint.None => string.Empty,
                        ColumnConstraint.PrimaryKeyNotNull => "Primary Key Not Null",
                        ColumnConstraint.NotNull => "Not Null",
                        ColumnConstraint.NotNullUnique => "Not Null Unique",
                        _ => column.Constraint.ToString()
                    };

                    // Quote to allow STRICT and to prevent breaking if a column is named `insert` for instance. (https://www.sqlite.org/lang_keywords.html)
                    string columnDefinition = $"\"{SQLiteHelper.Canonicalize(column.Name)}\" {sqliteTypeMap.ElementAt(i++)} {constraint}";
                    customCommands.Add(columnDefinition);
                }
                return customCommands;
            }

            /// <summary>
            /// Reopen a table.
            /// </summary>
            /// <param name="tableName">Table's name.</param>
            /// <param name="tableVersion">Table's version.</param>
            /// <param name="tableSchema">Table's schema.</param>
            /// <exception cref="InvalidOperationException"></exception>
            private async Task<IDataTable?> OpenTableAsync(string tableName, VersionInfo tableVersion, IEnumerable<ColumnInfo> tableSchema, CancellationToken ct)
            {
                // validate the new table properties
                ValidateTableAndSchema(tableName, tableVersion, tableSchema);

                // Did the table exist in the first place?
                IDataTable? existingTable = await GetExistingTableAsync(tableName, ct);
                if (existingTable is null)
                {
                    throw new InvalidOperationException($"Attempting to open a table that doesn't exist");
                }

                // return an appropriate implementation of IDataTable with the fields filled in...
                return new DataTable(tableName, tableVersion, _connectionString, _log);
            }

            /// <summary>
            /// Return the status of the database.
            /// </summary>
            /// <returns>
            /// The result code of the integrity check connection.
            /// </returns>
            private async Task<SQLiteErrorCode> GetDatabaseStatusAsync(CancellationToken ct)
            {
                SQLiteConnection connection = new(_connectionString);
                try
                {
                    using Disposable disposables = new(() =>
                    {
                        SQLiteConnection.ClearAllPools();
                    });

                    try
                    {
                        using SQLiteCommand command = new(connection)
                        {
                            CommandText = "pragma quick_check",
                        };

                        await connection.OpenAsync(ct);
                        using SQLiteDataReader reader = command.ExecuteReader();

                        while (reader.Read())
                        {
                            string result = reader.GetString(0);
                            if (result.ToUpper() == "OK")
                            {
                                _log.Verbose($"Database integrity check succeeded");
                                break;
                            }

                            _log.Error($"Database integrity check failed, status: {result}, resultCode: {connection.ResultCode()}");
                        }
                    }
                    catch (Exception ex)
                    {
                        _log.Error($"Failed to check database integrity.").Trace(ex);
                    }

                    return connection.ResultCode();
                }
                finally { connection?.Dispose(); }
            }

            private void SetAccessRules(string path)
            {
                try
                {
                    FileAttributes attr = File.GetAttributes(path);
                    if (attr.HasFlag(FileAttributes.Directory))
                    {
                        if (!AclHelper.SetAccessRules(new DirectoryInfo(path)))
                        {
                            _log.Warning($"Access rules for {path} not set");
                        }
                    }
                    else if (!AclHelper.SetAccessRules(new FileInfo(path)))
                    {
                        _log.Warning($"Access rules for {path} not set");
                    }
                }
                catch (Exception e)
                {
                    _log.Error($"Failed to set access controls!").Debug(e, path);
                    throw;
                }
            }

            private void CheckAccessRules(string path, FileCheckBehavior behavior)
            {
                try
                {
                    FileAttributes attributes = File.GetAttributes(path);

                    if (attributes.HasFlag(FileAttributes.Directory))
                    {
                        if (!AclHelper.CheckAccessRules(new DirectoryInfo(path), s => _log.Debug($"{path}:\n{s}")))
                        {
                            DataStoreFactory.DeleteFileSystemItem(path, behavior, _log);
                        }
                        return;
                    }

                    if (!AclHelper.CheckAccessRules(new FileInfo(path), s => _log.Debug($"{path}:\n{s}")))
                    {
                        DataStoreFactory.DeleteFileSystemItem(path, behavior, _log);
                    }
                }
                catch (Exception e)
                {
                    _log.Error($"Failed to check access controls!").Debug(e, path);
                    DataStoreFactory.DeleteFileSystemItem(path, behavior, _log);
                }
            }

            protected virtual void Dispose(bool disposing)
            {
                if (!_disposedValue)
                {
                    _disposedValue = true;
                }
            }

            // don't change this code. Put clean-up code in 'Dispose(bool disposing)' method
            public void Dispose()
            {
                Dispose(disposing: true);
                GC.SuppressFinalize(this);
            }

            public async Task<IDbConnection?> GetDbConnectionAsync(CancellationToken ct)
            {
                return await GetConnectionAsync(ct).ConfigureAwait(false);
            }
        }
    }
}
