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
    /// Chat message with the tool role. Role has one named member, Tool = 1, and a new instance
    /// holds 0 until it is set. ToolCallId starts as an empty string and is written as "" unless it
    /// is set to null.
    /// </summary>
    [DataContract]
    public class ChatCompletionRequestToolMessage : IEquatable<ChatCompletionRequestToolMessage>
    {
        /// <summary>
        /// Defines Role
        /// </summary>
        [TypeConverter(typeof(CustomEnumConverter<RoleEnum>))]
        [JsonConverter(typeof(StringEnumConverter))]
        public enum RoleEnum
        {
            /// <summary>
            /// Enum Tool for "tool"
            /// </summary>
            [EnumMember(Value = "tool")]
            Tool = 1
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
        public ChatCompletionRequestToolMessageContent Content { get; set; }

        /// <summary>
        /// Defines ToolCallId
        /// </summary>
        [Required]
        [DataMember(Name="tool_call_id", EmitDefaultValue=false)]
        public string ToolCallId { get; set; } = string.Empty;

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ChatCompletionRequestToolMessage other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Content matches only the same ChatCompletionRequestToolMessageContent instance, so
            // separately built contents make messages unequal. ToolCallId is compared ordinally,
            // and null matches only null. The tuple hash relies on the per-instance hash of
            // Content.
            return 
                Role == other.Role && 
                (
                    Content == other.Content ||
                    Content != null &&
                    Content.Equals(other.Content)
                ) && 
                (
                    ToolCallId == other.ToolCallId ||
                    ToolCallId != null &&
                    string.Equals(ToolCallId, other.ToolCallId, StringComparison.Ordinal)
                );
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ChatCompletionRequestToolMessage);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode() => (Role, Content, ToolCallId).GetHashCode();

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator ==(ChatCompletionRequestToolMessage left, ChatCompletionRequestToolMessage right)
        {
            // Two nulls are equal and a single null is unequal. Otherwise Equals(object) decides.
            return object.Equals(left, right);
        }

        /// <summary>
        /// Not equals
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator !=(ChatCompletionRequestToolMessage left, ChatCompletionRequestToolMessage right)
        {
            return !object.Equals(left, right);
        }
    }
}
