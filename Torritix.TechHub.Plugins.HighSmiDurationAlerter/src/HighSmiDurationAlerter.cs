#pragma warning disable TH004

extern alias dcf;

using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Google.Protobuf.WellKnownTypes;
using Duration = Google.Protobuf.WellKnownTypes.Duration;

namespace Torritix.TechHub.Plugins {
    using IAgent = dcf::Torritix.Client.Framework.Interfaces.IAgent;

    /// <summary>
    /// This plugin alerts if recent SMI sample lengths are higher outliers than baselined by the platform.
    /// </summary>
    [DtpPlugin(Id, Name, Description)]
    public class HighSmiDurationAlerter : BaseAlerterPlugin {
        /// <summary>
        /// The identifier for this plugin.
        /// </summary>
        private const string Id = "{5275f7b8-d5e5-4867-ae35-35458c66983a}";

        /// <summary>
        /// The name of this plugin.
        /// </summary>
        private const string Name = "Software SMI Alerter";

        private const string LogId = "Smi_Alrt";
        private const string Description = "Report alerts when SMI duration for an opcode increases";

        /// <summary>
        /// The agent argument is accepted but not used.
        /// </summary>
        public HighSmiDurationAlerter(IAgent agent)
            : base(LogId) {
        }

        [AlertDependencies]
        private record SmiDurationDependencies(
            IEnumerable<AnalysisSample<SmiDurationAnalysis>> SmiDurations,
            IEnumerable<CollectionSample<SmiOccurrence>> SmiOccurrences);

        [AlertMethod]
        private List<AlertDatatypeItem<HighSmiDurationAlert>>
        CheckForSmiAlerts(
            ItemId itemId,
            HighSmiDurationAlertParameters parameters,
            SmiDurationDependencies dependencies,
            CancellationToken ct) {
            // Precondition checks
            if (!dependencies.SmiDurations.Any())
                throw new InsufficientAnalyticsDependenciesException("SmiDurationAnalysis");
            // A factor of zero or below would push the threshold down to the median or under it,
            // so normal samples would raise alerts.
            if (parameters.OutlierFactor <= 0)
                throw new ArgumentException("OutlierFactor must be greater than 0");

            // Group duration analyses and collections by itemId, so we can analyze each itemId separately
            var analysesGroupedByItemId =
                dependencies.SmiDurations.GroupBy(d => d.ItemId).ToList();
            var collectionsGroupedByItemId =
                dependencies.SmiOccurrences.GroupBy(d => d.ItemId).ToList();

            // Typically we will get all samples per itemId, in which can we will use CheckForOutliers(),
            // defined below
            //
            // If itemId IsSpecific, we need to slice the analyses and collections to the one specific itemId
            
            if (itemId.IsSpecific) {
                var targetedAnalysesGroup =
                    analysesGroupedByItemId.FirstOrDefault(x => Equals(x.Key, itemId));
                var targetedCollectionsGroup =
                    collectionsGroupedByItemId.FirstOrDefault(x => Equals(x.Key, itemId));
                // A specific item with no analyses or no occurrences produces no alerts rather
                // than an error.
                if (targetedAnalysesGroup is null || targetedAnalysesGroup.Count() == 0 ||
                    targetedCollectionsGroup is null || targetedCollectionsGroup.Count() == 0) {
                    return [];
                }
                else {
                    // CheckForOutliers never adds null items, so the null filter here has nothing
                    // to remove.
                    return [.. CheckForOutliers(targetedAnalysesGroup.Key,
                            [.. targetedAnalysesGroup], [.. targetedCollectionsGroup],
                            parameters.OutlierFactor)
                        .Where(x => x is not null)];
                }
            }
            
            List<AlertDatatypeItem<HighSmiDurationAlert>> alerts = new();
            
            // Only items that have analyses are visited. Occurrences for an item with no analyses
            // are ignored.
            foreach (var group in analysesGroupedByItemId) {
                var collections = collectionsGroupedByItemId
                    .FirstOrDefault(g => Equals(g.Key, group.Key));
                if (collections == null) {
                    _log.Info($"No collections to analyze with itemId {@group.Key}");
                    continue;
                }

                var foundAlerts =
                    CheckForOutliers(group.Key, [.. group], [.. collections!],
                        parameters.OutlierFactor);
                // CheckForOutliers returns an empty sequence rather than null when it finds
                // nothing or fails, so the null check never applies.
                if (foundAlerts?.Any() ?? false) {
                    alerts.AddRange(foundAlerts);
                }
            }

            return alerts;
        }

