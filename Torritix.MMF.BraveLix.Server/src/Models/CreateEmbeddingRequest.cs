using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;
using Torritix.ModelManagement.Framework.Imaging;
using Torritix.MMF.BraveLix.Server.Converters;

namespace Torritix.MMF.BraveLix.Server.Models
{
    /// <summary>
    /// CreateEmbeddingRequest
    /// </summary>
    [DataContract]
    public class CreateEmbeddingRequest : IEquatable<CreateEmbeddingRequest>
    {
        /// <summary>
        /// The format to return the embeddings in. Can be either &#x60;float&#x60; or [&#x60;base64&#x60;](https://pypi.org/project/pybase64/). 
        /// </summary>
        /// <value>The format to return the embeddings in. Can be either &#x60;float&#x60; or [&#x60;base64&#x60;](https://pypi.org/project/pybase64/). </value>
        [TypeConverter(typeof(CustomEnumConverter<EncodingFormatEnum>))]
        [JsonConverter(typeof(StringEnumConverter))]
        public enum EncodingFormatEnum
        {
            /// <summary>
            /// Enum Float for value: float
            /// </summary>
            [EnumMember(Value = "float")]
            Float = 1,

            /// <summary>
            /// Enum Base64 for value: base64
            /// </summary>
            [EnumMember(Value = "base64")]
            Base64 = 2
        }

        /// <summary>
        /// Gets or Sets Input
        /// </summary>
        [DataMember(Name = "input", EmitDefaultValue = false)]
        public object Input { get; set; }

        /// <summary>
        /// Gets or Sets Images
        /// </summary>
        [DataMember(Name = "images", EmitDefaultValue = false)]
        public List<string> Images { get; set; }

        /// <summary>
        /// Gets or Sets ImagesCC
        /// </summary>
        [DataMember(Name = "imagesCC", EmitDefaultValue = false)]
        public List<Torritix.ModelManagement.Framework.Imaging.Image> ImagesCC { get; set; }
        /// <summary>
        /// ID of the model to use. You can use the [List models](/docs/api-reference/models/list) API to see all of your available models, or see our [Model overview](/docs/models/overview) for descriptions of them. 
        /// </summary>
        /// <value>ID of the model to use. You can use the [List models](/docs/api-reference/models/list) API to see all of your available models, or see our [Model overview](/docs/models/overview) for descriptions of them. </value>
        [DataMember(Name = "model", EmitDefaultValue = false)]
        [Required]
        public string Model { get; set; } = string.Empty;

        /// <summary>
        /// The format to return the embeddings in. Can be either &#x60;float&#x60; or [&#x60;base64&#x60;](https://pypi.org/project/pybase64/). 
        /// </summary>
        /// <value>The format to return the embeddings in. Can be either &#x60;float&#x60; or [&#x60;base64&#x60;](https://pypi.org/project/pybase64/). </value>
        [DataMember(Name = "encoding_format", EmitDefaultValue = true)]
        public EncodingFormatEnum EncodingFormat { get; set; } = EncodingFormatEnum.Float;

        /// <summary>
        /// The number of dimensions the resulting output embeddings should have. Only supported in &#x60;text-embedding-3&#x60; and later models.
        /// </summary>
        /// <value>The number of dimensions the resulting output embeddings should have. Only supported in &#x60;text-embedding-3&#x60; and later models.</value>
        [DataMember(Name = "dimensions", EmitDefaultValue = true)]
        public int? Dimensions { get; set; }

        /// <summary>
        /// A unique identifier representing your end-user.
        /// </summary>
        /// <value>A unique identifier representing your end-user.</value>
        [DataMember(Name = "user", EmitDefaultValue = false)]
        public string User { get; set; }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CreateEmbeddingRequest other)
        {
            // A null other is never equal.
            if (ReferenceEquals(null, other))
                return false;
            // The same instance skips the member compares.
            if (ReferenceEquals(this, other))
                return true;

            // Input is typed object, so Input.Equals dispatches on its runtime type: a string
            // compares by text, while an array or list compares by reference. Dimensions is int?
            // and compared lifted, so two nulls are equal and null against a number is not.
            // EncodingFormat defaults to Float, so a request that never set it equals one set to
            // Float explicitly.
            return 
                (Input == other.Input || Input != null && Input.Equals(other.Input)) &&
                (Model == other.Model || Model != null && Model.Equals(other.Model)) &&
                EncodingFormat == other.EncodingFormat &&
                (Dimensions == other.Dimensions || Dimensions != null && Dimensions.Equals(other.Dimensions)) &&
                (User == other.User || User != null && User.Equals(other.User));
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            // The as cast turns a null or foreign-typed argument into null, which the typed
            // overload rejects.
            return Equals(obj as CreateEmbeddingRequest);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // HashCode.Combine uses Input's own GetHashCode, so a string hashes by text and an
            // array by identity, in step with the Equals rule above. A null member hashes as zero.
            return HashCode.Combine(Input, Model, EncodingFormat, Dimensions, User);
        }

        #region Operators
        #pragma warning disable 1591

        public static bool operator ==(CreateEmbeddingRequest left, CreateEmbeddingRequest right)
        {
            // This resolves to the static object.Equals, so there is no recursion. Two nulls are
            // equal and one null is not.
            return Equals(left, right);
        }

        public static bool operator !=(CreateEmbeddingRequest left, CreateEmbeddingRequest right)
        {
            // This is the exact negation of ==.
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
