using System.Text.Json;
using System.Text.Json.Serialization;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// Converter object which reads and writes boolean values as JSON strings.
    /// </summary>
    public class JsonStringBoolConverter : JsonConverter<bool>
    {
        /// <summary>
        /// Read method which parses a boolean from a JSON string value
        /// </summary>
        /// <param name="reader">JSON data that needs conversion</param>
        /// <returns>Parsed boolean value</returns>
        public override bool Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Expects a JSON string. bool.Parse accepts "true" or "false" in any case and throws
            // on anything else.
            return bool.Parse(reader.GetString()!);
        }

        public override void Write(Utf8JsonWriter writer, bool boolean, JsonSerializerOptions options)
        {
            // Writes lowercase "true" or "false" so the output matches JSON literals, while still
            // being quoted as a string.
            writer.WriteStringValue(boolean.ToString().ToLower());
        }
    }
}
