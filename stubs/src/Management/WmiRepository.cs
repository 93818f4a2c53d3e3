// Stand-in for the WMI repository of the Windows host (System.Management), which this machine lacks.
// Its namespaces, classes and instances come from the JSON file that the TORRITIX_WMI_FILE environment
// variable names; with none set the repository is empty, so every namespace is unknown. The file is
// read again on each query, and each query gets new objects (copies of the file's instances).
//   { "root\\cimv2": { "Win32_BIOS": [ { "SerialNumber": "7XK2Q93", "ReleaseDate:datetime": "..." } ],
//                      "SomeClass": { "instances": [ ... ], "methods": { "Name": { out parameters } } } } }
// A property name may carry its CIM type after a colon ("Bytes:uint8[]", "Index:uint32"); without one a
// JSON string is a string, true/false a boolean, a whole number an int (a long when larger), another
// number a double, an object an embedded object ("__CLASS" names its class), an array an array of those.
// "__RELATED" in an instance holds the instances that GetRelated gives, by class name.
using System.Globalization;
using System.Text.Json;

namespace System.Management
{
    internal static class WmiRepository
    {
        internal const string FileVariable = "TORRITIX_WMI_FILE";

        internal const string DefaultNamespace = @"root\cimv2";

        private static JsonElement Load()
        {
            var path = Environment.GetEnvironmentVariable(FileVariable);
            if (string.IsNullOrEmpty(path))
            {
                return JsonDocument.Parse("{}").RootElement;
            }

            using var document = JsonDocument.Parse(File.ReadAllText(path));
            return document.RootElement.Clone();
        }

        internal static string NormalizeNamespace(string nameSpace)
        {
            var ns = (nameSpace ?? string.Empty).Trim().Replace('/', '\\');
            if (ns.StartsWith(@"\\", StringComparison.Ordinal))
            {
                // \\server\namespace: every server is this machine here.
                var end = ns.IndexOf('\\', 2);
                ns = end < 0 ? string.Empty : ns[(end + 1)..];
            }

            return ns.Length == 0 ? DefaultNamespace : ns;
        }

