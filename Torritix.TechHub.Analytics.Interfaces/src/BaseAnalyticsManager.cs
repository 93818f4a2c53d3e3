using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Metadata;
using AnalyticsDataManager = Torritix.TechHub.Analytics.IDataManager;
using InstrumentationDataManager = Torritix.TechHub.Instrumentation.IDataManager;

namespace Torritix.TechHub.Common.PluginInterfaces.Analytics
{
    /// <summary>
    /// Base of the analysis and alert managers: aggregates the metadata of the analyzer or alerter
    /// plugins and reads the samples their datatypes depend on from the data managers.
    /// </summary>
    /// <typeparam name="TPlugin">The analyzer or alerter plugin type.</typeparam>
    /// <typeparam name="TMetadata">The metadata type those plugins produce.</typeparam>
    public abstract class BaseAnalyticsManager<TPlugin, TMetadata> : BaseMetadataAggregator<TPlugin, TMetadata>
        where TPlugin : IMetadataProducer<TMetadata>
        where TMetadata : IDatatypeMetadata, IDependencyRules
    {
        /// <summary>
        /// The analytics data manager: analyses, alerts and datatype states.
        /// </summary>
        protected readonly AnalyticsDataManager _analyticsDm;

        /// <summary>
        /// The instrumentation data manager: the collected samples.
        /// </summary>
        protected readonly InstrumentationDataManager _instrumentationDm;

        /// <summary>
        /// The analysis manager, for managers whose datatypes depend on analyses.
        /// </summary>
        protected readonly IAnalysisManager _analysisManager;

        /// <summary>
        /// Cancelled when the plugin stops.
        /// </summary>
        protected CancellationTokenSource _tokenSource = new();

        /// <summary>
        /// Creates the manager on the given analytics data manager.
        /// </summary>
        protected BaseAnalyticsManager(AnalyticsDataManager analyticsDm, string logId)
            : base(logId)
        {
            _analyticsDm = analyticsDm;
            _instrumentationDm = _agent is null ? null : PluginProxy.Create<InstrumentationDataManager>(_agent, _log);
            _analysisManager = GetAnalysisManager();
        }

        /// <summary>
        /// Creates the manager on the data managers that the agent publishes. The analysis manager is
        /// left to the derived manager, which resolves it when it becomes available (the Alert Manager).
        /// </summary>
        protected BaseAnalyticsManager(string logId)
            : base(logId)
        {
            _analyticsDm = _agent is null ? null : PluginProxy.Create<AnalyticsDataManager>(_agent, _log);
            _instrumentationDm = _agent is null ? null : PluginProxy.Create<InstrumentationDataManager>(_agent, _log);
        }

        /// <summary>
        /// Signals the current initialization state; a derived manager hooks its own start-up
        /// steps onto it (the Alert Manager).
        /// </summary>
        public virtual ValueTask<InitializationState> InitializeAsync() => GetCurrentInitializationStateAsync();

        /// <summary>
        /// Adds a handler for the changes of the aggregator's initialization state.
        /// </summary>
        protected void AddInitializationStateChangeEvent(EventHandler<InitializationStateEventArgs> handler) =>
            InitializationStateNotification += handler;

        /// <summary>
        /// The analysis manager this manager uses; the Analysis Manager returns itself.
        /// </summary>
        protected virtual IAnalysisManager GetAnalysisManager() =>
            _agent is null ? null : PluginProxy.Create<IAnalysisManager>(_agent, _log);

        /// <summary>
        /// Called when the plugin starts.
        /// </summary>
        protected void OnStart()
        {
            if (_tokenSource.IsCancellationRequested)
            {
                _tokenSource.Dispose();
                _tokenSource = new CancellationTokenSource();
            }
        }

        /// <summary>
        /// Called when the plugin stops: cancels the work in progress.
        /// </summary>
        protected void OnStop()
        {
            _tokenSource.Cancel();
        }

        /// <summary>
        /// A token source cancelled by <paramref name="ct"/> or by the plugin stopping. Dispose it when done.
        /// </summary>
        protected CancellationTokenSource LinkToken(CancellationToken ct) =>
            CancellationTokenSource.CreateLinkedTokenSource(_tokenSource.Token, ct);

        /// <summary>
        /// Throws an <see cref="ArgumentException"/> when the range ends before it starts.
        /// </summary>
        protected static void ValidateTimeParameters(DateTimeOffset fromTime, DateTimeOffset toTime, IDtpLog log)
        {
            if (toTime < fromTime)
            {
                var message = $"Negative time range from {fromTime} to {toTime}";
                log?.Debug(message);
                throw new ArgumentException(message);
            }
        }

        /// <summary>
        /// The dependencies that the metadata's dependency rules declare.
        /// </summary>
        protected static List<IDependency> GetDependencies(TMetadata metadata) =>
            (metadata.DependencyRules ?? []).Select(rule => (IDependency)new Dependency(rule)).ToList();

        /// <summary>
        /// Reads the stored samples of one dependency for the item and time range: analyses from the
        /// analytics data manager, collected samples from the instrumentation data manager. A rule
        /// for the last N samples or the current sample keeps only the newest ones.
        /// </summary>
        protected async Task<List<DependencySample>> GetDependentDataAsync(DatatypeId datatypeId, ItemId itemId, IDependency dependency,
            DateTimeOffset fromTime, DateTimeOffset toTime, CancellationToken ct)
        {
            var samples = new List<DependencySample>();
            var flag = dependency.Rule.RetrievalOptions;
            if (dependency.Rule.AsNonGeneric() is AnalysisDependencyRule)
            {
                await foreach (var (rowId, item) in _analyticsDm.RetrieveSavedAnalysisDataWithIdsAsync(dependency.DatatypeId, itemId, fromTime, toTime, ct).ConfigureAwait(false))
                {
                    samples.Add(new DependencySample { Id = rowId, Data = item, Flag = flag });
                }
            }
            else
            {
                await foreach (var (rowId, item) in _instrumentationDm.RetrieveSavedCollectionDataWithIdsAsync(dependency.DatatypeId, itemId, fromTime, toTime, ct).ConfigureAwait(false))
                {
                    samples.Add(new DependencySample { Id = rowId, Data = item, Flag = flag });
                }
            }

            var newestFirst = samples.OrderByDescending(s => s.Data.Timestamp);
            return flag switch
            {
                RetrievalOptions.LastNSamples => newestFirst.Take(dependency.Rule.SamplesRequested).OrderBy(s => s.Data.Timestamp).ToList(),
                RetrievalOptions.Current or RetrievalOptions.LastSampleLastNDays => newestFirst.Take(1).ToList(),
                _ => samples
            };
        }

        /// <summary>
        /// The input quality of a run: the share of the metadata's dependencies for which samples
        /// were found, from 0 to 1; 1 when the datatype has no dependencies.
        /// </summary>
        protected static double ComputeScore(TMetadata metadata, DateTimeOffset fromTime, DateTimeOffset toTime, Dictionary<Type, List<DependencySample>> samples)
        {
            var rules = (metadata.DependencyRules ?? []).ToList();
            if (rules.Count == 0)
            {
                return 1d;
            }

            var found = rules.Count(rule => samples.TryGetValue(rule.DatatypeType, out var s) && s.Count > 0);
            return (double)found / rules.Count;
        }
    }
}
