using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Pairs a retrieved audio input or output device with its item identifier and collection time.
/// </summary>
public class AudioInputOutputDataEx
{
    public ItemId ItemId { get; set; }
    public DateTimeOffset CollectionTime { get; set; }
    public AudioInputOutputInfo Data { get; set; }
}
