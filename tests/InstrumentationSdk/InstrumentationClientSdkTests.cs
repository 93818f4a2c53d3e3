using Google.Protobuf;
using Torritix.Client.Framework.Agent;
using Torritix.TechHub.Client.Instrumentation;
using Torritix.TechHub.Client.Instrumentation.SoftwareTelemetry.CustomEvents;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using SmartStaticInfo = Torritix.TechHub.Datatypes.SmartStaticInfo;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.Tests.BaseClientSdk;
using Torritix.Tests.Framework;
using Torritix.Tests.Instrumentation;

namespace Torritix.Tests.InstrumentationSdk;

/// <summary>
/// 124 (Torritix.TechHub.Instrumentation.Sdk): the instrumentation client SDK, loaded by an agent with the wildcards of the
/// BraveLix sub-agent (016) and no validation schema, and joined to the request handler when that plugin starts. The
/// BraveLix plugin is left out: its start waits for the policy plugin, and its server is tested in tests/BraveLix.
/// </summary>
[Collection(ClientSdkAgentCollection.Name)]
public class InstrumentationClientSdkTests
{
    private static readonly string[] BraveLixWildcards =
    [
        "Torritix.Client.Framework.Plugin.*.dll", "Torritix.UnifiedAgent.*.dll", "Torritix.ModelManagement.Framework.Sdk.dll",
        "Torritix.TechHub.Instrumentation.Sdk.dll", "Torritix.Policy.Manager.Client.dll",
        "Torritix.Policy.Adapter.Intune.dll", "Torritix.ModelManagement.Framework.PolicyPlugin.dll",
    ];

    private static readonly ClientAppId App = new("{6a1f4c2e-1240-4c8e-9b1a-0124000000aa}");

    private readonly List<(string Name, object[] Args)> _calls = [];

    private readonly List<ICollectionDatatypeItem> _items = [];

