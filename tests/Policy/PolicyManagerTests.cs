using System.Diagnostics;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Memory;
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common.Exceptions;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Policy.Adapter.Intune;
using Torritix.Policy.Adapter.RemotePolicy;
using Torritix.Policy.Manager.Client;
using Torritix.Policy.Manager.Common;
using Torritix.Policy.Manager.Interfaces;
using Torritix.Policy.Persistence.File;
using Torritix.Tests.Framework;
using Torritix.UnifiedAgent.Common;

namespace Torritix.Tests.Policy;

/// <summary>
/// 081, 108, 119, 018, 019: the policy manager client, which merges the configuration of the policy adapters that its
/// agent holds once the agent has started, the group policy (registry) adapter and the remote policy adapter with its
/// file cache. The policy plugins that the model management (095) and BraveLix (016) sub-agents' wildcards name load
/// beside the TechHub service until those programs are built, with the remote policy adapter. The tests run as root,
/// as the service does: an unelevated agent keeps its cache in a folder of the user's account SID, a Windows call.
/// </summary>
public class PolicyManagerTests
{
    private static readonly string[] PolicyWildcards =
        ["Torritix.Policy.Manager.Client.dll", "Torritix.Policy.Adapter.Intune.dll", "Torritix.Policy.Adapter.RemotePolicy.dll"];

    private sealed record Adapter(Guid AdapterId, AdapterCategory Category, IConfigurationProvider ConfigurationProvider) : IPolicyAdapter;

    private sealed class Discovery(IList<IPolicyAdapter> adapters) : IAdapterDiscovery
    {
        public IList<IPolicyAdapter> GetAdapters() => adapters;
    }

    private sealed class GroupPolicy(Task initialization) : ConfigurationProvider, IGroupPolicyConfigurationProvider
    {
        public bool IsInitialized => initialization.IsCompletedSuccessfully;

        public Task InitializeAsync(CancellationToken cancellationToken) => initialization;
    }

    private static UnifiedAgentConfig Config(string logDirectory = null, string logRootFolder = null) =>
        new(Guid.NewGuid(), Guid.NewGuid()) { ProductName = "Tests", CompanyName = "Acme", LogDirectory = logDirectory, LogRootFolder = logRootFolder };

    private static IConfigurationProvider Memory(params (string Key, string Value)[] values)
    {
        var provider = new MemoryConfigurationProvider(new MemoryConfigurationSource());
        foreach (var (key, value) in values)
        {
            provider.Set(key, value);
        }

        return provider;
    }

