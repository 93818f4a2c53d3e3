namespace Torritix.TechHub.Analytics.AnalysisManager;

using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Metadata;

public partial class AnalysisManager : BaseAnalyticsManager<IAnalyzer, IAnalysisDatatypeMetadata>
{
    #region Analysis Management

    private async Task<List<IAnalysisDatatypeItem>> RunMultipleDailyAnalysisAsync(DatatypeId datatypeId, ItemId itemId, ClientAppId clientAppId, DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct)
    {
        try
        {
            Performance performance = new Performance();
            // Only the data-manager read is timed. The log call runs after the measurement
            // finishes.
            List<IAnalysisDatatypeItem> analysis = await performance.MeasureExecutionAsync(async () => await GetDailyDataFromDataManagerAsync(datatypeId, itemId, fromTime, toTime, ct));
            LogPerformance(performance, timedData: "read daily analysis for multiple days");

            return analysis;
        }
        catch (Exception ex)
        {
            // Any failure, including cancellation, is logged here instead of propagating.
            _log.Error(ex, $"failed to read daily analysis, clientAppId: {clientAppId}, datatypeId: {datatypeId}, itemId: {itemId}");
            // Callers get an empty list on failure, so an empty result can mean either no stored
            // data or an error.
            return new List<IAnalysisDatatypeItem>();
        }
    }

    /// <summary>
    /// Sets up common properties for the daily analysis
    /// </summary>
    /// <param name="analysis">The analysis to setup</param>
    /// <param name="metadata">Metadata for this request</param>
    /// <param name="samples">The sample dependency collection info collected from datatypemanager and datatypeitemmanager</param>
    /// <param name="fromTime">This report start time</param>
    /// <param name="toTime">This report end time</param>
    /// <param name="analysisType">Type of anlysis being run for parent dependencies</param>
    /// <returns>Fragment id associated with this analysis</returns>
    private AnalysisId SetupAnalysis(IEnumerable<IAnalysisDatatypeItem> analysis, IAnalysisDatatypeMetadata metadata, Dictionary<(Type type, DatatypeId datatypeId), List<DependencySample>> samples, DateTimeOffset fromTime, DateTimeOffset toTime, AnalysisType analysisType)
    {
        // Samples are deduplicated by CollectionId, so a collection seen several times counts
        // once. Items that are not ICollectionDatatypeItem are dropped, and a null Interval adds
        // 0. For example, two samples from collection A (10 min) and one from B (5 min) give a
        // count of 2 and 15 min.
        List<(DatatypeId datatypeId, CollectionInfo count)> collectionDetails = samples.Select(kvp => (kvp.Key.datatypeId, collectedData: kvp.Value.Select(i => i.Data).OfType<ICollectionDatatypeItem>().DistinctBy(i => i.CollectionId).ToList()))
            .Select(o => (datatypeId: o.datatypeId, count: new CollectionInfo(o.collectedData.Count, TimeSpan.FromMilliseconds(o.collectedData.Sum(x => x.Interval?.TotalMilliseconds ?? 0))))).ToList();

        // The score is keyed by dependency type only. Samples of dependencies sharing a type
        // with different datatype ids are combined under that type.
        double inputQuality = ComputeScore(metadata, fromTime, toTime, samples.GroupBy(kvp => kvp.Key.type).ToDictionary(g => g.Key, g => g.SelectMany(kvp => kvp.Value).ToList()));

        // One id is shared by every item stamped in this call, grouping them as a single fragment.
        AnalysisId fragmentId = AnalysisId.New();
        // Every item gets the same collection details list instance and the same input quality,
        // window and plugin identity.
        foreach (IAnalysisDatatypeItem i in analysis)
        {
            i.CollectionDetails = collectionDetails;
            i.FromTime = fromTime;
            i.ToTime = toTime;
            i.AnalysisId = fragmentId;
            i.AnalysisType = analysisType;
            i.InputQuality = inputQuality;
            i.PluginId = metadata.PluginId;
            i.PluginVersion = metadata.PluginVersion;
        }

        return fragmentId;
    }

    /// <summary>
    /// Runs the provided analysis plugin
    /// </summary>
    /// <param name="datatypeId">Id for the analysis to perform</param>
    /// <param name="itemId">Asset ID for the item with the IDs</param>
    /// <param name="fromTime">Start time for the time window over which to perform the analysis</param>
    /// <param name="toTime">End time for the time window over which to perform the analysis</param>
    /// <param name="metadata">Metadata for this plugin and analysis being run</param>
    /// <param name="plugin">Plugin being executed</param>
    /// <param name="dependencies">Dependencies for this analysis</param>
    /// <param name="analysisType">Type of analysis to execute</param>
    /// <param name="ct">Cancellation Token</param>
    /// <returns>An array of analysis records from the analysis plugin</returns>
    private async Task<IEnumerable<IAnalysisDatatypeItem>> RunAnalysisPluginAsync(DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, IAnalysisDatatypeMetadata metadata, IAnalyzer plugin, List<IDependency> dependencies, AnalysisType analysisType, CancellationToken ct)
    {
        Dictionary<(Type type, DatatypeId datatypeId), List<DependencySample>> samples = await GetDependentDataAsync(datatypeId, itemId, fromTime, toTime, dependencies, ct);
        // Plugin input is keyed by type only, like the score. ToList materializes the results so
        // the properties set by SetupAnalysis stay on the returned items.
        List<IAnalysisDatatypeItem> analysis = plugin.RunAnalysis(datatypeId, itemId, fromTime, toTime, samples.GroupBy(kvp => kvp.Key.type).ToDictionary(g => g.Key, g => g.SelectMany(kvp => kvp.Value).Select(x => x.ToSampleData()).AsEnumerable()), ct).ToList();
        SetupAnalysis(analysis, metadata, samples, fromTime, toTime, analysisType);

        return analysis;
    }

    /// <summary>
    /// Gets the dependent data
    /// </summary>
    /// <param name="datatypeId">The analysis datatype to run</param>
    /// <param name="itemId">The item id to run the analysis for</param>
    /// <param name="fromTime">Start time for reading items</param>
    /// <param name="toTime">End time for reading items</param>
    /// <param name="dependencies">List of dependencies</param>
    /// <param name="ct">Cancellation Token</param>
    /// <returns>dependent collection/analysis data</returns>
    private async Task<Dictionary<(Type type, DatatypeId datatypeId), List<DependencySample>>> GetDependentDataAsync(DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, List<IDependency> dependencies, CancellationToken ct)
    {
        var samples = new Dictionary<(Type type, DatatypeId datatypeId), List<DependencySample>>();
        // All dependencies are fetched in parallel. The order of entries in samples is not the
        // order of dependencies.
        await Task.WhenAll(dependencies.Select(async dependency =>
        {
            List<DependencySample> dependentData = await GetDependentDataAsync(datatypeId, itemId, dependency, fromTime, toTime, ct);
            lock (samples)
            {
                // Lambdas run concurrently, so the lock is what keeps Dictionary writes safe. Add
                // throws if two dependencies share the same type and DatatypeId, which faults the
                // WhenAll.
                samples.Add((dependency.DatatypeType, dependency.DatatypeId), dependentData);
            }
        }).ToList());

        return samples;
    }

    #endregion Analysis Management
}
