using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Sdk.Common.Utilities.Datastore;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;

namespace Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager
{
    /// <summary>
    ///     Plugin interface to store backup data (metadata, data, etc) into a database.
    /// </summary>
    public interface IDataStorePlugin : IDataStoreTransactionalSupport, IInitializationNotificationSupport
    {
        /// <summary>
        /// Asynchronous operation of creating a <see cref="IDbDataParameter"/> from the given parameters
        /// </summary>
        /// <param name="name">The name of the parameter</param>
        /// <param name="value">The value of the parameter</param>
        /// <param name="dbType">The <see cref="DbType"/> of the value</param>
        /// <param name="ct">The cancellation token</param>
        /// <returns>Task for the asynchronous operation of creating a parameter</returns>
        ValueTask<IDbDataParameter> CreateParameterAsync(string name, object value, DbType dbType, CancellationToken ct);

        /// <summary>
        /// Asynchronous operation of parsing the given <see cref="string"/> into a <see cref="DateTimeOffset"/> object
        /// </summary>
        /// <param name="value">The string value</param>
        /// <param name="ct">The cancellation token</param>
        /// <returns>Task for the asynchronous operation of parsing date time</returns>
        /// <remarks>
        /// The value must be a string parseable into a <see cref="DateTimeOffset"/> by <see cref="DateTimeOffset.Parse(string?)"/>
        /// </remarks>
        ValueTask<DateTimeOffset> ParseDateTimeDbFormatAsync(string value, CancellationToken ct);

        /// <summary>
        ///     Asynchronous operation of registering a reference to a corresponding table in database using specific schema.
        /// </summary>
        /// <remarks> The corresponding <see cref="RegisteredObject"/> created with actual table name is returned</remarks>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="tableVersion">The version of the table.</param>
        /// <param name="tableSchema">Properties that define the corresponding table's schema.</param>
        /// <param name="creationDisposition">If the table exists and the existing table may be used, or must be deleted and recreated</param>
        /// <param name="ct">Cancellation token.</param>
        /// <returns>Task for the asynchronous operation of creating table. </returns>
        Task<RegisteredObject> CreateTableReferenceAsync(string tableName, VersionInfo tableVersion,
            IEnumerable<ColumnInfo> tableSchema, CreationDisposition creationDisposition, CancellationToken ct);

        /// <summary>
        ///     Asynchronous operation of deleting the table associated with the reference from the database.
        /// </summary>
        ///
        /// <param name="tableRef">Reference object returned on calling CreateTableReferenceAsync.</param>
        /// <param name="ct">Cancellation token.</param>
        /// <returns>Task for the asynchronous operation of deleting the table. </returns>
        Task DeleteTableReferenceAsync(RegisteredObject tableRef, CancellationToken ct);

        /// <summary>
        /// Asynchronous operation of adding a <see cref="IndexType.Unique"/> index using tableRef obtained from <see cref="CreateTableReferenceAsync" />.
        /// </summary>
        /// <param name="tableRef">The reference to the corresponding table</param>
        /// <param name="parameters">Columns for indexing. Type IDbDataParameter for database independence.</param>
        /// <param name="ignoreThrow">Whether failure to index should be considered a failure of the operation</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>Task for the asynchronous operation of adding unique index</returns>
        [Obsolete("Use AddIndexByReferenceAsync instead.")]
        Task AddUniqueIndexByReferenceAsync(RegisteredObject tableRef, IEnumerable<IDbDataParameter> parameters, bool ignoreThrow, CancellationToken ct);

        /// <summary>
        /// Asynchronous operation of adding an index using tableRef obtained from <see cref="CreateTableReferenceAsync" />.
        /// </summary>
        /// <param name="tableRef">The reference to the corresponding table</param>
        /// <param name="parameters">Columns for indexing. Type IDbDataParameter for database independence.</param>
        /// <param name="uniqueIndexBehavior">Control whether the index is unique; and if unique whether failure to index should be considered a failure of the operation</param>
        /// <param name="ct">Cancellation token</param>
        /// <returns>Task for the asynchronous operation of adding unique index</returns>
        Task AddIndexByReferenceAsync(RegisteredObject tableRef, IEnumerable<IDbDataParameter> parameters,
            UniqueIndexBehavior uniqueIndexBehavior, CancellationToken ct);

