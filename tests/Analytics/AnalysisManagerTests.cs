using System.Reflection;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.AnalysisManager;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.Tests.TechHubCommon;
using AnalyticsDataManager = Torritix.TechHub.Analytics.IDataManager;

namespace Torritix.Tests.Analytics;

/// <summary>
/// 093: the Analysis Manager takes the analyzers that its agent starts, loads their datatype states through the
/// analytics data manager, and guards who may change them.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class AnalysisManagerTests
{
    [Fact]
    public async Task LoadsTheAnalyzersStatesAndLetsOnlyAnAdminDisableADatatype()
    {
        using var process = new ProcessAgent();
        var (manager, store, datatypeId, defaultState) = StartedManager(process);
        using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(30));

        Assert.Equal(defaultState, await manager.GetDatatypeStateAsync(datatypeId, cts.Token));
        Assert.Equal(defaultState, ((StateStore)(object)store).States[datatypeId]);

        await Assert.ThrowsAsync<ConfigurationException>(() => manager.SetDatatypeStateAsync(datatypeId, DatatypeState.Disabled, UserRole.NonAdmin, cts.Token));
        Assert.Equal(defaultState, await manager.GetDatatypeStateAsync(datatypeId, cts.Token));

        await manager.SetDatatypeStateAsync(datatypeId, DatatypeState.Disabled, UserRole.Admin, cts.Token);
        Assert.Equal(DatatypeState.Disabled, ((StateStore)(object)store).States[datatypeId]);
        await Assert.ThrowsAsync<DisabledDatatypeException>(() =>
            manager.RunCustomAnalysisAsync(ClientAppId.New(), datatypeId, ItemId.All, DateTimeOffset.Now.AddHours(-1), DateTimeOffset.Now, cts.Token));
        manager.OnStopPlugin();
    }

    [Fact]
    public async Task ServesAPastDaysAnalysisFromTheNewestStoredSessionAndRecordsTheClient()
    {
        using var process = new ProcessAgent();
        var (manager, store, datatypeId, _) = StartedManager(process);
        using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        var day = DateOnly.FromDateTime(DateTime.Now).AddDays(-3);
        var noon = new DateTimeOffset(day.ToDateTime(new TimeOnly(12, 0)));
        var (older, newer) = (AnalysisId.New(), AnalysisId.New());
        var stored = ((StateStore)(object)store).Analyses;
        stored.Add(Item(older, noon.AddHours(-2)));
        stored.Add(Item(newer, noon));
        stored.Add(Item(newer, noon.AddHours(1)));
        var client = ClientAppId.New();

        var result = (await manager.RunDailyAnalysisAsync(client, datatypeId, ItemId.All, day, cts.Token)).ToList();

        Assert.Equal(2, result.Count);
        Assert.All(result, i => Assert.Equal(newer, i.AnalysisId));
        Assert.Equal(new[] { client, client }, ((StateStore)(object)store).Requesters);
        manager.OnStopPlugin();
    }

    [Fact]
    public async Task AWeeksAnalysisForOneItemGivesOnlyThatItemsStoredRows()
    {
        using var process = new ProcessAgent();
        var (manager, store, datatypeId, _) = StartedManager(process);
        using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(30));
        var firstDay = DateOnly.FromDateTime(DateTime.Now).AddDays(-10);
        var noon = new DateTimeOffset(firstDay.AddDays(1).ToDateTime(new TimeOnly(12, 0)));
        var session = AnalysisId.New();
        foreach (var item in new[] { Item(session, noon), Item(session, noon, "item-2") })
        {
            item.FromTime = noon.AddHours(-12);
            ((StateStore)(object)store).Analyses.Add(item);
        }

        var result = (await manager.RunWeeklyAnalysisAsync(ClientAppId.New(), datatypeId, new ItemId("item-1"), firstDay, cts.Token)).ToList();

        Assert.Equal(new ItemId("item-1"), Assert.Single(result).ItemId);
        manager.OnStopPlugin();
    }

    private static IAnalysisDatatypeItem Item(AnalysisId analysisId, DateTimeOffset timestamp, string itemId = "item-1") =>
        new AnalysisDatatypeItem<CpuAnalysis>(new CpuAnalysis(), new ItemId(itemId), timestamp) { AnalysisId = analysisId };

    /// <summary>
    /// An Analysis Manager on an in-memory analytics data manager, started as its agent starts it: the agent
    /// announces the started plugins (here a CPU analyzer) and the manager registers the analyzer from that.
    /// </summary>
    private static (AnalysisManager Manager, AnalyticsDataManager Store, DatatypeId DatatypeId, DatatypeState DefaultState) StartedManager(ProcessAgent process)
    {
        var store = DispatchProxy.Create<AnalyticsDataManager, StateStore>();
        var manager = new AnalysisManager(store);
        var analyzer = new CpuAnalyzer();
        var metadata = Assert.Single(analyzer.GetDatatypeMetadata());
        var pluginManager = process.Agent.PluginManager;
        var started = (Delegate)pluginManager.GetType().GetField("PluginsStarted", BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(pluginManager)!;
        started.DynamicInvoke(process.Agent, new PluginsStartedEventArgs([analyzer]));
        return (manager, store, metadata.DatatypeId, metadata.DefaultState);
    }

    /// <summary>
    /// The analytics data manager's datatype state table, stored analyses and their requesting clients, in memory.
    /// </summary>
    public class StateStore : DispatchProxy
    {
        public Dictionary<DatatypeId, DatatypeState> States { get; } = new();

        public List<IAnalysisDatatypeItem> Analyses { get; } = new();

        public List<ClientAppId> Requesters { get; } = new();

        protected override object Invoke(MethodInfo targetMethod, object[] args) => targetMethod.Name switch
        {
            "LoadDatatypeStateAsync" => Task.FromResult(States.GetValueOrDefault((DatatypeId)args[0])),
            "SaveIfNotFoundDatatypeStateAsync" => Save((DatatypeId)args[0], (DatatypeState)args[3], onlyIfNew: true),
            "UpdateDatatypeStateAsync" => Task.FromResult(Save((DatatypeId)args[0], (DatatypeState)args[1], onlyIfNew: false).IsCompleted),
            "LoadConfigurationProfilesAsync" => Task.FromResult(new List<IConfigurationProfile>()),
            "LoadDailyAnalysisDataAsync" => Analyses.Where(a => a.Timestamp >= (DateTimeOffset)args[1] && a.Timestamp < (DateTimeOffset)args[2]).ToAsyncEnumerable(),
            "UpdateAnalysisWithClientAppIdAsync" => Record((IEnumerable<ItemAndAppIds<IAnalysisDatatypeItem>>)args[0]),
            _ => throw new NotSupportedException(targetMethod.Name),
        };

        private Task Record(IEnumerable<ItemAndAppIds<IAnalysisDatatypeItem>> items)
        {
            Requesters.AddRange(items.SelectMany(i => i.ClientAppIds));
            return Task.CompletedTask;
        }

        private Task Save(DatatypeId id, DatatypeState state, bool onlyIfNew)
        {
            if (!onlyIfNew || !States.ContainsKey(id))
            {
                States[id] = state;
            }

            return Task.CompletedTask;
        }
    }

    // One plugin id for every run: the CPU analysis metadata is shared by the process and takes a plugin id and version
    // once. The test analyzer analyses CpuAnalysis as the CPU analyzer (044) does, so it takes that plugin's.
    private static readonly Torritix.Client.Framework.Common.Annotations.PluginAttribute CpuAnalyzerPlugin =
        typeof(Torritix.TechHub.Plugins.CpuAnalyzer).GetPluginAttribute();
    private static readonly Guid AnalyzerId = CpuAnalyzerPlugin.GetId();

    private sealed class CpuAnalyzer() : BaseAnalyzer("cpu-analyzer", AnalyzerId, CpuAnalyzerPlugin.GetVersion()), IAgentPlugin
    {
        [AnalysisDependencies]
        public sealed class Cpus(IEnumerable<CollectionSample<CpuDynamicData>> dynamicData, IEnumerable<CollectionSample<CpuStaticInfo>> staticInfo)
        {
            public IEnumerable<CollectionSample<CpuDynamicData>> DynamicData { get; } = dynamicData;

            public IEnumerable<CollectionSample<CpuStaticInfo>> StaticInfo { get; } = staticInfo;
        }

        [AnalysisMethod]
        public List<AnalysisDatatypeItem<CpuAnalysis>> Analyze(ItemId itemId, DateTimeOffset fromTime, DateTimeOffset toTime, Cpus cpus, CancellationToken ct) =>
            [new(new CpuAnalysis(), itemId, toTime)];

        public AgentPluginInfo GetAgentPluginInfo() => new() { PluginName = "cpu-analyzer", PluginEnabled = true };

        public void OnStartPlugin()
        {
        }

        public void OnStopPlugin()
        {
        }
    }
}
