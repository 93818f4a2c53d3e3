using System.Collections.Generic;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;

namespace Torritix.GalveVex.Plugins
{
    public partial class MonitorAnalyzer
    {
        /// <summary>
        /// This record class represents a data structure used for data ingestion / consumption.
        /// It encapsulates a collection of samples of <see cref="MonitorInfo"/>.
        /// </summary>
        [AnalysisDependencies]
        private record MonitorAnalysisConsumingData(IEnumerable<BaseAnalyticsMethodRegistration<AnalysisDatatypeMetadata>.CollectionSample<MonitorInfo>> MonitorData);
    }
}
