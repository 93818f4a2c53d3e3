using Torritix.Client.Framework.Agent;
using Torritix.DTM.Common.AppProfiles.Exceptions;
using Torritix.DTM.ConfigurationManager.AppProfiles;
using Torritix.DTM.ConfigurationManager.AppProfiles.Models;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.DTM;

/// <summary>
/// 177: the DTM configuration manager, which the TechHub service loads, keeps each client app's configuration profile
/// and the one default profile that only the orchestrator may apply.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class ConfigurationManagerTests
{
    /// <summary>
    /// The profile store's index cache is shared by the process, so the tests share one store.
    /// </summary>
    private static readonly MemoryStore Store = new();
    private static readonly ClientAppId Orchestrator = ApplicationContracts.ApplicationGuid("DTMOrchestrator");

    [Fact]
    public void TheServiceCreatesThePluginWhichStopsOffWindowsAtItsRegistryRead()
    {
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.DTM.ConfigurationManager.AppProfiles.dll"], current: true);
        agent.StopThread();
        AgentInstance.Current = previous;

        Assert.Contains("Plugin Configuration Manager Plugin (Torritix.DTM.ConfigurationManager.ConfigurationManager) failed to construct: System.PlatformNotSupportedException", log);
    }

    [Fact]
    public async Task OnlyTheOrchestratorAppliesTheDefaultProfileWhichIsNeverCleared()
    {
        using var process = new ProcessAgent();
        var manager = AppConfigProfileManagerFactory.CreateManager(Store);
        var other = ClientAppId.New();
        await Assert.ThrowsAsync<AppConfigProfileException>(() => manager.ApplyDefaultAppConfigProfileAsync(other, Profile(other, ConfigProfileType.DefaultConfigProfile)));

        await manager.ApplyDefaultAppConfigProfileAsync(Orchestrator, Profile(Orchestrator, ConfigProfileType.DefaultConfigProfile));
        var header = (await manager.GetDefaultAppConfigProfileAsync()).TelemetryConfigProfile.Header;
        Assert.Equal(Orchestrator, header.ClientInformation.ClientAppId);
        Assert.DoesNotContain(Orchestrator, await manager.GetClientsWithCustomAppConfigProfiles());

        await Assert.ThrowsAsync<AppConfigProfileException>(() => manager.ClearAppConfigProfileAsync(Orchestrator));
    }

    [Fact]
    public async Task AClientsOwnProfileIsListedUntilClearedAndMustSayItIsOne()
    {
        using var process = new ProcessAgent();
        var manager = AppConfigProfileManagerFactory.CreateManager(Store);
        var client = ClientAppId.New();
        await Assert.ThrowsAsync<ArgumentException>(() => manager.ApplyAppConfigProfileAsync(client, Profile(client, ConfigProfileType.DefaultConfigProfile)));
        await Assert.ThrowsAsync<AppConfigProfileSerializerException>(() => manager.ApplyAppConfigProfileAsync(client, "null"));

        await manager.ApplyAppConfigProfileAsync(client, Profile(client, ConfigProfileType.AppConfigProfile));
        Assert.Contains(client, await manager.GetClientsWithCustomAppConfigProfiles());

        await manager.ClearAppConfigProfileAsync(client);
        Assert.DoesNotContain(client, await manager.GetClientsWithCustomAppConfigProfiles());
        await Assert.ThrowsAsync<AppConfigProfileException>(() => manager.ClearAppConfigProfileAsync(client));
    }

    [Fact]
    public async Task AMalformedIndexKeepsTheProfilesAlreadyListed()
    {
        using var process = new ProcessAgent();
        var manager = AppConfigProfileManagerFactory.CreateManager(Store);
        var (first, second) = (ClientAppId.New(), ClientAppId.New());
        await manager.ApplyAppConfigProfileAsync(first, Profile(first, ConfigProfileType.AppConfigProfile));

        Store.SetValue("app-config-profile#index", "{");
        await manager.ApplyAppConfigProfileAsync(second, Profile(second, ConfigProfileType.AppConfigProfile));

        var listed = await manager.GetClientsWithCustomAppConfigProfiles();
        Assert.Contains(first, listed);
        Assert.Contains(second, listed);
    }

    private static string Profile(ClientAppId client, ConfigProfileType type) =>
        "{\"TelemetryConfigProfile\":{\"Header\":{\"ConfigProfileType\":\"" + type + "\",\"ClientInformation\":{\"ClientAppId\":\"" + client +
        "\",\"ApplicationName\":\"Tests\",\"ApplicationVersion\":\"1.0\"}}}}";

    private sealed class MemoryStore : IPersistentStore
    {
        private readonly Dictionary<string, object> _values = [];

        public T GetValue<T>(string key) => (T)_values[key];

        public (bool found, T value) TryGetValue<T>(string key) => _values.TryGetValue(key, out var value) ? (true, (T)value) : (false, default);

        public bool ContainsKey(string key) => _values.ContainsKey(key);

        public bool SetValue<T>(string key, T value)
        {
            _values[key] = value;
            return true;
        }

        public void Remove(string key) => _values.Remove(key);

        public void Clear() => _values.Clear();
    }
}
