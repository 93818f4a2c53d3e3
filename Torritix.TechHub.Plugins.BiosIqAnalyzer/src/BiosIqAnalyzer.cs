using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// Analyzer plugin for biosiq operations
/// </summary>
[DtpPluginAttribute(Id, Name, Description)]
public class BiosIqAnalyzer : BaseAnalyzerPlugin
{
    /// <summary>
    /// The plugin attribute takes this Id, so changing it registers the analyzer as a different
    /// plugin.
    /// </summary>
    private const string Id = "{250683c7-8785-42f7-a20e-6d8783c2df5e}";
    private const string Name = "BiosIq Analyzer Plugin";
    private const string LogId = "BiosIqAz";
    private const string Description = "Analyze the data related to BIOS IQ";

    /// <summary>
    /// Initializes a new instance of the <see cref="BiosIqAnalyzer"/> class.
    /// </summary>
    /// <param name="agent">The agent which the plugin is loaded and running in.</param>
    public BiosIqAnalyzer(IAgent agent)
        : base(LogId) { }

    /// <summary>
    /// The consuming data of the BiosIq generic analysis method.
    /// </summary>
    /// <param name="BiosIqGenericEvent">The BiosIq event data.</param>
    [AnalysisDependencies]
    private new record BiosIqGenericAnalysisConsumingData(IEnumerable<CollectionSample<BiosIqGenericEvent>>? BiosIqGenericEvent);

    /// <summary>
    /// The analysis which names "BiosIqGenericAnalysis".
    /// </summary>
    /// <param name="itemId">The item id.</param>
    /// <param name="fromTime">The start time.</param>
    /// <param name="toTime">The end time.</param>
    /// <param name="dependencies">The consuming data.</param>
    /// <param name="_">Cancellation token.</param>
    /// <returns>A new instance of <see cref="AnalysisDatatypeItem{BiosIqGenericAnalysis}"/></returns>
    /// <exception cref="InsufficientAnalyticsDependenciesException">Raised when lack of the specific type of the consuming data.</exception>
    [AnalysisMethodAttribute]
    private List<AnalysisDatatypeItem<BiosIqGenericAnalysis>> AnalyzeBiosIqGenericEventData(
        ItemId itemId,
        DateTimeOffset fromTime,
        DateTimeOffset toTime,
        BiosIqGenericAnalysisConsumingData? dependencies,
        CancellationToken _
    )
    {
        // Verify the consuming data has expected sample.
        if (dependencies?.BiosIqGenericEvent?.Any() != true)
        {
            // Null dependencies, a null sequence and an empty sequence all reach this throw, since
            // the null-conditional chain compares to true.
            throw new InsufficientAnalyticsDependenciesException("Lack of BiosIqGenericEvent data.");
        }

        // Filter and distinct the expected sample.
        var biosIqGenericEvents = dependencies
            .BiosIqGenericEvent.Where(sample =>
                (
                    itemId.IsAll || sample.ItemId == itemId
                )
                && sample.Data != null
                && sample.Timestamp >= fromTime
                && sample.Timestamp <= toTime
            )
            ?.Select<CollectionSample<BiosIqGenericEvent>, BiosIqGenericEvent>(x => x.Data)
            .DistinctBy(s => new
            {
                s.LogTime,
                s.EventName,
                s.Data,
            });

        // The dependency check above only proves the input was non-empty; every sample can still
        // be dropped by the item, null-data or time filter, so this second check reports an empty
        // result separately.
        if (biosIqGenericEvents?.Any() != true)
        {
            // This is a DtpException rather than the missing-dependency exception, so callers can
            // tell no input from no matching input.
            throw new DtpException("No BiosIqGenericEvent is found, abort the analysis.");
        }

        // Duplicates are removed by the LogTime, EventName and Data triple only, keeping the first
        // sample seen; two samples from different items with equal values collapse into one entry.
        var biosIqGenericAnalysis = new BiosIqGenericAnalysis();
        // The query is lazy, so the filter and DistinctBy run again here after the Any call above;
        // the input sequence must give the same samples when enumerated twice.
        biosIqGenericAnalysis.HistoricalData.AddRange(biosIqGenericEvents);

        // In case we have no errors.
        return
        [
            new AnalysisDatatypeItem<BiosIqGenericAnalysis>(
                biosIqGenericAnalysis,
                new ItemId("BiosIqGenericAnalysis_0"),
                DateTimeOffset.UtcNow
            ),
        ];
    }
}
