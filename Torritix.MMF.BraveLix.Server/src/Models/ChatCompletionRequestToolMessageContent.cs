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
    /// Holds no data members, so it serializes as an empty object and is compared by reference
    /// only.
    /// </summary>
    [DataContract]
    public class ChatCompletionRequestToolMessageContent : IEquatable<ChatCompletionRequestToolMessageContent>
    {

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ChatCompletionRequestToolMessageContent other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Two distinct instances are never equal once the reference check has failed.
            return false;
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ChatCompletionRequestToolMessageContent);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // The identity hash is kept in step with reference equality. Change both together or
            // neither.
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator ==(ChatCompletionRequestToolMessageContent left, ChatCompletionRequestToolMessageContent right)
        {
            return object.Equals(left, right);
        }

        /// <summary>
        /// Not equals
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator !=(ChatCompletionRequestToolMessageContent left, ChatCompletionRequestToolMessageContent right)
        {
            return !object.Equals(left, right);
        }
    }
}
