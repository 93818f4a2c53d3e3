using System.Collections.Generic;
using Torritix.GalveVex.Common.Utilities.BaseClasses;
using Torritix.GalveVex.Datatypes;
using Torritix.GalveVex.Metadata;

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
