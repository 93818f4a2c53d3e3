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
    /// Represents a streamed chunk of a chat completion response returned by the model, based on the provided input.
    /// </summary>
    [DataContract]
    public class ChatCompletionResponseStreamChunkLlamaStack :  System.IEquatable<ChatCompletionResponseStreamChunkLlamaStack>
    { 
        /// <summary>
        /// Gets or Sets Event
        /// </summary>
        [DataMember(Name="event", EmitDefaultValue=false)]
        public ChatCompletionResponseEvent Event { get; set; }
        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ChatCompletionResponseStreamChunkLlamaStack other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Equality rests wholly on Event. Two null events are equal, and otherwise
            // ChatCompletionResponseEvent.Equals decides.
            return 
                (
                    Event == other.Event ||
                    Event != null &&
                    Event.Equals(other.Event)
                );
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object? obj)
        {
            // Any other type, or null, gives false.
            return this.Equals(obj as ChatCompletionResponseStreamChunkLlamaStack);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // A null Event hashes as 0. This type has no == overload, so == compares references.
            return HashCode.Combine(Event);
        }
    }
}