        /// <summary>
        ///     Asynchronous operation of creating record using the reference and provided arguments.
        /// </summary>
        /// <param name="tableRef">Reference object returned on calling CreateTableReferenceAsync.</param>
        /// <param name="parameters">Parameters for storing the data into corresponding table.</param>
        /// <param name="ct">Cancellation token.</param>
        /// <returns>Task for the asynchronous operation of create record. </returns>
        Task<int> CreateRecordByReferenceAsync(RegisteredObject tableRef, IEnumerable<IDbDataParameter> parameters,
            CancellationToken ct);
        
        /// <summary>
        ///     Asynchronous operation of creating a record using the reference and provided arguments.
        /// </summary>
        /// <param name="tableRef">Reference object returned on calling CreateTableReferenceAsync.</param>
        /// <param name="parameters">The parameters for storing the data into corresponding table.</param>
        /// <param name="ct">Cancellation token.</param>
        /// <returns>Task for the asynchronous operation of create record and getting it's rowid. </returns>
        Task<long> CreateRecordByReferenceAndReturnRowIdAsync(RegisteredObject tableRef, IEnumerable<IDbDataParameter> parameters, CancellationToken ct);


        /// <summary>
        ///     Asynchronous operation of creating multiple database records on a reference.
        /// </summary>
        /// <param name="tableRef">Reference object returned on calling CreateTableReferenceAsync.</param>
        /// <param name="requests">Parameters and options for creating multiple records</param>
        /// <param name="ct">Cancellation token.</param>
        /// <returns>Task for the asynchronous operation of creating multiple DB records</returns>
        /// <remarks>
        /// All records will be created as part of a transaction.
        /// Only if all creations succeed will the transaction be committed.
        /// </remarks>
        /// <returns>A collection of the corresponding rowIDs of the created records</returns>
        Task<IEnumerable<long>> CreateMultipleRecordsByReferenceAsync(RegisteredObject tableRef,
            IEnumerable<DbRequestCreateRecord> requests, CancellationToken ct);

        /// <summary>
        ///     Asynchronous operation of reading record using the reference and provided arguments.
        /// </summary>
        /// <param name="tableRef">Reference object returned on calling CreateTableReferenceAsync.</param>
        /// <param name="conditionParameters"> Database parameter and operation to be used on the parameter
        /// used to read records from the database Required to filter results.</param>
        /// <param name="conjuctionParameter">Optional param that adds an extra search condition to select query.
        /// Default value is "AND". Other operators to be used only after approval from Architect.</param>
        /// <param name="ct">Cancellation token.</param>
        /// <returns>Task for the asynchronous operation of reading records from the data base. </returns>
        Task<DataSet> ReadRecordByReferenceAsync(RegisteredObject tableRef,
            IEnumerable<(IDbDataParameter parameter, string operation)> conditionParameters,
            string conjuctionParameter, CancellationToken ct);

