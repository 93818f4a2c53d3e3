/*
 * Runs create, read, update and delete statements against one SQLite table. It builds the SQL text
 * from the table name and parameter names, and binds the values as command parameters. Most
 * operations open their own connection through GetConnectionAsync and dispose it when done. Two
 * paths differ: the insert overloads that take a caller's transactional connection, and the
 * streaming read, whose connection passes to the nested DataReader and lives until that reader is
 * disposed. Condition strings for reads come from ValidateParametersAndCreateConditionString, and
 * FillParameters converts values to their declared DbType after renaming repeated placeholders in
 * the SQL. AddIndexAsync can register column lists whose unique violations the insert path then
 * treats as a silent no-op.
 */
using System.Data.SQLite;
using System.Data;
using System.Data.Common;
using Torritix.TechHub.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions.DataManager;
using System.Text.RegularExpressions;

namespace Torritix.TechHub.DataManager
{
    /// <summary>
    /// DataTable is used for CRUD operations in SQLite database table.
    /// </summary>
    internal class DataTable : IDataTable, IDisposable
    {
        /// <summary>
        /// Only Dispose(bool) reads or writes this flag; the CRUD methods do not consult it.
        /// </summary>
        private bool _disposedValue;
        private readonly IDtpLog Log;
        /// <summary>
        /// Used to open a fresh connection for each operation and to build transactional connection
        /// factories; no open connection is kept in a field.
        /// </summary>
        private readonly string _connectionString;
        /// <summary>
        /// Holds column lists in the form "table.col1, table.col2" whose unique-constraint failures
        /// CreateRecordHelperAsync swallows. It is filled by AddIndexAsync with
        /// UniqueIndexBehavior.IgnoreViolation and is never cleared for the life of the instance.
        /// </summary>
        private List<string> _ignoreConstraints = new();
        private readonly object _lock = new();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="tableVersion"></param>
        /// <param name="connectionString"></param>
        /// <param name="log"></param>
        public DataTable(string tableName, VersionInfo tableVersion, string connectionString, IDtpLog log)
        {
            // The name is canonicalized once here, and every statement, index name and ignore-list
            // entry built later uses this form.
            TableName = tableName.Canonicalize();
            TableVersion = tableVersion;
            Log = log;
            _connectionString = connectionString;
        }

        /// <inheritdoc/>
        public ITransactionalConnectionFactory GetTransactionalConnectionFactory()
        {
            // Each call returns a new factory built from the same connection string, so its
            // transactions run on connections separate from the ones this class opens itself.
            return new TransactionalConnectionFactory(_connectionString);
        }

        /// <summary>
        /// Create the database connection.
        /// </summary>
        /// <param name="ct"></param>
        /// <returns></returns>
        private async Task<SQLiteConnection> GetConnectionAsync(CancellationToken ct)
        {
            // Each call opens a new connection that the caller owns and must dispose. Every caller
            // here does so with using, except ReadRecordStreamAsync, which hands the connection to
            // DataReader. On failure the error is logged and the original exception is rethrown
            // unchanged, so the caller's own catch block does the wrapping.
            try
            {
                // Create a new database connection:
                var   conn = new SQLiteConnection(_connectionString);

                // Open the connection:
                await conn.OpenAsync(ct).ConfigureAwait(false);
                return conn;
            }
            catch (Exception ex)
            {
                Log.Error("Error opening database").Debug(ex);
                throw;
            }
        }

        /// <inheritdoc/>
        public string TableName { get; init; }

        /// <inheritdoc/>
        public VersionInfo TableVersion { get; init; }

        /// <inheritdoc/>
        public IDbCommand CreateCommand(IDbConnection connection, string commandText)
        {
            // The as-cast yields null for a connection that is not a SQLiteConnection, which
            // leaves the command without a connection; the callers in this class pass connections
            // from GetConnectionAsync.
            SQLiteCommand command = new()
            {
                CommandText = commandText,
                CommandType = CommandType.Text,
                Connection = connection as SQLiteConnection,
            };

            return command;
        }

