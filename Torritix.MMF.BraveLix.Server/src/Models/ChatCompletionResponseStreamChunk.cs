using System;
using System.Collections.Generic;
using System.Linq;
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
    public class ChatCompletionResponseStreamChunk :  System.IEquatable<ChatCompletionResponseStreamChunk>
    { 
        /// <summary>
        /// A unique identifier for the chat completion. Each chunk has the same ID.
        /// </summary>
        [DataMember(Name="id", EmitDefaultValue=false)]
        public string Id { get; set; } = string.Empty;
        /// <summary>
        /// Gets or Sets Object
        /// </summary>
        [DataMember(Name="object", EmitDefaultValue=false)]
        public string Object { get; set; } = string.Empty;
        /// <summary>
        /// The Unix timestamp (in seconds) of when the chat completion was created. Each chunk has the same timestamp.
        /// </summary>
        [DataMember(Name="created", EmitDefaultValue=false)]
        public long Created { get; set; }
        /// <summary>
        /// The model to generate the completion.
        /// </summary>
        [DataMember(Name="model", EmitDefaultValue=false)]
        public string Model { get; set; } = string.Empty;
        /// <summary>
        /// This fingerprint represents the backend configuration that the model runs with. Can be used in conjunction with the &#x60;seed&#x60; request parameter to understand when backend changes have been made that might impact determinism.
        /// </summary>
        [DataMember(Name="system_fingerprint", EmitDefaultValue=false)]
        public string SystemFingerprint { get; set; } = string.Empty;
        /// <summary>
        /// Gets or Sets Choices
        /// </summary>
        [DataMember(Name="choices", EmitDefaultValue=false)]
        public List<ChatCompletionChoice> Choices { get; set; }
        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ChatCompletionResponseStreamChunk other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Fields compare in declaration order, and the first mismatch ends the check. Choices
            // is compared element by element, in order, with each element's default equality
            // comparer. A null list counts as empty, so null and an empty list are equal, while
            // [a, b] and [b, a] are not.
            return 
                (
                    Id == other.Id ||
                    Id != null &&
                    Id.Equals(other.Id)
                ) && 
                (
                    Object == other.Object ||
                    Object != null &&
                    Object.Equals(other.Object)
                ) && 
                (
                    Created == other.Created ||
                    Created.Equals(other.Created)
                ) && 
                (
                    Model == other.Model ||
                    Model != null &&
                    Model.Equals(other.Model)
                ) && 
                (
                    SystemFingerprint == other.SystemFingerprint ||
                    SystemFingerprint != null &&
                    SystemFingerprint.Equals(other.SystemFingerprint)
                ) && 
                (
                    (Choices ?? Enumerable.Empty<ChatCompletionChoice>())
                        .SequenceEqual(other.Choices ?? Enumerable.Empty<ChatCompletionChoice>())
                );
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object? obj)
        {
            // This type declares no == operator, so == between two chunks still compares
            // references. Use Equals for value comparison.
            return this.Equals(obj as ChatCompletionResponseStreamChunk);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // This adds the same fields Equals compares. Each Choices item is added in sequence,
            // so order affects the hash just as it affects SequenceEqual.
            HashCode hash = new HashCode();
            
            hash.Add(this.Id);
            
            hash.Add(this.Object);
            
            hash.Add(this.Created);
            
            hash.Add(this.Model);
            
            hash.Add(this.SystemFingerprint);
            
            // A null Choices adds nothing, the same as an empty list. That keeps the hash
            // consistent with Equals, which treats the two as equal.
            if (this.Choices != null)
                foreach(var item in this.Choices)
                    hash.Add(item);
            
            // The hash changes whenever any property or any Choices entry changes, so do not
            // mutate a chunk held in a hash-based collection.
            return hash.ToHashCode();
        }
    }
}