        /// <summary>
        ///     Asynchronous operation of reading record using the provided arguments.
        ///     Both left and right table are checked for data retrieval.
        ///     The left table is the primary source of information.
        ///     Inner Joins Query is an action for retrieval
        ///     of data from related tables.
        ///     This action utilizes all three arguments that a user can give.
        /// </summary>
        /// <param name="left">
        ///     Registered Object that returned corresponding
        ///     table name to initial left call.
        ///     First call of Read Record Operation.
        /// </param>
        /// <param name="right">
        ///     Registered Object that returned corresponding
        ///     table name to initial right call.
        /// </param>
        /// <param name="joinParameters">
        ///     Own Parameters that give Left Part
        ///     and Right Part Join table Statement.
        /// </param>
        /// <param name="conditionParameters">
        ///     Database parameter and operation to be used on the parameter
        ///     used to read records from the database Required to filter results.
        /// </param>
        /// <param name="conjuctionParameter">
        ///     Optional param that adds an extra search condition to select query.
        ///     Default value is "AND". Other operators to be used only after approval from Architect.
        /// </param>
        /// <param name="cancellationToken">Cancellation Token</param>
        /// <returns>Task for the asynchronous operation of reading records from the database.</returns>
        Task<DataSet> ReadRecordInnerJoinByReferenceAsync(
            RegisteredObject left,
            RegisteredObject right,
            IEnumerable<(IDbDataParameter left, IDbDataParameter right)> joinParameters,
            IEnumerable<(IDbDataParameter parameter, string operation)> conditionParameters,
            string conjuctionParameter,
            CancellationToken cancellationToken);

        /// <summary>
        /// Performs an update on records in the DB where the ID is the provided ID.
        /// </summary>
        /// <param name="tableRef">Reference object returned on calling CreateTableReferenceAsync.</param>
        /// <param name="id">
        ///     Record ID that we are performing the update on.
        ///     Recommended to generate this as frequently select queries will be performed using this column
        /// </param>
        /// <param name="updateParameters">Parameters that have new values for parameters on the required record for the ID given</param>
        /// <param name="ct">Cancellation token.</param>
        /// <returns>The amount of records impacted by the query</returns>
        Task<int> UpdateRecordByReferenceAsync(RegisteredObject tableRef,
            IDbDataParameter? id,
            IEnumerable<IDbDataParameter> updateParameters, CancellationToken ct);

        /// <summary>
        /// Performs an update on records in the DB which match the <see cref="indexParameters"/> loaded in.
        /// </summary>
        /// <param name="tableRef">Reference object returned on calling CreateTableReferenceAsync.</param>
        /// <param name="indexParameters">
        ///     Collection of parameters to filter the update on.
        /// </param>
        /// <param name="updateParameters">Parameters that have new values for parameters on the required record for the ID given</param>
        /// <param name="ct">Cancellation token.</param>
        /// <returns>The amount of records impacted by the query</returns>
        Task<int> UpdateRecordByReferenceAsync(RegisteredObject tableRef,
            IEnumerable<IDbDataParameter> indexParameters,
            IEnumerable<IDbDataParameter> updateParameters, CancellationToken ct);

        /// <summary>
        /// Deletes records from a table registered against the given <see cref="RegisteredObject"/> <see cref="tableRef"/>
        /// </summary>
        /// <param name="tableRef">Registered object handle for the object to be deleted from</param>
        /// <param name="id">
        ///     Record ID that we are performing the deletion on.
        ///     Recommended to generate this as frequently select queries will be performed using this column
        /// </param>
        /// <param name="operation">
        ///     What operation to perform on the given ID provided. Usage would be X AND ID [operation] [ID Value] for
        ///     generation of delete statements
        /// </param>
        /// <param name="conditionParameters">
        ///     More database conditions that can be added signifying extra conditions to delete a record.
        ///     Expected to *usually* be time parameters (such as delete records before 12/12/2025, etc.).
        /// </param>
        /// <param name="conditionOperation">
        ///     Operators to use between parameters to be queried.
        /// </param>
        /// <param name="conjunctiveOperator">
        ///     This conjunctive statement to use, which will be used to join the ID value
        ///     and any condition parameters provided.
        /// </param>
        /// <param name="ct">Cancellation token.</param>
        /// <returns>Number of records affected</returns>
        Task<int> DeleteRecordByReferenceAsync(RegisteredObject tableRef,
            IDbDataParameter? id, string operation,
            IEnumerable<IDbDataParameter>? conditionParameters, string conditionOperation,
            string conjunctiveOperator, CancellationToken ct);

    }
}