        /// <inheritdoc/>
        [Obsolete("Please use AddIndexAsync as it covers both normal and Unique indexes.")]
        public async Task AddUniqueIndexAsync(IEnumerable<IDbDataParameter> parameters, bool ignoreThrow, CancellationToken ct)
        {
            // True maps to IgnoreViolation and false to Throw, so this wrapper always creates a
            // UNIQUE index and never uses UniqueIndexBehavior.None.
            await AddIndexAsync(parameters, ignoreThrow?UniqueIndexBehavior.IgnoreViolation:UniqueIndexBehavior.Throw, ct).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task AddIndexAsync(IEnumerable<IDbDataParameter> parameters, UniqueIndexBehavior uniqueIndexBehavior, CancellationToken ct)
        {
            // Both null checks run before the try, so null input surfaces as ArgumentNullException
            // rather than as DataStoreException.
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            if (parameters.FirstOrDefault(p => p == null) != null)
            {
                throw new ArgumentNullException("parameters");
            }

            string? commandString = null;
            // Only None gives a plain index. Throw and IgnoreViolation both add UNIQUE and differ
            // only in whether the column list is registered below.
            string uniqueKeywordOrEmpty = uniqueIndexBehavior == UniqueIndexBehavior.None?string.Empty:"UNIQUE ";

            try
            {
                // This projection is lazy and is enumerated twice, once for the index name and
                // once for the column list, so both use the same canonicalized names.
                var fields = parameters.Select(p => p.ParameterName.Canonicalize());
                var indexName = $"{TableName}_{string.Join("_", fields)}";
                // The index name is derived from the table name and the column list, so the same
                // table and columns always give the same name. Combined with "if not exists", this
                // makes repeated calls do nothing. Example: table T with Name and Age gives
                // "t_name_age".
                indexName = indexName.ToLowerInvariant();

                using var connection = await GetConnectionAsync(ct).ConfigureAwait(false);
                // Table and column names go into the SQL text directly because SQLite cannot bind
                // identifiers as parameters. "if not exists" makes a repeat call with the same
                // columns a no-op.
                commandString = $"create {uniqueKeywordOrEmpty}INDEX if not exists {indexName} on {TableName} ({string.Join(",", fields)})";
                using var command = (SQLiteCommand)CreateCommand(connection, commandString);
                await command.ExecuteNonQueryAsync(ct).ConfigureAwait(false);

                // The column list is registered only after the index statement succeeds, so a
                // failed creation adds nothing. Example: table t indexed on columns a and b adds
                // "t.a, t.b", which is the text SQLite lists after "UNIQUE constraint failed:" in
                // its error message.
                if(uniqueIndexBehavior == UniqueIndexBehavior.IgnoreViolation)
                {
                    _ignoreConstraints.Add(string.Join(", ", parameters.Select((p) => $"{TableName}.{p.ParameterName}")));
                }
            }
            catch (Exception ex)
            {
                var message = $"Failed to create the {uniqueKeywordOrEmpty}index";
                Log.Error(message).Debug(ex, $"{message}{(commandString != null ? $" while executing command \"{commandString}\"" : "")}");
                // The message names whether a unique index was requested; the command text is
                // logged only when the failure happened after it was built.
                throw GetDataStoreException(ex, message);
            }

        }

        /// <inheritdoc/>
        public async Task<int> CreateRecordAsync(IEnumerable<IDbDataParameter> parameters, ITransactionalConnection txConnection, CancellationToken cancellationToken)
        {
            // The lambda makes every command, including the row id query, run on the caller's
            // transactional connection, which this method neither opens nor disposes.
            var result = await CreateRecordHelperAsync(commandString => (SQLiteCommand)txConnection.CreateCommand(commandString), parameters, cancellationToken).ConfigureAwait(false);
            return result.Rows;
        }

        /// <inheritdoc/>
        public async Task<int> CreateRecordAsync(IEnumerable<IDbDataParameter> parameters, CancellationToken cancellationToken)
        {
            using SQLiteConnection connection = await GetConnectionAsync(cancellationToken).ConfigureAwait(false);
            // The using declaration keeps the connection open until the helper has also read
            // last_insert_rowid, which SQLite tracks per connection.
            var result = await CreateRecordHelperAsync(commandString => (SQLiteCommand)CreateCommand(connection, commandString), parameters, cancellationToken).ConfigureAwait(false);
            return result.Rows;
        }

        /// <inheritdoc/>
        public async Task<long> CreateRecordAndReturnRowIdAsync(IEnumerable<IDbDataParameter> parameters, CancellationToken cancellationToken)
        {
            using SQLiteConnection connection = await GetConnectionAsync(cancellationToken).ConfigureAwait(false);
            var result = await CreateRecordHelperAsync(commandString => (SQLiteCommand)CreateCommand(connection, commandString), parameters, cancellationToken).ConfigureAwait(false);
            return result.RowId;
        }

        /// <inheritdoc/>
        public async Task<long> CreateRecordAndReturnRowIdAsync(IEnumerable<IDbDataParameter> parameters, ITransactionalConnection connection, CancellationToken cancellationToken)
        {
            // Same helper as the other transactional overload; only the row id part of the result
            // is returned.
            var result = await CreateRecordHelperAsync(commandString => (SQLiteCommand)connection.CreateCommand(commandString), parameters, cancellationToken).ConfigureAwait(false);
            return result.RowId;
        }

