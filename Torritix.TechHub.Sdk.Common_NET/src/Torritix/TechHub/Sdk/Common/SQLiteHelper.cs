using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

namespace Torritix.TechHub.Sdk.Common
{
    /// <summary>
    /// Helper class for SQLite statements generation.
    /// </summary>
    public static class SQLiteHelper
    {
        /// <summary>
        /// Supported <see cref="DateTimeOffset"/> format.
        /// </summary>
        public const string DateTimeOffsetDbFormat = "yyyy-MM-dd HH:mm:ss.fff";

        /// <summary>
        /// Removes any quotes from the given value.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <returns>Returns sanitized value.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="value"/> is null.</exception>
        public static string Canonicalize(this string value)
        {
            // An empty string passes this check and is returned unchanged.
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Trim removes every leading and trailing double quote, not just one pair, and it runs
            // when either end has a quote. For example, ""abc" becomes abc, and "abc becomes abc.
            if (value.StartsWith("\"") || value.EndsWith("\""))
            {
                value = value.Trim('"');
            }

            return value;
        }

        /// <summary>
        /// Removes any character as well as escape characters to have a JSON string that can be used in a database query.
        /// </summary>
        /// <param name="serializedData">Object containing serialized data.</param>
        /// <returns>Returns the sanitized JSON string from its serialized arguments.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="serializedData"/> is null.</exception>
        public static string FormatSerializedArguments(object serializedData)
        {
            if (serializedData == null)
            {
                throw new ArgumentNullException(nameof(serializedData));
            }

            // Only text wrapped in braces has its inner quotes stripped. Any other text only has
            // its outer quotes trimmed in the Canonicalize call below.
            var jsonString = serializedData.ToString();
            if (jsonString.StartsWith("{") && jsonString.EndsWith("}"))
            {
                // Escaped quotes are removed before bare quotes. Doing it the other way round
                // would leave stray backslashes. For example, {\"a\":1} becomes {a:1}.
                jsonString = jsonString.Replace("\\\"", string.Empty);
                jsonString = jsonString.Replace("\"", string.Empty);
            }

            return Canonicalize(jsonString);
        }

        /// <summary>
        /// Verifies if the <paramref name="value"/> is valid or not.
        /// </summary>
        /// <param name="value">The <see cref="Operation"/>'s value you want to verify.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="value"/> is null.</exception>
        /// <exception cref="ArgumentException">Thrown when <paramref name="value"/> is invalid.</exception>
        public static void ValidateLogicalOperator(this string value)
        {
            // An empty string is also reported as ArgumentNullException.
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException(nameof(value));
            }

            // AND and OR are also stored in Operations, so they pass this check as well.
            if (!Operations.ContainsValue(value))
            {
                throw new ArgumentException("Invalid operator", nameof(value));
            }
        }

        /// <summary>
        /// Verifies if the <paramref name="value"/> is valid or not.
        /// </summary>
        /// <param name="value">The conjunction parameter you want to verify.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="value"/> is null.</exception>
        /// <exception cref="ArgumentException">Thrown when <paramref name="value"/> is invalid.</exception>
        public static void ValidateConjunctionParameter(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException(nameof(value));
            }

