using System.Diagnostics;
using Torritix.TechHub.Plugins.SystemNotification;
using Torritix.TechHub.Plugins.SystemNotification.Events;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.SystemNotification;

/// <summary>
/// 070: the system notification plugin, which the user process (030) loads by its wildcard; its providers
/// hand the events of the host to the listeners and subscribers that ask for them. Here the agent loads it
/// with that wildcard and no validation schema, behind the program's certificate check, as the agent of the
/// process, through which the plugin logs.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class SystemNotificationSupportTests
{
    private static readonly string[] UserProcessWildcard = ["Torritix.TechHub.Plugins.SystemNotificationSupport.dll"];

    private static readonly EventLogChangedEvent.UserArgument ApplicationLogEntry0 =
        new(EventLogChangedEvent.EventListenType.Application, [0]);

    private static void OnEntry(EventLogChangedEvent e)
    {
    }

    [Fact]
    public async Task ARunningListenerGetsTheEventLogEntryThatItAskedFor()
    {
        var (agent, log) = AgentRunner.Run(UserProcessWildcard, current: true);
        try
        {
            Assert.Contains("Plugin Torritix.TechHub.Plugins.SystemNotification.SystemNotificationSupportPlugin started", log);
            var sns = agent.FindPluginByType<ISystemNotificationSupport>();

            var received = new TaskCompletionSource<EventLogChangedEvent>();
            using var listener = sns.GetEventListener<EventLogChangedEvent>(e => received.TrySetResult(e), ApplicationLogEntry0);
            // Running the listener activates the event log provider.
            var running = listener.RunAsync();
            EventLog.WriteEntry("SystemNotificationTests", "an entry", EventLogEntryType.Error);

            var e = await received.Task.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(0, e.InstanceId);
            Assert.NotEqual(default, e.DeliveryTime);

            listener.Stop();
            await running.WaitAsync(TimeSpan.FromSeconds(5));
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public async Task StopAndDisposeCalledTogetherBothReturnWhenTheRunningListenerLeaves()
    {
        var (agent, _) = AgentRunner.Run(UserProcessWildcard, current: true);
        try
        {
            var sns = agent.FindPluginByType<ISystemNotificationSupport>();
            using var inCallback = new ManualResetEventSlim();
            using var gate = new ManualResetEventSlim();
            var listener = sns.GetEventListener<EventLogChangedEvent>(_ => { inCallback.Set(); gate.Wait(); }, ApplicationLogEntry0);
            var running = listener.RunAsync();
            EventLog.WriteEntry("SystemNotificationTests", "an entry", EventLogEntryType.Error);
            Assert.True(inCallback.Wait(TimeSpan.FromSeconds(10)));

            // Both wait for the loop, which leaves once the callback returns.
            var stop = Task.Run(listener.Stop);
            var dispose = Task.Run(listener.Dispose);
            await Task.Delay(200);
            gate.Set();

            await Task.WhenAll(stop, dispose).WaitAsync(TimeSpan.FromSeconds(5));
            await running.WaitAsync(TimeSpan.FromSeconds(5));
        }
        finally
        {
            agent.StopThread();
        }
    }

    [Fact]
    public void RegistrationRefusesUnprovidedEventsMissingArgumentsAndASecondCallbackAndKeepsListenersToDispose()
    {
        var (agent, _) = AgentRunner.Run(UserProcessWildcard, current: true);
        try
        {
            var sns = agent.FindPluginByType<ISystemNotificationSupport>();

            // No default provider gives device state events.
            Assert.Throws<ArgumentException>(() => sns.RegisterEvent<DeviceStateChangedEvent>(_ => { }));
            // The event log provider needs the entries to watch.
            Assert.Throws<DtpException>(() => sns.RegisterEvent<EventLogChangedEvent>(OnEntry));

            sns.RegisterEvent<EventLogChangedEvent>(OnEntry, ApplicationLogEntry0);
            Assert.Throws<ArgumentException>(() => sns.RegisterEvent<EventLogChangedEvent>(OnEntry, ApplicationLogEntry0));
            sns.DeregisterEvent<EventLogChangedEvent>(OnEntry);
            Assert.Throws<DtpException>(() => sns.DeregisterEvent<EventLogChangedEvent>(OnEntry));

            // A listener is released by disposing it, not by deregistering its callback.
            var listener = sns.GetEventListener<EventLogChangedEvent>(OnEntry, ApplicationLogEntry0);
            Assert.Throws<DtpException>(() => sns.DeregisterEvent<EventLogChangedEvent>(OnEntry));
            Assert.Throws<ArgumentException>(() => listener.SetMaximumNumberOfCachedEvent(0));
            listener.Dispose();
            sns.RegisterEvent<EventLogChangedEvent>(OnEntry, ApplicationLogEntry0);
        }
        finally
        {
            agent.StopThread();
        }
    }
}
