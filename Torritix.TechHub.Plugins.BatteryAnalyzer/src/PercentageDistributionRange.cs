using Torritix.TechHub.AnalyticsDatatypes;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Counts the samples of a statistic that fall in a range; its output is their share of all
    /// samples, in percent.
    /// </summary>
    public class PercentageDistributionRange : IAnalysisTarget
    {
        public IRange Range { get; }

        public uint Count { get; set; }

        public float Percentage { get; set; }

        public object Output => Percentage;

        public PercentageDistributionRange(IRange range)
        {
            Range = range;
        }
    }
}
