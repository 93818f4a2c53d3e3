using System.Data;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Newtonsoft.Json;

namespace Torritix.TechHub.Sdk.Common.Utilities.Datastore;

/// <summary>
/// Describes a database parameter
/// </summary>
public class DbParameterDescriptor
{
    /// <summary>
    /// Name of the parameter
    /// </summary>
    public readonly string Name;

    /// <summary>
    /// Value of the parameter
    /// </summary>
    public readonly object Value;

    /// <summary>
    /// DB type of the parameter
    /// </summary>
    public readonly DbType DbType;

    //
    // Creator
    //
    /// <summary>
    /// Creates an <see cref="DbParameterDescriptor"/> from an <see cref="AnalysisId"/> value.
    /// </summary>
    /// <param name="name">Name of the parameter</param>
    /// <param name="value"><see cref="AnalysisId"/> value</param>
    public static DbParameterDescriptor Create(string name, AnalysisId value)
        => new DbParameterDescriptor(name, value.ToString(), DbType.Guid);

    /// <summary>
    /// Creates an <see cref="DbParameterDescriptor"/> from a <see cref="AlertId"/> value.
    /// </summary>
    /// <param name="name">Name of the parameter</param>
    /// <param name="value"><see cref="AlertId"/> value</param>
    public static DbParameterDescriptor Create(string name, AlertId value)
        => new DbParameterDescriptor(name, value.ToString(), DbType.Guid);

    /// <summary>
    /// Creates an <see cref="DbParameterDescriptor"/> from a <see cref="DatatypeId"/> value.
    /// </summary>
    /// <param name="name">Name of the parameter</param>
    /// <param name="value"><see cref="DatatypeId"/> value</param>
    public static DbParameterDescriptor Create(string name, DatatypeId value)
        => new DbParameterDescriptor(name, value.ToString(), DbType.Guid);

    /// <summary>
    /// Creates an <see cref="DbParameterDescriptor"/> from a <see cref="ClientAppId"/> value.
    /// </summary>
    /// <param name="name">Name of the parameter</param>
    /// <param name="value"><see cref="ClientAppId"/> value</param>
    public static DbParameterDescriptor Create(string name, ClientAppId value)
        => new DbParameterDescriptor(name, value.ToString(), DbType.Guid);

    /// <summary>
    /// Creates an <see cref="DbParameterDescriptor"/> from an <see cref="ItemId"/> value.
    /// </summary>
    /// <param name="name">Name of the parameter</param>
    /// <param name="value"><see cref="ItemId"/> value</param>
    public static DbParameterDescriptor Create(string name, ItemId value)
        => new DbParameterDescriptor(name, value.ToString(), DbType.String);

    /// <summary>
    /// Creates an <see cref="DbParameterDescriptor"/> from a <see cref="DateTimeOffset"/> value.
    /// </summary>
    /// <param name="name">Name of the parameter</param>
    /// <param name="value"><see cref="DateTimeOffset"/> value</param>
    public static DbParameterDescriptor Create(string name, DateTimeOffset value)
        => new DbParameterDescriptor(name, value.UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture), DbType.DateTimeOffset);

    /// <summary>
    /// Creates an <see cref="DbParameterDescriptor"/> from a <see cref="TimeSpan"/> value.
    /// </summary>
    /// <param name="name">Name of the parameter</param>
    /// <param name="value"><see cref="TimeSpan"/> value</param>
    public static DbParameterDescriptor Create(string name, TimeSpan value)
        => new DbParameterDescriptor(name, value.ToString(null, System.Globalization.CultureInfo.InvariantCulture), DbType.Time);

    /// <summary>
    /// Creates an <see cref="DbParameterDescriptor"/> from a <see cref="string"/> value.
    /// </summary>
    /// <param name="name">Name of the parameter</param>
    /// <param name="value"><see cref="string"/> value</param>
    public static DbParameterDescriptor Create(string name, string value)
        => new DbParameterDescriptor(name, value, DbType.String);

    /// <summary>
    /// Creates an <see cref="DbParameterDescriptor"/> from a <see cref="Guid"/> value.
    /// </summary>
    /// <param name="name">Name of the parameter</param>
    /// <param name="value"><see cref="Guid"/> value</param>
    public static DbParameterDescriptor Create(string name, Guid value)
        => new DbParameterDescriptor(name, value.ToString(), DbType.Guid);

    /// <summary>
    /// Creates an <see cref="DbParameterDescriptor"/> from a <see cref="Version"/> value.
    /// </summary>
    /// <param name="name">Name of the parameter</param>
    /// <param name="value"><see cref="Version"/> value</param>
    public static DbParameterDescriptor Create(string name, Version value)
        => new DbParameterDescriptor(name, value.ToString(), DbType.String);

    /// <summary>
    /// Creates an <see cref="DbParameterDescriptor"/> from a <see cref="bool"/> value.
    /// </summary>
    /// <param name="name">Name of the parameter</param>
    /// <param name="value"><see cref="bool"/> value</param>
    public static DbParameterDescriptor Create(string name, bool value)
        => new DbParameterDescriptor(name, value, DbType.Boolean);

    /// <summary>
    /// Creates an <see cref="DbParameterDescriptor"/> from an arbitrary value.
    /// </summary>
    /// <param name="name">Name of the parameter</param>
    /// <param name="value">value</param>
    /// <param name="dbType">value db type</param>
    public static DbParameterDescriptor Create(string name, object value, DbType dbType)
        => new DbParameterDescriptor(name, value, dbType);

    //
    // Methods
    //
    /// <summary>
    /// Creates an <see cref="IDbDataParameter"/> instance that represents this descriptor.
    /// </summary>
    /// <param name="ds"><see cref="IDataStorePlugin"/> instance</param>
    /// <param name="ct">Cancellation token</param>
    public IDbDataParameter ToDbDataParameter(IDataStorePlugin ds, CancellationToken ct)
        => ds.CreateParameterAsync(Name, Value, DbType, ct).Result;

    /// <summary>
    /// Newtonsoft uses this constructor when deserializing, matching parameters to the name, value
    /// and dbType fields.
    /// </summary>
    [JsonConstructor]
    private DbParameterDescriptor(string name, object value, DbType dbType)
    {
        Name = name;
        Value = value;
        DbType = dbType;
    }
}
