using Google.Protobuf.Reflection;
using System.Diagnostics.CodeAnalysis;

namespace Torritix.TechHub.AnalyticsDatatypes
{
    /// <summary>
    /// Possible levels of a health status
    /// </summary>
    [SuppressMessage("Minor Code Smell", "S1192:String literals should not be duplicated", Justification = "Definitions in other languages")]
    public enum HealthStatusLevel
    {
        /// <summary>
        /// Default health status
        /// </summary>
        [OriginalName("Default")]
        Default = 0,
        /// <summary>
        /// Green health status
        /// </summary>
        [OriginalName("Green")]
        Green,
        /// <summary>
        /// Yellow health status
        /// </summary>
        [OriginalName("Yellow")]
        Yellow,
        /// <summary>
        /// Red health status
        /// </summary>
        [OriginalName("Red")]
        Red
    }
}