        /// <summary>
        /// This scans for outlier <see cref="SmiOccurrence"/>s based on the latest baselined
        /// <see cref="SmiDurationAnalysis"/>
        /// </summary>
        /// <param name="specificItemId">the itemId all these datatypes are for</param>
        /// <param name="analyses">the collected SmiDurationAnalyses</param>
        /// <param name="collections">the collected SmiOccurrences</param>
        /// <param name="outlierFactor">the degree of severity for an outlier</param>
        /// <returns>
        /// A list of <see cref="AlertDatatypeItem{T}"/> of <see cref="HighSmiDurationAlert"/>s,
        /// or an empty list if none were found or the check failed
        /// </returns>
        private IEnumerable<AlertDatatypeItem<HighSmiDurationAlert>> CheckForOutliers(
            ItemId specificItemId,
            List<AnalysisSample<SmiDurationAnalysis>> analyses,
            List<CollectionSample<SmiOccurrence>> collections, double outlierFactor) {
            try {
                _log.Debug($"Check for outliers on {specificItemId}...");
                
                var sorted =
                    analyses.OrderByDescending(x => x.Timestamp);
                // The signature on every alert comes from the newest analysis.
                var lastAnalysis = sorted.FirstOrDefault();
                if (lastAnalysis == null) {
                    throw new InsufficientAnalyticsDependenciesException(
                        $"Cannot compute HighSmiDurationAlert as a most recent " +
                        $"{nameof(SmiDurationAnalysis)} cannot be found");
                }

                // At least two analyses are needed, because the newest one is dropped below and
                // the rest must still have an element to average.
                if (sorted.Count() < 2) {
                    throw new InsufficientAnalyticsDependenciesException(
                        $"Cannot compute outliers with less than 2 days of data");
                }

                // The newest analysis is left out of the baseline, so the threshold comes only
                // from earlier days. With three analyses, this keeps the two older ones.
                var computeSample = sorted.ToArray()[1..];
                var averageIQR =
                    computeSample.Average(x => x.Data.Quartile3.ToTimeSpan().TotalMilliseconds -
                                               x.Data.Quartile1.ToTimeSpan().TotalMilliseconds);
                    // The threshold is the mean of the baseline medians plus outlierFactor times
                    // the mean interquartile range. Example: medians of 2 and 4 ms average 3 ms,
                    // IQRs of 1 and 3 ms average 2 ms, so a factor of 1.5 gives 3 + 1.5 * 2 = 6
                    // ms.
                    var averageMedian =
                        computeSample.Average(x => x.Data.Median.ToTimeSpan().TotalMilliseconds)
                        + outlierFactor * averageIQR;
                    List<AlertDatatypeItem<HighSmiDurationAlert>> alerts = [];
                // Every occurrence passed in is compared with the threshold, whatever its
                // timestamp, so each one above it produces its own alert.
                foreach (var d in collections) {
                    // Nothing to do
                    if (d.Data.Duration.ToTimeSpan().TotalMilliseconds <= averageMedian) {
                        continue;
                    }

                    alerts.Add(
                        new AlertDatatypeItem<HighSmiDurationAlert>(
                            new HighSmiDurationAlert {
                                Signature = lastAnalysis.Data.Signature,
                                Boundary = Duration.FromTimeSpan(
                                    TimeSpan.FromMilliseconds(averageMedian)),
                                OutlierValue = d.Data.Duration,
                                OriginalTimestamp =
                                    Timestamp.FromDateTimeOffset(d.Timestamp),
                            }, specificItemId, DateTimeOffset.UtcNow));
                }

                return alerts;
            }
            catch (Exception e) {
                _log.Warning($"Failed to check samples for {specificItemId}: {e}");
                return Enumerable.Empty<AlertDatatypeItem<HighSmiDurationAlert>>();
            }
        }
    }
}