    [Fact]
    public async Task TheAgentStartsTheManagerWhichWritesAndReadsPolicyThroughTheRemotePolicyAdapter()
    {
        var (agent, log) = AgentRunner.Run(PolicyWildcards);
        try
        {
            Assert.Contains($"Plugin {typeof(PolicyManagementClientPlugin).FullName} started", log);
            Assert.Contains($"Plugin {typeof(RemotePolicyAdapterPlugin).FullName} started", log);
            var manager = agent.PluginManager.FindPluginByType<IPolicyManager>();
            Assert.IsType<PluginRunningCondition>(await manager.CurrentConditionAsync());
            var adapterManager = Assert.IsAssignableFrom<IPolicyAdapterManager>(manager);
            Assert.True(adapterManager.CanControlConfiguration(agent.PluginManager.FindPluginByType<RemotePolicyAdapterPlugin>().AdapterId));
            Assert.False(adapterManager.CanControlConfiguration(Guid.NewGuid()));

            Assert.Null(manager.Configuration["Telemetry:Level"]);
            manager.Configuration["Telemetry:Level"] = "2";
            Assert.Equal("2", manager.Configuration.GetSection("Telemetry")["Level"]);
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task RemotePolicyOverridesGroupPolicyAndAnAdapterWithoutProviderIsSkipped()
    {
        var adapters = new List<IPolicyAdapter>
        {
            new Adapter(Guid.NewGuid(), AdapterCategory.PolicyAdapter, Memory(("Telemetry:Level", "3"))),
            new Adapter(Guid.NewGuid(), AdapterCategory.Global, Memory(("Telemetry:Level", "1"), ("Updates:Enabled", "true"))),
            new Adapter(Guid.NewGuid(), AdapterCategory.Global, null),
        };
        new HierarchyByCategory().OrderAdapters(adapters);
        using var management = new PolicyManagement(new Discovery(adapters), new TimedReaderWriterLock(null), null);
        management.Initialize();

        Assert.Equal("3", management["Telemetry:Level"]);
        Assert.Equal("true", (await management.GetConfigValueAsync("Updates:Enabled", default)).KeyValue);
        Assert.Equal(2, management.Providers.Count());
        Assert.False(management.CanControlConfiguration(adapters.Single(a => a.ConfigurationProvider == null).AdapterId));
    }

    [Fact]
    public async Task AKeyThatNoProviderHoldsIsReportedAsNotAvailable()
    {
        var adapters = new List<IPolicyAdapter> { new Adapter(Guid.NewGuid(), AdapterCategory.Global, Memory(("Updates:Enabled", "true"))) };
        using var management = new PolicyManagement(new Discovery(adapters), new TimedReaderWriterLock(null), null);
        management.Initialize();

        Assert.False((await management.GetConfigValueAsync("Updates:Channel", default)).IsKeyAvailable);
    }

    [Fact]
    public async Task WritersHoldOffReadsUntilTheLastReleasesAndAReadHoldsOffWritersForAMoment()
    {
        var readWriteLock = new TimedReaderWriterLock(null);
        Guid first = Guid.NewGuid(), second = Guid.NewGuid();
        Assert.True(await readWriteLock.TryGetWriteLockAsync(first, 500, default));
        Assert.True(await readWriteLock.TryGetWriteLockAsync(second, 500, default));
        readWriteLock.ReleaseWriteLock(first);
        Assert.False(await readWriteLock.TryGetReadLockAsync(100, default));
        readWriteLock.ReleaseWriteLock(second);
        Assert.Throws<InvalidOperationException>(() => readWriteLock.ReleaseWriteLock(second));

        // The read lock releases itself 100 ms after the last read; a writer gets in before only on a machine that
        // stalled this test for that long.
        var read = Stopwatch.StartNew();
        Assert.True(await readWriteLock.TryGetReadLockAsync(100, default));
        Assert.True(!await readWriteLock.TryGetWriteLockAsync(first, 10, default) || read.ElapsedMilliseconds >= 100);
        Assert.True(await readWriteLock.TryGetWriteLockAsync(first, 2000, default));
    }

    [Fact]
    public async Task TheGroupPolicyAdapterHandsOnItsProviderOnlyOnceItHasInitialized()
    {
        var agent = new Agent(Config(Directory.CreateTempSubdirectory("policy-log").FullName));
        var ready = new GroupPolicy(Task.CompletedTask);
        var adapter = new GroupPolicyAdapterPlugin(agent, ready);
        Assert.Null(adapter.ConfigurationProvider);
        adapter.OnStartPlugin();
        Assert.Same(ready, adapter.ConfigurationProvider);

        var failing = new GroupPolicyAdapterPlugin(agent, new GroupPolicy(Task.FromException(new IOException("no policy branch"))));
        failing.OnStartPlugin();
        Assert.Null(failing.ConfigurationProvider);
        Assert.IsType<PluginErrorCondition>(await failing.CurrentConditionAsync());
    }

    [Fact]
    public void TheRemotePolicyCacheLiesUnderTheLogFolderOrTheCompanyAndProductFoldersAndNotBehindALink()
    {
        var root = Directory.CreateTempSubdirectory("policy-root").FullName;
        var helper = new CacheHelper(null);
        Assert.Equal(Path.Combine(root, "Logs", "PolicyCache"), helper.GetCacheFolder(Config(logDirectory: Path.Combine(root, "Logs"))));
        var folder = helper.GetCacheFolder(Config(logRootFolder: root));
        Assert.Equal(Path.Combine(root, "Acme", "Tests", "PolicyCache"), folder);
        Assert.True(Directory.Exists(folder));

        Directory.CreateSymbolicLink(root + "-link", root);
        Assert.Throws<RedirectionDetectionException>(() => helper.GetCacheFolder(Config(logRootFolder: root + "-link")));
    }

    [Fact]
    public async Task TheFileCacheReadsMissingFilesAsEmptyAndRefusesAFolderBehindALink()
    {
        var folder = Directory.CreateTempSubdirectory("policy-cache").FullName;
        var cache = new JsonCache(folder, null);
        Assert.Empty(await cache.ReadConfigInfoAsync(default));
        Assert.Empty(await cache.ReadChildInfoAsync(default));

        Directory.CreateSymbolicLink(folder + "-link", folder);
        Assert.Throws<RedirectionDetectionException>(() => new JsonCache(folder + "-link", null));
    }
}
