using Newtonsoft.Json;
using Torritix.Client.Framework.Agent;
using Torritix.DTM.Workflow;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.Workflow;

/// <summary>
/// The RENLABEX workflow data manager (104) and orchestrator data manager (146) as the TechHub service loads
/// them: off Windows their base (BaseDataManager) reads the registry key of its product in its constructor,
/// so both fail to construct.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class WorkflowDataManagerTests
{
    [Fact]
    public void ServiceAgentTriesToConstructBothDataManagers()
    {
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.RENLABEX.Workflow.dll", "Torritix.RENLABEX.Orchestration.dll"],
            adhoc: true, current: true);
        try
        {
            Assert.Contains("Plugin Workflow Data Manager Plugin (Torritix.RENLABEX.Workflow.WorkflowDataManager) failed to construct: System.NotSupportedException", log);
            Assert.Contains("(Torritix.RENLABEX.Orchestration.OrchestratorDataManager) failed to construct: System.NotSupportedException", log);
            Assert.Contains("BaseDataManager.get_SubAgentKey()", log);
        }
        finally
        {
            agent.StopThread();
            AgentInstance.Current = previous;
        }
    }

    /// <summary>
    /// The data manager stores a workflow's status as its ToJson text and reads it back with type names.
    /// </summary>
    [Fact]
    public void StatusReadBackFromItsJsonKeepsItsKindAndMessage()
    {
        var json = new WorkflowFailedStatus("disk full").ToJson();

        var status = (WorkflowStatus)JsonConvert.DeserializeObject(json, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All })!;

        Assert.IsType<WorkflowFailedStatus>(status);
        Assert.Equal("WorkflowFailedStatus: disk full", status.ToString());
    }

    [Fact]
    public void ObserverSwallowsAClientCallbackThatThrows()
    {
        using var agent = new ProcessAgent();
        var provider = new ThrowingProvider();
        var observer = new WorkflowObserver(ClientAppId.New(), provider, DtpLog.Create("WorkflowTests"));

        observer.OnNext(new WorkflowStatusChangeEventArgs(WorkflowId.New(), new WorkflowRunningStatus()));

        Assert.Equal(1, provider.Calls);
        Assert.Contains("An exception was thrown by a client callback: System.InvalidOperationException: client failed", agent.Log);
    }

    private sealed class ThrowingProvider : IWorkflowObserverActionProvider<WorkflowStatusChangeEventArgs>
    {
        public int Calls;

        public void WorkflowStatusChanged(WorkflowStatusChangeEventArgs args)
        {
            Calls++;
            throw new InvalidOperationException("client failed");
        }
    }
}
