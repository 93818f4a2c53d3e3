using System.IO.Pipes;
using System.Reflection;
using System.Runtime.CompilerServices;
using StreamJsonRpc;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.PluginSource;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;
using Torritix.UnifiedAgent.Common;
using Torritix.UnifiedAgent.RemotePlugin.Common;
using Torritix.UnifiedAgent.RemotePlugin.Interfaces;
using Torritix.UnifiedAgent.RemotePlugin.Manager;

namespace Torritix.Tests.Remote;

/// <summary>
/// 114: the remote plugin manager, which the TechHub service loads beside its settings plugin. A sub-agent
/// connects to its unelevated pipe, registers, and finds over JSON-RPC the plugins that the agent published.
/// Between two agents, each with its own pipes, a plugin of one gets a plugin that the other published through
/// the resolver that the remote plugin manager registers. Those agents load the tests' client SDK plugins, which
/// make their agent the agent of the process.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class RemoteManagerTests
{
    private static readonly string[] ServiceWildcards = ["Torritix.TechHub.dll", "Torritix.UnifiedAgent.RemotePlugin.Manager.dll"];

    private const string GreeterId = "{7B0C1A61-0000-4000-8000-000000000011}";

    public interface IGreeter
    {
        Task<string> GreetAsync();
    }

    [PublishedUnelevatedInterface(typeof(IGreeter))]
    public sealed class Greeter(string name) : IGreeter
    {
        public Task<string> GreetAsync() => Task.FromResult("hello from " + name);
    }

    [PublishedInterface(typeof(IGreeter))]
    public sealed class ElevatedGreeter : IGreeter
    {
        public Task<string> GreetAsync() => Task.FromResult("hello");
    }

    [UnelevatedAccess]
    [PublishedInterface(typeof(IGreeter))]
    public sealed class OpenGreeter : IGreeter
    {
        public Task<string> GreetAsync() => Task.FromResult("hello");
    }

    /// <summary>
    /// Pipe names of each agent's own, so that two agents of one process each serve their own.
    /// </summary>
    [Plugin("{7B0C1A61-0000-4000-8000-000000000010}", "Peer settings")]
    public sealed class PeerSettingsPlugin : TestPlugin, IUnifiedAgentSettings
    {
        public Guid ElevatedPipeName { get; } = Guid.NewGuid();

        public Guid UnelevatedPipeName { get; } = Guid.NewGuid();

        public string CertificateStoreName => "Torritix Trust";

        public string DTHRegistryPath => null;

        public string CompanyName => "Torritix";

        public string ProductName => "Tests";

        public string ServiceName => null;
    }

    [Plugin("{7B0C1A61-0000-4000-8000-000000000012}", "Greeter consumer")]
    [PluginRequires(Id = GreeterId, AllowDynamicResolving = true)]
    public sealed class GreeterConsumerPlugin(IGreeter greeter) : TestPlugin
    {
        public IGreeter Greeter { get; } = greeter;
    }

    private sealed class TestsAssembly() : PluginSource<GreeterConsumerPlugin>(null, typeof(GreeterConsumerPlugin))
    {
        protected override IEnumerable<FileInfo> GetAssemblies() => [new FileInfo(typeof(GreeterConsumerPlugin).Assembly.Location)];
    }

    /// <summary>
    /// Connects to the remote plugin manager's pipe and registers the sub-agent, as a sub-agent's client does;
    /// disposing the connection closes the pipe.
    /// </summary>
    private static async Task<JsonRpc> RegisterSubAgentAsync(Guid pipeName, AgentDeets subAgent)
    {
        var pipe = new NamedPipeClientStream(".", pipeName.ToString(), PipeDirection.InOut, PipeOptions.Asynchronous);
        await pipe.ConnectAsync(10000);
        var rpc = JsonRpcFactories.CreateManagementRpc(pipe, null, false);
        rpc.StartListening();
        await rpc.InvokeAsync("IRemoteManagement:RegisterSubAgentAsync", subAgent);
        return rpc;
    }

    [Fact]
    public async Task ARegisteredSubAgentFindsThePluginThatTheAgentPublished()
    {
        var (agent, log) = AgentRunner.Run(ServiceWildcards, adhoc: true);
        try
        {
            Assert.Contains("Plugin Torritix.UnifiedAgent.RemotePlugin.Manager.RemoteManagerPlugin started", log);
            var manager = agent.FindPluginByType<IRemotePluginManager>();
            var settings = agent.FindPluginByType<IUnifiedAgentSettings>();
            var pluginId = Guid.NewGuid();
            await ((RemoteManagementAccessor)manager).PluginManagement.PublishPluginAsync(new PublishedPluginInfo { PluginId = pluginId, PluginName = "Greeter" }, new Greeter("the agent"));

            var me = new AgentDeets
            {
                Id = Guid.NewGuid(),
                Name = "Sub-agent",
                ProcessId = Environment.ProcessId,
                SessionId = System.Diagnostics.Process.GetCurrentProcess().SessionId,
                RPMVersion = "1.0.0.0",
            };
            using var rpc = await RegisterSubAgentAsync(settings.UnelevatedPipeName, me);
            await rpc.InvokeAsync("IRemoteManagement:ReadyForEventsAsync");

            var info = await rpc.InvokeAsync<PublishedPluginInfo>("IRemoteManagement:GetPluginInfoAsync", pluginId);
            Assert.Equal("Greeter", info.PluginName);
            Assert.Equal(typeof(IGreeter).FullName, Assert.Single(info.ExposedTypesInfo).ExposedType);
            Assert.False(await rpc.InvokeAsync<bool>("IRemoteManagement:IsPluginAvailableAsync", Guid.NewGuid()));
            Assert.Contains("Sub-agent <----- MNGMT ----->", AgentRunner.ReadLog(agent));
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task APluginOfTheSecondAgentGetsThePluginThatTheFirstPublishedThroughTheResolver()
    {
        string[] wildcards = ["Torritix.Tests.dll", "Torritix.UnifiedAgent.RemotePlugin.Manager.dll"];
        var (first, _) = AgentRunner.Run(wildcards, adhoc: true);
        var (second, _) = AgentRunner.Run(wildcards, adhoc: true);
        try
        {
            var publisher = ((RemoteManagementAccessor)first.FindPluginByType<IRemotePluginManager>()).PluginManagement;
            await publisher.PublishPluginAsync(new PublishedPluginInfo { PluginId = Guid.Parse(GreeterId), PluginName = "Greeter" }, new Greeter("the first"));
            var info = await publisher.GetPluginInfoAsync(Guid.Parse(GreeterId));

            // The first agent registers with the second's remote plugin manager as its sub-agent, with the plugin it published.
            using var rpc = await RegisterSubAgentAsync(second.FindPluginByType<IUnifiedAgentSettings>().ElevatedPipeName, info.PublishingAgentInformation);
            await rpc.InvokeAsync("IRemoteManagement:RegisterPluginAsync", info);
            var manager = second.FindPluginByType<IRemotePluginManager>();
            manager.RequestConnectToPeer(info.PublishingAgentInformation, CancellationToken.None);
            for (var until = DateTime.UtcNow.AddSeconds(10); !manager.IsPeerConnected(info.PublishingAgentInformation) && DateTime.UtcNow < until;)
            {
                await Task.Delay(50);
            }

            Assert.Null(second.PluginManager.FindPluginByType<IGreeter>(PluginResolution.LocalOnly));
            var consumer = Assert.Single(second.PluginManager.LoadPluginsFromSources(new TestsAssembly()));
            Assert.Equal("hello from the first", await consumer.Greeter.GreetAsync());
            var found = await second.PluginManager.FindPluginByTypeAsync(typeof(IGreeter), PluginResolution.ActiveOnly);
            Assert.Equal("hello from the first", await Assert.IsAssignableFrom<IGreeter>(found).GreetAsync());
        }
        finally
        {
            second.StopThread();
            first.StopThread();
        }
    }

    /// <summary>
    /// An unelevated agent's plugin may offer an interface published for elevated use to unelevated callers only
    /// where its class has the UnelevatedAccess attribute.
    /// </summary>
    [Fact]
    public void AnUnelevatedAgentMayOfferAnElevatedInterfaceUnelevatedOnlyWithTheUnelevatedAccessAttribute()
    {
        var info = new PublishedPluginInfo
        {
            PluginId = Guid.NewGuid(),
            PluginName = "Greeter",
            PublishingAgentInformation = new AgentDeets { Elevated = false },
            ExposedTypesInfo = [new ExposedTypeInfo { ExposedType = typeof(IGreeter).FullName, AllowUnelevated = true }],
        };
        using var agent = new ProcessAgent();
        var log = agent.Agent.CreateLogger("RemoteTests", typeof(RemoteManagerTests));
        var management = RuntimeHelpers.GetUninitializedObject(typeof(PluginManagement));
        var isValid = typeof(PluginManagement).GetMethod("IsPublishedPluginValid", BindingFlags.Instance | BindingFlags.NonPublic)!;
        bool Valid(Type plugin) => (bool)isValid.Invoke(management, [info, plugin, log])!;

        Assert.False(Valid(typeof(ElevatedGreeter)));
        Assert.True(Valid(typeof(OpenGreeter)));
    }
}
