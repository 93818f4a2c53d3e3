/*
 * Reads a CustomSoftwareTelemetryEvent's JSON event data into a typed object and estimates the
 * event's size in bytes at two bytes per character. A null event, null data or null metadata each
 * count as zero.
 */
using Torritix.TechHub.Datatypes;
using Newtonsoft.Json;
using System.Linq;

namespace Torritix.TechHub.Common.Utilities.Extensions;

public static class CustomSoftwareTelemetryEventExtensions
{
    public const string NullValue = "null";

    public static TEventDataType? GetEventData<TEventDataType>(this CustomSoftwareTelemetryEvent eventValue)
    {
        if (string.IsNullOrWhiteSpace(value: eventValue.EventData))
        {
            return default;
        }

        // TypeNameHandling.None keeps $type hints in the data from choosing the type that gets
        // created.
        return JsonConvert.DeserializeObject<TEventDataType>(eventValue.EventData, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
    }

    public static long CalculateEventMetadataAndDataSize(this CustomSoftwareTelemetryEvent eventValue)
    {
        return eventValue.CalculateEventMetadataSize() + eventValue.CalculateEventDataSize();
    }

    public static long CalculateEventDataSize(this CustomSoftwareTelemetryEvent eventValue)
    {
        return (eventValue?.EventData?.Length is null or 0) ? 0 : (eventValue.EventData.Length * 2);
    }

    public static long CalculateEventMetadataSize(this CustomSoftwareTelemetryEvent eventValue)
    {
        if (eventValue?.EventMetadata == null)
        {
            return 0;
        }

        // Example: metadata {"k": "vv"} gives 2 * (1 + 2) = 6. With EventData "abc" adding another
        // 6, the combined size is 12.
        return 2 * eventValue.EventMetadata.Sum(kvp => kvp.Key.Length + kvp.Value.Length);
    }
}