        private async Task<(int Rows, long RowId)> CreateRecordHelperAsync(Func<string, SQLiteCommand> getSQLiteCommand, IEnumerable<IDbDataParameter> parameters, CancellationToken cancellationToken)
        {
            string? commandString = null;

            try
            {
                commandString = $"Insert into {TableName}({string.Join(", ", parameters.Select((p) => p.ParameterName.Canonicalize()))}) Values ({string.Join(", ", parameters.Select((p) => '@' + p.ParameterName.Canonicalize()))})";

                using var command = getSQLiteCommand(commandString);
                foreach (var parameter in parameters)
                {
                    // Values are bound directly rather than through FillParameters, so inserts get
                    // no DateTimeOffset formatting, Guid-to-text or string-to-number conversion.
                    command.Parameters.Add(parameter.ParameterName, parameter.DbType).Value = parameter.Value;
                }

                int rows = await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
                // The row id query runs after the insert through the same command factory, so
                // last_insert_rowid reads the connection that did the insert.
                long rowId = GetRowIdAfterInsertions();
                return (rows, rowId);

                long GetRowIdAfterInsertions()
                {
                    try
                    {
                        using var innerCommand = getSQLiteCommand("SELECT last_insert_rowid()");
                        return (long)innerCommand.ExecuteScalar();
                    }
                    catch (Exception ex)
                    {
                        // A failure reading the row id is turned into a DataStoreException, which
                        // then reaches the general catch below.
                        throw GetDataStoreException(ex, "Failed to get the row id");
                    }
                }
            }
            catch(SQLiteException ex) when (_ignoreConstraints.Any(c => ex.Message.Contains(c)))
            {
                return (0, 0);
            }
            catch(SQLiteException ex)
            {
                // Other SQLite errors are logged together with the full INSERT text before being
                // wrapped.
                Log.Error($"Failed to create the record in table {TableName}").Debug(ex, $"Failed to create the data in database...while executing command \"{commandString}\"");
                throw GetDataStoreException(ex, "Failed to create the data in database");
            }
            catch(Exception dataStoreException)
            {
                // Non-SQLite failures, such as a null parameter list, are wrapped with the table
                // name but are not logged here.
                throw GetDataStoreException(dataStoreException, $"Failed to create the record in table {TableName}.");
            }
        }

        /// <inheritdoc/>
        public async Task<DataSet> ReadRecordAsync(IEnumerable<(IDbDataParameter Parameter, string ConditionalOperator)>? conditionParameters, string? conjunctionParameter = null, CancellationToken cancellationToken = default)
        {
            
            // A token that is already cancelled stops the read before any SQL is built or any
            // connection is opened.
            cancellationToken.ThrowIfCancellationRequested();

            string? sqlCommand = null;
            try
            {
                sqlCommand = "select * from \"" + TableName + "\"";

                // A null or empty condition list reads every row of the table.
                if ((conditionParameters?.Any()) == true)
                {
                    var conditionString = ValidateParametersAndCreateConditionString(conditionParameters, conjunctionParameter);
                    // Names, values and DbTypes come from three separate projections of the same
                    // list, so FillParameters can pair them by position.
                    var parameterNames = conditionParameters.Select(tuple => tuple.Parameter.ParameterName.Canonicalize());
                    var dbParametersValues = conditionParameters.Select(tuple => tuple.Parameter).GetDbParametersValues();
                    sqlCommand += " where " + conditionString;

                    return await GetDataSetAsync(sqlCommand, parameterNames, dbParametersValues, conditionParameters.Select(tuple => tuple.Parameter.DbType), cancellationToken).ConfigureAwait(false);
                }

                return await GetDataSetAsync(sqlCommand, null, null, null, cancellationToken).ConfigureAwait(false);

            }
            catch(Exception ex)
            {
                // Any failure inside the try, including validation errors for operators or the
                // conjunction, is logged and rethrown as DataStoreException.
                var message = "Failed to retrieve the data from database";
                Log.Error(message).Debug(ex, $"{message}{(sqlCommand != null ? $" while executing command \"{sqlCommand}\"" : "")}");
                throw GetDataStoreException(ex, message);
            }
        }

