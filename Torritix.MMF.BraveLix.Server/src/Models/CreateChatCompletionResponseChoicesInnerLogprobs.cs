using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Torritix.MMF.BraveLix.Server.Models
{
    /// <summary>
    /// Log probability information for the choice.
    /// </summary>
    [DataContract]
    public class CreateChatCompletionResponseChoicesInnerLogprobs : IEquatable<CreateChatCompletionResponseChoicesInnerLogprobs>
    {
        /// <summary>
        /// A list of message content tokens with log probability information.
        /// </summary>
        /// <value>A list of message content tokens with log probability information.</value>
        [DataMember(Name = "content", EmitDefaultValue = false)]
        [Required]
        public List<ChatCompletionTokenLogprob> Content { get; set; }

        /// <summary>
        /// A list of message refusal tokens with log probability information.
        /// </summary>
        /// <value>A list of message refusal tokens with log probability information.</value>
        [DataMember(Name = "refusal", EmitDefaultValue = false)]
        [Required]
        public List<ChatCompletionTokenLogprob> Refusal { get; set; }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CreateChatCompletionResponseChoicesInnerLogprobs other)
        {
            // A null other is never equal.
            if (ReferenceEquals(null, other))
                return false;
            // The same instance skips walking both token lists.
            if (ReferenceEquals(this, other))
                return true;

            // A null list counts as empty, so a null Content equals an empty one. Tokens must
            // match element by element and in order.
            return 
                (Content ?? Enumerable.Empty<ChatCompletionTokenLogprob>()).SequenceEqual(other.Content ?? Enumerable.Empty<ChatCompletionTokenLogprob>()) &&
                (Refusal ?? Enumerable.Empty<ChatCompletionTokenLogprob>()).SequenceEqual(other.Refusal ?? Enumerable.Empty<ChatCompletionTokenLogprob>());
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as CreateChatCompletionResponseChoicesInnerLogprobs);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Content and Refusal feed one running hash with no marker between them. Tokens moved
            // from the end of Content to the start of Refusal give the same hash even though
            // Equals tells the two apart. This is allowed, since unequal objects may share a hash.
            HashCode hashCode = new HashCode();
            // Skipping a null list matches Equals, which treats null as empty.
            if (this.Content != null)
            {
                foreach (var item in this.Content)
                {
                    hashCode.Add(item);
                }
            }

            if (this.Refusal != null)
            {
                foreach (var item in this.Refusal)
                {
                    hashCode.Add(item);
                }
            }

            return hashCode.ToHashCode();
        }

        #region Operators
        #pragma warning disable 1591

        public static bool operator ==(CreateChatCompletionResponseChoicesInnerLogprobs left, CreateChatCompletionResponseChoicesInnerLogprobs right)
        {
            // The static object.Equals handles nulls and identity first, so this operator does not
            // recurse.
            return Equals(left, right);
        }

        public static bool operator !=(CreateChatCompletionResponseChoicesInnerLogprobs left, CreateChatCompletionResponseChoicesInnerLogprobs right)
        {
            // This is the exact negation of ==.
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
