/*
 * Maps ClientAppId to and from a plain JSON string for Newtonsoft, building the identifier from
 * the token's text on read and writing its ToString form on write.
 */
using Torritix.TechHub.Sdk.Common.Identifiers;
using Newtonsoft.Json;

namespace Torritix.DTM.ConfigurationManager.AppProfiles.Serializers.Converters
{
    public class ClientAppIdConverter : JsonConverter<ClientAppId>
    {
        public override ClientAppId ReadJson(JsonReader reader,
                                             Type objectType,
                                             ClientAppId? existingValue,
                                             bool hasExistingValue,
                                             JsonSerializer serializer)
        {
            var json_str = reader.Value?.ToString();

            // A JSON null token has no value, so it is rejected; a number token such as 42 becomes
            // the string "42" instead.
            if (json_str == null)
            {
                throw new JsonSerializationException("ClientAppId value missing.");
            }

            return new ClientAppId(json_str);
        }

        public override void WriteJson(JsonWriter writer,
                                       ClientAppId? value,
                                       JsonSerializer serializer)
        {
            writer.WriteValue(value?.ToString());
        }
    }
}
