using Newtonsoft.Json;

namespace Torritix.TechHub.Client.Instrumentation.SoftwareTelemetry.CustomEvents;

/// <summary>
/// Represents an event data serializer
/// </summary>
public class EventDataSerializer
{
    // Declared fields
    private readonly JsonSerializerSettings _jsonSerializerSettings;

    /// <summary>
    /// Constructor for EventDataSerializer class
    /// </summary>
    public EventDataSerializer()
    {
        // The output is compact with no indentation. A self-referencing object graph throws
        // instead of being truncated. TypeNameHandling.All writes "$type" entries for objects, so
        // the JSON contains .NET type names.
        _jsonSerializerSettings = new JsonSerializerSettings
        {
            Formatting = Formatting.None,
            ReferenceLoopHandling = ReferenceLoopHandling.Error,
            TypeNameHandling = TypeNameHandling.All
        };
    }

    /// <summary>
    /// Serializes the specified event data into the familiar JSON format (via NewtonSoft serializer)
    /// </summary>
    /// <typeparam name="TEventDataType">The event data type</typeparam>
    /// <param name="eventData">The event data</param>
    /// <returns>The serialized event data, or null if no event data is specified</returns>
    public string? Serialize<TEventDataType>(TEventDataType? eventData) where TEventDataType : class
    {
        // Null input returns a null string rather than the JSON literal "null". This lets the
        // receiver tell "no data" apart from serialized data.
        if (eventData != null)
        {
            return JsonConvert.SerializeObject(eventData, _jsonSerializerSettings);
        }

        return null;
    }
}
