using Torritix.TechHub.Common;
using Google.Protobuf.WellKnownTypes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using System;
using Type = System.Type;

namespace Torritix.TechHub.Plugins
{
    public class TimeStampContractResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            // Only properties declared exactly as Timestamp get the converter; a derived or
            // nullable type is left to the default handling.
            if (property.PropertyType == typeof(Timestamp))
            {
                property.Converter = new TimeStampConverter();
            }

            return property;
        }

        public class TimeStampConverter : DateTimeConverterBase
        {
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // The parsed value is stamped as UTC without shifting its clock time, so a local
                // time string is stored as if it were UTC. Timestamp.FromDateTime rejects any kind
                // other than Utc, which is why the kind is set first. A null token yields null.
                if (reader.TokenType == JsonToken.Null)
                {
                    return null;
                }
                return Timestamp.FromDateTime(DateTime.SpecifyKind(FlexibleDateTimeParser.Parse(reader.Value.ToString()), DateTimeKind.Utc));
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // Writes the Timestamp's UTC clock time as an ISO 8601 string without a zone, which
                // ReadJson reads back as UTC on any machine.
                writer.WriteValue(DateTime.SpecifyKind(((Timestamp)value).ToDateTime(), DateTimeKind.Unspecified).ToString("o"));
            }
        }
    }
}
