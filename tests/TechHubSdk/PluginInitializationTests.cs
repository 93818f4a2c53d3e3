using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Interfaces.AgentEvents;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.Tests.Framework;

namespace Torritix.Tests.TechHubSdk;

/// <summary>
/// Initialization support registers with the agent of the process (<see cref="AgentInstance.Current"/>); these tests set
/// it for a moment, so they run apart from the tests that wait for their own agent there.
/// </summary>
[CollectionDefinition(Name, DisableParallelization = true)]
public class ProcessAgentCollection
{
    public const string Name = "TechHubSdk process agent";
}

/// <summary>
/// 145 (Torritix.TechHub.Sdk.Common): how a plugin tells the others that it is ready, and how it follows the plugins it
/// depends on, on a running agent.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class PluginInitializationTests
{
    private static readonly TimeSpan Patience = TimeSpan.FromSeconds(10);

    [Fact]
    public async Task SignalInitializesOnceTheConditionsHoldNotifiesOnceAndReleasesWaiters()
    {
        var (agent, _) = AgentRunner.Run(["none.dll"]);
        try
        {
            var ready = false;
            var support = AsProcessAgent(agent, () => new InitializationNotificationSupport(this, SilentLog.Create(),
                [new InitializationNotificationCondition("store open", () => ready)], Patience));
            var notified = new ConcurrentQueue<InitializationState>();
            support.InitializationStateNotification += (_, e) => notified.Enqueue(e.CurrentState);
            var waiter = support.WaitForStartAsync(CancellationToken.None);

            // While the condition fails, a signal changes nothing.
            support.SignalInitialization();
            Assert.Equal(InitializationState.NotInitialized, support.CurrentState);
            Assert.False(support.InitializationConditionsMet());

            ready = true;
            support.SignalInitialization();
            support.SignalInitialization();
            await waiter.WaitAsync(Patience);
            Assert.Equal(InitializationState.Initialized, await support.GetCurrentInitializationStateAsync());
            await support.WaitForStartAsync(CancellationToken.None).WaitAsync(Patience);

            // Subscribers hear of it once, on the pool, however often it is signaled.
            await Task.Delay(200);
            Assert.Equal([InitializationState.Initialized], notified.ToArray());
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task WaitersGiveUpUnsignaledAfterTheTimeoutAndAreHeldAfterAResume()
    {
        var (agent, _) = AgentRunner.Run(["none.dll"]);
        try
        {
            var support = AsProcessAgent(agent, () => new InitializationNotificationSupport(this, SilentLog.Create(), [], TimeSpan.FromMilliseconds(200)));
            await Assert.ThrowsAnyAsync<DtpException>(() => support.WaitForStartAsync(CancellationToken.None));

            // A suspend holds nobody; a resume holds waiters for the fast startup window.
            agent.RaiseEvent(new PowerBroadcastEventArgs(PowerBroadcastStatusChange.Suspend));
            await support.WaitOnFastStartupAsync(CancellationToken.None).WaitAsync(Patience);
            agent.RaiseEvent(new PowerBroadcastEventArgs(PowerBroadcastStatusChange.ResumeSuspend));
            await Task.Delay(100);
            using var giveUp = new CancellationTokenSource(TimeSpan.FromMilliseconds(500));
            var held = Stopwatch.StartNew();
            await support.WaitOnFastStartupAsync(giveUp.Token).WaitAsync(Patience);
            Assert.True(held.Elapsed >= TimeSpan.FromMilliseconds(400), $"released after {held.Elapsed}");
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public void DependencyHelperIsInitializedWhileEveryTypeHasARunningProvider()
    {
        var (agent, _) = AgentRunner.Run(["Torritix.Tests.dll"]);
        var states = new BlockingCollection<InitializationState>();
        var partial = new BlockingCollection<InitializationState>();
        var helper = new PluginDependencyHelper(agent, SilentLog.Create(), typeof(IProvider), e => states.Add(e.CurrentState));
        _ = new PluginDependencyHelper(agent, SilentLog.Create(), [typeof(IProvider), typeof(IAbsentService)], e => partial.Add(e.CurrentState));

        Assert.True(states.TryTake(out var state, Patience));
        Assert.Equal(InitializationState.Initialized, state);
        Assert.Same(agent.PluginManager.FindPluginByType<ZProviderPlugin>(), helper.GetPlugin<IProvider>());
        Assert.True(partial.TryTake(out state, Patience));
        Assert.Equal(InitializationState.NotInitialized, state);

        agent.StopThread();
        Assert.True(states.TryTake(out state, Patience));
        Assert.Equal(InitializationState.NotInitialized, state);
        Assert.Null(helper.GetPlugin<IProvider>());
    }

    [Fact]
    public async Task ProxyCallWaitingForAnAbsentPluginEndsWhenTheProxyIsDisposed()
    {
        var (agent, _) = AgentRunner.Run(["none.dll"]);
        try
        {
            var proxy = (PluginProxy)(object)PluginProxy.Create<IAbsentService>(agent, SilentLog.Create());
            var ready = proxy.IsReadyAsync();

            proxy.Dispose();
            Assert.False(await ready.WaitAsync(Patience));
        }
        finally
        {
            agent.StopThread();
        }
    }

    /// <summary>
    /// A log that drops every line. The SDK's own log cannot be made here: <see cref="DtpLog"/> builds a configuration
    /// manager that throws off Windows.
    /// </summary>
    public class SilentLog : DispatchProxy
    {
        public static IDtpLog Create() => Create<IDtpLog, SilentLog>();

        protected override object Invoke(MethodInfo targetMethod, object[] args) =>
            targetMethod.ReturnType == typeof(IDtpLog) ? this : null;
    }

    private static T AsProcessAgent<T>(Agent agent, Func<T> create)
    {
        var previous = AgentInstance.Current;
        AgentInstance.Current = agent;
        try
        {
            return create();
        }
        finally
        {
            AgentInstance.Current = previous;
        }
    }

    private interface IAbsentService
    {
    }
}