            // The comparison is case-sensitive, so "and" is rejected. A comma is accepted so the
            // output can be a list rather than a condition.
            if (value != Operations[Operation.And] && value != Operations[Operation.Or] && value != ",")
            {
                throw new ArgumentException("Invalid conjunction parameter", nameof(value));
            }
        }

        /// <summary>
        /// Formats a string enumerating each given <paramref name="dataParameters"> separated by a <paramref name="conjunction">.
        /// </summary>
        /// <param name="dataParameters">Collection of parameters.</param>
        /// <param name="conjunction">String representing a conjunction string.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="dataParameters"/> or <paramref name="conjunction"/> are null.</exception>
        /// <exception cref="ArgumentException">Thrown when <paramref name="conjunction"/> is not supported.</exception>
        public static string FormatParametersAndValues(IEnumerable<IDbDataParameter> dataParameters, string conjunction)
        {
            if (dataParameters == null)
            {
                throw new ArgumentNullException(nameof(dataParameters));
            }

            ValidateConjunctionParameter(conjunction);

            // Names and values are paired by position, so the sequence is enumerated several times
            // and must give the same order each time.
            var parametersNames = dataParameters.Select(p => Canonicalize(p.ParameterName));
            var parametersValues = GetDbParametersValues(dataParameters);
            // Each fold adds a leading space. For a=1, b=2, c=3 joined by AND, the result is "  a
            // = '1' AND b = '2' AND c = '3'", with one leading space per join.
            Func<string, string, string> iterator = (i, j) => $" {i} {conjunction} {j}";

            // Aggregate without a seed throws InvalidOperationException on an empty sequence.
            // A byte array is written as a blob literal, X'hex'. Every other value, numbers
            // included, is written as a quoted text literal, and a null value becomes ''.
            return parametersNames.Zip(parametersValues, (name, value) => $"{name} = {EscapeLiteral(value)}").Aggregate(iterator);
        }

        /// <summary>
        /// Formats a string enumerating each given <paramref name="parameters"> based on a given <paramref name="conjunctionParameter">.
        /// </summary>
        /// <param name="parameters">Enumerable of parameters and logical operator to join with (e.g. =, >, >=, etc...).</param>
        /// <param name="conjunctionParameter">Conjuction parameter to join the <paramref name="parameters"> with.</param>
        /// <exception cref="ArgumentNullException">Thrown when at least one <paramref name="parameters"> is null.</exception>
        /// <exception cref="ArgumentException">Thrown when at least one logical operator is not supported.</exception>
        public static string FormatParametersAndValues(IEnumerable<(IDbDataParameter dataParameter, string logicalOperator)> parameters, string conjunctionParameter)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            // With one element the iterator never runs, so the conjunction is only checked when
            // there is something to join.
            if (parameters.Count() > 1)
            {
                ValidateConjunctionParameter(conjunctionParameter);
            }

            // All operators are checked before any text is built, so an invalid one yields no
            // partial output.
            foreach (var dp in parameters)
            {
                ValidateLogicalOperator(dp.logicalOperator);
            }

            var parametersNames = parameters.Select(p => Canonicalize(p.dataParameter.ParameterName));
            var parametersValues = GetDbParametersValues(parameters.Select(o => o.dataParameter));
            var parametersOperators = parameters.Select(p => p.logicalOperator);
            Func<string, string, string> iterator = (i, j) => $"{i} {conjunctionParameter} {j}";

            // For (a,"=",1) and (b,">",2) joined by AND, the result is "a = '1' AND b > '2'", with
            // no leading space, unlike the other overload. An empty sequence throws
            // InvalidOperationException.
            return parametersNames
                .Zip(parametersOperators, (name, oper) => $"{name} {oper}")
                .Zip(parametersValues, (cond, value) => $"{cond} {EscapeLiteral(value)}")
                .Aggregate(iterator);
        }

        /// <summary>
        /// Formats a string based on the given <paramref name="leftTableName">and <paramref name="rightTableName">and <paramref name="parameters"> to perform an INNER JOIN operation.
        /// </summary>
        /// <param name="leftTableName">Left table name.</param>
        /// <param name="rightTableName">Right table name.</param>
        /// <param name="joinParameters">Enumerable of join parameters.</param>
        /// <returns>Returns a string containing the INNER JOIN operation.</returns>
        public static string FormatJoinParameters(string leftTableName, string rightTableName, IEnumerable<(IDbDataParameter leftParameter, IDbDataParameter rightParameter)> joinParameters)
        {
            // Column names are canonicalized, but the table names are inserted exactly as given.
            var conditions = joinParameters.Select(jp => ($"{leftTableName}.{Canonicalize(jp.leftParameter.ParameterName)}",
                                                          $"{rightTableName}.{Canonicalize(jp.rightParameter.ParameterName)}"));

            var formattedString = new System.Text.StringBuilder();
            foreach (var (left, right) in conditions)
            {
                formattedString.Append($"{left} = {right} AND ");
            }

            // This cuts the trailing " AND ", which is five characters. For an empty
            // joinParameters the string is empty and the range throws ArgumentOutOfRangeException.
            return formattedString.ToString()[..^5];
        }

        /// <summary>
        /// Available column types in any given table.
        /// </summary>
        public enum ColumnType
        {
            /// <summary>
            /// Invalid has no entry in ColumnTypes, so it never matches in ValidateColumnType.
            /// </summary>
            Invalid,
            SByte,
            Byte,
            Int16,
            UInt16,
            Int32,
            UInt32,
            Int64,
            Float,
            Double,
            String,
            Timespan,
            DateTime,
            DateTimeOffset,
            Boolean,
            Guid,
            ByteArray,
            Version
        }

        /// <summary>
        /// Verifies if the <paramref name="type"/> is valid or not.
        /// </summary>
        /// <param name="type">The column type's you want to verify.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="type"/> is null.</exception>
        /// <exception cref="ArgumentException">Thrown when <paramref name="type"/> is invalid.</exception>
        public static void ValidateColumnType(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            // Types are matched by FullName. A nullable type such as int? has a different FullName
            // and is rejected, and a null FullName never matches.
            if (!ColumnTypes.ContainsValue(type.FullName))
            {
                throw new ArgumentException("Invalid type", nameof(type));
            }
        }

        private static readonly Dictionary<ColumnType, string> ColumnTypes = new()
        {
            { ColumnType.SByte, "System.SByte" },
            { ColumnType.Byte, "System.Byte" },
            { ColumnType.Int16, "System.Int16" },
            { ColumnType.UInt16, "System.UInt16" },
            { ColumnType.Int32, "System.Int32" },
            { ColumnType.UInt32, "System.UInt32" },
            { ColumnType.Int64, "System.Int64" },
            { ColumnType.Float, "System.Single" },
            { ColumnType.Double, "System.Double" },
            { ColumnType.String, "System.String" },
            { ColumnType.Timespan, "System.TimeSpan" },
            { ColumnType.DateTime, "System.DateTime" },
            { ColumnType.DateTimeOffset, "System.DateTimeOffset" },
            { ColumnType.Boolean, "System.Boolean" },
            { ColumnType.Guid, "System.Guid" },
            { ColumnType.ByteArray, "System.Byte[]" },
            { ColumnType.Version, "System.Version" }
        };

        /// <summary>
        /// Supported operations.
        /// </summary>
        public enum Operation
        {
            /// <summary>
            /// Equal operator.
            /// </summary>
            Equal,

            /// <summary>
            /// Not equal operator.
            /// </summary>
            NotEqual,

            /// <summary>
            /// Less operator.
            /// </summary>
            Less,

            /// <summary>
            /// Less or equal operator.
            /// </summary>
            LessOrEqual,

            /// <summary>
            /// Greater operator.
            /// </summary>
            Greater,

            /// <summary>
            /// Greater or equal operator.
            /// </summary>
            GreaterOrEqual,

            /// <summary>
            /// Conjunction parameter (And.)
            /// </summary>
            And,

            /// <summary>
            /// Conjunction parameter (Or.)
            /// </summary>
            Or
        }

        /// <summary>
        /// Operator dictionary.
        /// </summary>
        public static readonly Dictionary<Operation, string> Operations = new()
        {
            { Operation.Equal, "=" },
            { Operation.NotEqual, "<>" },
            { Operation.Less, "<" },
            { Operation.LessOrEqual, "<=" },
            { Operation.Greater, ">" },
            { Operation.GreaterOrEqual, ">=" },
            { Operation.And, "AND" },
            { Operation.Or, "OR" }
        };

        /// <summary>
        /// Gets the corresponding string values for each <see cref="IDbDataParameter"> passed as parameter.
        /// </summary>
        /// <param name="parameters">Parameter's To iterate over.</param>
        /// <returns>Returns an enumerable containing the respective database parameter's string representation.</returns>
        public static IEnumerable<object> GetDbParametersValues(this IEnumerable<IDbDataParameter> parameters)
        {
            object? preparedValue = null;

            // This is a lazy iterator, so each enumeration re-reads the parameters' current
            // values.
            foreach (var p in parameters)
            {
                // Checking for null / byte array parameter.
                if (p.Value == null || p.Value is byte[])
                {
                    // Null and byte[] values are passed through without conversion.
                    preparedValue = p.Value;
                }
                // Special processing is needed to support UTC time for DateTimeOffset objects.
                else if (p.DbType == DbType.DateTimeOffset && p.Value is string strDateTimeOffset)
                {
                    var parsed = strDateTimeOffset.ParseToUtcTime();
                    // The invariant culture keeps the separators fixed whatever the thread culture
                    // is. The format keeps milliseconds.
                    preparedValue = parsed.ToString(DateTimeOffsetDbFormat, CultureInfo.InvariantCulture);
                }
                else if (p.DbType == DbType.DateTimeOffset && p.Value is DateTimeOffset dateTimeOffset)
                {
                    preparedValue = dateTimeOffset.ToUniversalTime().ToString(DateTimeOffsetDbFormat, CultureInfo.InvariantCulture);
                }
                else
                {
                    // The invariant culture is used here for numbers and dates.
                    preparedValue = Canonicalize(Convert.ToString(p.Value, CultureInfo.InvariantCulture));
                }

                yield return preparedValue;
            }
        }

        /// <summary>
        /// Writes the value as a SQL literal: a byte array as a blob literal (X'hex'), anything else
        /// quoted, with its single quotes escaped.
        /// </summary>
        /// <param name="value">Value to escape.</param>
        /// <returns>Returns the SQL literal of the value.</returns>
        private static string EscapeLiteral(object value) => value is byte[] bytes ? $"X'{Convert.ToHexString(bytes)}'" : $"'{value?.ToString()?.Replace("'", "''")}'";
    }
}
