/*
 * Turns a datatype payload into JSON tokens in which each item's serialized protobuf blob is
 * replaced by its decoded JSON form, with the client app IDs kept as strings. The constructor
 * looks up the generated message type for the datatype ID in DataTypeIdToTypeBuilder and reads its
 * static Descriptor by reflection. It then parses every item's blob with that descriptor's parser.
 * If no type is found, or any step throws, Content falls back to the raw serialized content.
 */
using Torritix.Bradaza.Sdk.Transmitter.Common.Logging;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Google.Protobuf.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.TechHub.Plugins.Helper;

#pragma warning disable CS1591, CS0169
/// <summary>
/// PayloadUnitWrapper - This class gets data from the data type payload parts in human-readable format.
/// </summary>
internal class PayloadUnitWrapper : PayloadUnit
{
    public PayloadUnitWrapper(DatatypeId datatypeId, IEnumerable<IDatatypeItem> content, DataClassificationId dataClassificationId, IEnumerable<ClientAppId> clientAppIds) : base(datatypeId, content,dataClassificationId,clientAppIds)
    {
        try
        {
            List<string> appIDs = new List<string>();
            // A null clientAppIds yields an empty list instead of throwing.
            appIDs.AddRange((clientAppIds ?? Array.Empty<ClientAppId>()).Select(x => x.ToString()));

            ClientAppIdStrings = appIDs;
            Content = new List<JToken>();

            if (!DataTypeIdToTypeBuilder.DataTypeIdToTypeCollection.TryGetValue(datatypeId.Value, out var messageDescriptorType) || messageDescriptorType == null)
            {
                SDKLogger.Error($"Failed to find the descriptor for the data type ID : {datatypeId.Value}");
                // The string converts implicitly to a JValue, so this fallback stores the whole
                // content as one JSON string, not as parsed JSON as the catch branch does.
                Content.Add(JsonConvert.SerializeObject(content));
            }
            else
            {
                // Descriptor is static on protobuf-generated message classes, hence the static
                // binding flags and the null target.
                MessageDescriptor descriptor =  (MessageDescriptor)messageDescriptorType.GetProperty("Descriptor", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).GetValue(null);

                foreach (var item in content)
                {
                    var jToken = JToken.Parse(JsonConvert.SerializeObject(item));
                    // A Google.Protobuf message's ToString yields JSON text, which is
                    // round-tripped here into a JToken.
                    var dataToken = JToken.Parse(JsonConvert.DeserializeObject(descriptor.Parser.ParseFrom(item.SerializedBlob).ToString()).ToString());
                    // The first property whose name contains SerializedBlob is swapped for the
                    // decoded token; if none matches, the item is kept as Json.NET serialized it.
                    var serializedBlobProperty = jToken.FirstOrDefault(x => ((JProperty)x).Name.Contains(nameof(IDatatypeItem.SerializedBlob)));
                    if (serializedBlobProperty != null)
                    {
                        ((JProperty)serializedBlobProperty).Value = dataToken;
                    }
                    Content.Add(jToken);
                }
            }
        }
        catch (Exception ex)
        {
            SDKLogger.Error($"Failed to deserialize the payload for the data type ID : {datatypeId.Value}", ex);
            // This replaces any partly built list. For example, if the second item fails to parse,
            // the first item's decoded token is discarded too.
            Content = new List<JToken>() { JToken.Parse(JsonConvert.SerializeObject(content)) };
        }
    }

    [JsonProperty("ClientAppIds")] public IList<string> ClientAppIdStrings { get; private set; }

    public new IList<JToken> Content { get; private init; }
}
