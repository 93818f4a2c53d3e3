namespace Torritix.TechHub.Common.PluginInterfaces.DataManager;

using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;

/// <summary>
/// Interface representing access to a table in the TechHub data store.
/// </summary>
public interface IDataTable : IDisposable
{
    /// <summary>
    /// Gets the name of the table.
    /// </summary>
    string TableName { get; init; }

    /// <summary>
    /// Gets the name of the table: the same as <see cref="TableName"/>.
    /// </summary>
    string Name => TableName;

    /// <summary>
    /// Gets the version of the table.
    /// </summary>
    VersionInfo TableVersion { get; init; }

    /// <summary>
    /// Creates a command for the database, for use with the given connection.
    /// </summary>
    /// <param name="connection">Database connection to use for creating this command.</param>
    /// <param name="commandText">Command text.</param>
    /// <returns>IDbCommand.</returns>
    IDbCommand CreateCommand(IDbConnection connection, string commandText);

    /// <summary>
    /// Adds an unique index to this table.
    /// </summary>
    /// <param name="parameters">Parameters to the unique index (e.g., columns).</param>
    /// <param name="ignoreThrow">If true, exceptions will be ignored.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns>Task representing completion.</returns>
    /// <remarks>Mark obsolete because we need to support non-unique indexes.</remarks>
    [Obsolete("Use AddIndexAsync instead.")]
    Task AddUniqueIndexAsync(IEnumerable<IDbDataParameter> parameters, bool ignoreThrow, CancellationToken ct);

    /// <summary>
    /// Adds an unique index to this table.
    /// </summary>
    /// <param name="parameters">Parameters to the unique index (e.g., columns).</param>
    /// <param name="uniqueIndexBehavior">Behavior.</param>
    /// <param name="ct">CancellationToken.</param>
    /// <returns>Task representing completion.</returns>
    Task AddIndexAsync(IEnumerable<IDbDataParameter> parameters, UniqueIndexBehavior uniqueIndexBehavior, CancellationToken ct);

    /// <summary>
    /// Create records in this table.
    /// </summary>
    /// <param name="parameters">Column and values to store in the table.</param>
    /// <param name="cancellationToken">Cancel the operation.</param>
    /// <returns>Task representing completion.</returns>
    Task<int> CreateRecordAsync(IEnumerable<IDbDataParameter> parameters, CancellationToken cancellationToken);

    /// <summary>
    /// Create records in this table and returns last inserted row.
    /// </summary>
    /// <param name="parameters">Column and values to store in the table.</param>
    /// <param name="cancellationToken">Cancel the operation.</param>
    /// <returns>Rowid of last created row.</returns>
    Task<long> CreateRecordAndReturnRowIdAsync(IEnumerable<IDbDataParameter> parameters, CancellationToken cancellationToken);

    /// <summary>
    /// Reads records from this table.
    /// </summary>
    /// <param name="conditionParameters">Enumerable collection of conditions which are enumerable of pairs of parameters and conditional operators.</param>
    /// <param name="conjuctionParameter">Conjuctions for column to be read.</param>
    /// <param name="cancellationToken">Cancel the operation.</param>
    /// <returns>Table containing the records.</returns>
    /// <exception cref="Exception">Top level exception.</exception>
    /// <exception cref="InvalidOperationException">Performing an invalid operation such as an operator without appropriate value.</exception>
    /// <exception cref="ArgumentException">One of the provided arguments is not acceptable.</exception>
    /// <exception cref="ArgumentNullException">A null argument is provided when not acceptable.</exception>
    /// <exception cref="ArgumentOutOfRangeException">Argument not in the range of acceptable values.</exception>
    Task<DataSet> ReadRecordAsync(IEnumerable<
            (
                IDbDataParameter Parameter,
                string ConditionalOperator
            )> conditionParameters, string conjuctionParameter, CancellationToken cancellationToken);

    /// <summary>
    /// Reads records from this table and inner joins with the other table.
    /// </summary>
    /// <param name="other">Other table.</param>
    /// <param name="joinParameters">Column on this table and the column on the other table.</param>
    /// <param name="conditionParameters">Enumerable collection of conditions which are enumerable of pairs of parameters and conditional operators.</param>
    /// <param name="conjuctionParameter">Conjuctions for column to be read.</param>
    /// <param name="cancellationToken">Cancel the operation.</param>
    /// <returns>Table containing the records.</returns>
    /// <exception cref="Exception">Top level exception.</exception>
    /// <exception cref="InvalidOperationException">Performing an invalid operation such as an operator without appropriate value.</exception>
    /// <exception cref="ArgumentException">One of the provided arguments is not acceptable.</exception>
    /// <exception cref="ArgumentNullException">A null argument is provided when not acceptable.</exception>
    /// <exception cref="ArgumentOutOfRangeException">Argument not in the range of acceptable values.</exception>
    Task<DataSet> ReadRecordInnerJoinAsync(
        IDataTable other,
        IEnumerable<
            (
                IDbDataParameter ParameterOnThis,
                IDbDataParameter ParameterOnOther
            )> joinParameters,
        IEnumerable<
            (
                IDbDataParameter Parameter,
                string ConditionalOperator
            )> conditionParameters, string conjuctionParameter, CancellationToken cancellationToken);

