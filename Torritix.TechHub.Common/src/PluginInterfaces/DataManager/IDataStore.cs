namespace Torritix.TechHub.Common.PluginInterfaces.DataManager;

using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;

/// <summary>
/// A mockable interface for interacting with the data store.
/// </summary>
public interface IDataStore : IDisposable
{
    /// <summary>
    /// Gets the default data source for the data store.
    /// </summary>
    public string DataSource { get; init; }

    /// <summary>
    /// Gets the version of the data store.
    /// </summary>
    public int Version { get; init; }

    /// <summary>
    /// Creates a parameter of the specified type.
    /// </summary>
    /// <param name="name">Name of the parameter.</param>
    /// <param name="value">Value of the parameter.</param>
    /// <param name="dbType">DbType of the parameter.</param>
    /// <returns>Parameter.</returns>
    IDbDataParameter CreateParameter(string name, object value, DbType dbType);

    /// <summary>
    /// Creates a string parameter.
    /// </summary>
    /// <param name="name">Name of the parameter.</param>
    /// <param name="value">Value of the parameter.</param>
    /// <returns>Parameter.</returns>
    IDbDataParameter CreateParameter(string name, string value);

    /// <summary>
    /// Creates an integer parameter.
    /// </summary>
    /// <param name="name">Name of the paramater.</param>
    /// <param name="value">Value of the parameter.</param>
    /// <returns>Parameter.</returns>
    IDbDataParameter CreateParameter(string name, int value);

    /// <summary>
    /// Creates a byte[] parameter.
    /// </summary>
    /// <param name="name">Name of the parameter.</param>
    /// <param name="value">Value of the parameter.</param>
    /// <returns>Parameter.</returns>
    IDbDataParameter CreateParameter(string name, byte[] value);

    /// <summary>
    /// Creates a Guid parameter.
    /// </summary>
    /// <param name="name">Name of the parameter.</param>
    /// <param name="value">Value of the parameter.</param>
    /// <returns>Parameter.</returns>
    IDbDataParameter CreateParameter(string name, Guid value);

    /// <summary>
    /// Creates a DateTimeOffset parameter.
    /// </summary>
    /// <param name="name">Name of the parameter.</param>
    /// <param name="value">Value of the parameter.</param>
    /// <returns>Parameter.</returns>
    IDbDataParameter CreateParameter(string name, DateTimeOffset value);

    /// <summary>
    /// Creates a TimeSpan parameter.
    /// </summary>
    /// <param name="name">Name of the parameter.</param>
    /// <param name="value">Value of the parameter.</param>
    /// <returns>Parameter.</returns>
    IDbDataParameter CreateParameter(string name, TimeSpan value);

    /// <summary>
    /// Creates a table in the database.
    /// </summary>
    /// <param name="tableName">Name of the table to create.</param>
    /// <param name="versionInfo">Version of the table to create.</param>
    /// <param name="tableSchema">Table schema, as an enumerable of column names and column datatypes.</param>
    /// <param name="creationDisposition">Determines what to do when a table is created with an existing name.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns>Task representing completion.</returns>
    Task<IDataTable> CreateTableAsync(string tableName, VersionInfo versionInfo, IEnumerable<ColumnInfo> tableSchema, CreationDisposition creationDisposition, CancellationToken ct);

    /// <summary>
    /// Deletes the given table from the database.
    /// </summary>
    /// <param name="tableName">Name of the table to delete.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns>Task representing completion.</returns>
    /// <remarks>Version aware. i.e. If version information exists in the data store, namespace will be used to delete.</remarks>
    Task DeleteTableAsync(string tableName, CancellationToken ct);

    /// <summary>
    /// Parses DateTimeOffset as stored by the database. We cannot simply use DateTimeOffset.Parse. This bug has been fixed in later version of .Net.
    /// </summary>
    /// <param name="value">Value from the database representing DateTimeOffset.</param>
    /// <returns>DateTimeOffset.</returns>
    DateTimeOffset ParseDateTimeDbFormat(string value);

    /// <summary>
    /// Creates a command for the database, for use with the given connection.
    /// </summary>
    /// <param name="connection">Database connection to use for creating this command.</param>
    /// <param name="text">Command text.</param>
    /// <returns>IDbCommand.</returns>
    IDbCommand CreateCommand(IDbConnection connection, string text);

    /// <summary>
    /// Optimize the database file and release empty pages.
    /// </summary>
    /// <param name="sizeThreshold">Integer, representing how high the number of fragmented pages should be before we optimize.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns>Task representing completion.</returns>
    Task OptimizeDbAsync(int sizeThreshold, CancellationToken ct);

    /// <summary>
    /// Begins a transaction.
    /// </summary>
    /// <param name="ct">CancellationToken.</param>
    /// <returns>Task representing completion.</returns>
    Task<ITransactionalConnection> BeginTransactionAsync(CancellationToken ct);

    /// <summary>
    /// Opens a connection to the database; the caller disposes it.
    /// </summary>
    /// <param name="ct">CancellationToken.</param>
    /// <returns>The open connection.</returns>
    Task<IDbConnection?> GetDbConnectionAsync(CancellationToken ct);
}
