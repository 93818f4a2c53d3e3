using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Common.Identifiers;
using Torritix.Common.Utilities;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Analytics.Interfaces.PluginInterfaces;
using Torritix.TechHub.Analytics.Interfaces.Schemas;
using Torritix.TechHub.Analytics.Interfaces.Schemas.Client;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Inventory;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Exceptions.Analytics;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Instrumentation.Interfaces.Restful;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Platform.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Exceptions.Analytics;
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

    protected async Task<IEnumerable<IAnalysisDatatypeItem>> RunAnalysisInternalAsync(DatatypeId datatypeId,
        DateTimeOffset fromTime,
        DateTimeOffset toTime,
        CancellationToken ct,
        ItemId itemId,
        ClientAppId clientAppId,
        AnalysisType analysisType = AnalysisType.Collection)
    {
        // One run id tags every log line of this call so the messages of concurrent runs can be
        // told apart.
        var runId = Guid.NewGuid();
        using var performance = new Performance();
        using var analysisPerformance = new Performance();

        try
        {
            LogMessage($"start actual data analyzing...", runId);

            // First make sure we have something to run
            if (!(AvailableDatatypeMetadata?.Any() ?? false))
            {
                throw new PluginNotReadyException("No analysis datatype metadata has been discovered");
            }

            // We need the _analyticsDm for this operation...
            if (_analyticsDm is null)
            {
                throw new PluginNotReadyException("No IDataManager plugins have been found yet");
            }

            // check datatypeId
            var metadata = AvailableDatatypeMetadata.FirstOrDefault(metadata => datatypeId == metadata.Datatype);
            // An unknown datatype id raises ArgumentOutOfRangeException, while a known datatype
            // with no analyzer raises DtpException.
            if (metadata is null)
            {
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
                return await GetDependencySamples(datatypeId,
                    itemId,
                    clientAppId,
                    fromTime,
                    toTime,
                    ct,
                    runId,
                    metadata);
            });
            LogMessage($"received dependency samples", runId);

            //============run main analysis process=================
            var newItems = analysisPerformance.MeasureExecution(() =>
            {
                // Samples are passed as a fresh array and the result is materialized with ToList,
                // so the plug-in runs once inside the timed block and the later Any checks do not
                // rerun it.
                return plugin.Analyze(datatypeId,
                    [.. samples]).ToList();
            }).AsEnumerable();

            // if result is empty, try to add a empty record to the base sample time boundary by DatatypeItem.Empty
            if (!newItems.Any())
            {
                // An empty result is returned unsaved when the current time falls inside the
                // requested window, since that window may still receive data; otherwise an empty
                // placeholder stamped now in UTC is stored so the past window counts as analyzed.
                var now = DateTimeOffset.Now;
                if (now >= fromTime && now <= toTime)
                {
                    LogMessage($"the actual analyzing is done", runId);
                    return newItems;
                }

                newItems = [DatatypeItem.Empty<AnalysisDatatypeItem>(itemId, now.ToUniversalTime())];
            }

            //============find coresspondent analysis schema id generated by workflow=====
            var analysisId = GetAnalysisId(newItems, metadata, samples, runId);

            LogMessage($"the actual analyzing is done", runId);

            //============save analysis datatype=============
            await _analyticsDm.SaveAnalysisDatatypeAsync(datatypeId,
                newItems.Select(a => new ItemAndAppIds<IAnalysisDatatypeItem>(a)),
                ct);
            LogMessage($"the analysis results were saved to database", runId);

            //============link dependency samples to the analysis=============
            var dependencySamples = samples.Values.SelectMany(d => d).ToList();
            var sampleCount = dependencySamples.Count;
            var addedCount = await _analyticsDm.AddCollectionAnalysisIdsAsync(analysisId,
                dependencySamples.Select(d => d.RowId),
                ct);
            // A count mismatch is only logged as a warning; the run still goes on to tag samples
            // and returns the new items.
            if (addedCount != sampleCount)
            {
                _log.Warning($"Only added {addedCount}/{sampleCount} to the database!");
            }

            LogMessage($"row Ids of all samples were saved to database", runId);

            //============tag collection samples with the client app id=============
            var clientAppIds = new List<ClientAppId> { clientAppId }.AsEnumerable();
            // Every dependency sample gets the same one-element list holding only the requesting
            // client app id, keyed by its row id.
            var collectionClientAppIds = dependencySamples.Select(d => (d.RowId, clientAppIds));
            // The update call is skipped when there are no dependency samples, so an empty batch
            // is never sent.
            if (collectionClientAppIds.Any())
            {
                await _instrumentationDm.UpdateCollectionWithClientAppIdAsync(collectionClientAppIds, ct);
            }

            LogMessage($"Client App Ids were added to all collection samples in database", runId);

            //============tag analysis samples with the client app id=============
            var analysisSamples = samples.Values
                .SelectMany(d => d.Where(s => s.Sample is IAnalysisDatatypeItem))
                .ToList()
                .Select(s => (IAnalysisDatatypeItem)s.Sample);
            if (analysisSamples.Any())
            {
                await UpdateAnalysisWithClientAppIdAsync(analysisSamples, clientAppId, ct);
            }

            LogMessage($"Client App Ids were added to all analysis samples in database", runId);

            return newItems;
        }
        finally
        {
            // Both timings are logged in the finally block, so they are also written when a check
            // throws or the run is cancelled.
            LogPerformance(performance,
                "Analysis Dependency Samples");
            LogPerformance(analysisPerformance,
                "Run Analysis");
        }
    }

    #endregion
}
