using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.CollectionManager;

/// <summary>
/// The secure file store that the collection manager waits for: no part of the tree implements it, so the
/// tests hand one in beside the instrumentation data manager. The collection manager calls none of its members.
/// </summary>
[Plugin("{5F1E0C2A-0000-4000-8000-0000000000A1}", "Test secure file store")]
public class TestSecureFileStorePlugin : IAgentPlugin, ISecureFileStorePlugin
{
    public AgentPluginInfo GetAgentPluginInfo() => new() { PluginName = nameof(TestSecureFileStorePlugin), PluginEnabled = true };

    public void OnStartPlugin()
    {
    }

    public void OnStopPlugin()
    {
    }

    public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

    public ValueTask<InitializationState> GetCurrentInitializationStateAsync() => ValueTask.FromResult(InitializationState.Initialized);

    public Task StoreFileAsync(SecureFileId fileId, string path, TimeSpan retention, CancellationToken ct) => throw new NotSupportedException();

    public Task<(string fileName, string content)> RetrieveFileAsync(SecureFileId fileId, ClientAppId appId, CancellationToken ct) => throw new NotSupportedException();

    public Task RemoveFileAsync(SecureFileId fileId, CancellationToken ct) => throw new NotSupportedException();

    public Task<bool> FileExistsAsync(SecureFileId fileId, CancellationToken ct) => throw new NotSupportedException();
}

[Collection(ProcessAgentCollection.Name)]
public class CollectionManagerTests
{
    [Fact]
    public void Probe()
    {
        var (agent, log) = AgentRunner.Run(["Torritix.TechHub.DataStorePlugin.dll", "Torritix.TechHub.Instrumentation.DataManager.dll", "Torritix.Tests.dll",
            "Torritix.TechHub.Plugins.CommonPlatformServices.dll", "Torritix.TechHub.Instrumentation.CollectionManager.dll"], current: true);
        try
        {
            Thread.Sleep(8000);
            File.WriteAllText("/tmp/p08/probe.log", AgentRunner.ReadLog(agent));
        }
        finally
        {
            agent.StopThread();
        }
    }
}
