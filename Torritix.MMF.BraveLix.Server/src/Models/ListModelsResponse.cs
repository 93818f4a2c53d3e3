using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// The models that the server offers.
/// </summary>
[DataContract]
public record ListModelsResponse
{
    [TypeConverter(typeof(CustomEnumConverter<ObjectEnum>))]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ObjectEnum
    {
        [EnumMember(Value = "list")]
        List = 1,
    }

    [DataMember(Name = "object", EmitDefaultValue = false)]
    public ObjectEnum Object { get; set; }

    [DataMember(Name = "data", EmitDefaultValue = false)]
    public List<ModelObject> Data { get; set; }
}
