using Google.Protobuf.Reflection;
using System.Diagnostics.CodeAnalysis;

namespace Torritix.TechHub.AnalyticsDatatypes
{
    /// <summary>
    /// The type of coming to make for a bound
    /// e.g. LessThan
    /// </summary>
    [SuppressMessage("Major Code Smell", "S3903:Types should be defined in named namespaces", Justification = "buggy for avro local based types")]
    public enum BoundComparionType
    {
        /// <summary>
        /// Not specified
        /// </summary>
        [OriginalName("NotSpecified")]
        NotSpecified,
        /// <summary>
        /// Less than
        /// </summary>
        [OriginalName("LessThan")]
        LessThan,
        /// <summary>
        /// Less than or equal to
        /// </summary>
        [OriginalName("LessThanOrEqualTo")]
        LessThanOrEqualTo,
        /// <summary>
        /// Greater than
        /// </summary>
        [OriginalName("GreaterThan")]
        GreaterThan,
        /// <summary>
        /// Greater than or equal to
        /// </summary>
        [OriginalName("GreaterThanOrEqualTo")]
        GreaterThanOrEqualTo,
        /// <summary>
        /// Equals
        /// </summary>
        [OriginalName("EqualTo")]
        EqualTo
    }
}
