using System;
using System.Linq;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// Logprobs related information can be requested using this parameter along-with REST API &#x60;completions&#x60; call. This is different from OpenAI&#x27;s chat &#x60;logprobs&#x60; definition.
/// </summary>
[DataContract]
public class ChatCompletionRequestLogprobs : IEquatable<ChatCompletionRequestLogprobs>
{

    /// <summary>
    /// The number of most probable alternatives.
    /// </summary>
    /// <value>The number of most probable alternatives.</value>
    [DataMember(Name="top_k", EmitDefaultValue=true)]
    public int? TopK { get; set; } = 0;

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="other">Object to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(ChatCompletionRequestLogprobs other)
    {
        // "is null" is used instead of "== null" so the overloaded == further down is not called
        // from inside Equals.
        if (other is null)
            return false;

        if (ReferenceEquals(this, other))
            return true;

#pragma warning disable CS8073 // disable "Comparison is always false"
        // Lifted nullable comparison: two null TopK values are equal. A TopK read as JSON null is
        // not equal to the initial 0.
        return

            (
                TopK == other.TopK ||
                TopK != null &&
                TopK.Equals(other.TopK)
            );
#pragma warning restore CS8073
    }

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="obj">Object to be compared</param>
    /// <returns>Boolean</returns>
    public override bool Equals(object obj)
    {
        return Equals(obj as ChatCompletionRequestLogprobs);
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
        unchecked // Overflow is fine, just wrap
        {
            return HashCode.Combine(TopK);
        }
    }

    #region Operators
#pragma warning disable 1591

    /// <summary>
    /// object.Equals(object, object) returns true for two nulls and false when only one side is
    /// null, before it calls the virtual Equals. That is why neither operand needs its own null
    /// check.
    /// </summary>
    public static bool operator ==(ChatCompletionRequestLogprobs left, ChatCompletionRequestLogprobs right)
    {
        return Equals(left, right);
    }

    public static bool operator !=(ChatCompletionRequestLogprobs left, ChatCompletionRequestLogprobs right)
    {
        return !Equals(left, right);
    }

#pragma warning restore 1591
    #endregion Operators
}
