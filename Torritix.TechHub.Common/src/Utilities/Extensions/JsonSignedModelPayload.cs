/*
 * Payload part of a signed JSON model, holding the "value" member; it counts as valid when that
 * value is not null, empty or whitespace.
 */
using Torritix.TechHub.Datatypes;
using System.Runtime.Serialization;

namespace Torritix.TechHub.Common.Utilities.Extensions;

[DataContract]
public class JsonSignedModelPayload
{
    [DataMember(Name = "value")]
    public string Value
    {
        get;
        set;
    }

    [IgnoreDataMember]
    public bool IsValueValid => !string.IsNullOrWhiteSpace(value: Value);

    [IgnoreDataMember]
    public bool IsValid => IsValueValid;
}
