using System.Data;

namespace Torritix.TechHub.Analytics.DataManager;

/// <summary>
/// A data store parameter that its creator releases once the call that uses it has returned
/// (<c>using</c>); it holds nothing to release beyond the parameter itself.
/// </summary>
internal sealed class OwnedParameter(IDbDataParameter parameter) : IDbDataParameter, IDisposable
{
    public byte Precision { get => parameter.Precision; set => parameter.Precision = value; }
    public byte Scale { get => parameter.Scale; set => parameter.Scale = value; }
    public int Size { get => parameter.Size; set => parameter.Size = value; }
    public DbType DbType { get => parameter.DbType; set => parameter.DbType = value; }
    public ParameterDirection Direction { get => parameter.Direction; set => parameter.Direction = value; }
    public bool IsNullable => parameter.IsNullable;
    public string ParameterName { get => parameter.ParameterName; set => parameter.ParameterName = value; }
    public string SourceColumn { get => parameter.SourceColumn; set => parameter.SourceColumn = value; }
    public DataRowVersion SourceVersion { get => parameter.SourceVersion; set => parameter.SourceVersion = value; }
    public object? Value { get => parameter.Value; set => parameter.Value = value; }

    public void Dispose()
    {
    }
}
