using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Torritix.MMF.BraveLix.Server.Models
{
    /// <summary>
    /// CreateEmbeddingRequestModel
    /// </summary>
    [DataContract]
    public class CreateEmbeddingRequestModel : IEquatable<CreateEmbeddingRequestModel>
    {
        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(CreateEmbeddingRequestModel other)
        {
            // A null other is never equal.
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // The type has no data members, so equality is identity: two distinct instances are
            // never equal.
            return false;
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as CreateEmbeddingRequestModel);
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // An identity hash matches the identity equality above. A value-based hash would be
            // the same for every instance, since there are no fields.
            return RuntimeHelpers.GetHashCode(this);
        }

        #region Operators
        #pragma warning disable 1591

        public static bool operator ==(CreateEmbeddingRequestModel left, CreateEmbeddingRequestModel right)
        {
            // This resolves to the static object.Equals, so == holds only for the same instance or
            // two nulls.
            return Equals(left, right);
        }

        public static bool operator !=(CreateEmbeddingRequestModel left, CreateEmbeddingRequestModel right)
        {
            return !Equals(left, right);
        }

        #pragma warning restore 1591
        #endregion Operators
    }
}
