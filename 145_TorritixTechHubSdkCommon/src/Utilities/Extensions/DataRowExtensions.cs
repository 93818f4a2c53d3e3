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
}
