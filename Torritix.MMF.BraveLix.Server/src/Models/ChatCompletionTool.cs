using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel;

namespace Torritix.MMF.BraveLix.Server.Models
{ 
    /// <summary>
    /// A ChatCompletionTool object.
    /// </summary>
    [DataContract]
    public class ChatCompletionTool :  System.IEquatable<ChatCompletionTool>
    { 

        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [TypeConverter(typeof(Torritix.MMF.BraveLix.Server.Converters.CustomEnumConverter<TypeEnum>))]
        [JsonConverter(typeof(StringEnumConverter))]
        public enum TypeEnum
        {
            
            /// <summary>
            /// Enum Function for value: function
            /// </summary>
            [EnumMember(Value = "function")]
            Function = 1
        }

        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [Required]
        [DataMember(Name="type", EmitDefaultValue=true)]
        public TypeEnum Type { get; set; }
        /// <summary>
        /// Gets or Sets Function
        /// </summary>
        [Required]
        [DataMember(Name="function", EmitDefaultValue=false)]
        public FunctionObject Function { get; set; }
        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ChatCompletionTool other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Type is a non-nullable enum whose only member is Function (1). An unset Type is 0,
            // so a tool whose type was never assigned does not equal one set to Function.
            // FunctionObject.Equals decides Function equality, and two nulls are equal.
            return 
                (
                    Type == other.Type ||
                    Type.Equals(other.Type)
                ) && 
                (
                    Function == other.Function ||
                    Function != null &&
                    Function.Equals(other.Function)
                );
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object? obj)
        {
            // Objects that are not tools return false.
            return this.Equals(obj as ChatCompletionTool);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Type adds its enum value, and Function adds its own hash, or 0 when null.
            return HashCode.Combine(Type, Function);
        }

        #region Operators
        #pragma warning disable 1591

        /// <summary>
        /// Two null tools are equal. Otherwise static object.Equals calls the override above.
        /// </summary>
        public static bool operator ==(ChatCompletionTool? left, ChatCompletionTool? right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ChatCompletionTool? left, ChatCompletionTool? right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
