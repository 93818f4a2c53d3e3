/*
 * Converts a Transaction to and from a JSON object with a single "Ref" property. The handle passes
 * through the same serializer, so its settings and converters apply to RegisteredObject.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

public class TransactionConverter: JsonConverter<Transaction>
{
    public override Transaction? ReadJson(
        JsonReader reader,
        Type objectType,
        Transaction? existingValue,
        bool hasExistingValue,
        JsonSerializer serializer)
    {
        //  Load the JSON object and handle the "Value" property
        //
        if (reader.TokenType == JsonToken.Null)
            return null;

        var jsonObject  = JObject.Load(reader);
        // A missing or null "Ref" yields null here and is rejected below.
        var refObject   = jsonObject["Ref"]?.ToObject<RegisteredObject>(serializer);

        if (refObject == null)
            throw new JsonSerializationException("Failed to deserialize RegisteredObject.");

        return new Transaction(refObject);
    }


    public override void WriteJson(JsonWriter writer, Transaction? value, JsonSerializer serializer)
    {
        // Writing a null Transaction throws instead of emitting JSON null, although reading
        // accepts a null token.
        if (value == null)
            throw new ArgumentNullException(nameof(value), "Transaction object cannot be null.");

        //  Start the JSON object
        //
        writer.WriteStartObject();

        //  Write the "Ref" property with its value serialized
        //
        writer.WritePropertyName("Ref");

        // Produces {"Ref": ...}, where the inner value is whatever the serializer writes for
        // RegisteredObject.
        serializer.Serialize(writer, value.Ref);

        //  End the JSON object
        //
        writer.WriteEndObject();
    }
}
