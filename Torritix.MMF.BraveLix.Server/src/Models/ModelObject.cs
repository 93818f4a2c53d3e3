using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// A model that the server offers, with the capabilities it offers.
/// </summary>
[DataContract]
public record ModelObject
{
    [TypeConverter(typeof(CustomEnumConverter<ObjectEnum>))]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ObjectEnum
    {
        [EnumMember(Value = "model")]
        Model = 1,
    }

    [DataMember(Name = "id", EmitDefaultValue = false)]
    public string Id { get; set; }

    [DataMember(Name = "object", EmitDefaultValue = false)]
    public ObjectEnum Object { get; set; }

    [DataMember(Name = "created", EmitDefaultValue = false)]
    public int Created { get; set; }

    [DataMember(Name = "owned_by", EmitDefaultValue = false)]
    public string OwnedBy { get; set; }

    [DataMember(Name = "capability", EmitDefaultValue = false)]
    public string Capability { get; set; }
}
