using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Plugin.Scheduler.Interfaces;
using Torritix.DTM.Orchestration;
using Torritix.Tests.Framework;
using Torritix.Tests.TechHubCommon;

namespace Torritix.Tests.DTM;

/// <summary>
/// 181: the DTM orchestrator beside the TechHub service, which registers its daily windows with the scheduler
/// plugin and runs the windows missed while the device slept when it resumes.
/// </summary>
[Collection(ProcessAgentCollection.Name)]
public class OrchestratorTests
{
    [Fact]
    public void AgentStartsTheOrchestratorBesideTheScheduler()
    {
        var previous = AgentInstance.Current;
        var (agent, log) = AgentRunner.Run(["Torritix.DTM.Orchestration.dll", "Torritix.Client.Framework.Plugin.Scheduler.dll"], current: true);
        agent.StopThread();
        AgentInstance.Current = previous;
        Assert.Contains("Plugin Orchestrator Plugin (Torritix.DTM.Orchestration.Orchestrator) constructed", log);
        Assert.Contains("Plugin Torritix.DTM.Orchestration.Orchestrator started", log);
    }

    [Fact]
    public async Task ResumeRunsOnlyTheWindowsMissedSinceTheEvent()
    {
        using var process = new ProcessAgent();
        var invoked = new List<SchedulerInvocationDetails>();
        using var scheduler = new Scheduler(new RecordingScheduler());
        scheduler.ScheduleMorningEvent(invoked.Add);
        scheduler.ScheduleMiddayEvent(invoked.Add);
        scheduler.ScheduleMidnightEvent(invoked.Add);

        var resumed = DateTime.UtcNow.AddMinutes(-1);
        await scheduler.InvokeRegularServiceWindows(resumed, true);
        Assert.All(invoked, i => Assert.True(i.IntendedExecutionTimeUTC >= resumed));

        invoked.Clear();
        await scheduler.InvokeRegularServiceWindows(DateTime.UtcNow.AddDays(-1), true);
        Assert.Equal(3, invoked.Count);
        Assert.All(invoked, i => Assert.Equal(ExecutionType.Missed, i.ExecutionType));
        Assert.All(invoked, i => Assert.InRange(i.IntendedExecutionTimeUTC, DateTime.UtcNow.AddDays(-1), DateTime.UtcNow));
    }

    private sealed class RecordingScheduler : IScheduler
    {
        public void AddTasks(IEnumerable<IScheduledTask> taskList) { }
        public void AddTask(IScheduledTask task) { }
        public void WaitForAllTasks() { }
        public void RecalculateNextRunTime() { }
    }
}
