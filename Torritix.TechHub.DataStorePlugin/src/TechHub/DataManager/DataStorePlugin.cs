using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.Datastore;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using System.Data;
using DataStorePluginInformation = Torritix.TechHub.Common.PluginInformation.DataManager.DataStorePlugin;
using IDataStoreProvider2 = Torritix.TechHub.Common.PluginInterfaces.DataManager.IDataStoreProvider;
using IDataStorePlugin2 = Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager.IDataStorePlugin;
using IInitializationNotificationSupport2 = Torritix.TechHub.Sdk.Common.PluginInterfaces.IInitializationNotificationSupport;
using InitializationState2 = Torritix.TechHub.Sdk.Common.PluginInterfaces.InitializationState;
using InitializationStateEventArgs2 = Torritix.TechHub.Sdk.Common.PluginInterfaces.InitializationStateEventArgs;
using InitializationStateNotification2 = System.EventHandler<Torritix.TechHub.Sdk.Common.PluginInterfaces.InitializationStateEventArgs>;

namespace Torritix.TechHub.DataManager;

/// <summary>
///  Data manager sub-agent plugin interface.
/// </summary>
[DtpPlugin("{024189cd-e1fe-49a9-b07e-e0d9ac262945}", Name, Description)]
[DtpPublisher]
[PublishedInterface(typeof(IDataStorePlugin2))]
public sealed partial class DataStorePlugin :
                                     IAgentPlugin,
                                     IDataStoreProvider2,
                                    IDataStorePlugin2,
                                    IDataStoreTransactionalSupport,
                                    IInitializationNotificationSupport2
{
    private const string Name = "Data Store Plugin";
    private const string LogId = "DataStore";
    private const string Description = "This lives in the Data Manager sub-agent and exposed the Data Store functionality.";

    private readonly IAgent _agent = AgentInstance.Current;
    private readonly IDtpLog _log;
    private readonly DebugEx _debugEx;

    private IDataStore? _dataStore;
    private bool _datastoreCreated;
    private readonly InitializationNotificationSupport _notificationSupport;
    private readonly TableRefCache _tableCache;
    private readonly string _databasePath;

    private IDataStore CreateDataStore(string dataSource, int version, IDtpLog log) =>
        DataStoreFactory.CreateDataStore(DataStoreType.SQLite, dataSource, version, log);

    /// <summary>
    /// Get if new data store was created or existing one being used.
    /// </summary>
    public bool IsNewDataStore => _datastoreCreated;

    /// <summary>
    /// Get the data store object (DCF agent plugin dependance).
    /// </summary>
    public IDataStore DataStore => _dataStore!;


    /// <summary>
    /// This value is used by the RegisteredObject implementation to (de-)register tables.
    /// </summary>
    private RegisteredObjectTable _registeredObjectTable = new();


    /// <summary>
    ///  Initializes a new instance of the DataStorePlugin implementation.
    /// </summary>
    public DataStorePlugin(IAgent agent)
    {
        _log = DtpLog.Create(LogId);
        _debugEx = new DebugEx(_log);
        _tableCache = new TableRefCache(_log);

        _notificationSupport = new InitializationNotificationSupport(this, _log, new[] { new InitializationNotificationCondition("DataStore assigned", () => _dataStore is not null) }, Timeout.InfiniteTimeSpan);
        _notificationSupport.InitializationStateNotification += (s, e) => InitializationStateNotification.SafeInvoke(s, e);
        _databasePath = KnownFolders.Database;
    }

    /// <summary>
    /// Create a <see cref="IDbDataParameter"/> instance corresponding to the given
    /// <paramref name="value"/> of the given <paramref name="name"/>.
    /// </summary>
    /// <param name="name">The name of the parameter to be created.</param>
    /// <param name="value">The parameter value. <c>null</c> is allowed.</param>
    /// <param name="dbType">The parameter's data type.</param>
    /// <param name="ct">Awaitable termination, if needed by implementer.</param>
    public async ValueTask<System.Data.IDbDataParameter> CreateParameterAsync(
        string name,
        object? value,
        DbType dbType,
        CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        return _dataStore!.CreateParameter(name, value, dbType);
    }

    /// <summary>
    /// Delete an existing table in the data store.
    /// Table is <see cref="RegisteredObject"/>de-registered, so can no longer be used.
    /// </summary>
    /// <param name="tableRef">The reference created when the table was created or opened.</param>
    /// <param name="ct">Timeout</param>
    public async Task DeleteTableReferenceAsync(RegisteredObject tableRef, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        IDataTable? table = _tableCache.GetTable(tableRef);
        await _dataStore!.DeleteTableAsync(table.TableName, ct).ConfigureAwait(false);
        _tableCache.DeregisterTable(tableRef);
    }

    /// <summary>
    /// Parse the date from the database format.
    /// </summary>
    /// <param name="value">The value to be parsed.</param>
    public async ValueTask<DateTimeOffset> ParseDateTimeDbFormatAsync(string value, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        return _dataStore!.ParseDateTimeDbFormat(value);
    }

    /// <summary>
    /// Create a new table in the data store.
    /// </summary>
    /// <param name="tableName">The name of the table to create.</param>
    /// <param name="tableVersion">The version of the table to create.</param>
    /// <param name="tableSchema">The column definition for the new table.</param>
    /// <param name="creationDisposition">The behavior to be adopted when the table exists.</param>
    /// <param name="ct">When signaled the creation should be abandoned. This is an internal op .</param>
    /// <returns>
    /// When sucessful a reference of the new or opened table is returned.
    /// </returns>
    /// <exception cref="Sdk.Exceptions.DataManager.DataStoreException">
    /// When unsuccessful an exception is thrown with details.
    /// </exception>
    public async Task<RegisteredObject> CreateTableReferenceAsync(
        string tableName,
        VersionInfo tableVersion,
        IEnumerable<ColumnInfo> tableSchema,
        CreationDisposition creationDisposition,
        CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        IDataTable table = await _dataStore!.CreateTableAsync(tableName, tableVersion, tableSchema, creationDisposition, ct).ConfigureAwait(false);
        return _tableCache.RegisterTable(table);
    }

    /// <summary>
    /// Create a record in the specified table and return the number of rows created.
    /// </summary>
    /// <param name="tableRef">The reference created when the table was created or opened.</param>
    /// <param name="parameters">The list of parameters specifying all the table column and the corresponding values.</param>
    /// <param name="ct">Timeout cancellation token.</param>
    /// <returns>
    /// The number of rows created by this operation.
    /// </returns>
    public async Task<int> CreateRecordByReferenceAsync(RegisteredObject tableRef, IEnumerable<IDbDataParameter> parameters, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        return await _tableCache.GetTable(tableRef).CreateRecordAsync(parameters, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Create a record in the specified table and return the ID of the created record.
    /// </summary>
    /// <param name="tableRef">The reference created when the table was created or opened.</param>
    /// <param name="parameters">The list of parameters specifying all the table column and the corresponding values.</param>
    /// <param name="ct">Timeout cancellation token.</param>
    /// <returns>
    /// The ID of the created record.
    /// </returns>
    public async Task<long> CreateRecordByReferenceAndReturnRowIdAsync(RegisteredObject tableRef, IEnumerable<IDbDataParameter> parameters, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        return await _tableCache.GetTable(tableRef).CreateRecordAndReturnRowIdAsync(parameters, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Create a record in the specified table as part of an external transaction.
    /// </summary>
    /// <param name="transaction">A transaction reference.</param>
    /// <param name="table">The reference created when the table was created or opened.</param>
    /// <param name="parameters">The list of parameters specifying all the table column and the corresponding values.</param>
    /// <param name="ct">Timeout cancellation token.</param>
    public async Task CreateRecordAsync(Transaction transaction, RegisteredObject table, IEnumerable<IDbDataParameter> parameters, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        // get the underlying true type
        ITransactionalConnection? dbConnection = await _registeredObjectTable.GetObjectAsync<ITransactionalConnection>(transaction.Ref, ct).ConfigureAwait(false);
        if (dbConnection == null)
        {
            throw new ArgumentException("Invalid transaction reference");
        }

        await _tableCache.GetTable(table).CreateRecordAndReturnRowIdAsync(parameters, dbConnection, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Create a record in the specified table as part of an external transaction.
    /// </summary>
    /// <param name="transaction">A transaction reference.</param>
    /// <param name="table">The reference created when the table was created or opened.</param>
    /// <param name="parameters">The list of parameters specifying all the table column and the corresponding values.</param>
    /// <param name="ct">Timeout cancellation token.</param>
    public async Task<long> CreateRecordAndReturnRowIdAsync(Transaction transaction, RegisteredObject table, IEnumerable<IDbDataParameter> parameters, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        // get the underlying true type
        ITransactionalConnection? dbConnection = await _registeredObjectTable.GetObjectAsync<ITransactionalConnection>(transaction.Ref, ct).ConfigureAwait(false);
        if (dbConnection == null)
        {
            throw new ArgumentException("Invalid transaction reference");
        }

        return await _tableCache.GetTable(table).CreateRecordAndReturnRowIdAsync(parameters, dbConnection, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Create a record in the specified table, or return a failure on any error. No multiple statements
    /// or create operations (attempting to do so results in a failure).
    /// </summary>
    /// <param name="tableRef">The table reference.</param>
    /// <param name="requests">A collection of create-record requests ot be executed.</param>
    /// <param name="ct">Timeout cancellation token.</param>
    /// <remarks>
    /// All requests are wrapped in a transaction so they all succeed or all fail.
    /// It is expected that all the parameter values were previously "marshalled" with <see cref="CreateParameterAsync"/>.
    /// </remarks>
    public async Task<IEnumerable<long>> CreateMultipleRecordsByReferenceAsync(RegisteredObject tableRef, IEnumerable<DbRequestCreateRecord> requests, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        List<long> createdRowIds = new();             // true result
        IDataTable table = _tableCache.GetTable(tableRef);
        ITransactionalConnection connection = await table.GetTransactionalConnectionFactory().CreateAsync().ConfigureAwait(false);

        try
        {
            string action = string.Empty;           // needed to display a useful message in the catch

            try
            {
                action = "create records";
                foreach (DbRequestCreateRecord? request in requests)
                {
                    IDbDataParameter[] dbParams = request.Parameters.Select(p => p.ToDbDataParameter(this, ct)).ToArray();
                    createdRowIds.Add(await table.CreateRecordAndReturnRowIdAsync(dbParams, connection, ct).ConfigureAwait(false));
                }
                action = "commit the transaction for create-record requests";
                await connection.CommitAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                _log.Error($"failed to {action}").Debug(ex);
                createdRowIds.Clear();
                await connection.RollbackAsync().ConfigureAwait(false);
            }

            return createdRowIds;
        }
        finally
        {
            if (connection != null)
            {
                await connection.DisposeAsync();
            }
        }
    }

    /// <summary>
    /// Retrieve all parameters which meet the specified conditions from the given table.
    /// </summary>
    /// <param name="tableRef">The table from which parameter records be read.</param>
    /// <param name="conditionParameters">a WHERE clause, as tuple of parameter value and SQL operation (=, LIKE, etc.)</param>
    /// <param name="conjunctionParameter">A series of conjunctive operations between parameters. Example: "OR" or "OR AND"</param>
    /// <param name="ct">Timeout cancellation token.</param>
    public async Task<DataSet> ReadRecordByReferenceAsync(RegisteredObject tableRef, IEnumerable<(IDbDataParameter parameter, string operation)> conditionParameters, string conjunctionParameter, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        return await _tableCache.GetTable(tableRef).ReadRecordAsync(conditionParameters, conjunctionParameter, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Retrieve all records of a left/right table record join, wfilter by the given conditions.
    /// </summary>
    /// <param name="left">The original table reference..</param>
    /// <param name="right">The join table reference.</param>
    /// <param name="joinParameters">The parameters and logical operation used to relate the (two) tables.</param>
    /// <param name="conditionParameters">a WHERE clause, as tuple of parameter value and SQL operation (=, LIKE, etc.)</param>
    /// <param name="conjunctionParameter">A series of conjunctive operations between parameters. Empty parameter resaults in AND op between all.</param>
    /// <param name="cancellationToken"></param>
    public async Task<DataSet> ReadRecordInnerJoinByReferenceAsync(
        RegisteredObject left, RegisteredObject right,
        IEnumerable<(IDbDataParameter left, IDbDataParameter right)> joinParameters,
        IEnumerable<(IDbDataParameter parameter, string operation)> conditionParameters,
        string conjunctionParameter,
        CancellationToken cancellationToken)
    {
        await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);

        IDataTable leftTable = _tableCache.GetTable(left, "Unknown left table!");
        IDataTable rightTable = _tableCache.GetTable(right, "Unknown right table!");
        return await leftTable.ReadRecordInnerJoinAsync(rightTable, joinParameters, conditionParameters, conjunctionParameter, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Update a record of the specified table.
    /// </summary>
    /// <param name="tableRef">The reference of the table to be updated.</param>
    /// <param name="id">Column/value to match the id column of record to be updated. Typically on column operation '$eq'.</param>
    /// <param name="updateParameters">Parameters for the update.</param>
    /// <param name="ct">Timeout cancellation token.</param>
    /// <returns>The number of records updated by this operation.</returns>
    public async Task<int> UpdateRecordByReferenceAsync(RegisteredObject tableRef, IDbDataParameter id, IEnumerable<IDbDataParameter> updateParameters, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        return await _tableCache.GetTable(tableRef).UpdateRecordAsync(id, updateParameters, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Update a record of the specified table.
    /// </summary>
    /// <param name="tableRef">The reference of the table to be updated.</param>
    /// <param name="indexParameters">Index parameters to locate the record.</param>
    /// <param name="updateParameters">Parameters for the update.</param>
    /// <param name="ct">Timeout cancellation token.</param>
    /// <returns>The number of records updated by this operation.</returns>
    public async Task<int> UpdateRecordByReferenceAsync(RegisteredObject tableRef, IEnumerable<IDbDataParameter> indexParameters, IEnumerable<IDbDataParameter> updateParameters, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        return await _tableCache.GetTable(tableRef).UpdateRecordAsync(indexParameters, updateParameters, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Detele records based on conditions. If none specified, all are deleted.
    /// </summary>
    /// <param name="tableRef">The table reference from which parameter records are deleted.</param>
    /// <param name="conditionParameters">The WHERE clause values and operations.</param>
    /// <param name="conditionOperation">The operation to combine and evaluate all conditions $eq $gt $lt etc.</param>
    /// <param name="conjunctiveOperator">The operator used to combine conditions: OR, AND, etc.</param>
    /// <param name="ct">Timeout cancellation token.</param>
    public async Task<int> DeleteRecordByReferenceAsync(RegisteredObject tableRef, IDbDataParameter id, string operation, IEnumerable<IDbDataParameter>? conditionParameters, string conditionOperation, string conjunctiveOperator, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        return await _tableCache.GetTable(tableRef).DeleteRecordAsync(id, operation, conditionParameters, conditionOperation, conjunctiveOperator, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Add one or more UNIQUE index to the specified table. Table and columns must exist.
    /// </summary>
    /// <param name="tableRef">The table to which the constraint is to be added.</param>
    /// <param name="parameters">The column specification of the index.</param>
    /// <param name="ignoreThrow">Whether not to alter the table if the index already exists.</param>
    /// <param name="ct">Timeout cancellation token.</param>
    public async Task AddUniqueIndexByReferenceAsync(RegisteredObject tableRef, IEnumerable<IDbDataParameter> parameters, bool ignoreThrow, CancellationToken ct) =>
        await AddIndexByReferenceAsync(tableRef, parameters, ignoreThrow ? UniqueIndexBehavior.IgnoreIfExists : UniqueIndexBehavior.ThrowIfExists, ct).ConfigureAwait(false);

    /// <summary>
    /// Add one or more UNIQUE index to the specified table. Table and columns must exist.
    /// </summary>
    /// <param name="tableRef">The table to which the constraint is to be added.</param>
    /// <param name="parameters">The column specification of the index.</param>
    /// <param name="uniqueIndexBehavior">Whether not to alter the table if the index already exists.</param>
    /// <param name="ct">Timeout cancellation token.</param>
    public async Task AddIndexByReferenceAsync(RegisteredObject tableRef, IEnumerable<IDbDataParameter> parameters, UniqueIndexBehavior uniqueIndexBehavior, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        await _tableCache.GetTable(tableRef).AddIndexAsync(parameters, uniqueIndexBehavior, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Start a transaction.
    /// </summary>
    public async Task<Transaction> BeginTransactionAsync(CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        ITransactionalConnection? transaction = null;
        try
        {
            transaction = await _dataStore!.BeginTransactionAsync(ct).ConfigureAwait(false);

            // wrap transaction in a 'managed object reference'
            Transaction tr = new(await _registeredObjectTable.RegisterAsync(transaction, () => transaction.Dispose(), ct).ConfigureAwait(false));

            // don't release ownership just yet ...
            return tr;
        }
        catch
        {
            transaction?.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Commit an external transaction.
    /// </summary>
    public async Task CommitAsync(Transaction transaction, CancellationToken ct)
    {
        ITransactionalConnection? con = await _registeredObjectTable.GetObjectAsync<ITransactionalConnection>(transaction.Ref, ct).ConfigureAwait(false);
        await con.CommitAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Rollback an external transaction.
    /// </summary>
    public async Task RollbackAsync(Transaction transaction, CancellationToken ct)
    {
        ITransactionalConnection? con = await _registeredObjectTable.GetObjectAsync<ITransactionalConnection>(transaction.Ref, ct).ConfigureAwait(false);
        await con.RollbackAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Called by the framework for the agent plugin to provide plugin information to the calling framework routines.
    /// </summary>
    /// <returns>
    /// A filled out instance of <see cref="AgentPluginInfo"/> containing plugin information.
    /// </returns>
    public AgentPluginInfo GetAgentPluginInfo() =>
        new()
        {
            PluginName = Name,
            PluginGuid = DataStorePluginInformation.Guid,
            PluginVersion = "3.5.13.8973",
            PluginDescription = Description,
            PluginEnabled = true,
            PluginApiVersion = "3.5.13.8973"
        };

    /// <summary>
    /// Called by the framework to initialize/start the plugin.
    /// </summary>
    public void OnStartPlugin()
    {
        using var entryExit = _debugEx.TraceEntryAndExit();
        try
        {
            // we create the data store if:
            // 1. DCF didn't give us one -- in that case we create the data store in  agent's
            // database folder with the default name.
            if (_dataStore is null)
            {
                SafeCreateDataBaseFolderIfNeeded();
                _dataStore = CreateDataStore(Path.Combine(_databasePath, "DTPDB.DB"), 3, _log);
                _datastoreCreated = true;
            }
            _notificationSupport.SignalInitialization();
        }
        catch (Exception ex)
        {
            string message = "Failed to create the Data Store.";
            _log.Error(message).Debug(ex, message);
            throw new UnavailablePluginDependencyException(message, ex);
        }

        void SafeCreateDataBaseFolderIfNeeded()
        {
            string folder = _databasePath;
            try
            {
                DeleteIfPathIsAFile(folder);
                Directory.CreateDirectory(folder);
            }
            catch (Exception e)
            {
                string message = "Failed to create the folder for database.";
                _log.Error(message).Debug(e, message);
            }
            finally
            {
                Directory.CreateDirectory(folder);
            }
        }

        void DeleteIfPathIsAFile(string path)
        {
            if (File.Exists(path))
            {
                _log.Debug($"{path} is a file not directory, delete it before creation");
                DataStoreFactory.DeleteFileSystemItem(path, DataStoreFactory.FileCheckBehavior.Delete, _log);
            }
        }
    }

    /// <summary>
    /// Called by the framework to cause the plugin to close its connection to the 
    /// database and release its resources.
    /// </summary>
    public void OnStopPlugin()
    {
        using var entryExit = _debugEx.TraceEntryAndExit();
        _dataStore!.Dispose();
    }

    /// <summary>
    /// Request to receive notification about initialization of this publisher.
    /// </summary>
    /// <remarks>
    /// Events are fired in the order of subscription. Late subscribers are notified
    /// as soon as possible.
    /// </remarks>
    public event InitializationStateNotification2? InitializationStateNotification;

    /// <summary>
    /// Request the current initialization state of this publisher.
    /// </summary>
    public ValueTask<InitializationState2> GetCurrentInitializationStateAsync() =>
        _notificationSupport.GetCurrentInitializationStateAsync();
}
