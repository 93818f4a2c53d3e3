using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel;

namespace Torritix.MMF.BraveLix.Server.Models
{ 
    /// <summary>
    /// A message from the assistant in a chat conversation.
    /// </summary>
    [DataContract]
    public class CompletionMessage :  System.IEquatable<CompletionMessage>
    { 

        /// <summary>
        /// Must be \&quot;assistant\&quot; to identify this as the model&#39;s response
        /// </summary>
        /// <value>Must be \&quot;assistant\&quot; to identify this as the model&#39;s response</value>
        [TypeConverter(typeof(Torritix.MMF.BraveLix.Server.Converters.CustomEnumConverter<RoleEnum>))]
        [JsonConverter(typeof(StringEnumConverter))]
        public enum RoleEnum
        {
            
            /// <summary>
            /// Enum Assistant for value: assistant
            /// </summary>
            [EnumMember(Value = "assistant")]
            Assistant = 1
        }

        /// <summary>
        /// Must be \&quot;assistant\&quot; to identify this as the model&#39;s response
        /// </summary>
        /// <value>Must be \&quot;assistant\&quot; to identify this as the model&#39;s response</value>
        [Required]
        [DataMember(Name="role", EmitDefaultValue=true)]
        public RoleEnum Role { get; set; } = RoleEnum.Assistant;
        /// <summary>
        /// Gets or Sets Content
        /// </summary>
        [Required]
        [DataMember(Name="content", EmitDefaultValue=false)]
        public string Content { get; set; }
        /// <summary>
        /// Gets or Sets StopReason
        /// </summary>
        [Required]
        [DataMember(Name="stop_reason", EmitDefaultValue=true)]
        public StopReason StopReason { get; set; }
        /// <summary>
        /// Gets or Sets ToolCalls
        /// </summary>
        [Required]
        [DataMember(Name="tool_calls", EmitDefaultValue=false)]
        public List<ToolCall> ToolCalls { get; set; }
        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CompletionMessage other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Content has no initial value, so a new message starts with null content, which
            // equals only another null. Role defaults to Assistant, its only member, but is still
            // compared, so a value outside the enum such as 0 makes messages unequal. StopReason
            // uses its own equality. ToolCalls compares item by item in order, and a null list
            // equals an empty one.
            return 
                (
                    Content == other.Content ||
                    Content != null &&
                    Content.Equals(other.Content)
                ) && 
                (
                    Role == other.Role ||
                    Role.Equals(other.Role)
                ) && 
                (
                    StopReason == other.StopReason ||
                    StopReason.Equals(other.StopReason)
                ) && 
                (
                    (ToolCalls ?? Enumerable.Empty<ToolCall>())
                        .SequenceEqual(other.ToolCalls ?? Enumerable.Empty<ToolCall>())
                );
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object? obj)
        {
            // An argument that is not a CompletionMessage casts to null and yields false.
            return this.Equals(obj as CompletionMessage);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Every field Equals tests is added, so two equal messages always hash alike.
            HashCode hash = new HashCode();
            
            hash.Add(this.Content);
            
            hash.Add(this.Role);
            
            hash.Add(this.StopReason);
            
            // A null ToolCalls adds nothing, like an empty list. Each ToolCall is added in order,
            // so reordering calls changes both the hash and equality.
            if (this.ToolCalls != null)
                foreach(var item in this.ToolCalls)
                    hash.Add(item);
            
            return hash.ToHashCode();
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// Nulls on both sides are handled before the override runs: null == null is true, and null
        /// == message is false.
        /// </summary>
        public static bool operator ==(CompletionMessage? left, CompletionMessage? right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(CompletionMessage? left, CompletionMessage? right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
