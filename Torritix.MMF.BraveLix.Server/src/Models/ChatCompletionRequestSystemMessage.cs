using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using System.IO.MemoryMappedFiles;
using SkiaSharp;
using NAudio.Wave;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models
{
    /// <summary>
    /// Chat message with the system role. Role has one named member, System = 1, so a new instance
    /// holds 0 until it is set. Because EmitDefaultValue is true, that value is still written. Name
    /// is left out of the JSON when null.
    /// </summary>
    [DataContract]
    public class ChatCompletionRequestSystemMessage :  IEquatable<ChatCompletionRequestSystemMessage>
    {
        /// <summary>
        /// Defines Role
        /// </summary>
        [TypeConverter(typeof(CustomEnumConverter<RoleEnum>))]
        [JsonConverter(typeof(StringEnumConverter))]
        public enum RoleEnum
        {
            /// <summary>
            /// Enum System for "system"
            /// </summary>
            [EnumMember(Value = "system")]
            System = 1
        }

        /// <summary>
        /// Defines Role
        /// </summary>
        [Required]
        [DataMember(Name="role", EmitDefaultValue=true)]
        public RoleEnum Role { get; set; }
        /// <summary>
        /// Gets or Sets Content
        /// </summary>
        [Required]
        [DataMember(Name="content", EmitDefaultValue=false)]
        public ChatCompletionRequestSystemMessageContent Content { get; set; }

        /// <summary>
        /// An optional name for the participant. Provides the model information to differentiate between participants of the same role.
        /// </summary>
        /// <value>An optional name for the participant. Provides the model information to differentiate between participants of the same role.</value>
        [DataMember(Name="name", EmitDefaultValue=false)]
        public string Name { get; set; }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ChatCompletionRequestSystemMessage other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Content goes through the equality of ChatCompletionRequestSystemMessageContent,
            // which matches only the same instance. Two messages built with separate content
            // objects are therefore unequal. Name is compared ordinally and case-sensitively, and
            // a null Name matches only a null Name. The tuple hash also uses the per-instance hash
            // of Content.
            return 
                (
                    Content == other.Content ||
                    Content != null &&
                    Content.Equals(other.Content)
                ) && 
                Role == other.Role && 
                (
                    Name == other.Name ||
                    Name != null &&
                    string.Equals(Name, other.Name, StringComparison.Ordinal)
                );
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ChatCompletionRequestSystemMessage);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode() => (Content, Role, Name).GetHashCode();

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator ==(ChatCompletionRequestSystemMessage left, ChatCompletionRequestSystemMessage right)
        {
            // Two null operands are equal and a single null is unequal. Otherwise Equals(object)
            // decides.
            return object.Equals(left, right);
        }

        /// <summary>
        /// Not equals
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator !=(ChatCompletionRequestSystemMessage left, ChatCompletionRequestSystemMessage right)
        {
            return !object.Equals(left, right);
        }
    }
}
