using System.Collections.Concurrent;
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.BaseClientSdk;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Exceptions.Configuration;
using Torritix.Tests.Framework;

#pragma warning disable CS0618 // SetAppIdAsync is obsolete but still public; its waits are the ones under test.

namespace Torritix.Tests.BaseClientSdk;

/// <summary>
/// The client SDK plugin makes itself the process's agent (<see cref="AgentInstance.Current"/>) when it is
/// constructed; its tests run apart from those that wait for their own agent there.
/// </summary>
[CollectionDefinition(Name, DisableParallelization = true)]
public class ClientSdkAgentCollection
{
    public const string Name = "BaseClientSdk agents";
}

/// <summary>
/// 147 (Torritix.TechHub.Sdk.BaseClientSdk): the client SDK plugin, created by an agent beside the request handler
/// plugin that it finds when the plugins have started.
/// </summary>
[Collection(ClientSdkAgentCollection.Name)]
public class BaseClientSdkTests
{
    private static readonly TimeSpan Patience = TimeSpan.FromSeconds(10);
    private static readonly CancellationToken None = CancellationToken.None;

    [Fact]
    public async Task InitializeRegistersTheAppOnceWithTheRequestHandlerAndUnregisterEndsIt()
    {
        var (agent, sdk, handler) = Run();
        try
        {
            var app = ClientAppId.New();
            await sdk.InitializeAsync(app, Patience, None);
            await sdk.InitializeAsync(app, None).WaitAsync(Patience);

            Assert.Equal([app], handler.Registered);
            Assert.Equal(["Registered"], sdk.RegistrationChanges);
            Assert.True(await sdk.UnregisterAsync(None));
            Assert.Equal([app], handler.Unregistered);
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task UnregisterThatTheRequestHandlerAcceptsIsAnnounced()
    {
        var (agent, sdk, _) = Run();
        try
        {
            await sdk.InitializeAsync(ClientAppId.New(), Patience, None);

            Assert.True(await sdk.UnregisterAsync(None));
            Assert.Equal(["Registered", "Unregistered"], sdk.RegistrationChanges);
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task DtpStatusFollowsTheRequestHandlersConditionAndIsAnnouncedWhenItChanges()
    {
        var (agent, sdk, handler) = Run();
        try
        {
            var announced = new BlockingCollection<DtpStatus>();
            sdk.DtpAvailabilityChanged += (_, e) => announced.Add(e.Status);

            Assert.Equal(DtpStatus.Available, await sdk.GetDtpStatusAsync());
            handler.State = InitializationState.NotInitialized;
            Assert.Equal(DtpStatus.UnableToRegister, await sdk.GetDtpStatusAsync());
            handler.Condition = new PluginStartedCondition();
            Assert.Equal(DtpStatus.Unknown, await sdk.GetDtpStatusAsync());

            // No connection to the request handler reads as unavailable; any other failure as unknown.
            handler.StateFailure = new InvalidOperationException("no connection");
            Assert.Equal(DtpStatus.Unavailable, await sdk.GetDtpStatusAsync());
            handler.StateFailure = new IOException("broken");
            Assert.Equal(DtpStatus.Unknown, await sdk.GetDtpStatusAsync());

            handler.StateFailure = null;
            handler.Condition = new PluginErrorCondition();
            handler.RaiseConditionChange();
            Assert.True(announced.TryTake(out var status, Patience));
            Assert.Equal(DtpStatus.Unavailable, status);
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task SubscriptionHandsStreamedItemsToTheCallbackUntilCancelledOrDtpGoesAway()
    {
        var (agent, sdk, handler) = Run();
        try
        {
            await sdk.InitializeAsync(ClientAppId.New(), Patience, None);
            var received = new BlockingCollection<(Subscription Subscription, string Ssid)>();
            var subscription = await sdk.SubscribeAsync<WiFiConnectEvent>(ItemId.All, (s, items) =>
            {
                foreach (var item in items)
                {
                    received.Add((s, item.Value.Ssid));
                }
            }, None);

            var stream = Assert.Single(handler.Streams);
            Assert.Equal(new WiFiConnectEvent().Metadata.DatatypeId, stream.DatatypeId);
            stream.Push(new WiFiConnectEvent { Ssid = "home" });
            Assert.True(received.TryTake(out var got, Patience));
            Assert.Same(subscription, got.Subscription);
            Assert.Equal("home", got.Ssid);

            // One subscription a datatype and item; cancelling closes the stream, once.
            await Assert.ThrowsAsync<DuplicateSubscriptionException>(() => sdk.SubscribeAsync<WiFiConnectEvent>(ItemId.All, (_, _) => { }, None));
            Assert.True(await subscription.CancelAsync());
            Assert.True(stream.Disposed);
            await Assert.ThrowsAsync<DtpException>(() => subscription.CancelAsync());

            // When DTP becomes unavailable its subscriptions are dropped, so the client can subscribe again.
            await sdk.SubscribeAsync<WiFiConnectEvent>(ItemId.All, (_, _) => { }, None);
            handler.Condition = new PluginErrorCondition();
            handler.RaiseConditionChange();
            var until = DateTime.UtcNow + Patience;
            while (true)
            {
                try
                {
                    await sdk.SubscribeAsync<WiFiConnectEvent>(ItemId.All, (_, _) => { }, None);
                    break;
                }
                catch (DuplicateSubscriptionException) when (DateTime.UtcNow < until)
                {
                    await Task.Delay(50);
                }
            }
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task OlderRequestHandlerStreamsThroughItsEventOnlyTheSubscribedDatatype()
    {
        var (agent, sdk, handler) = Run();
        try
        {
            handler.Legacy = true;
            await sdk.InitializeAsync(ClientAppId.New(), Patience, None);
            var received = new BlockingCollection<string>();
            var subscription = await sdk.SubscribeAsync<WiFiConnectEvent>(ItemId.All, (_, items) =>
            {
                foreach (var item in items)
                {
                    received.Add(item.Value.Ssid);
                }
            }, None);
            Assert.Empty(handler.Streams);

            var wifi = new WiFiConnectEvent().Metadata.DatatypeId;
            handler.RaiseLegacyItem(DatatypeId.New(), ItemId.All, new WiFiConnectEvent { Ssid = "other datatype" });
            handler.RaiseLegacyItem(wifi, new ItemId("adapter 1"), new WiFiConnectEvent { Ssid = "office" });
            Assert.True(received.TryTake(out var ssid, Patience));
            Assert.Equal("office", ssid);

            Assert.True(await subscription.CancelAsync());
            Assert.Equal([(wifi, ItemId.All)], handler.LegacyUnsubscribed);
            handler.RaiseLegacyItem(wifi, ItemId.All, new WiFiConnectEvent { Ssid = "after cancel" });
            Assert.False(received.TryTake(out ssid, TimeSpan.FromMilliseconds(500)), ssid);
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task WithoutARequestHandlerTheStatusIsUnknownAndCallsFail()
    {
        var (agent, _) = AgentRunner.Run(["Torritix.Tests.dll"]);
        try
        {
            var sdk = agent.PluginManager.FindPluginByType<OrphanClientSdk>();
            var app = ClientAppId.New();

            Assert.Equal(DtpStatus.Unknown, await sdk.GetDtpStatusAsync());
            await Assert.ThrowsAsync<DtpException>(() => sdk.UnregisterAsync(None));
            await Assert.ThrowsAsync<TimeoutException>(() => sdk.InitializeAsync(app, TimeSpan.FromSeconds(1), None));
            await Assert.ThrowsAsync<UnavailablePluginDependencyException>(() => sdk.SetAppIdAsync(app));
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task UninitializedOrRefusingRequestHandlerFailsInitializationUntilItAcceptsTheApp()
    {
        var (agent, sdk, handler) = Run();
        try
        {
            var refused = ClientAppId.New();
            handler.State = InitializationState.NotInitialized;
            await Assert.ThrowsAsync<TimeoutException>(() => sdk.InitializeAsync(refused, TimeSpan.FromSeconds(1), None));

            handler.State = InitializationState.Initialized;
            handler.AppName = _ => throw new ArgumentException("unknown app");
            await Assert.ThrowsAsync<UnsupportedAppException>(() => sdk.InitializeAsync(refused, Patience, None));

            // A refused id is not kept, and a registration that the app already has counts as done.
            handler.AppName = _ => "App";
            handler.RegisterFailure = new ClientAlreadyRegisteredException();
            await sdk.InitializeAsync(ClientAppId.New(), Patience, None);
            Assert.Equal(["Registered"], sdk.RegistrationChanges);

            // The app id is set once.
            await Assert.ThrowsAsync<DtpException>(() => sdk.SetAppIdAsync(refused));
        }
        finally
        {
            agent.StopThread();
        }
    }

    private static (Agent Agent, TestClientSdk Sdk, TestRequestHandler Handler) Run()
    {
        var (agent, _) = AgentRunner.Run(["Torritix.Tests.dll"]);
        return (agent, agent.PluginManager.FindPluginByType<TestClientSdk>(), agent.PluginManager.FindPluginByType<TestRequestHandler>());
    }
}
