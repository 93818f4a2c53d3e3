using Torritix.TechHub.AnalyticsDatatypes;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Counts the samples of a statistic that fall in a range; its output is that count.
    /// </summary>
    public class OccurrenceDistributionRange : IAnalysisTarget
    {
        public IRange Range { get; }

        public uint OccurrenceNumber { get; set; }

        public object Output => OccurrenceNumber;

        public OccurrenceDistributionRange(IRange range)
        {
            Range = range;
        }
    }
}