    [Fact]
    public async Task TheAgentStartsTheSdkWhichCollectsAndEmitsThroughTheRequestHandler()
    {
        var (agent, log) = AgentRunner.Run(BraveLixWildcards);
        try
        {
            Assert.Contains($"({typeof(InstrumentationClientSdk).FullName}) constructed", log);
            Assert.Contains($"Plugin {typeof(InstrumentationClientSdk).FullName} started", log);
            var sdk = await StartWithRequestHandlerAsync(agent);
            var info = new SmartStaticInfo { };
            _items.Add(new CollectionDatatypeItem { ItemId = ItemId.All, SerializedBlob = info.ToByteArray() });

            var collected = await sdk.CollectDatatypeAsync<SmartStaticInfo>(ItemId.All, default).ToListAsync();
            await sdk.EmitCustomSoftwareTelemetryEventAsync(new CustomSoftwareTelemetryEvent("Heartbeat", eventSeverity: CustomSoftwareTelemetryEventSeverity.Warning));

            Assert.Equal(info, Assert.Single(collected).Value);
            var emit = Assert.Single(_calls, c => c.Name == nameof(IClientRequestHandler.EmitCustomSoftwareTelemetryEventAsync)).Args;
            Assert.Equal(App, emit[0]);
            var sent = Assert.IsType<TechHub.Datatypes.CustomSoftwareTelemetryEvent>(emit[2]);
            Assert.Equal(("Heartbeat", TechHub.Datatypes.CustomSoftwareTelemetryEvent.Types.CustomSoftwareTelemetryEventSeverity.Warning),
                (sent.EventType, sent.EventSeverity));
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task AnExplicitAgeEvenZeroIsAskedForAndANegativeOneIsRefused()
    {
        var (agent, _) = AgentRunner.Run(BraveLixWildcards);
        try
        {
            var sdk = await StartWithRequestHandlerAsync(agent);

            await sdk.CollectDatatypeAsync<SmartStaticInfo>(ItemId.All, TimeSpan.Zero, default).ToListAsync();
            await sdk.CollectDatatypeAsync(typeof(SmartStaticInfo), ItemId.All, default).ToListAsync();
            await Assert.ThrowsAsync<ArgumentException>(async () =>
                await sdk.CollectDatatypeAsync(typeof(SmartStaticInfo), ItemId.All, TimeSpan.FromSeconds(-1), default).ToListAsync());
            await Assert.ThrowsAsync<ArgumentNullException>(async () => await sdk.CollectDatatypeAsync(null, ItemId.All, default).ToListAsync());

            var collections = _calls.Where(c => c.Name.StartsWith("CollectDatatype")).ToList();
            Assert.Equal([nameof(IClientRequestHandler.CollectDatatypeAsync), nameof(IClientRequestHandler.CollectDatatypeUsingDefaultAgeAsync)],
                collections.Select(c => c.Name));
            Assert.Equal(TimeSpan.Zero, collections[0].Args[3]);
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task APeriodicRequestCancelsItsOwnDatatypeAndItemAtTheRequestHandler()
    {
        var (agent, _) = AgentRunner.Run(BraveLixWildcards);
        try
        {
            var sdk = await StartWithRequestHandlerAsync(agent);
            var item = new ItemId("{0c3a5d1e-1240-4c8e-9b1a-0124000000bb}");

            var request = await sdk.StartPeriodicCollectionRequestAsync<SmartStaticInfo>(item, TimeSpan.FromMinutes(5), TimeSpan.FromHours(1), default);
            await request.CancelAsync();

            var started = Assert.Single(_calls, c => c.Name == nameof(IClientRequestHandler.StartPeriodicCollectionRequestAsync)).Args;
            Assert.Equal((App, started[1], item, TimeSpan.FromMinutes(5), TimeSpan.FromHours(1)), (request.ClientAppId, request.DatatypeId, request.ItemId, request.Interval, request.Duration));
            Assert.False(request.IsExpired());
            var cancelled = Assert.Single(_calls, c => c.Name == nameof(IClientRequestHandler.CancelPeriodicCollectionRequestAsync)).Args;
            Assert.Equal([App, started[1], item], cancelled.Take(3));
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task AnEventWithoutATypeIsRefusedBeforeItIsSent()
    {
        var (agent, _) = AgentRunner.Run(BraveLixWildcards);
        try
        {
            var sdk = await StartWithRequestHandlerAsync(agent);

            await Assert.ThrowsAsync<ArgumentException>(() => sdk.EmitCustomSoftwareTelemetryEventAsync(new CustomSoftwareTelemetryEvent(" ")));
            await Assert.ThrowsAsync<ArgumentNullException>(() => sdk.EmitCustomSoftwareTelemetryEventAsync<string>(null));

            Assert.DoesNotContain(_calls, c => c.Name == nameof(IClientRequestHandler.EmitCustomSoftwareTelemetryEventAsync));
        }
        finally
        {
            agent.StopThread();
        }
    }

    /// <summary>
    /// Finds the SDK as its callers do, starts a request handler plugin beside it, and initializes the SDK for <see cref="App"/>.
    /// </summary>
    private async Task<IInstrumentationClientSdk> StartWithRequestHandlerAsync(Agent agent)
    {
        var sdk = agent.PluginManager.FindPluginByType<IInstrumentationClientSdk>();
        var handler = Fake<IClientRequestHandler>.Create((name, args) =>
        {
            _calls.Add((name, args));
            return name switch
            {
                nameof(IClientRequestHandler.GetCurrentInitializationStateAsync) => new ValueTask<InitializationState>(InitializationState.Initialized),
                nameof(IClientRequestHandler.GetAppNameAsync) => new ValueTask<string>("Telemetry"),
                nameof(IClientRequestHandler.RegisterAsync) => Task.FromResult(true),
                nameof(IClientRequestHandler.CollectDatatypeUsingDefaultAgeAsync) or nameof(IClientRequestHandler.CollectDatatypeAsync) => _items.ToAsyncEnumerable(),
                nameof(IClientRequestHandler.StartPeriodicCollectionRequestAsync) => Task.FromResult(CollectionRequestId.New()),
                _ when name.EndsWith("Async") => Task.CompletedTask,
                _ => null,
            };
        });
        ((PluginManager)agent.PluginManager).StartPlugins([handler]);
        await sdk.InitializeAsync(App, TimeSpan.FromSeconds(10), default);
        return sdk;
    }
}