        private static bool TryGet(JsonElement element, string name, out JsonElement value)
        {
            value = default;
            if (element.ValueKind != JsonValueKind.Object)
            {
                return false;
            }

            foreach (var property in element.EnumerateObject())
            {
                if (string.Equals(property.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    value = property.Value;
                    return true;
                }
            }

            return false;
        }

        internal static JsonElement GetNamespace(string nameSpace)
        {
            if (!TryGet(Load(), NormalizeNamespace(nameSpace), out var ns))
            {
                throw new ManagementException(ManagementStatus.InvalidNamespace, "Invalid namespace ");
            }

            return ns;
        }

        /// <summary>
        /// The class entry of the file, or false where the namespace holds no such class.
        /// </summary>
        private static bool TryGetClass(string nameSpace, string className, out JsonElement instances, out JsonElement methods)
        {
            instances = methods = default;
            if (!TryGet(GetNamespace(nameSpace), className, out var entry))
            {
                return false;
            }

            if (entry.ValueKind == JsonValueKind.Array)
            {
                instances = entry;
            }
            else
            {
                TryGet(entry, "instances", out instances);
                TryGet(entry, "methods", out methods);
            }

            return true;
        }

        /// <summary>
        /// Copies of the instances of the query's class that match its condition, with the properties it selects.
        /// </summary>
        internal static List<ManagementBaseObject> Select(string nameSpace, WqlQuery query, ManagementStatus missingClass)
        {
            if (!TryGetClass(nameSpace, query.ClassName, out var instances, out _))
            {
                throw new ManagementException(missingClass, missingClass == ManagementStatus.NotFound ? "Not found " : "Invalid class ");
            }

            var result = new List<ManagementBaseObject>();
            if (instances.ValueKind != JsonValueKind.Array)
            {
                return result;
            }

            foreach (var instance in instances.EnumerateArray())
            {
                var obj = ToObject(instance, NormalizeNamespace(nameSpace), query.ClassName, true);
                if (query.Matches(obj))
                {
                    obj.KeepOnly(query.SelectedProperties);
                    result.Add(obj);
                }
            }

            return result;
        }

        /// <summary>
        /// The out parameters that the file gives for a method of a class; InvalidMethod where it lists none.
        /// </summary>
        internal static ManagementBaseObject InvokeMethod(string nameSpace, string className, string methodName)
        {
            if (className == null
                || !TryGetClass(nameSpace, className, out _, out var methods)
                || !TryGet(methods, methodName, out var outParameters))
            {
                throw new ManagementException(ManagementStatus.InvalidMethod, "Invalid method ");
            }

            return ToObject(outParameters, NormalizeNamespace(nameSpace), "__PARAMETERS", false);
        }

        internal static bool HasClass(string nameSpace, string className) =>
            className != null && TryGetClass(nameSpace, className, out _, out _);

        internal static bool HasMethod(string nameSpace, string className, string methodName) =>
            className != null
            && TryGetClass(nameSpace, className, out _, out var methods)
            && TryGet(methods, methodName, out _);

        private static ManagementBaseObject ToObject(JsonElement element, string nameSpace, string className, bool instance)
        {
            if (TryGet(element, "__CLASS", out var ownClass) && ownClass.ValueKind == JsonValueKind.String)
            {
                className = ownClass.GetString();
            }

            ManagementBaseObject obj = instance ? new ManagementObject(nameSpace, className) : new ManagementBaseObject(nameSpace, className);
            foreach (var property in element.EnumerateObject())
            {
                if (property.Name.Equals("__CLASS", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                if (property.Name.Equals("__RELATED", StringComparison.OrdinalIgnoreCase))
                {
                    ((ManagementObject)obj).Related = property.Value.Clone();
                    continue;
                }

                var colon = property.Name.IndexOf(':');
                var name = colon < 0 ? property.Name : property.Name[..colon];
                var type = colon < 0 ? null : property.Name[(colon + 1)..].Trim().ToLowerInvariant();
                obj.Properties.Add(new PropertyData(name, ToValue(property.Value, type, nameSpace)));
            }

            return obj;
        }

        internal static List<ManagementBaseObject> Related(ManagementObject obj, string relatedClass)
        {
            var result = new List<ManagementBaseObject>();
            if (TryGet(obj.Related, relatedClass, out var related) && related.ValueKind == JsonValueKind.Array)
            {
                foreach (var instance in related.EnumerateArray())
                {
                    result.Add(ToObject(instance, obj.ClassPath.NamespacePath, relatedClass, true));
                }
            }

            return result;
        }

        private static object ToValue(JsonElement value, string type, string nameSpace)
        {
            if (value.ValueKind == JsonValueKind.Null)
            {
                return null;
            }

            if (type != null && type.EndsWith("[]", StringComparison.Ordinal))
            {
                var elementType = type[..^2];
                var items = value.EnumerateArray().Select(item => ToValue(item, elementType, nameSpace)).ToList();
                var array = Array.CreateInstance(ElementType(elementType, items), items.Count);
                for (var i = 0; i < items.Count; i++)
                {
                    array.SetValue(items[i], i);
                }

                return array;
            }

            switch (type)
            {
                case "boolean": return value.GetBoolean();
                case "uint8": return value.GetByte();
                case "sint8": return value.GetSByte();
                case "uint16": return value.GetUInt16();
                case "sint16": return value.GetInt16();
                case "uint32": return value.GetUInt32();
                case "sint32": return value.GetInt32();
                case "uint64": return value.ValueKind == JsonValueKind.String ? ulong.Parse(value.GetString(), CultureInfo.InvariantCulture) : value.GetUInt64();
                case "sint64": return value.ValueKind == JsonValueKind.String ? long.Parse(value.GetString(), CultureInfo.InvariantCulture) : value.GetInt64();
                case "real32": return value.GetSingle();
                case "real64": return value.GetDouble();
                case "string":
                case "datetime":
                case "reference":
                    return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
                case "object": return ToObject(value, nameSpace, null, false);
            }

            switch (value.ValueKind)
            {
                case JsonValueKind.String: return value.GetString();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Object: return ToObject(value, nameSpace, null, false);
                case JsonValueKind.Array: return ToValue(value, "[]", nameSpace);
                default:
                    if (value.TryGetInt32(out var i)) return i;
                    if (value.TryGetInt64(out var l)) return l;
                    return value.GetDouble();
            }
        }

        private static Type ElementType(string type, List<object> items) => type switch
        {
            "boolean" => typeof(bool),
            "uint8" => typeof(byte),
            "sint8" => typeof(sbyte),
            "uint16" => typeof(ushort),
            "sint16" => typeof(short),
            "uint32" => typeof(uint),
            "sint32" => typeof(int),
            "uint64" => typeof(ulong),
            "sint64" => typeof(long),
            "real32" => typeof(float),
            "real64" => typeof(double),
            "string" or "datetime" or "reference" => typeof(string),
            "object" => typeof(ManagementBaseObject),
            // Untyped: the one type that all items share, else object.
            _ => items.Count > 0 && items.All(item => item != null && item.GetType() == items[0].GetType()) ? items[0].GetType() : typeof(object),
        };
    }
}
