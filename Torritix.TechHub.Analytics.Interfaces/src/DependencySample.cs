using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;

namespace Torritix.TechHub.Common.PluginInterfaces.Analytics
{
    /// <summary>
    /// A stored item that an analysis or alert reads as input, with the row id it is stored under.
    /// </summary>
    public class DependencySample
    {
        /// <summary>
        /// Row id of the item in its data manager's store.
        /// </summary>
        public long Id { get; set; }

        /// <summary>
        /// The item.
        /// </summary>
        public IDatatypeItem Data { get; set; }

        /// <summary>
        /// The retrieval option by which the item was read.
        /// </summary>
        public RetrievalOptions Flag { get; set; } = RetrievalOptions.HistoricalNonPeriodic;

        /// <summary>
        /// The item as the analyzers and alerters take it.
        /// </summary>
        public SampleData ToSampleData() => new(Data, Flag);
    }
}
