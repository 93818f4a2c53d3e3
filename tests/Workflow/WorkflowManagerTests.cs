using Torritix.Client.Framework.Agent;
using Torritix.DTM.Workflow;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.Tests.Framework;
using Torritix.Tests.Instrumentation;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Workflow;

/// <summary>
/// 084: the DTM workflow manager beside the TechHub service. It requires the workflow data manager (104), which off
/// Windows fails to construct (its base reads the product's registry key), so the agent tries the manager behind it
/// and leaves it out; its requests wait until it has found a data manager.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class WorkflowManagerTests
{
    [Fact]
    public void ServiceAgentTriesTheManagerBehindItsDataManager()
    {
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.DTM.Workflow.Manager.dll", "Torritix.RENLABEX.Workflow.dll"],
            adhoc: true, current: true);
        agent.StopThread();
        AgentInstance.Current = previous;
        Assert.Contains("Plugin Workflow Data Manager Plugin (Torritix.RENLABEX.Workflow.WorkflowDataManager) failed to construct", log);
        Assert.Contains("Plugin Workflow Manager Plugin not created: the plugin {3C9306B7-CFBE-4936-8B45-B60C8ACA7EDC} that it requires is not loaded", log);
    }

    [Fact]
    public async Task CreatingAWorkflowWaitsForTheDataManager()
    {
        using var process = new ProcessAgent();
        using var manager = new WorkflowManager(process.Agent);
        manager.OnStartPlugin();
        using var wait = new CancellationTokenSource(TimeSpan.FromMilliseconds(200));

        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => manager.CreateWorkflowAsync(ClientAppId.New(),
            new ClientInformation(ClientAppId.New(), "Tests", "1.0"), "{}", wait.Token));
    }

    [Fact]
    public async Task TheTransmissionHelperTellsItsSubscribersOfAStatusUpdate()
    {
        IObserver<Torritix.TechHub.Common.PluginInterfaces.Transmission.TransmissionStatus> observer = null;
        var handler = Fake<Torritix.TechHub.Transmission.IClientRequestHandler>.Create((name, args) => name switch
        {
            nameof(Torritix.TechHub.Transmission.IClientRequestHandler.RegisterAsync) => Task.FromResult(true),
            nameof(Torritix.TechHub.Transmission.IClientRequestHandler.RegisterObserverAsync) => Task.FromResult(observer = (IObserver<Torritix.TechHub.Common.PluginInterfaces.Transmission.TransmissionStatus>)args[1]),
            _ => null,
        });
        var helper = new TransmissionHelper(handler, null, null);
        TransmissionNotificationEventArgs seen = null;
        helper.TransmissionStateChanged += (_, e) => seen = e;
        await helper.RegisterAsync(ClientAppId.New(), default);

        var id = TransmissionId.New();
        observer.OnNext(new(id, Torritix.TechHub.Common.Transmitter.Audit, TransmissionState.Completed));

        Assert.NotNull(seen);
        Assert.Equal((id, Torritix.TechHub.Common.Transmitter.Audit, TransmissionState.Completed), (seen.Id, seen.Transmitter, seen.State));
    }

    [Fact]
    public async Task TheTransmissionHelperHoldsNoRegistrationTheServiceRefused()
    {
        var accept = false;
        var handler = Fake<Torritix.TechHub.Transmission.IClientRequestHandler>.Create((name, args) => name switch
        {
            nameof(Torritix.TechHub.Transmission.IClientRequestHandler.RegisterAsync) => Task.FromResult(accept),
            nameof(Torritix.TechHub.Transmission.IClientRequestHandler.RegisterObserverAsync) => Task.FromResult((IObserver<Torritix.TechHub.Common.PluginInterfaces.Transmission.TransmissionStatus>)args[1]),
            _ => null,
        });
        var helper = new TransmissionHelper(handler, null, null);
        var app = ClientAppId.New();

        Assert.False(await helper.RegisterAsync(app, default));
        Assert.False(helper.IsRegistered(app));
        accept = true;
        Assert.True(await helper.RegisterAsync(app, default));
    }
}
