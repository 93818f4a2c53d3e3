using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;

namespace Torritix.TechHub.Analytics.Interfaces
{
    /// <summary>
    /// Interface for running analyses: the Analysis Manager plugin publishes it, the analytics client
    /// request handler and the alert manager call it.
    /// </summary>
    public interface IAnalysisManager : IMetadataAggregator<IAnalysisDatatypeMetadata>, IDatatypeStateManagement
    {
        /// <summary>
        /// Runs a custom analysis over the given time range; cached analyses are never used.
        /// </summary>
        Task<IEnumerable<IAnalysisDatatypeItem>> RunCustomAnalysisAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct);

        /// <summary>
        /// Runs the daily analysis of the given day.
        /// </summary>
        Task<IEnumerable<IAnalysisDatatypeItem>> RunDailyAnalysisAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateOnly date, CancellationToken ct);

        /// <summary>
        /// Runs the daily analyses of the seven days starting with the given day.
        /// </summary>
        Task<IEnumerable<IAnalysisDatatypeItem>> RunWeeklyAnalysisAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateOnly firstDayOfWeek, CancellationToken ct);

        /// <summary>
        /// Runs the daily analyses of every day of the month of the given day.
        /// </summary>
        Task<IEnumerable<IAnalysisDatatypeItem>> RunMonthlyAnalysisAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, DateOnly monthAndYear, CancellationToken ct);
    }
}
