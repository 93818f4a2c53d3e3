using System.Diagnostics.CodeAnalysis;

namespace Torritix.TechHub.AnalyticsDatatypes
{
    /// <summary>
    /// Target for an analyzer
    /// </summary>
    [SuppressMessage("Minor Code Smell", "S1116:Empty statements should be removed", Justification = "Interface")]
    public interface IAnalysisTarget
    {
        /// <summary>
        /// Output to be written in IAnalysisTarget sections in Job Template
        /// </summary>
        object Output { get; }
    }
}
