using System.Collections;
using System.Dynamic;
using System.Globalization;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions;

/// <summary>
/// Provides extension methods for Protocol Buffers message types.
/// </summary>
public static class ProtobufExtension
{
    private static readonly ExpandoObjectConverter _expandoObjectConverter = new ();
    /// <summary>
    /// Types that need a custom JSON shape before serialization; a ByteString becomes an int array,
    /// e.g. bytes 0x01 0xFF give [1, 255] instead of base64 text.
    /// </summary>
    private static readonly Dictionary<Type, Func<object, object>> MessageTypeOverrideMethods = new()
    {
        {
            typeof(ByteString), value => ((ByteString)value).Select(b => (int)b).ToArray()
        }
    };

    /// <summary>
    /// Deserializes a byte array into an instance of type T, where T implements a specific interface.
    /// </summary>
    /// <typeparam name="T">The type of the object to deserialize into. T must implement IMessage&lt;T&gt; and have a parameterless constructor.</typeparam>
    /// <param name="blob">The byte array to deserialize.</param>
    /// <returns>An instance of type T deserialized from the byte array.</returns>
    public static T Deserialize<T>(this byte[] blob) where T : IMessage<T>, new()
    {
        var parser = new MessageParser<T>(() => new T());
        return parser.ParseFrom(blob);
    }
    /// <summary>
    /// Converts an IMessage object to an ExpandoObject by serializing it to JSON and then deserializing it back into an ExpandoObject.
    /// It then merges the resulting object with the original ExpandoObject.
    /// </summary>
    /// <param name="msg">The object to be converted.</param>
    /// <returns>The converted ExpandoObject.</returns>
    public static dynamic ToExpandoObject(this IMessage? msg)
    {
        // The message's JSON text supplies the field names and the formatting of scalar values;
        // the second pass fills in enums, maps and bytes from the real values.
        var refObject = JsonConvert.DeserializeObject<ExpandoObject>(msg.ToString()!, _expandoObjectConverter);
        return msg.ToExpandoObject(refObject);
    }

    /// <summary>
    /// Converts an IMessage object to a JSON string, using the object produced by <see cref="ToExpandoObject(IMessage)"/>.
    /// </summary>
    /// <param name="msg">The object to be converted.</param>
    /// <param name="indent">Indent the string</param>
    /// <returns>The JSON string.</returns>
    public static string ToJsonString(this IMessage? msg, bool indent)
    {
        return JsonConvert.SerializeObject(msg.ToExpandoObject(), indent ? Formatting.Indented : Formatting.None);
    }

    internal static dynamic ToExpandoObject(this IMessage msg, ExpandoObject refObject)
    {
        // Every descriptor field gets a key, including ones missing from the JSON text, whose
        // reference value is then null.
        return msg.Descriptor.Fields.InFieldNumberOrder()
            .ToDictionary(
                field => field.JsonName,
                field => 
                    field.MergeExpandoProperty(
                        ((IDictionary<string, object?>)refObject).TryGetValue(field.JsonName, out var refValue) ? refValue : null, 
                        field.Accessor.GetValue(msg))
            );
    }

    private static string? MapKeyText(object key)
    {
        return key is bool b ? (b ? "true" : "false") : Convert.ToString(key, CultureInfo.InvariantCulture);
    }

    internal static dynamic? MergeExpandoProperty(this FieldDescriptor field, dynamic? refValue, dynamic? realValue)
    {
        
        if (field.IsMap)
        {
            var realKvMap = realValue as IDictionary;
            // If the JSON has no object here, the map is emitted as empty rather than failing.
            if(refValue is not ExpandoObject refDict)
            {
                // this can happen if the datatype version has changed and the target platform is still using an older SDK version
                return new Dictionary<object, object?>();
            }
            
            // Map keys come from the JSON text, so they are strings; the real entry is found by
            // matching the text form of its key.
            return refDict.ToDictionary(i => i.Key, i => MergeExpandoProperty(i.Value, realKvMap?.Keys.Cast<object>().Where(k => MapKeyText(k) == i.Key).Select(k => realKvMap[k]).FirstOrDefault()));
        
        }
        if (field.IsRepeated)
        {
            // The JSON list and the real values are paired by position.
            var rowSet = (refValue as List<dynamic>) ?? Enumerable.Empty<object>();
            var realSet = realValue is IEnumerable e ? e.Cast<object>().Select(i => i) : Enumerable.Empty<object?>();

            // Zip stops at the shorter sequence, so a length mismatch drops the extra items.
            return rowSet.Zip(realSet, MergeExpandoProperty).ToList();
        }

        return MergeExpandoProperty(refValue, realValue);

        dynamic? MergeExpandoProperty(dynamic? refValue, dynamic? realValue)
        {
            // Overrides apply before the field type switch, so a bytes field never reaches the
            // default branch.
            if(realValue is not null && MessageTypeOverrideMethods.TryGetValue((Type)realValue.GetType(), out Func<object, object>? overrideMethod))
            {
                return overrideMethod(realValue);
            }
            
            return field.FieldType switch
            {
                FieldType.Message => 
                    refValue is ExpandoObject
                        ? ((IMessage)realValue).ToExpandoObject((ExpandoObject)refValue)
                        : refValue,
                FieldType.Enum => field.EnumType.FindValueByNumber((int)realValue)?.Name ?? realValue,
                _ => refValue ?? realValue
            };
        }
    }
}
