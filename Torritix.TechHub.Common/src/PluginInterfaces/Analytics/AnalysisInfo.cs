using DotNext;

namespace Torritix.TechHub.Common.PluginInterfaces.Analytics
{
    /// <summary>
    /// The result of an analysis stage.  This record the days that are covered by the analysis
    /// </summary>
    /// <param name="DaysCovered">The days that are covered by the analysis</param>
    public record AnalysisInfo(IEnumerable<DateOnly> DaysCovered)
    {
    }
}
