using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.DTM.Workflow.TimeRangeComputing;

namespace Torritix.DTM.Workflow {
    /// <summary>
    /// The first three members share their names and numeric values with
    /// TelemetryInstrumentationRetrievalOption.
    /// </summary>
    public enum TelemetryAnalyticsRetrievalOption {
        All,
        None = All, // no retrieval filter: every row
        RawData = All, // the analytics handler's name for every stored row, unfiltered
        LastSample,
        LastSamplePerDay,
        AllDaily,
        LastDailySample,
        LastDailySamplePerDay,
    }
}
