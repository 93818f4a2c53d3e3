using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// One image of an images answer, as Base64 PNG.
/// </summary>
[DataContract]
public record Image
{
    [DataMember(Name = "b64_json", EmitDefaultValue = false)]
    public string B64Json { get; set; }
}