        /// <inheritdoc/>
        public async Task<DataSet> ReadRecordInnerJoinAsync(IDataTable other, IEnumerable<(IDbDataParameter ParameterOnThis, IDbDataParameter ParameterOnOther)> joinParameters, IEnumerable<(IDbDataParameter Parameter, string ConditionalOperator)>? conditionParameters = null, string? conjunctionParameter = null, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // This check is outside the try, so an empty join list throws ArgumentException
            // unwrapped.
            if(joinParameters == null || !joinParameters.Any())
            {
                throw new ArgumentException("Argument joinParameters cannot be null or empty");
            }

            string? sqlCommand = null;
            try
            {
                sqlCommand = $"select * from \"{TableName}\" inner join \"{other.TableName}\"";
                sqlCommand += " on " + SQLiteHelper.FormatJoinParameters(TableName, other.TableName, joinParameters);

                // Without conditions, the whole joined result is returned with no where clause.
                if(conditionParameters?.Any() != true)
                {
                    return await GetDataSetAsync(sqlCommand, null, null, null, cancellationToken).ConfigureAwait(false);
                }

                var conditionString = ValidateParametersAndCreateConditionString(conditionParameters, conjunctionParameter);
                // Condition column names are not qualified with a table name, so they resolve
                // against the joined result.
                var parameterNames = conditionParameters.Select(tuple=>tuple.Parameter.ParameterName.Canonicalize());
                var dbParametersValues = conditionParameters.Select(tuple=>tuple.Parameter).GetDbParametersValues();

                sqlCommand += " where " + conditionString;
                
                return await GetDataSetAsync(sqlCommand, parameterNames, dbParametersValues, conditionParameters.Select(tuple => tuple.Parameter.DbType), cancellationToken).ConfigureAwait(false);

            }
            catch(Exception ex)
            {
                var message = "Failed to retrieve the data from database";
                Log.Error(message).Debug(ex, $"{message}{(sqlCommand != null ? $" while executing command \"{sqlCommand}\"" : "")}");
                throw GetDataStoreException(ex, message);
            }
        }

        /// <summary>
        /// Opens its own connection, binds parameters only when the names, values and types are all
        /// non-empty, and lets the adapter run the query into a new DataSet that is returned after
        /// the connection is disposed.
        /// </summary>
        private async Task<DataSet> GetDataSetAsync(string sqlCommand, IEnumerable<string>? parameterNames, IEnumerable<object?>? dbParametersValues, IEnumerable<DbType>? dbTypes, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            using var connection = await GetConnectionAsync(ct).ConfigureAwait(false);
            using var command = (SQLiteCommand)CreateCommand(connection, sqlCommand);

            if(parameterNames?.Any() == true && dbParametersValues?.Any()==true && dbTypes?.Any()==true)
            {
                FillParameters(command, parameterNames, dbParametersValues, dbTypes);
            }

            var returnSet = new DataSet();
            using var adapter = new SQLiteDataAdapter(command);
            // The filled table inside the set is named after TableName even for a join, so callers
            // look it up by this table's name.
            adapter.Fill(returnSet, TableName);

            return returnSet;
        }

        /// <summary>
        /// Binds each placeholder with a value converted to match its DbType. For a DateTimeOffset,
        /// Guid or Time value the bound type is switched to String, so those values are stored and
        /// compared as text.
        /// </summary>
        private void FillParameters(SQLiteCommand command, IEnumerable<string> fields, IEnumerable<object?> values, IEnumerable<DbType> dbTypes)
        {
            // HandleDuplicateParameterNames runs at once here and rewrites command.CommandText
            // before any value is bound. Zip then pairs the renamed names with the values and
            // DbTypes by position.
            var fieldValueTuple = HandleDuplicateParameterNames(fields, values, command).Zip(values, (f, v)=> (f, v));
            var fullTuple = fieldValueTuple.Zip(dbTypes, (fv, d) => (fv.f, fv.v, d));
            foreach (var (field, value, dbType) in fullTuple)
            {
                try
                {
                    var parameter = command.Parameters.Add(field, dbType);
                    // DBNull is bound unchanged for every DbType.
                    if (value == DBNull.Value)
                    {
                        parameter.Value = value;
                        continue;
                    }

                    if(dbType == DbType.DateTimeOffset)
                    {
                        // A string must already match "yyyy-MM-dd HH:mm:ss.fff" or an
                        // ArgumentException is thrown. Any other value is cast to DateTimeOffset,
                        // so a value of another type throws, and is then formatted in that pattern
                        // with the invariant culture.
                        parameter.Value = value is string ? (IsValid((string)value) ? value : throw new ArgumentException($"{field} (\"{value}\") does not match the expected format (\"yyyy-MM-dd HH:mm:ss.fff\")")) : ((DateTimeOffset)value).ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
                        // Binding as String keeps the formatted text as is, so filters compare
                        // against the same text layout the stored values use.
                        parameter.DbType = DbType.String;
                        continue;
                    }
                    else if(dbType == DbType.Guid || dbType == DbType.Time)
                    {
                        // Guid and Time values are bound as their ToString text, and strings pass
                        // through unchanged.
                        parameter.Value = value is string ? value : value.ToString() ;
                        parameter.DbType = DbType.String;
                        continue;
                    }
                    else if((dbType == DbType.String && value is string) || (dbType != DbType.String && value is not string))
                    {
                        parameter.Value = value;
                        continue;
                    }


                    // Only two cases reach this point. A string declared as a non-String type is
                    // parsed with the current culture, so "42" with Int32 becomes 42 and bad text
                    // throws FormatException. A non-string declared as String keeps its original
                    // value, and types absent from the switch, such as Decimal, keep the string.
                    var stringValue = value.ToString()!;
                    parameter.Value = dbType switch
                    {
                        DbType.Byte => byte.Parse(stringValue),
                        DbType.SByte => sbyte.Parse(stringValue),
                        DbType.Boolean => bool.Parse(stringValue),
                        DbType.Double => double.Parse(stringValue),
                        DbType.DateTime => DateTime.Parse(stringValue),
                        DbType.Int16 => short.Parse(stringValue),
                        DbType.Int32 => int.Parse(stringValue),
                        DbType.Int64 => long.Parse(stringValue),
                        DbType.Single => float.Parse(stringValue),
                        DbType.Time => TimeSpan.Parse(stringValue),
                        DbType.UInt16 => ushort.Parse(stringValue),
                        DbType.UInt32 => uint.Parse(stringValue),
                        DbType.String => value,
                        _ => value,
                    };

                    // Used only by the DateTimeOffset branch. AssumeUniversal treats text without
                    // an offset as UTC, and only validity is checked; the original string, not the
                    // parsed value, is bound.
                    bool IsValid(string v)
                        => DateTimeOffset.TryParseExact(v, "yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out _);
                }
                catch (Exception ex)
                {
                    // Logs the field and its DbType, then rethrows the original exception so the
                    // calling method's catch decides the wrapping.
                    Log.Error($"Failed to fill parameter {field}: {ex}").Debug($"Value: {field}, DbType: {dbType}");
                    throw;
                }
            }

        }

        /// <inheritdoc/>
        public async Task<Torritix.TechHub.Common.PluginInterfaces.DataManager.IDataReader> ReadRecordStreamAsync(IEnumerable<(IDbDataParameter Parameter, string ConditionalOperator)>? conditionParameters, string? conjunctionParameter = null, CancellationToken cancellationToken = default)
        {
            cancellationToken.ThrowIfCancellationRequested();

            var sqlCommand = "select * from \"" + TableName + "\"";
            SQLiteCommand command;
            // This connection is not disposed in this method; DataReader takes ownership and
            // closes it together with the command and the reader. Exceptions thrown here are not
            // wrapped in DataStoreException.
            SQLiteConnection connection = await GetConnectionAsync(cancellationToken).ConfigureAwait(false);
            if (conditionParameters?.Any() != true)
            {
                command = (SQLiteCommand)CreateCommand(connection, sqlCommand);
                // ExecuteReaderAsync opens the underlying reader and returns the same DataReader,
                // which the caller must dispose to release the connection.
                return await new DataReader(connection, command).ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);
            }

            var conditionString = ValidateParametersAndCreateConditionString(conditionParameters, conjunctionParameter);
            var fieldValues = conditionParameters.Select(tuple => tuple.Parameter).GetDbParametersValues();
            var fields = conditionParameters.Select(tuple => tuple.Parameter.ParameterName.Canonicalize());
            sqlCommand += " where " + conditionString;
            command = (SQLiteCommand)CreateCommand(connection, sqlCommand);
            // Applies the same value conversion and duplicate-name renaming as the buffered reads.
            FillParameters(command, fields, fieldValues, conditionParameters.Select(tuple=> tuple.Parameter.DbType));

            return await new DataReader(connection, command).ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);
        }

        /// <inheritdoc/>
        public async Task<int> UpdateRecordAsync(IDbDataParameter id, IEnumerable<IDbDataParameter> updateParameters, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // These checks are outside the try, so they surface as ArgumentException and
            // ArgumentNullException rather than DataStoreException.
            if (updateParameters == null || !updateParameters.Any())
            {
                throw new ArgumentException("Argument updateParameters cannot be null or empty", nameof(updateParameters));
            }
            ArgumentNullException.ThrowIfNull(id, nameof(id));

            string? commandString = null;
            try
            {
                // Update placeholders carry the "@update_" prefix so that a column that is both
                // set and used as the id does not clash with the id placeholder. Example: setting
                // name by id gives update "t" set name = @update_name where id = @id.
                var updateValues = updateParameters.Select(p => $"{p.ParameterName.Canonicalize()} = @update_{p.ParameterName.Canonicalize()}");
                var updateValuesString = string.Join(",", updateValues);
                IEnumerable<object?> dbParametersValues;

                using var connection = await GetConnectionAsync(cancellationToken).ConfigureAwait(false);
                // The id name is used as given, without canonicalizing, both in the where clause
                // and in its placeholder.
                commandString = $"update \"{TableName}\" set {updateValuesString} where {id.ParameterName} = @{id.ParameterName}";
                using var command = (SQLiteCommand)CreateCommand(connection, commandString);
                command.Parameters.AddWithValue("@" + id.ParameterName, id.Value);

                // Values come from GetDbParametersValues and are paired with names by index, so
                // that result has to keep the order of updateParameters.
                dbParametersValues = updateParameters.GetDbParametersValues();

                for (int i = 0; i < updateParameters.Count(); i++)
                {
                    string name = "@update_" + updateParameters.ElementAt(i).ParameterName.Canonicalize();
                    object? value = dbParametersValues.ElementAt(i);
                    // AddWithValue infers the type from the value; FillParameters conversion is
                    // not applied on updates.
                    command.Parameters.AddWithValue(name, value);
                }
                return await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                var message = "Failed to update the data in database.";
                Log.Error(message).Debug(ex, $"{message}{(commandString != null ? $" while executing command \"{commandString}\"" : "")}");
                throw GetDataStoreException(ex, message);
            }

        }

        /// <inheritdoc/>
        public async Task<int> UpdateRecordAsync(IEnumerable<IDbDataParameter> indexParameters, IEnumerable<IDbDataParameter> updateParameters, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            if (indexParameters == null || !indexParameters.Any())
            {
                throw new ArgumentException("Argument indexParameters cannot be null or empty");
            }

            if (updateParameters == null || updateParameters?.Any() != true)
            {
                throw new ArgumentException("Argument updateParameters cannot be null or empty");
            }

            string? commandText = null;
            try
            {
                var updateValues = updateParameters.Select(p => $"{p.ParameterName.Canonicalize()} = @update_{p.ParameterName.Canonicalize()}");
                var updateValuesString = string.Join(",", updateValues);

                // Index conditions join with AND, so a row is updated only when every index value
                // matches. Separate "@index_" and "@update_" prefixes let the same column appear
                // in both lists.
                var indexValues = indexParameters.Select(p => $"{p.ParameterName.Canonicalize()} = @index_{p.ParameterName.Canonicalize()}");
                var indexValuesString = string.Join(" AND ", indexValues);

                using var connection = await GetConnectionAsync(cancellationToken).ConfigureAwait(false);
                commandText = $"update \"{TableName}\" set {updateValuesString} where {indexValuesString}";
                using var command = (SQLiteCommand)CreateCommand(connection, commandText);
                foreach (var parameter in indexParameters)
                {
                    // Index and update values are bound as given, without GetDbParametersValues or
                    // FillParameters.
                    command.Parameters.AddWithValue("@index_" + parameter.ParameterName, parameter.Value);
                }

                foreach (var parameter in updateParameters)
                {
                    command.Parameters.AddWithValue("@update_" + parameter.ParameterName, parameter.Value);
                }

                return await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                var message = "Failed to update the data in database.";
                Log.Error(message).Debug(ex, $"{message}{(commandText != null ? $" while executing command \"{commandText}\"" : "")}");
                throw GetDataStoreException(ex, message);
            }
        }

        /// <inheritdoc/>
        public async Task<int> DeleteRecordAsync(IDbDataParameter? id, string? operation, IEnumerable<IDbDataParameter>? conditionParameters, string? conditionOperation, string? conjunctiveOperator, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            string? commandText = null;

            // Validation and canonicalization run before the try, so invalid input throws
            // unwrapped. The caller's parameter objects are changed in place: each name is
            // canonicalized and each value is replaced by the canonicalized text of that value.
            if (id != null)
            {
                ArgumentException.ThrowIfNullOrWhiteSpace(operation, nameof(operation));
                operation.ValidateLogicalOperator();
                id.ParameterName = id.ParameterName.Canonicalize();
                id.Value = id.Value.ToString().Canonicalize();
            }

            if (conditionParameters != null)
            {
                ArgumentException.ThrowIfNullOrWhiteSpace(conditionOperation, nameof(conditionOperation));
                ArgumentException.ThrowIfNullOrWhiteSpace(conjunctiveOperator, nameof(conjunctiveOperator));

                foreach (var parameter in conditionParameters)
                {
                    parameter.ParameterName = parameter.ParameterName.Canonicalize();
                    parameter.Value = parameter.Value.ToString().Canonicalize();
                }

                // The operators are checked only after the parameters have been rewritten, so a
                // bad operator still leaves the caller's objects changed.
                conditionOperation.ValidateLogicalOperator();
                conjunctiveOperator.ValidateConjunctionParameter();
            }

            try
            {
                // Three shapes are chosen in order: conditions with or without the id, the id
                // alone, and no filter at all, which deletes every row.
                if (conditionParameters != null && conditionOperation != null)
                {
                    // Each condition compares with "=" and the conditions are joined with
                    // conjunctiveOperator. Example: an id with ">" plus conditions a and b with
                    // AND give delete from "t" where id > @id AND a = @a AND b = @b.
                    var conditionString = string.Join($" {conjunctiveOperator} ", conditionParameters.Select(p => $"{p.ParameterName.Canonicalize()} = @{p.ParameterName.Canonicalize()}"));
                    // When an id is given, its condition comes first, and the conditions follow
                    // after the same conjunctive operator.
                    commandText = id != null ? $"delete from \"{TableName}\" where {id.ParameterName} {operation} @{id.ParameterName} {conjunctiveOperator} {conditionString}" : $"delete from \"{TableName}\" where {conditionString}";

                    using var connection = await GetConnectionAsync(cancellationToken).ConfigureAwait(false);
                    using var command = (SQLiteCommand)CreateCommand(connection, commandText);
                    if (id != null)
                    {
                        command.Parameters.AddWithValue("@" + id.ParameterName, id.Value);
                    }
                    // Because the values were turned into text above, FillParameters parses them
                    // back to the declared DbType, so "5" with Int32 is bound as 5. It also
                    // renames repeated names; two conditions on a become @a and @a_1 in the SQL.
                    FillParameters(command, conditionParameters.Select(p => p.ParameterName.Canonicalize()), conditionParameters.GetDbParametersValues(), conditionParameters.Select(p => p.DbType));

                    return await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
                }
                else if (id != null && operation != null)
                {
                    // The id-only case uses the validated comparison operator, so "<" deletes
                    // every row whose id is below the value.
                    commandText = $"delete from \"{TableName}\" where {id.ParameterName} {operation} @{id.ParameterName}";
                    using var connection = await GetConnectionAsync(cancellationToken).ConfigureAwait(false);
                    using var command = (SQLiteCommand)CreateCommand(connection, commandText);
                    command.Parameters.AddWithValue("@" + id.ParameterName, id.Value);

                    return await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
                }
                else
                {
                    // delete all from the table.
                    commandText = "delete from \"" + TableName + "\"";
                    using var connection = await GetConnectionAsync(cancellationToken).ConfigureAwait(false);
                    using var command = (SQLiteCommand)CreateCommand(connection, commandText);
                    return await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                var message = "Failed to delete the data from table " + TableName + ".";
                Log.Error(message).Debug(ex, $"{message}{(commandText != null ? $" while executing command \"{commandText}\"" : "")}");
                throw GetDataStoreException(ex, message);
            }

        }

        /// <inheritdoc/>
        public Task<int> DeleteRecordAsync(IDbDataParameter? id, string operation, CancellationToken cancellationToken)
        {
            // With a null id this passes no conditions and reaches the branch that deletes every
            // row in the table. A non-null id requires operation to be a valid, non-blank
            // operator.
            return DeleteRecordAsync(id, operation, conditionParameters: null, conditionOperation: null, conjunctiveOperator: null, cancellationToken);
        }

        private DataStoreException GetDataStoreException(Exception ex, string msg)
        {
            // SQLite exceptions are folded into the message through their ToString with no inner
            // exception, while any other exception is kept as the InnerException.
            return ex is SQLiteException ? new DataStoreException($"{msg}: {ex}") : new DataStoreException(msg, ex);
        }

        private string CreateConditionString(IEnumerable<(IDbDataParameter parameter, string operation)> conditionParameters, string? conjunctionParameter = null)
        {
            if (conditionParameters?.Any() != true)
            {
                throw new ArgumentException("The conditionParameters cannot be null or empty", nameof(conditionParameters));
            }

            // A single condition needs no conjunction, so a null conjunction is accepted in that
            // case.
            if (conditionParameters?.Count() > 1)
            {
                conjunctionParameter.ValidateConjunctionParameter();
                ArgumentException.ThrowIfNullOrWhiteSpace(conjunctionParameter, nameof(conjunctionParameter));
            }

            foreach (var parameter in conditionParameters)
            {
                parameter.operation.ValidateLogicalOperator();
                ArgumentException.ThrowIfNullOrWhiteSpace(parameter.operation, "parameter.Item2");
            }

            var fieldNameValues = conditionParameters.Select(tuple => tuple.parameter.ParameterName.Canonicalize());
            var operationNames = conditionParameters.Select(tuple => tuple.operation);

            // The names are zipped once with the operators and again with themselves to form the
            // placeholders. Aggregate over one element returns it without a conjunction, and the
            // empty case is rejected above, so Aggregate never sees an empty sequence.
            return fieldNameValues.Zip(operationNames, (name, operation) => (name + " " + operation))
                .Zip(fieldNameValues, (condition, valueName) => condition + " @" + valueName)
                .Aggregate((i, j) => i + " " + conjunctionParameter + " " + j);
        }

        private IEnumerable<string> HandleDuplicateParameterNames(IEnumerable<string> fields, IEnumerable<object?> values, SQLiteCommand command)
        {
            var parameterCount = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            List<string> names = fields.ToList();
            List<object?> parameterValues = values.ToList();
            // Names and values must line up one to one, because FillParameters pairs them by
            // position.
            if (names.Count() != parameterValues.Count())
            {
                throw new ArgumentException("Error while filling parameters. Fields and Values must have same number of elements.");
            }

            for (var i = 0; i < names.Count; i++)
            {
                var fieldName = names[i];
                // Names arriving without '@' get the prefix so they match the placeholders in the
                // SQL; the counting dictionary ignores case.
                var baseName = fieldName.StartsWith("@") ? fieldName : "@" + fieldName;

                // Track occurrence of this baseName
                if (!parameterCount.TryAdd(baseName, 0))
                {
                    // The first occurrence is stored as 0 and keeps its name, and each later one
                    // increments the count, giving the suffixes _1, _2 and so on.
                    parameterCount[baseName]++;
                }

                var newName = baseName;
                if (parameterCount[baseName] > 0)
                {
                    newName = $"{baseName}_{parameterCount[baseName]}";
                    // Occurrences already renamed no longer match, so the next one still carrying
                    // the base name is always the second match.
                    command.CommandText = ReplaceNthParameterInSql(command.CommandText, baseName, newName, 1);
                }

                // The list is modified in place, so the returned names keep the same positions as
                // the values.
                names[i] = newName;
            }

            return names;
        }

        private string ReplaceNthParameterInSql(string sql, string original, string replacement, int occurrenceIndex)
        {
            // Use regex to find all exact matches of the parameter
            var pattern = $@"\B{Regex.Escape(original)}\b"; // Ensures we don't match partial names
            var matches = Regex.Matches(sql, pattern);

            // With too few matches the SQL comes back unchanged and nothing is logged.
            if (matches.Count <= occurrenceIndex)
                return sql; // No replacement needed

            var match = matches[occurrenceIndex]; // Get the specific occurrence to replace
            // The text is spliced by the match index and the original length, so only that one
            // occurrence changes.
            string updatedSql = sql.Substring(0, match.Index) + replacement + sql.Substring(match.Index + original.Length);
            Log.Debug($"{nameof(ReplaceNthParameterInSql)}: Sql statement with duplicate parameter names got changed from {sql} to {updatedSql}");
            return updatedSql;
        }

        /// <summary>
        /// Checks the conjunction when there is more than one condition and checks every operator,
        /// then delegates to CreateConditionString, which repeats these checks and also rejects an
        /// empty list.
        /// </summary>
        private string ValidateParametersAndCreateConditionString(IEnumerable<(IDbDataParameter parameter, string operation)> conditionParameters, string? conjunctionParameter = null)
        {
            if (conditionParameters?.Count() > 1)
            {
                conjunctionParameter.ValidateConjunctionParameter();
                ArgumentException.ThrowIfNullOrWhiteSpace(conjunctionParameter, nameof(conjunctionParameter));
            }

            foreach (var parameter in conditionParameters)
            {
                parameter.operation.ValidateLogicalOperator();
            }

            return CreateConditionString(conditionParameters, conjunctionParameter);
        }

        /// <summary>
        /// No connections or commands are held by the instance, since each operation opens and
        /// disposes its own, so disposing only sets the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Wraps a reader together with the connection and command it was opened on, and disposes
        /// all three as one unit.
        /// </summary>
        private class DataReader : Torritix.TechHub.Common.PluginInterfaces.DataManager.IDataReader, IDisposable, IAsyncDisposable
        {
            private readonly SQLiteConnection _connection;
            private readonly SQLiteCommand _command;
            private DbDataReader? _reader;

            public DataReader(SQLiteConnection connection, SQLiteCommand command)
            {
                _connection = connection;
                _command = command;
            }

            /// <summary>
            /// HasRows, ReadAsync, GetFieldValue and IsDBNull all need ExecuteReaderAsync to have
            /// run first, because _reader stays null until then.
            /// </summary>
            public bool HasRows { get => _reader!.HasRows; }

            public Task<bool> ReadAsync(CancellationToken ct)
            {
                return _reader!.ReadAsync(ct);
            }

            public async Task<DataReader> ExecuteReaderAsync(CancellationToken ct)
            {
                // Executing on the connection this object owns ties the reader's lifetime to this
                // wrapper.
                _reader = await _command.ExecuteReaderAsync(ct).ConfigureAwait(false);

                return this;
            }

            public async ValueTask DisposeAsync()
            {
                // Disposal goes reader, then command, then connection, so the reader is closed
                // before its connection goes away.
                await _reader!.DisposeAsync().ConfigureAwait(false);
                _command.Dispose();
                _connection.Dispose();
            }

            public void Dispose()
            {
                // The synchronous path accepts a reader that was never opened and still releases
                // the command and the connection.
                _reader?.Dispose();
                _command.Dispose();
                _connection.Dispose();
            }

            public T? GetFieldValue<T>(string field)
            {
                // Reads the named column of the current row as T, so ReadAsync must have returned
                // true first.
                return _reader!.GetFieldValue<T>(field);
            }

            public bool IsDBNull(string field)
            {
                return _reader!.IsDBNull(field);
            }
        }
    }
}
