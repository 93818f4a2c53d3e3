using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// The log probabilities of the candidate tokens at one position of an answer.
/// </summary>
[DataContract]
public record TokenLogProbs
{
    [DataMember(Name = "logprobs_by_token", EmitDefaultValue = false)]
    public Dictionary<string, decimal>? LogprobsByToken { get; set; }
}
