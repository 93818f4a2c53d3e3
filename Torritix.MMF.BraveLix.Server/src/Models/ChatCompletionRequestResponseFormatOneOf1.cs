using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.Generic;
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
    /// Grammar response format. Type starts as "grammar". Bnf has no default and stays null until
    /// it is set or read from JSON.
    /// </summary>
    [DataContract]
    public class ChatCompletionRequestResponseFormatOneOf1 :  IEquatable<ChatCompletionRequestResponseFormatOneOf1>
    {
        /// <summary>
        /// Defines Type
        /// </summary>
        [Required]
        [DataMember(Name="type", EmitDefaultValue=false)]
        public string Type { get; set; } = "grammar";

        /// <summary>
        /// Defines Bnf
        /// </summary>
        [Required]
        [DataMember(Name="bnf", EmitDefaultValue=false)]
        public Dictionary<string, ChatCompletionRequestResponseFormatOneOfJsonSchemaValue> Bnf { get; set; }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(ChatCompletionRequestResponseFormatOneOf1 other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Type is compared with ordinal string equality. Comparing Bnf is left to
            // Extensions.DictionaryEquals.
            return 
                Extensions.DictionaryEquals(Bnf, other.Bnf) && 
                Type == other.Type;
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as ChatCompletionRequestResponseFormatOneOf1);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            var hashCode = new HashCode();
            // A null Bnf adds nothing to the hash, so a null Bnf and an empty dictionary hash the
            // same.
            if (Bnf != null)
            {
                // Entries are sorted by key first, so two dictionaries with the same entries hash
                // alike whatever order they were filled in.
                foreach (KeyValuePair<string, ChatCompletionRequestResponseFormatOneOfJsonSchemaValue> kvp in Bnf.OrderBy(kvp => kvp.Key))
                {
                    hashCode.Add(kvp.Key);
                    // Each value hashes through
                    // ChatCompletionRequestResponseFormatOneOfJsonSchemaValue.GetHashCode, which
                    // is per instance.
                    hashCode.Add(kvp.Value);
                }
            }
            hashCode.Add(Type);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator ==(ChatCompletionRequestResponseFormatOneOf1 left, ChatCompletionRequestResponseFormatOneOf1 right)
        {
            return object.Equals(left, right);
        }

        /// <summary>
        /// Not equals
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static bool operator !=(ChatCompletionRequestResponseFormatOneOf1 left, ChatCompletionRequestResponseFormatOneOf1 right)
        {
            return !object.Equals(left, right);
        }
    }
}
