using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Torritix.MMF.BraveLix.Server.Models
{
    /// <summary>
    /// CreateEmbeddingRequestInput
    /// </summary>
    [DataContract]
    public class CreateEmbeddingRequestInput : IEquatable<CreateEmbeddingRequestInput>
    {
        /// <summary>
        /// Gets or Sets Input
        /// </summary>
        [DataMember(Name = "input", EmitDefaultValue = false)]
        [JsonProperty(PropertyName = "input")]
        public object Input { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateEmbeddingRequestInput" /> class.
        /// </summary>
        /// <param name="input">Input text to embed, encoded as a string.</param>
        public CreateEmbeddingRequestInput(string input)
        {
            // Input is stored as object so that one property can hold either a single string or an
            // array, the two shapes the input field accepts.
            this.Input = input;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateEmbeddingRequestInput" /> class.
        /// </summary>
        /// <param name="input">Input array to embed, encoded as a string array.</param>
        public CreateEmbeddingRequestInput(string[] input)
        {
            // The array is stored as passed in.
            this.Input = input;
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CreateEmbeddingRequestInput other)
        {
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Input is typed object, so object.Equals is used to compare strings by content. Two
            // instances built from separate arrays holding the same strings are unequal.
            return 
                object.Equals(Input, other.Input);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as CreateEmbeddingRequestInput);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Instances that are equal hold equal Input values, so they always get the same
            // hash here.
            return HashCode.Combine(Input);
        }

        #region Operators
        #pragma warning disable 1591

        public static bool operator ==(CreateEmbeddingRequestInput left, CreateEmbeddingRequestInput right)
        {
            // This resolves to the static object.Equals, which handles nulls before the instance
            // Equals.
            return Equals(left, right);
        }

        public static bool operator !=(CreateEmbeddingRequestInput left, CreateEmbeddingRequestInput right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
