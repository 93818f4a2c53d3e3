using System.Data;

namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions;

public static class DataRowExtensions
{
    /// <summary>
    /// Accepts int or long columns, widening int. Any other value, including DBNull, throws with
    /// the field name.
    /// </summary>
    public static long GetIntegerField(this DataRow row, string fieldName)
    {
        object data = row[fieldName];
            
        if (data is int intData)
            return intData;

        if (data is long longData)
            return longData;
            
        throw new ArgumentException(fieldName);            
    }

    /// <summary>
    /// A long column: the same as <see cref="GetIntegerField"/>.
    /// </summary>
    public static long GetLongField(this DataRow row, string fieldName) => row.GetIntegerField(fieldName);

    /// <summary>
    /// A text column. Any other value, including DBNull, throws with the field name.
    /// </summary>
    public static string GetString(this DataRow row, string fieldName) =>
        row[fieldName] as string ?? throw new ArgumentException(fieldName);
}
