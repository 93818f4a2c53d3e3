/*
 * Runs one analysis for a datatype and item over a time window, then stores the results and links
 * them to their inputs. RunAnalysisInternalAsync first checks that analysis metadata and the
 * analytics data manager are available. It then resolves the datatype's metadata and analyzer
 * plug-in, fetches dependency samples and runs the plug-in on them grouped by sample type. After
 * that it saves the results, links the samples to the analysis id and tags samples with the
 * caller's client app id. Two Performance timers are logged in finally, whether the run returns or
 * throws.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Analytics.AnalysisManager;

/// <summary>Plug-in for managing and using analysis schemas.</summary>
public partial class AnalysisManager : BaseAnalyticsManager<IAnalyzer, Torritix.TechHub.Metadata.Interfaces.IAnalysisDatatypeMetadata>,
        IAnalysisManager,
    IMetadataAggregator<Torritix.TechHub.Metadata.Interfaces.IAnalysisDatatypeMetadata>,
    IInitializationNotificationSupport,
    IDatatypeStateManagement
{
    #region Methods

    /// <summary>
    /// Each trace line gets the run's Guid as a prefix, so the lines of runs that overlap in the
    /// log can be told apart.
    /// </summary>
    private void LogMessage(string message, Guid runId) => _log.Trace($"[analysis run {runId}] {message}");

    protected async Task<IEnumerable<IAnalysisDatatypeItem>> RunAnalysisInternalAsync(ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        DateTimeOffset fromTime,
        DateTimeOffset toTime,
        AnalysisType analysisType,
        CancellationToken ct)
    {
        // A new id is made per call and passed to every LogMessage call in this run.
        var runId = Guid.NewGuid();
        // Separate timers let the finally block report dependency fetching and plug-in time apart.
        var performance = new Performance();
        var analysisPerformance = new Performance();

        try
        {
            LogMessage($"start actual data analyzing...", runId);

            // First make sure we have something to run
            if (!(AvailableDatatypeMetadata?.Any() ?? false))
            {
                // A null or empty metadata list is treated as the plug-in not being ready, before
                // any lookup by id is tried.
                throw new PluginNotReadyException("No analysis datatype metadata has been discovered");
            }

            // We need the _analyticsDm for this operation...
            if (_analyticsDm is null)
            {
                throw new PluginNotReadyException("No IDataManager plugins have been found yet");
            }

            // check datatypeId
            var metadata = AvailableDatatypeMetadata.FirstOrDefault(metadata => datatypeId == metadata.DatatypeId);
            if (metadata is null)
            {
                // An id missing from the discovered metadata is reported as a bad argument rather
                // than as not ready.
                throw new ArgumentOutOfRangeException($"the given id {datatypeId} of analysis datatype cannot be found");
            }

            // find analyzer plugin 
            var plugin = GetAnalysisPlugin(metadata);
            if (plugin is null)
            {
                throw new DtpException($"the corresponding plugin of analysis datatype {metadata.Name} cannot be found");
            }

            //============get Dependency metadatas and samples====
            var samples = await performance.MeasureExecutionAsync(async () =>
            {
                // Samples come back keyed by an entry whose type member groups them; each value is
                // a collection of samples carrying an Id and Data.
                return await GetDependentDataAsync(datatypeId,
                    itemId,
                    fromTime,
                    toTime,
                    GetDependencies(metadata),
                    ct);
            });
            LogMessage($"received dependency samples", runId);

            //============run main analysis process=================
            var newItems = analysisPerformance.MeasureExecution(() =>
            {
                // The samples are passed by their datatype's message type and the result is
                // materialized with ToList, so the plug-in runs once inside the timed block and the
                // later Any checks do not rerun it.
                return plugin.RunAnalysis(datatypeId, itemId, fromTime, toTime,
                    samples.GroupBy(kvp => kvp.Key.type).ToDictionary(g => g.Key, g => g.SelectMany(kvp => kvp.Value).Select(x => x.ToSampleData())), ct).ToList();
            }).AsEnumerable();

            // if result is empty, try to add a empty record to the base sample time boundary by DatatypeItem.Empty
            if (!newItems.Any())
            {
                // Empty result: if now lies inside the window, inclusive at both ends, the empty
                // list is returned without saving or linking anything.
                var now = DateTimeOffset.Now;
                // Example: with a window of 09:00 to 10:00 and now at 09:30, this returns empty;
                // at 11:00 the run goes on with a placeholder.
                if (now >= fromTime && now <= toTime)
                {
                    LogMessage($"the actual analyzing is done", runId);
                    return newItems;
                }

                // The single placeholder is stamped with the current time in UTC, so a finished
                // window still gets a stored record.
                newItems = [DatatypeItem.Empty<AnalysisDatatypeItem>(itemId, now.ToUniversalTime())];
            }

            //============find coresspondent analysis schema id generated by workflow=====
            var analysisId = SetupAnalysis(newItems, metadata, samples, fromTime, toTime, analysisType);

            LogMessage($"the actual analyzing is done", runId);

            //============save analysis datatype=============
            await _analyticsDm.SaveAnalysisDatatypeAsync(datatypeId,
                newItems.Select(a => new ItemAndAppIds<IAnalysisDatatypeItem>(a, [clientAppId])),
                ct);
            // Saving happens before linking, so a failure further down leaves the results already
            // stored.
            LogMessage($"the analysis results were saved to database", runId);

            //============link dependency samples to the analysis=============
            var dependencySamples = samples.Values.SelectMany(d => d).ToList();
            // Counted once so it can be compared with the number of rows the data manager reports
            // as added.
            var sampleCount = dependencySamples.Count;
            var addedCount = await _analyticsDm.AddCollectionAnalysisIdsAsync(analysisId,
                dependencySamples.Select(d => d.Id),
                ct);
            // A shortfall only logs a warning; the run continues and still returns its items.
            if (addedCount != sampleCount)
            {
                _log.Warning($"Only added {addedCount}/{sampleCount} to the database!");
            }

            LogMessage($"row Ids of all samples were saved to database", runId);

            //============tag collection samples with the client app id=============
            var clientAppIds = new List<ClientAppId> { clientAppId }.AsEnumerable();
            // Every sample Id is paired with the same one-element list holding the caller's client
            // app id.
            var collectionClientAppIds = dependencySamples.Select(d => (d.Id, clientAppIds));
            if (collectionClientAppIds.Any())
            {
                // The update is skipped when there are no dependency samples.
                await _instrumentationDm.UpdateCollectionWithClientAppIdAsync(collectionClientAppIds, ct);
            }

            LogMessage($"Client App Ids were added to all collection samples in database", runId);

            //============tag analysis samples with the client app id=============
            var analysisSamples = samples.Values
                .SelectMany(d => d.Where(s => s.Data is IAnalysisDatatypeItem))
                .ToList()
                .Select(s => (IAnalysisDatatypeItem)s.Data);
            // These are dependency samples whose Data is itself an analysis item, that is, inputs
            // produced by earlier analyses.
            if (analysisSamples.Any())
            {
                await UpdateAnalysisWithClientAppIdAsync(analysisSamples, clientAppId, ct);
            }

            LogMessage($"Client App Ids were added to all analysis samples in database", runId);

            // Returns the plug-in's items, or the single placeholder when the plug-in produced
            // none outside the window.
            return newItems;
        }
        finally
        {
            // Runs on every exit, including exceptions, so a timer is logged even when its block
            // never ran.
            LogPerformance(performance,
                "Analysis Dependency Samples");
            LogPerformance(analysisPerformance,
                "Run Analysis");
        }
    }

    #endregion
}
