using System;
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Utilities
{
    /// <summary>
    /// Writes a <see cref="Type"/> as its assembly-qualified name and reads it back from that name.
    /// </summary>
    public class StringTypeConverter : JsonConverter<Type>
    {
        public override void WriteJson(JsonWriter writer, Type value, JsonSerializer serializer)
        {
            writer.WriteValue(value?.AssemblyQualifiedName);
        }

        public override Type ReadJson(JsonReader reader, Type objectType, Type existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            var name = reader.Value as string;
            return string.IsNullOrEmpty(name) ? null : Type.GetType(name, throwOnError: true);
        }
    }
}
