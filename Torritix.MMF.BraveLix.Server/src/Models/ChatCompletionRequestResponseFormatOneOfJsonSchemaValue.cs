using System;
using System.Runtime.Serialization;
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
    /// Has no data members, so it serializes as an empty JSON object and compares by reference
    /// only.
    /// </summary>
    [DataContract]
    public class ChatCompletionRequestResponseFormatOneOfJsonSchemaValue : IEquatable<ChatCompletionRequestResponseFormatOneOfJsonSchemaValue>
    {

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ChatCompletionRequestResponseFormatOneOfJsonSchemaValue other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Past the reference check, two distinct instances are never equal, even though
            // neither holds any data.
            return false;
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ChatCompletionRequestResponseFormatOneOfJsonSchemaValue);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // The identity hash agrees with the reference-only equality above. Changing one of
            // them without the other would break hashed collections.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator ==(ChatCompletionRequestResponseFormatOneOfJsonSchemaValue left, ChatCompletionRequestResponseFormatOneOfJsonSchemaValue right)
        {
            // object.Equals returns true for two nulls and false when only one side is null,
            // before it reaches Equals(object).
            return object.Equals(left, right);
        }

        /// <summary>
        /// Not equals
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator !=(ChatCompletionRequestResponseFormatOneOfJsonSchemaValue left, ChatCompletionRequestResponseFormatOneOfJsonSchemaValue right)
        {
            return !object.Equals(left, right);
        }
    }
}
