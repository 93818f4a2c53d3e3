using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.Scheduler;
using Torritix.Client.Framework.Plugin.Scheduler.Interfaces;
using Torritix.Tests.Collectors;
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
        Assert.Contains("Plugin Scheduler (Torritix.Client.Framework.Plugin.Scheduler.SchedulerPlugin) constructed", log);
        agent.StopThread();
    }

    [Fact]
    public void TaskStoppedDuringARunRunsItsActionAgainOnceStarted()
    {
        var running = new ManualResetEventSlim();
        var release = new ManualResetEventSlim();
        var runs = 0;
        var task = new ScheduleTaskBuilder("test")
            .RepeatEvery(1, RepeatUnit.Second)
            .RunNow()
            .PerformTask(_ =>
            {
                if (Interlocked.Increment(ref runs) == 1)
                {
                    running.Set();
                    release.Wait();
                }
            })
            .Build(null);
        task.Start();
        Assert.True(running.Wait(TimeSpan.FromSeconds(10)));

        // Stop waits for the running action, so it is called on its own thread until the action is let go.
        var stopping = Task.Run(task.Stop);
        Thread.Sleep(200);
        release.Set();
        Assert.True(Task.WhenAny(stopping).Wait(TimeSpan.FromSeconds(10)));
        Thread.Sleep(200);

        task.Start();

        var until = DateTime.UtcNow.AddSeconds(10);
        while (Volatile.Read(ref runs) < 2 && DateTime.UtcNow < until)
        {
            Thread.Sleep(50);
        }

        Assert.True(Volatile.Read(ref runs) >= 2);
        task.Stop();
    }

    [Fact]
    public void StopDuringARunReturnsOnceTheActionEndsAndTheRunStillCompletes()
    {
        var running = new ManualResetEventSlim();
        var release = new ManualResetEventSlim();
        var completed = 0;
        var task = new ScheduleTaskBuilder("test")
            .RepeatEvery(1, RepeatUnit.Second)
            .RunNow()
            .PerformTask(_ =>
            {
                running.Set();
                release.Wait();
            })
            .Build(null);
        task.TaskCompleted += (_, _) => Interlocked.Increment(ref completed);
        task.Start();
        Assert.True(running.Wait(TimeSpan.FromSeconds(10)));

        // Stop waits for the running action on its own thread, while the timer thread ends the run.
        var stopping = Task.Run(task.Stop);
        Thread.Sleep(200);
        release.Set();

        Assert.True(stopping.Wait(TimeSpan.FromSeconds(10)));
        Thread.Sleep(200);
        Assert.Equal(1, Volatile.Read(ref completed));
    }

    [Fact]
    public void TaskStoppedDuringARunIsNotScheduledAgain()
    {
        var running = new ManualResetEventSlim();
        var release = new ManualResetEventSlim();
        var saves = 0;
        var agent = CableCollectorTests.Fake<IAgent>.Create(method =>
        {
            if (method.Name == nameof(IAgent.SecureDataSave))
            {
                Interlocked.Increment(ref saves);
            }
            return null;
        });
        var task = new ScheduleTaskBuilder("test")
            .RepeatEvery(1, RepeatUnit.Second)
            .RunNow()
            .PerformTask(_ =>
            {
                running.Set();
                release.Wait();
            })
            .Build(agent);
        task.Start();
        Assert.True(running.Wait(TimeSpan.FromSeconds(10)));

        // Stop waits for the running action on its own thread, while the timer thread ends the run.
        var stopping = Task.Run(task.Stop);
        Thread.Sleep(200);
        release.Set();
        Assert.True(stopping.Wait(TimeSpan.FromSeconds(10)));
        Thread.Sleep(200);

        // Each scheduling saves the next run time, so a stopped task saves no more.
        var savesAfterStop = Volatile.Read(ref saves);
        Thread.Sleep(3000);
        Assert.Equal(savesAfterStop, Volatile.Read(ref saves));
        task.Dispose();
    }

    [Fact]
    public void CatchUpRunsOnlyTheSlotsAfterTheStoredTime()
    {
        // Hourly from midnight, with the start of the last hour but one stored, so the slots missed
        // are the stored one and the start of this hour.
        var now = DateTime.Now;
        var stored = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0, DateTimeKind.Local).AddHours(-1);
        var agent = CableCollectorTests.Fake<IAgent>.Create(method =>
            method.Name == nameof(IAgent.SecureDataLoad) ? new DateTimeOffset(stored).ToUnixTimeSeconds().ToString() : null);
        var runs = new List<DateTime>();
        using var task = new ScheduleTaskBuilder("test")
            .At(TimeSpan.Zero)
            .RepeatEvery(1, RepeatUnit.Hour)
            .PerformTask(details => runs.Add(details.IntendedExecutionTimeUTC))
            .Build(agent);

        task.Start();

        Assert.Equal([stored.ToUniversalTime(), stored.AddHours(1).ToUniversalTime()], runs);
    }

    [Fact]
    public void ActionCanRecalculateRunTimesWhileAnotherThreadWaitsForAllTasks()
    {
        var (agent, _) = AgentRunner.Run(["Torritix.Client.Framework.Plugin.Scheduler.dll"]);
        var scheduler = agent.FindPluginByType<IScheduler>();
        var running = new ManualResetEventSlim();
        var release = new ManualResetEventSlim();
        var task = new ScheduleTaskBuilder("waited")
            .RepeatEvery(1, RepeatUnit.Second)
            .RunNow()
            .PerformTask(_ =>
            {
                running.Set();
                release.Wait();
                scheduler.RecalculateNextRunTime();
            })
            .Build(agent);
        scheduler.AddTask(task);
        Assert.True(running.Wait(TimeSpan.FromSeconds(10)));

        var waiting = Task.Run(scheduler.WaitForAllTasks);
        var until = DateTime.UtcNow.AddSeconds(10);
        while (!AgentRunner.ReadLog(agent).Contains("Waiting for all the ScheduleTask to complete") && DateTime.UtcNow < until)
        {
            Thread.Sleep(50);
        }

        release.Set();
        Assert.True(waiting.Wait(TimeSpan.FromSeconds(10)));
        agent.StopThread();
    }

    [Fact]
    public void BuilderRefusesATaskWithoutAnAction()
    {
        Assert.Throws<InvalidOperationException>(() => new ScheduleTaskBuilder("test").RunNow().Build(null));
    }
}
