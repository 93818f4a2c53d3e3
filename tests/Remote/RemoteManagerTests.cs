using System.IO.Pipes;
using StreamJsonRpc;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Tests.Framework;
using Torritix.UnifiedAgent.Common;
using Torritix.UnifiedAgent.RemotePlugin.Common;
using Torritix.UnifiedAgent.RemotePlugin.Interfaces;

namespace Torritix.Tests.Remote;

/// <summary>
/// 114: the remote plugin manager, which the TechHub service loads beside its settings plugin. A sub-agent
/// connects to its unelevated pipe, registers, and finds over JSON-RPC the plugins that the agent published.
/// </summary>
public class RemoteManagerTests
{
    private static readonly string[] ServiceWildcards = ["Torritix.TechHub.dll", "Torritix.UnifiedAgent.RemotePlugin.Manager.dll"];

    public interface IGreeter
    {
        string Greet();
    }

    [PublishedUnelevatedInterface(typeof(IGreeter))]
    public sealed class Greeter : IGreeter
    {
        public string Greet() => "hello";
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
            await ((RemoteManagementAccessor)manager).PluginManagement.PublishPluginAsync(new PublishedPluginInfo { PluginId = pluginId, PluginName = "Greeter" }, new Greeter());

            using var pipe = new NamedPipeClientStream(".", settings.UnelevatedPipeName.ToString(), PipeDirection.InOut, PipeOptions.Asynchronous);
            await pipe.ConnectAsync(10000);
            using var rpc = JsonRpcFactories.CreateManagementRpc(pipe, null, false);
            rpc.StartListening();
            var me = new AgentDeets
            {
                Id = Guid.NewGuid(),
                Name = "Sub-agent",
                ProcessId = Environment.ProcessId,
                SessionId = System.Diagnostics.Process.GetCurrentProcess().SessionId,
                RPMVersion = "1.0.0.0",
            };
            await rpc.InvokeAsync("IRemoteManagement:RegisterSubAgentAsync", me);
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
}
