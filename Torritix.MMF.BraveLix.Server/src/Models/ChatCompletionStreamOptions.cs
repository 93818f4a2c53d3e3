using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Torritix.MMF.BraveLix.Server.Models
{ 
    /// <summary>
    /// Options for streaming response. Only set this when you set &#x60;stream: true&#x60;.
    /// </summary>
    [DataContract]
    public class ChatCompletionStreamOptions :  System.IEquatable<ChatCompletionStreamOptions>
    { 
        /// <summary>
        /// If set, an additional chunk will be streamed before the &#x60;data: [DONE]&#x60; message. The &#x60;usage&#x60; field on this chunk shows the token usage statistics for the entire request, and the &#x60;choices&#x60; field will always be an empty array. All other chunks will also include a &#x60;usage&#x60; field, but with a null value. 
        /// </summary>
        /// <value>If set, an additional chunk will be streamed before the &#x60;data: [DONE]&#x60; message. The &#x60;usage&#x60; field on this chunk shows the token usage statistics for the entire request, and the &#x60;choices&#x60; field will always be an empty array. All other chunks will also include a &#x60;usage&#x60; field, but with a null value. </value>
        [DataMember(Name="include_usage", EmitDefaultValue=true)]
        public bool? IncludeUsage { get; set; }
        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ChatCompletionStreamOptions other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // IncludeUsage has three distinct states: null, false and true. Null equals only null,
            // so options with IncludeUsage unset are not equal to options with it set to false.
            return 
                (
                    IncludeUsage == other.IncludeUsage ||
                    IncludeUsage != null &&
                    IncludeUsage.Equals(other.IncludeUsage)
                );
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object? obj)
        {
            // Only instances of this class or a subclass reach the typed comparison. Anything else
            // returns false.
            return this.Equals(obj as ChatCompletionStreamOptions);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // HashCode.Combine hashes a null bool? as 0 and false as 0 too, so they collide. That
            // is allowed because Equals still separates them.
            return HashCode.Combine(IncludeUsage);
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// Static object.Equals runs first, so two nulls are equal and a null and an instance are
        /// not.
        /// </summary>
        public static bool operator ==(ChatCompletionStreamOptions? left, ChatCompletionStreamOptions? right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ChatCompletionStreamOptions? left, ChatCompletionStreamOptions? right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
