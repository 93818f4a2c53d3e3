using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.Generic;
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
    /// Message returned by the model. Role has four named values, Function = 1 through Assistant =
    /// 4. It is 0 until set and is written anyway. Content and Refusal start as "" and are written
    /// as "" unless they are set to null. ToolCalls, FunctionCall and Audio are left out when null.
    /// </summary>
    [DataContract]
    public class ChatCompletionResponseMessage :  IEquatable<ChatCompletionResponseMessage>
    {
        /// <summary>
        /// Gets or Sets Role
        /// </summary>
        [TypeConverter(typeof(CustomEnumConverter<RoleEnum>))]
        [JsonConverter(typeof(StringEnumConverter))]
        public enum RoleEnum
        {
            /// <summary>
            /// Enum Function for "function"
            /// </summary>
            [EnumMember(Value = "function")]
            Function = 1,
            /// <summary>
            /// Enum System for "system"
            /// </summary>
            [EnumMember(Value = "system")]
            System = 2,
            /// <summary>
            /// Enum User for "user"
            /// </summary>
            [EnumMember(Value = "user")]
            User = 3,
            /// <summary>
            /// Enum Assistant for "assistant"
            /// </summary>
            [EnumMember(Value = "assistant")]
            Assistant = 4
        }

        /// <summary>
        /// Gets or Sets ToolCalls
        /// </summary>
        [DataMember(Name="tool_calls", EmitDefaultValue=false)]
        public List<ChatCompletionMessageToolCall> ToolCalls { get; set; }

        /// <summary>
        /// Gets or Sets Role
        /// </summary>
        [Required]
        [DataMember(Name="role", EmitDefaultValue=true)]
        public RoleEnum Role { get; set; }

        /// <summary>
        /// Defines Content
        /// </summary>
        [Required]
        [DataMember(Name="content", EmitDefaultValue=false)]
        public string Content { get; set; } = string.Empty;

        /// <summary>
        /// Defines Refusal
        /// </summary>
        [Required]
        [DataMember(Name="refusal", EmitDefaultValue=false)]
        public string Refusal { get; set; } = string.Empty;

        /// <summary>
        /// Gets or Sets FunctionCall
        /// </summary>
        [DataMember(Name="function_call", EmitDefaultValue=false)]
        public ChatCompletionResponseMessageFunctionCall FunctionCall { get; set; }

        /// <summary>
        /// Gets or Sets Audio
        /// </summary>
        [DataMember(Name="audio", EmitDefaultValue=false)]
        public ChatCompletionResponseMessageAudio Audio { get; set; }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ChatCompletionResponseMessage other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Content and Refusal are compared ordinally, and null equals only null. A null
            // ToolCalls list counts as empty, and calls must match in the same order. FunctionCall
            // and Audio are compared through their own Equals, and a null one matches only another
            // null.
            return 
                (
                    Content == other.Content ||
                    Content != null &&
                    string.Equals(Content, other.Content, StringComparison.Ordinal)
                ) && 
                (
                    Refusal == other.Refusal ||
                    Refusal != null &&
                    string.Equals(Refusal, other.Refusal, StringComparison.Ordinal)
                ) && 
                (ToolCalls ?? Enumerable.Empty<ChatCompletionMessageToolCall>()).SequenceEqual(other.ToolCalls ?? Enumerable.Empty<ChatCompletionMessageToolCall>()) && 
                Role == other.Role && 
                (
                    FunctionCall == other.FunctionCall ||
                    FunctionCall != null &&
                    FunctionCall.Equals(other.FunctionCall)
                ) && 
                (
                    Audio == other.Audio ||
                    Audio != null &&
                    Audio.Equals(other.Audio)
                );
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ChatCompletionResponseMessage);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            var hashCode = new HashCode();
            // HashCode.Add takes null values, so null Content, Refusal, FunctionCall or Audio need
            // no guard.
            hashCode.Add(this.Content);
            hashCode.Add(this.Refusal);
            // A null list adds nothing, so null and empty ToolCalls hash alike, in line with
            // Equals treating them the same.
            if (this.ToolCalls != null)
            {
                foreach (ChatCompletionMessageToolCall toolCall in this.ToolCalls)
                {
                    // Calls are added in list order, matching the order-sensitive SequenceEqual
                    // above.
                    hashCode.Add(toolCall);
                }
            }
            hashCode.Add(this.Role);
            hashCode.Add(this.FunctionCall);
            hashCode.Add(this.Audio);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator ==(ChatCompletionResponseMessage left, ChatCompletionResponseMessage right)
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
        public static bool operator !=(ChatCompletionResponseMessage left, ChatCompletionResponseMessage right)
        {
            return !object.Equals(left, right);
        }
    }
}
