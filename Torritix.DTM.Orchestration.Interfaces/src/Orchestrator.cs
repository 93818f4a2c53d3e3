/*
 * Declares the kinds of work an action can trigger, and the orchestrator's entry points for
 * emergency data retrieval and for querying bundle transmission status. ActionType values start at
 * 1 and rise by one, so RunCollections is 1 and TransmitRealtimeAlerts is 7. Status can be queried
 * by time range for daily summaries, or by bundle type with a bundle id or a timestamp for
 * details.
 */
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.DTM.Orchestration {
	public enum ActionType {
        RunCollections = 1,
        RunAnalyses,
        RunComputedAlerts,
        TransmitCollections,
        TransmitAnalyses,
        TransmitComputedAlerts,
        TransmitRealtimeAlerts,
    }
}

namespace Torritix.DTM.Orchestration.Interfaces {
    public interface IOrchestrator {
        Task<IReadOnlyList<DailyBundleTransmissions>> RunEmergencyDataRetrievalAsync(int lookbackDays, CancellationToken ct);
        Task<IEnumerable<DailyBundleTransmissions>> RetrieveBundleTransmissionStatusItemsAsync(TimeRange timeRange, CancellationToken ct);
        Task<IEnumerable<BundleTransmissionDetail>> RetrieveBundleTransmissionStatusItemsAsync(BundleType bundleType, BundleId bundleId, CancellationToken ct);
        Task<IEnumerable<BundleTransmissionDetail>> RetrieveBundleTransmissionStatusItemsAsync(BundleType bundleType, DateTime dateTime, CancellationToken ct);
        Task<BundleId> RetrieveBundleIdAsync(DateTime dateTime, CancellationToken cancellationToken);
    }
}
