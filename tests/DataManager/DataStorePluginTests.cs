using System.Data.SQLite;
using System.Reflection;
using System.Runtime.CompilerServices;
using Torritix.TechHub.DataManager;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.Tests.TechHubCommon;
using CommodityDataManager = Torritix.TechHub.Commodity.IDataManager;

namespace Torritix.Tests.DataManager;

/// <summary>
/// 088 and 094 in the data manager sub-agent: the data store plugin keeps the data managers' tables in a SQLite
/// database whose folder and file it first gives Windows ACLs, and the commodity data manager keeps its client
/// registrations there.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class DataStorePluginTests
{
    [Fact]
    public async Task SubAgentCreatesTheStoreWhichFailsToStartOnTheWindowsAclsAndItsCallersWait()
    {
        using var subAgent = new DataManagerAgent(DataManagerAgent.SubAgentWildcards);
        var log = subAgent.Log;
        Assert.Contains("Plugin Data Store Plugin (Torritix.TechHub.DataManager.DataStorePlugin) constructed", log);
        Assert.Contains("Plugin Commodity Data Manager Plugin (Torritix.TechHub.DataManager.CommodityDataManager) constructed", log);
        Assert.Contains("Plugin Torritix.TechHub.DataManager.CommodityDataManager started", log);

        // The database folder gets its ACLs before SQLite opens the file; here those calls fail, and so does the start.
        Assert.Contains("Plugin Torritix.TechHub.DataManager.DataStorePlugin failed to start: Torritix.TechHub.Sdk.Exceptions.UnavailablePluginDependencyException: Failed to create the Data Store.", log);
        Assert.Contains("System.PlatformNotSupportedException: Access Control List (ACL) APIs are part of resource management on Windows", log);

        // A caller of the store waits for a store that never comes, and so does the data manager built on it.
        var store = subAgent.Plugin<IDataStorePlugin>();
        using var wait = new CancellationTokenSource(TimeSpan.FromMilliseconds(300));
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => store.CreateTableReferenceAsync(
            "Table", new VersionInfo(1, 0, 0, 0), [new("Name", typeof(string), ColumnConstraint.NotNull)], CreationDisposition.CreateIfMissing, wait.Token));
        var manager = subAgent.Plugin<CommodityDataManager>();
        Assert.NotEqual(InitializationState.Initialized, await manager.GetCurrentInitializationStateAsync());
    }

    [Fact]
    public async Task ATransactionBegunBeforeTheStoreStartsWaitsForIt()
    {
        using var subAgent = new DataManagerAgent(DataManagerAgent.SubAgentWildcards);

        // The store never starts here, so a transaction waits like every other call of the store.
        var store = subAgent.Plugin<IDataStorePlugin>();
        using var wait = new CancellationTokenSource(TimeSpan.FromMilliseconds(300));
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => store.BeginTransactionAsync(wait.Token));
    }

    [Fact]
    public async Task ATableWithAUniqueAndANotNullUniqueColumnMatchesTheSchemaItWasMadeWith()
    {
        // The store never starts here, so its schema check runs on an unstarted store over a table made as the store makes it.
        var file = Path.Combine(Directory.CreateTempSubdirectory("data-store-").FullName, "store.db");
        var connectionString = new SQLiteConnectionStringBuilder { DataSource = file }.ConnectionString;
        using (var connection = new SQLiteConnection(connectionString).OpenAndReturn())
        using (var command = new SQLiteCommand("CREATE TABLE \"Table\" (\"Id\" INTEGER Primary Key Not Null,\"Name\" TEXT Unique,\"Code\" TEXT Not Null Unique) STRICT", connection))
        {
            command.ExecuteNonQuery();
        }

        var type = typeof(DataStorePlugin).GetNestedType("DataStoreFactory", BindingFlags.NonPublic)!.GetNestedType("SQLiteDataStore", BindingFlags.NonPublic)!;
        var store = RuntimeHelpers.GetUninitializedObject(type);
        type.GetField("_connectionString", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(store, connectionString);
        type.GetField("_log", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(store, PlatformServices.Log.Silent);
        ColumnInfo[] schema = [new("Id", typeof(long), ColumnConstraint.PrimaryKeyNotNull), new("Name", typeof(string), ColumnConstraint.Unique), new("Code", typeof(string), ColumnConstraint.NotNullUnique)];
        var identical = (Task<bool>)type.GetMethod("IsSchemaIdenticalAsync", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(store, ["Table", schema, CancellationToken.None])!;
        Assert.True(await identical);
    }
}
