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
    /// Holds no data members, so it serializes as an empty object and is compared by reference.
    /// </summary>
    [DataContract]
    public class ChatCompletionRequestSystemMessageContent : IEquatable<ChatCompletionRequestSystemMessageContent>
    {

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ChatCompletionRequestSystemMessageContent other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Reached only for two distinct instances, and those are never equal.
            return false;
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ChatCompletionRequestSystemMessageContent);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // The identity hash agrees with reference equality. Moving to value equality means
            // changing both together.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator ==(ChatCompletionRequestSystemMessageContent left, ChatCompletionRequestSystemMessageContent right)
        {
            return object.Equals(left, right);
        }

        /// <summary>
        /// Not equals
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator !=(ChatCompletionRequestSystemMessageContent left, ChatCompletionRequestSystemMessageContent right)
        {
            return !object.Equals(left, right);
        }
    }
}
