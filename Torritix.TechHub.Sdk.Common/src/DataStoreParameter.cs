/*
 * Holds one database command parameter's settings as plain properties with no validation;
 * IsNullable has no setter and stays false.
 */
using System.Data;
using System.Diagnostics.CodeAnalysis;

public class DataStoreParameter : IDbDataParameter
{
    public DbType DbType { get; set; }
    public ParameterDirection Direction { get; set; }

    public bool IsNullable { get; }

    /// <summary>
    /// AllowNull lets callers assign null to this non-nullable name.
    /// </summary>
    public string ParameterName { get; [param: AllowNull] set; }

    public string SourceColumn { get; [param: AllowNull] set; }

    public DataRowVersion SourceVersion { get; set; }

    public object Value { get; set; }

    public byte Precision { get; set; }
    public byte Scale { get; set; }
    public int Size { get; set; }
}
