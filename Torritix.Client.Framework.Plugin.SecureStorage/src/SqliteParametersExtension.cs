/*
 * Adds a SQLite command parameter, or replaces the existing one with the same name so that reusing
 * a command does not collect duplicates.
 */
using Microsoft.Data.Sqlite;

namespace Torritix.Client.Framework.Plugin.SecureStorage
{
    internal static class SqliteParametersExtension
    {
        internal static SqliteParameter AddOrUpdateWithValue(this SqliteParameterCollection parameters, string parameterName, object value)
        {
            var param = new SqliteParameter(parameterName, value);
            // A null or empty name skips the lookup, so such parameters are always appended.
            int idx = string.IsNullOrEmpty(parameterName) ? -1 : parameters.IndexOf(parameterName);
            if (idx == -1)
                parameters.Add(param);
            else
                parameters[idx] = param;
            return param;
        }
    }
}
