/*
 * Holds a value that a plugin supplies for a constraint, together with the declared type it is
 * read as and a flag saying whether the constraint is supported. The non-generic factories check
 * at runtime that the value's actual type is assignable to the declared type. The generic
 * factories take typeof(T) as the declared type without a check. Readers call GetValue, which
 * throws when the flag is false.
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Torritix.ModelManagement.Framework.Utilities;

namespace Torritix.ModelManagement.Framework.Interfaces;

public class ConstraintValue : IConstraintValue
{
    /// <summary>
    /// Serialized under the name Value so the JsonConstructor's value parameter can receive it when
    /// the object is read back.
    /// </summary>
    [JsonProperty("Value")]
    private readonly object? _value;

    [JsonConstructor]
    protected ConstraintValue(PluginId pluginId, object? value, Type? type, bool isSupported)
    {
        PluginId = pluginId;
        _value = value;
        Type = type;
        IsSupported = isSupported;
    }

    /// <summary>
    /// value.GetType() throws on null, so this overload needs a non-null value; a string with
    /// typeof(object) passes, a string with typeof(int) throws.
    /// </summary>
    public static ConstraintValue Create(PluginId pluginId, Type type, object value)
    {
        Type valueType = value.GetType();
        if (!valueType.IsAssignableTo(type))
        {
            throw new InvalidOperationException($"{valueType.Name} is not assignable to {type.Name}");
        }
        return new ConstraintValue(pluginId, value, type, isSupported: true);
    }
    public static ConstantConstraintValue CreateConstant(PluginId pluginId, Type type, object value)
    {
        Type valueType = value.GetType();
        if (!valueType.IsAssignableTo(type))
        {
            throw new InvalidOperationException($"{valueType.Name} is not assignable to {type.Name}");
        }
        return new ConstantConstraintValue(pluginId, value, type, isSupported: true);
    }

    /// <summary>
    /// The declared type is the compile-time T, so passing a derived object through a base-typed
    /// variable records the base type.
    /// </summary>
    public static ConstraintValue Create<T>(PluginId pluginId, T value)
    {
        return new(pluginId, value, typeof(T), isSupported: true);
    }

    public static ConstantConstraintValue CreateConstant<T>(PluginId pluginId, T value)
    {
        return new(pluginId, value, typeof(T), isSupported: true);
    }

    /// <summary>
    /// The attributes tell the compiler that _value and Type are non-null whenever this is true,
    /// which lets GetValue return _value without a null check.
    /// </summary>
    [MemberNotNullWhen(true, nameof(_value), nameof(Type))]
    public bool IsSupported { [MemberNotNullWhen(true, nameof(_value), nameof(Type))] get; [MemberNotNullWhen(true, nameof(_value), nameof(Type))] private init; }
    
    [JsonConverter(typeof(StringTypeConverter))]
    public Type? Type { get; private init; }
    public PluginId PluginId { get; private init; }

    /// <summary>
    /// Returns the stored object as is, including a JToken left by deserialization.
    /// </summary>
    public object GetValue()
    {
        if (!IsSupported)
        {
            throw new InvalidOperationException("Cannot retrieve a value - the constraint is not supported");
        }

        return _value;
    }

    public T? GetValue<T>()
    {
        if (!IsSupported)
        {
            throw new InvalidOperationException("Cannot retrieve a value - the constraint is not supported");
        }

        // A JToken is converted with ToObject<T> and skips the declared-type check below.
        if (_value is JToken valueAsToken)
        {
            return valueAsToken.ToObject<T>();
        }

        // T must be the declared Type or one of its bases or interfaces; a value declared as
        // string can be read as object but not as int.
        if (!typeof(T).IsAssignableFrom(Type))
        {
            throw new InvalidOperationException($"Cannot interpret object of type {Type.Name} as {typeof(T).Name}");
        }

        return (T)_value;
    }
}