    /// <summary>
    /// Reads records from this table as streaming data.
    /// </summary>
    /// <param name="conditionParameters">Enumerable collection of conditions which are enumerable of pairs of parameters and conditional operators.</param>
    /// <param name="conjuctionParameter">Conjuctions for column to be read.</param>
    /// <param name="cancellationToken">Cancel the operation.</param>
    /// <returns>Table containing the records.</returns>
    /// <exception cref="Exception">Top level exception.</exception>
    /// <exception cref="InvalidOperationException">Performing an invalid operation such as an operator without appropriate value.</exception>
    /// <exception cref="ArgumentException">One of the provided arguments is not acceptable.</exception>
    /// <exception cref="ArgumentNullException">A null argument is provided when not acceptable.</exception>
    /// <exception cref="ArgumentOutOfRangeException">Argument not in the range of acceptable values.</exception>
    Task<IDataReader> ReadRecordStreamAsync(IEnumerable<
            (
                IDbDataParameter Parameter,
                string ConditionalOperator
            )> conditionParameters, string conjuctionParameter, CancellationToken cancellationToken);

    /// <summary>
    /// Update records in this table.
    /// </summary>
    /// <param name="id">Record ID to use when searching for the record to be updated.</param>
    /// <param name="updateParameters">Column and values to update in the table.</param>
    /// <param name="cancellationToken">Cancel the operation.</param>
    /// <returns>Number of rows updated.</returns>
    Task<int> UpdateRecordAsync(IDbDataParameter id, IEnumerable<IDbDataParameter> updateParameters, CancellationToken cancellationToken);

    /// <summary>
    /// Update records in this table.
    /// </summary>
    /// <param name="indexParameters">Parameters to use when performing search of the records to be updated.</param>
    /// <param name="updateParameters">Column and values to update in the table.</param>
    /// <param name="cancellationToken">Cancel the operation.</param>
    /// <returns>Number of rows updated.</returns>
    Task<int> UpdateRecordAsync(IEnumerable<IDbDataParameter> indexParameters, IEnumerable<IDbDataParameter> updateParameters, CancellationToken cancellationToken);

    /// <summary>
    /// Delete records from this table.
    /// </summary>
    /// <param name="id">ID to reference Dbparameter to determine the content and the database column represented and associated Dbtype. Also called as Index id for parameter.</param>
    /// <param name="operation">This is the operation sent to the database.</param>
    /// <param name="conditionParameters">Enumerable list of pairs of parameters and conditional operators.</param>
    /// <param name="conditionOperation">Operation to be specified based on what needs to be deleted.</param>
    /// <param name="conjunctiveOperator">Logical conjunctions to combine conditions.</param>
    /// <param name="cancellationToken">Cancel the operation.</param>
    /// <returns>Number of rows deleted.</returns>
    /// <exception cref="Exception">Top level exception.</exception>
    /// <exception cref="InvalidOperationException">Performing an invalid operation such as an operator without appropriate value.</exception>
    Task<int> DeleteRecordAsync(IDbDataParameter id
                           , string operation
                           , IEnumerable<IDbDataParameter> conditionParameters
                           , string conditionOperation
                           , string conjunctiveOperator
                           , CancellationToken cancellationToken);

    /// <summary>
    /// Delete records from this table.
    /// </summary>
    /// <param name="id">ID to reference Dbparameter to determine the content and the database column represented and associated Dbtype.</param>
    /// <param name="operation">This is the operation sent to the database.</param>
    /// <param name="cancellationToken">Cancel the operation.</param>
    /// <returns>Number of rows deleted.</returns>
    /// <exception cref="Exception">Top level exception.</exception>
    /// <exception cref="InvalidOperationException">Performing an invalid operation such as an operator without appropriate value.</exception>
    Task<int> DeleteRecordAsync(IDbDataParameter id
                               , string operation
                               , CancellationToken cancellationToken);

    /// <summary>
    /// Returns the transactional connection factory.
    /// </summary>
    /// <returns>ITransactionalConnectionFactory.</returns>
    ITransactionalConnectionFactory GetTransactionalConnectionFactory();

    /// <summary>
    /// Creates records in this table.
    /// </summary>
    /// <param name="parameters">Column and values to store in the table.</param>
    /// <param name="connection"> Transactional connection for this operation.</param>
    /// <param name="cancellationToken">Cancel the operation.</param>
    /// <returns>Task representing completion.</returns>
    Task<int> CreateRecordAsync(IEnumerable<IDbDataParameter> parameters, ITransactionalConnection connection, CancellationToken cancellationToken);

    /// <summary>
    /// Creates records in this table and returns last inserted row.
    /// </summary>
    /// <param name="parameters">Column and values to store in the table.</param>
    /// <param name="connection"> Transactional connection for this operation.</param>
    /// <param name="cancellationToken">Cancel the operation.</param>
    /// <returns>Rowid of last created row.</returns>
    Task<long> CreateRecordAndReturnRowIdAsync(IEnumerable<IDbDataParameter> parameters, ITransactionalConnection connection, CancellationToken cancellationToken);

    /// <summary>
    /// Deletes every record of this table: the delete with no id and no conditions.
    /// </summary>
    /// <param name="ct">Cancel the operation.</param>
    /// <returns>Number of records deleted.</returns>
    Task<int> DeleteRecordAsync(CancellationToken ct) => DeleteRecordAsync(null!, null!, null!, null!, null!, ct);

    /// <summary>
    /// Counts the records of this table: the read with no conditions.
    /// </summary>
    /// <param name="ct">Cancel the operation.</param>
    /// <returns>Number of records.</returns>
    async Task<long> GetRecordCountAsync(CancellationToken ct)
    {
        using var dataSet = await ReadRecordAsync([], null!, ct).ConfigureAwait(false);
        return dataSet.Tables.Count == 0 ? 0 : dataSet.Tables[0].Rows.Count;
    }
}
