using System.Data;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Data.Sqlite;
using Torritix.Client.Framework.Agent;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;
using DataManagerPlugin = Torritix.TechHub.Analytics.DataManager.AnalyticsDataManager;

namespace Torritix.Tests.AnalyticsDataManagerPlugin;

/// <summary>
/// 022 as the TechHub service loads it, beside the analysis manager (093) and the analytics client request handler
/// (021) that require it: off Windows its base (BaseDataManager) reads the registry key of its product in its
/// constructor, so it fails to construct, and the two plugins that require it are not created.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class AnalyticsDataManagerTests
{
    [Fact]
    public void ServiceAgentTriesToConstructItAndCreatesNoneOfThePluginsThatRequireIt()
    {
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run([
            "Torritix.TechHub.Analytics.DataManager.dll", "Torritix.TechHub.Analytics.AnalysisManager.dll",
            "Torritix.TechHub.Analytics.ClientRequestHandler.dll"], adhoc: true, current: true);
        try
        {
            Assert.Contains("Plugin Analytics Data Manager Plugin (Torritix.TechHub.Analytics.DataManager.AnalyticsDataManager) failed to construct: System.NotSupportedException", log);
            Assert.Contains("BaseDataManager.get_SubAgentKey()", log);
            Assert.Contains("Plugin Analysis Manager Plugin not created: the plugin {7655467a-8988-4e0b-879a-db79ca2d6c4a} that it requires is not loaded", log);
            Assert.Contains("Plugin Analytics Client Request Handler Plugin not created: the plugin {7655467a-8988-4e0b-879a-db79ca2d6c4a} that it requires is not loaded", log);
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }

    [Fact]
    public void StreamsTheSavedAnalysisOfAnItemButNotItsAlertActions()
    {
        var item = new ItemId("item-1");
        var daily = new AnalysisDatatypeItem { ItemId = item, AnalysisType = AnalysisType.Daily };
        var action = new AnalysisDatatypeItem { ItemId = item, AnalysisType = AnalysisType.AlertAction };
        var client = new[] { ClientAppId.New() };

        var (itemId, items) = DataManagerPlugin.ToIdDataPair(item,
            [new ItemAndAppIds<IAnalysisDatatypeItem>(daily, client), new ItemAndAppIds<IAnalysisDatatypeItem>(action, client)]);

        Assert.Equal(item, itemId);
        Assert.Same(daily, Assert.Single(items));
    }

    [Fact]
    public async Task GivesEachAnalysisReadWithIdsUnderItsRowId()
    {
        using var process = new ProcessAgent();
        var (manager, store) = StartedManager();
        var datatypeId = DatatypeMetadataVault.Analysis.DatatypeIdToMetadata.Keys.First();
        var item = new ItemId("item-1");
        store.AddResult(7, datatypeId, item, "2024-05-01 10:00:00");

        var read = await manager.RetrieveSavedAnalysisDataWithIdsAsync(datatypeId, item,
            new TimeRange(new DateTimeOffset(2024, 5, 1, 0, 0, 0, TimeSpan.Zero), new DateTimeOffset(2024, 5, 2, 0, 0, 0, TimeSpan.Zero)), CancellationToken.None).ToListAsync();

        Assert.NotEmpty(read);
        Assert.All(read, r => Assert.Equal(7, r.Item1));
    }

    [Fact]
    public async Task ReadsForAClientOnlyTheAnalysisThatItRequested()
    {
        using var process = new ProcessAgent();
        var (manager, store) = StartedManager();
        var datatypeId = DatatypeMetadataVault.Analysis.DatatypeIdToMetadata.Keys.First();
        var item = new ItemId("item-1");
        var (client, other) = (ClientAppId.New(), ClientAppId.New());
        store.AddResult(1, datatypeId, item, "2024-05-01 10:00:00");
        store.AddResult(2, datatypeId, item, "2024-05-01 11:00:00");
        store.AppIdRows.Rows.Add(client.ToString(), 1L);
        store.AppIdRows.Rows.Add(other.ToString(), 2L);

        var read = await manager.RetrieveSavedAnalysisDataForClientAsync(client, datatypeId, item,
            new DateTimeOffset(2024, 5, 1, 0, 0, 0, TimeSpan.Zero), new DateTimeOffset(2024, 5, 2, 0, 0, 0, TimeSpan.Zero), CancellationToken.None).ToListAsync();

        Assert.Equal(10, Assert.Single(read).Timestamp.Hour);
    }

    [Fact]
    public async Task ASaveThatTheStoreFailsToWriteThrows()
    {
        using var process = new ProcessAgent();
        var (manager, store) = StartedManager();
        store.Creates.Enqueue(Task.FromException<IEnumerable<long>>(new InvalidOperationException("database is locked")));
        var item = new AnalysisDatatypeItem { ItemId = new ItemId("item-1"), AnalysisType = AnalysisType.Daily };

        await Assert.ThrowsAsync<DtpException>(() => manager.SaveAnalysisDatatypeAsync(DatatypeMetadataVault.Analysis.DatatypeIdToMetadata.Keys.First(),
            [new ItemAndAppIds<IAnalysisDatatypeItem>(item, [ClientAppId.New()])], CancellationToken.None));
    }

    [Fact]
    public async Task ASaveWhoseRequestingAppsTheStoreFailsToWriteThrows()
    {
        using var process = new ProcessAgent();
        var (manager, store) = StartedManager();
        store.Creates.Enqueue(Task.FromResult<IEnumerable<long>>([1L]));
        store.Creates.Enqueue(Task.FromException<IEnumerable<long>>(new InvalidOperationException("database is locked")));
        var item = new AnalysisDatatypeItem { ItemId = new ItemId("item-1"), AnalysisType = AnalysisType.Daily };

        await Assert.ThrowsAsync<DtpException>(() => manager.SaveAnalysisDatatypeAsync(DatatypeMetadataVault.Analysis.DatatypeIdToMetadata.Keys.First(),
            [new ItemAndAppIds<IAnalysisDatatypeItem>(item, [ClientAppId.New()])], CancellationToken.None));
    }

    /// <summary>
    /// The manager as the service holds it once started, made without its constructor (which reads the registry off
    /// Windows) over a store that holds the rows of its analysis results and requesting app tables.
    /// </summary>
    private static (DataManagerPlugin Manager, RowStore Store) StartedManager()
    {
        var flags = BindingFlags.Instance | BindingFlags.NonPublic;
        var manager = (DataManagerPlugin)RuntimeHelpers.GetUninitializedObject(typeof(DataManagerPlugin));
        var store = DispatchProxy.Create<IDataStorePlugin, RowStore>();
        var rows = (RowStore)(object)store;
        var log = DtpLog.Create("AnalyDataManager")!;
        typeof(BaseDataManager).GetField("_log", flags)!.SetValue(manager, log);
        typeof(BaseDataManager).GetField("_dataStore", flags)!.SetValue(manager, store);
        typeof(BaseDataManager).GetField("_tokenSource", flags)!.SetValue(manager, new CancellationTokenSource());
        var started = new InitializationNotificationSupport(manager, log);
        started.SignalInitialization();
        typeof(DataManagerPlugin).GetField("_notificationSupport", flags)!.SetValue(manager, started);
        typeof(DataManagerPlugin).GetField("_analysisResults", flags)!.SetValue(manager, rows.Results);
        typeof(DataManagerPlugin).GetField("_analysisRequestingAppIds", flags)!.SetValue(manager, rows.AppIds);
        return (manager, rows);
    }

    public class RowStore : DispatchProxy
    {
        public RegisteredObject Results { get; } = (RegisteredObject)Activator.CreateInstance(typeof(RegisteredObject), true)!;

        public RegisteredObject AppIds { get; } = (RegisteredObject)Activator.CreateInstance(typeof(RegisteredObject), true)!;

        public DataTable ResultRows { get; } = new()
        {
            Columns =
            {
                { "Id", typeof(long) }, { "DatatypeId", typeof(string) }, { "ItemId", typeof(string) }, { "Timestamp", typeof(string) },
                { "TimeZoneOffset", typeof(string) }, { "Value", typeof(string) }, { "FromTime", typeof(string) }, { "ToTime", typeof(string) },
                { "AnalysisType", typeof(long) }, { "AnalysisId", typeof(string) }, { "AnalysisScore", typeof(double) },
                { "InputQuality", typeof(double) }, { "CollectionDetails", typeof(string) }, { "PluginId", typeof(string) },
                { "PluginVersion", typeof(string) }
            }
        };

        public DataTable AppIdRows { get; } = new() { Columns = { { "ClientAppId", typeof(string) }, { "AnalysisResultsRowId", typeof(long) } } };

        /// <summary>
        /// What the store's creates of records give in turn: the row ids, or the exception that it throws.
        /// </summary>
        public Queue<Task<IEnumerable<long>>> Creates { get; } = new();

        public void AddResult(long id, DatatypeId datatypeId, ItemId itemId, string timestamp) =>
            ResultRows.Rows.Add(id, datatypeId.ToString(), itemId.ToString(), timestamp, "00:00:00", "", timestamp, timestamp,
                (long)AnalysisType.Daily, Guid.NewGuid().ToString(), -1d, 1d, "[]", Guid.NewGuid().ToString(), "1.0.0.0");

        protected override object Invoke(MethodInfo targetMethod, object[] args) => targetMethod.Name switch
        {
            "CreateParameterAsync" => new ValueTask<IDbDataParameter>(new SqliteParameter((string)args[0], args[1])),
            "ParseDateTimeDbFormatAsync" => new ValueTask<DateTimeOffset>(DateTimeOffset.Parse((string)args[0], CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal)),
            "ReadRecordInnerJoinByReferenceAsync" => Task.FromResult(Read(ResultRows, null)),
            "ReadRecordByReferenceAsync" => Task.FromResult(Read(Equals(args[0], AppIds) ? AppIdRows : ResultRows,
                ((IEnumerable<(IDbDataParameter Parameter, string Operation)>?)args[1])?.FirstOrDefault(c => c.Operation == "=").Parameter)),
            "CreateMultipleRecordsByReferenceAsync" => Creates.Dequeue(),
            _ => throw new NotSupportedException(targetMethod.Name)
        };

        /// <summary>
        /// The rows of the table, those whose column equals the parameter where one is given.
        /// </summary>
        private static DataSet Read(DataTable table, IDbDataParameter? equal)
        {
            var read = table.Clone();
            foreach (DataRow row in table.Rows)
            {
                if (equal is null || row[equal.ParameterName].ToString() == equal.Value?.ToString())
                {
                    read.ImportRow(row);
                }
            }

            var data = new DataSet();
            data.Tables.Add(read);
            return data;
        }
    }
}
