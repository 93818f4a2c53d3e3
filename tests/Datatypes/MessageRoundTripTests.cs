using System.Collections;
using System.Reflection;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;
using Type = System.Type;

namespace Torritix.Tests.Datatypes;

/// <summary>
/// Walks every protobuf message of a datatype assembly. The message classes in these parts are
/// written by hand to match their embedded descriptors; a reader (the transmitter, the native
/// deviceq writer) knows only the descriptor, so each class must agree with it on the wire.
/// </summary>
public class MessageRoundTripTests
{
    [Theory]
    [InlineData(typeof(Torritix.TechHub.Datatypes.SleepStudyData))]
    [InlineData(typeof(Torritix.Serdes.Nvme.HealthCrate))]
    [InlineData(typeof(Torritix.TechHub.TransmissionDatatypes.PlatinumEvent))]
    public void EveryMessageOfTheAssemblyRoundTripsThroughItsBinaryAndJsonForm(Type typeOfTheAssembly)
    {
        var failures = new List<string>();
        var types = typeOfTheAssembly.Assembly.GetTypes()
            .Where(t => typeof(IMessage).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
            .ToList();
        Assert.NotEmpty(types);
        var files = new HashSet<FileDescriptor>();

        foreach (var type in types)
        {
            try
            {
                // The static Descriptor and its parser are what the transmitter reads a blob by.
                var descriptor = (MessageDescriptor)type.GetProperty("Descriptor", BindingFlags.Public | BindingFlags.Static)!.GetValue(null);
                if (descriptor.ClrType != type)
                {
                    failures.Add($"{type}: Descriptor is {descriptor.FullName} ({descriptor.ClrType})");
                    continue;
                }

                files.Add(descriptor.File);
                foreach (var zero in new[] { false, true })
                {
                    var message = NewMessage(descriptor, zero, depth: 0);
                    var bytes = message.ToByteArray();
                    var parsed = descriptor.Parser.ParseFrom(bytes);
                    if (!message.Equals(parsed))
                    {
                        failures.Add($"{type} ({(zero ? "zero" : "sample")} values): binary {message} read back as {parsed}");
                    }

                    // A field from a newer writer is kept, not lost or refused.
                    var withUnknown = bytes.Concat(new byte[] { 0xf8, 0xff, 0xff, 0xff, 0x0f, 7 }).ToArray();
                    if (!descriptor.Parser.ParseFrom(withUnknown).ToByteArray().SequenceEqual(withUnknown))
                    {
                        failures.Add($"{type}: an unknown field is not kept");
                    }

                    var json = JsonFormatter.Default.Format(message);
                    var fromJson = JsonParser.Default.Parse(json, descriptor);
                    if (!message.Equals(fromJson))
                    {
                        failures.Add($"{type} ({(zero ? "zero" : "sample")} values): JSON {json} read back as {fromJson}");
                    }
                }

                // Each field alone (each oneof member too) goes on the wire under its descriptor's number
                // and wire type, and reads back.
                foreach (var field in descriptor.Fields.InDeclarationOrder())
                {
                    var alone = (IMessage)Activator.CreateInstance(type)!;
                    SetField(alone, field, zero: false, depth: 0);
                    var aloneBytes = alone.ToByteArray();
                    if (!alone.Equals(descriptor.Parser.ParseFrom(aloneBytes)))
                    {
                        failures.Add($"{type}.{field.Name}: read back as {descriptor.Parser.ParseFrom(aloneBytes)}");
                    }

                    var tag = new CodedInputStream(aloneBytes).ReadTag();
                    if (tag == 0 && field.FieldType == FieldType.Enum && !field.IsRepeated)
                    {
                        continue; // an enum with only a zero value writes nothing
                    }

                    if (WireFormat.GetTagFieldNumber(tag) != field.FieldNumber || WireFormat.GetTagWireType(tag) != WireTypeOf(field))
                    {
                        failures.Add($"{type}.{field.Name}: written as field {WireFormat.GetTagFieldNumber(tag)}/{WireFormat.GetTagWireType(tag)}, descriptor says {field.FieldNumber}/{WireTypeOf(field)}");
                    }
                }
            }
            catch (Exception ex)
            {
                failures.Add($"{type}: {ex.GetType().Name}: {ex.GetBaseException().Message}");
            }
        }

        // Enums written by hand carry the descriptor's numbers and, for JSON, its value names.
        foreach (var enumType in files.SelectMany(f => f.EnumTypes.Concat(f.MessageTypes.SelectMany(NestedEnums))).Where(e => e.ClrType != null))
        {
            foreach (var value in enumType.Values)
            {
                var members = enumType.ClrType.GetFields(BindingFlags.Public | BindingFlags.Static)
                    .Where(f => Convert.ToInt32(f.GetValue(null)) == value.Number).ToList();
                if (!members.Any(m => m.GetCustomAttribute<OriginalNameAttribute>()?.Name == value.Name))
                {
                    failures.Add($"{enumType.ClrType}: no member {value.Number} named \"{value.Name}\" on the wire");
                }
            }
        }

        Assert.Empty(failures);
    }

    private static IEnumerable<EnumDescriptor> NestedEnums(MessageDescriptor message) =>
        message.EnumTypes.Concat(message.NestedTypes.SelectMany(NestedEnums));

    private static WireFormat.WireType WireTypeOf(FieldDescriptor field)
    {
        if (field.IsMap || (field.IsRepeated && field.IsPacked))
        {
            return WireFormat.WireType.LengthDelimited;
        }

        return field.FieldType switch
        {
            FieldType.String or FieldType.Bytes or FieldType.Message => WireFormat.WireType.LengthDelimited,
            FieldType.Fixed32 or FieldType.SFixed32 or FieldType.Float => WireFormat.WireType.Fixed32,
            FieldType.Fixed64 or FieldType.SFixed64 or FieldType.Double => WireFormat.WireType.Fixed64,
            _ => WireFormat.WireType.Varint,
        };
    }

    /// <summary>
    /// A message with every field set (one field of each oneof): sample values, or zero values,
    /// which wrappers, submessages and repeated fields must still carry.
    /// </summary>
    private static IMessage NewMessage(MessageDescriptor descriptor, bool zero, int depth)
    {
        var message = (IMessage)Activator.CreateInstance(descriptor.ClrType)!;
        if (depth > 3)
        {
            return message;
        }

        foreach (var field in descriptor.Fields.InDeclarationOrder())
        {
            if (field.RealContainingOneof == null || field.RealContainingOneof.Fields[0] == field)
            {
                SetField(message, field, zero, depth);
            }
        }

        return message;
    }

    private static void SetField(IMessage message, FieldDescriptor field, bool zero, int depth)
    {
        if (field.IsMap)
        {
            var entry = field.MessageType;
            ((IDictionary)field.Accessor.GetValue(message))[Value(entry.FindFieldByNumber(1), zero, depth)] = Value(entry.FindFieldByNumber(2), zero, depth);
        }
        else if (field.IsRepeated)
        {
            var list = (IList)field.Accessor.GetValue(message);
            list.Add(Value(field, zero, depth));
            list.Add(Value(field, false, depth));
        }
        else
        {
            field.Accessor.SetValue(message, Value(field, zero, depth));
        }
    }

    private static object Value(FieldDescriptor field, bool zero, int depth)
    {
        var n = zero ? 0 : field.FieldNumber + 100;
        switch (field.FieldType)
        {
            case FieldType.Bool: return !zero;
            case FieldType.String: return zero ? "" : "s" + n;
            case FieldType.Bytes: return zero ? ByteString.Empty : ByteString.CopyFrom(1, 2, (byte)n);
            case FieldType.Double: return zero ? 0d : n + 0.5;
            case FieldType.Float: return zero ? 0f : n + 0.5f;
            case FieldType.Int32 or FieldType.SInt32 or FieldType.SFixed32: return -n;
            case FieldType.Int64 or FieldType.SInt64 or FieldType.SFixed64: return -(long)n * 1000000007;
            case FieldType.UInt32 or FieldType.Fixed32: return (uint)n;
            case FieldType.UInt64 or FieldType.Fixed64: return (ulong)n * 1000000007;
            case FieldType.Enum:
                return System.Enum.ToObject(field.EnumType.ClrType, zero ? 0 : field.EnumType.Values.Last().Number);
        }

        var type = field.MessageType;
        if (type.File == WrappersReflection.Descriptor)
        {
            return Value(type.FindFieldByNumber(1), zero, depth);
        }

        if (type == Timestamp.Descriptor)
        {
            return zero ? new Timestamp() : Timestamp.FromDateTime(new DateTime(2024, 2, 29, 13, 14, 15, DateTimeKind.Utc));
        }

        if (type == Duration.Descriptor)
        {
            return zero ? new Duration() : Duration.FromTimeSpan(TimeSpan.FromSeconds(n));
        }

        return zero ? (IMessage)Activator.CreateInstance(type.ClrType)! : NewMessage(type, false, depth + 1);
    }
}
