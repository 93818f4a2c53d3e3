using Torritix.Client.Framework.Plugin.Scheduler;
using Torritix.Client.Framework.Plugin.Scheduler.Interfaces;
using Torritix.Tests.Framework;

namespace Torritix.Tests.ClientFramework;

public class SchedulerTests
{
    [Fact]
    public void TaskBuiltToRunNowRunsItsActionOnceStarted()
    {
        var (agent, log) = AgentRunner.Run(["Torritix.Client.Framework.Plugin.Scheduler.dll"]);
        var ran = new TaskCompletionSource<SchedulerInvocationDetails>();
        using var task = new ScheduleTaskBuilder("test")
            .RepeatEvery(1, RepeatUnit.Second)
            .RunNow()
            .PerformTask(details => ran.TrySetResult(details))
            .Build(agent);

        task.Start();

        Assert.True(ran.Task.Wait(TimeSpan.FromSeconds(10)));
        Assert.Equal(ExecutionType.Normal, ran.Task.Result.ExecutionType);
        // The plugin needs Windows' system events to start, so here it refuses tasks.
        Assert.Contains("Plugin Scheduler (Torritix.Client.Framework.Plugin.Scheduler.SchedulerPlugin) constructed", log);
        agent.StopThread();
    }

    [Fact]
    public void BuilderRefusesATaskWithoutAnAction()
    {
        Assert.Throws<InvalidOperationException>(() => new ScheduleTaskBuilder("test").RunNow().Build(null));
    }
}
