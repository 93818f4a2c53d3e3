using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models;

/// <summary>
/// One message in a chat request. This RoleEnum has no tool member and is a separate type from
/// ChatCompletionRequestMessage.RoleEnum, even though their shared values match. Role defaults to
/// Assistant. CallId starts as "" and is always written to JSON, even when null.
/// </summary>
[DataContract]
public class ChatCompletionRequestMessagesInner : IEquatable<ChatCompletionRequestMessagesInner>
{
    /// <summary>
    /// Gets or Sets Role
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    [TypeConverter(typeof(CustomEnumConverter<RoleEnum>))]
    public enum RoleEnum
    {
        /// <summary>
        /// Enum Function for value: function
        /// </summary>
        [EnumMember(Value = "function")]
        Function = 1,

        /// <summary>
        /// Enum System for value: system
        /// </summary>
        [EnumMember(Value = "system")]
        System = 2,

        /// <summary>
        /// Enum User for value: user
        /// </summary>
        [EnumMember(Value = "user")]
        User = 3,

        /// <summary>
        /// Enum Assistant for value: assistant
        /// </summary>
        [EnumMember(Value = "assistant")]
        Assistant = 4
    }





    /// <summary>
    /// Gets or Sets Role
    /// </summary>
    [Required]
    [DataMember(Name="role", EmitDefaultValue=true)]
    public RoleEnum Role { get; set; } = RoleEnum.Assistant;

    /// <summary>
    /// User content
    /// </summary>
    /// <value>User content</value>
    [Required]
    [DataMember(Name="content", EmitDefaultValue=false)]
    public string Content { get; set; }

    /// <summary>
    /// Context for the message
    /// </summary>
    /// <value>Context for the message</value>
    [DataMember(Name="context", EmitDefaultValue=false)]
    public EmbeddingsRequestContentsInner Context { get; set; }

    /// <summary>
    /// Gets or Sets CallId
    /// </summary>
    [DataMember(Name="call_id", EmitDefaultValue=true)]
    public string CallId { get; set; } = string.Empty;

    /// <summary>
    /// Gets or Sets ToolName
    /// </summary>
    [DataMember(Name="tool_name", EmitDefaultValue=false)]
    public ToolResponseMessageToolName ToolName { get; set; }

    /// <summary>
    /// Gets or Sets StopReason
    /// </summary>
    [Required]
    [DataMember(Name="stop_reason", EmitDefaultValue=true)]
    public StopReason StopReason { get; set; }

    /// <summary>
    /// List of tool calls
    /// </summary>
    /// <value>List of tool calls</value>
    [DataMember(Name="tool_calls", EmitDefaultValue=false)]
    public List<ToolCall> ToolCalls { get; set; }

    /// <summary>
    /// Returns true if objects are equal
    /// </summary>
    /// <param name="other">Object to be compared</param>
    /// <returns>Boolean</returns>
    public bool Equals(ChatCompletionRequestMessagesInner other)
    {
        // "is null" keeps the overloaded == out of this check.
        if (other is null)
            return false;

        if (ReferenceEquals(this, other))
            return true;

#pragma warning disable CS8073 // disable "Comparison is always false"
        // Content and CallId compare ordinally, so null and "" differ. A null ToolCalls list and
        // an empty one are treated as the same sequence, and element order matters.
        return

            (
                Content == other.Content ||
                Content != null &&
                Content.Equals(other.Content)
            ) &&
            (
                Context == other.Context ||
                Context != null &&
                Context.Equals(other.Context)
            ) &&
            (
                Role == other.Role ||
                
                Role.Equals(other.Role)
            ) &&
            (
                CallId == other.CallId ||
                CallId != null &&
                CallId.Equals(other.CallId)
            ) &&
            (
                ToolName == other.ToolName ||
                ToolName != null &&
                ToolName.Equals(other.ToolName)
            ) &&
            (
                StopReason == other.StopReason ||
                
                StopReason.Equals(other.StopReason)
            ) &&
            (
                (ToolCalls ?? Enumerable.Empty<ToolCall>())
                    .SequenceEqual(other.ToolCalls ?? Enumerable.Empty<ToolCall>())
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
        // Any other type, or null, yields false.
        return Equals(obj as ChatCompletionRequestMessagesInner);
    }

    /// <summary>
    /// Gets the hash code
    /// </summary>
    /// <returns>Hash code</returns>
    public override int GetHashCode()
    {
        unchecked // Overflow is fine, just wrap
        {
            // Members here must match those compared in Equals so that equal messages hash alike.
            // Keep the Add order fixed.
            var hashCode = new HashCode();
                hashCode.Add(this.Content);
                hashCode.Add(this.Context);
                hashCode.Add(this.Role);
                hashCode.Add(this.CallId);
                hashCode.Add(this.ToolName);
                hashCode.Add(this.StopReason);
                // A null list adds nothing, just like an empty one, matching Equals. Reordering
                // tool calls changes the hash.
                if (this.ToolCalls != null)
                    foreach (var item in this.ToolCalls)
                        hashCode.Add(item);
                    

            return hashCode.ToHashCode();
        }
    }

    #region Operators
#pragma warning disable 1591

    /// <summary>
    /// object.Equals settles null operands before the value comparison runs.
    /// </summary>
    public static bool operator ==(ChatCompletionRequestMessagesInner left, ChatCompletionRequestMessagesInner right)
    {
        return Equals(left, right);
    }

    public static bool operator !=(ChatCompletionRequestMessagesInner left, ChatCompletionRequestMessagesInner right)
    {
        return !Equals(left, right);
    }

#pragma warning restore 1591
    #endregion Operators
}
