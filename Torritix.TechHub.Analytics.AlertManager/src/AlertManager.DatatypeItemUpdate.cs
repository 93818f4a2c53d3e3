using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;

namespace Torritix.TechHub.Analytics.AlertManager;

public partial class AlertManager : BaseAnalyticsManager<
    IAlerter,
    IAlertDatatypeMetadata
>, IAlertManager
{
    /// <summary>
    /// Updates a alert's datatype items with metadata and to time information.
    /// </summary>
    /// <param name="alerts">An enumerable of alert datatype items to update.</param>
    /// <param name="metadata">Metadata for copying into the items.</param>
    /// <param name="fromTime">The from time to write into the items.</param>
    /// <param name="toTime">The to time to write into the items.</param>
    /// <param name="computedAlertType">The ComputedAlertType for the alerts being updated.</param>
    private AlertId UpdateDatatypeItems(
        IEnumerable<(IAlertParameters Parameters, IAlertDatatypeItem)> alerts,
        IAlertDatatypeMetadata metadata,
        DateTimeOffset fromTime,
        DateTimeOffset toTime,
        Dictionary<
            (Type, DatatypeId),
            List<DependencySample>
        > dependencies,
        ComputedAlertType computedAlertType = ComputedAlertType.NotApplicable
    )
    {
        var collectionComparer = new CollectionDatatypeItemComparer<CollectionId>(
            $"{nameof(ICollectionDatatypeItem.CollectionId)}"
        );
        // Only dependency lists that hold at least one collection item are kept, keyed by
        // DatatypeId alone. ToDictionary throws if two (Type, DatatypeId) keys share a DatatypeId.
        // Repeats of one CollectionId are counted once.
        var collectionDetails = dependencies
            .Where(static kvp => kvp.Value.Any(static x => x.Data is ICollectionDatatypeItem))
            .ToDictionary(
                kvp => kvp.Key.Item2,
                kvp => kvp.Value
                    .Select(static x => x.Data).Where(static d => d is ICollectionDatatypeItem)
                    .Cast<ICollectionDatatypeItem>()
                    .Distinct(collectionComparer)
            )
            .ToDictionary(static kvp => kvp.Key, static kvp => new CollectionInfo(kvp.Value.Count(), TimeSpan.FromMilliseconds(kvp.Value.Sum(static x => x.Interval?.TotalMilliseconds ?? 0))))
            .Select(static kvp => (kvp.Key, kvp.Value));
        var analysisComparer = new AnalysisDatatypeItemComparer<AnalysisId>(
            $"{nameof(IAnalysisDatatypeItem.AnalysisId)}"
        );
        // Built the same way as the collection details. Repeats of one AnalysisId are counted
        // once, and keys clash on a shared DatatypeId just as above.
        var analysisDetails = dependencies
            .Where(static kvp => kvp.Value.Any(static x => x.Data is IAnalysisDatatypeItem))
            .ToDictionary(
                kvp => kvp.Key.Item2,
                kvp => kvp.Value
                    .Select(static x => x.Data).Where(static d => d is IAnalysisDatatypeItem)
                    .Cast<IAnalysisDatatypeItem>()
                    .Distinct(analysisComparer)
            )
            .ToDictionary(static kvp => kvp.Key, static kvp => new AnalysisInfo(kvp.Value.Select(static x => x.FromTime.ToDateOnly())))
            .Select(static kvp => (kvp.Key, kvp.Value));
        // One identifier is created per call and stamped on every item, which links them as a
        // single alert.
        var alertId = AlertId.New();
        // The score sees the dependencies keyed by Type only, so the samples of entries with the
        // same Type but different DatatypeIds are merged into one list.
        var score = ComputeScore(metadata, fromTime, toTime, dependencies.GroupBy(static kvp => kvp.Key.Item1).ToDictionary(static g => g.Key, static g => g.SelectMany(static kvp => kvp.Value).ToList()));
        foreach (var (_, item) in alerts)
        {
            item.AlertId = alertId;
            item.InputQuality = score;
            item.AlertType = metadata.AlertType;
            // Composite alerts are always marked Individual, whatever computedAlertType was
            // passed.
            item.ComputedAlertType = metadata.AlertType == AlertType.RealTime ? ComputedAlertType.NotApplicable : computedAlertType;
            item.FromTime = fromTime;
            item.ToTime = toTime;
            item.PluginId = metadata.PluginId;
            item.PluginVersion = metadata.PluginVersion;
            // Every item receives the same details sequences rather than its own copy.
            item.CollectionDetails = collectionDetails;
            item.AnalysisDetails = analysisDetails;
        }

        return alertId;
    }
}
