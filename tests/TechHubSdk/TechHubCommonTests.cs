using Newtonsoft.Json;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Utilities.Helpers;

namespace Torritix.Tests.TechHubSdk;

/// <summary>
/// 101 (Torritix.TechHub.Common_NET): the scheduled queue that holds work until its time, time ranges, and the
/// bridge from async to sync code.
/// </summary>
public class TechHubCommonTests
{
    private static readonly TimeSpan Loop = TimeSpan.FromMilliseconds(20);
    private static readonly TimeSpan Patience = TimeSpan.FromSeconds(10);

    [Fact]
    public async Task ScheduledQueueReleasesDueItemsInTimeOrderAndKeepsLaterOnes()
    {
        var queue = new ScheduledQueue<string>();
        var now = DateTimeOffset.UtcNow;
        queue.Enqueue(now.AddMinutes(-1), "second");
        queue.Enqueue(now.AddHours(1), "later");
        queue.Enqueue(now.AddMinutes(-2), "first");
        queue.Enqueue(now.AddMinutes(-1), "third");
        var released = new List<(DateTimeOffset, string)>();
        var allDue = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        queue.QueueItemAvailable += (time, item) =>
        {
            lock (released)
            {
                released.Add((time, item));
                if (released.Count == 3)
                {
                    allDue.TrySetResult();
                }
            }

            return Task.CompletedTask;
        };

        queue.StartMonitor(Loop, runLoopAsInteractiveUser: false);
        Assert.True(queue.IsStarted);
        await allDue.Task.WaitAsync(Patience);
        queue.Stop(CancellationToken.None);

        Assert.Equal(new[] { (now.AddMinutes(-2), "first"), (now.AddMinutes(-1), "second"), (now.AddMinutes(-1), "third") }, released);
        Assert.Equal(1, queue.Count());
        Assert.Equal(1, queue.CountBucket(now.AddHours(1)));
        Assert.False(queue.IsStarted);
    }

    [Fact]
    public async Task ScheduledQueueHoldsDueItemsWhileItsPrerequisiteFails()
    {
        var queue = new ScheduledQueue<string>();
        queue.Enqueue(DateTimeOffset.UtcNow.AddMinutes(-1), "due");
        var online = false;
        var loops = 0;
        var looped = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        var released = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        queue.QueueLoop += _ =>
        {
            if (Interlocked.Increment(ref loops) == 3)
            {
                looped.TrySetResult();
            }

            return Task.CompletedTask;
        };
        queue.QueueItemAvailable += (_, item) =>
        {
            released.TrySetResult(item);
            return Task.CompletedTask;
        };

        queue.StartMonitor(Loop, () => Task.FromResult(Volatile.Read(ref online)), new TimeManager(), runLoopAsInteractiveUser: false);
        await looped.Task.WaitAsync(Patience);
        Assert.False(released.Task.IsCompleted);
        Assert.Equal(1, queue.Count());

        Volatile.Write(ref online, true);
        Assert.Equal("due", await released.Task.WaitAsync(Patience));
        queue.Stop(CancellationToken.None);
        Assert.Equal(0, queue.Count());
    }

    [Fact]
    public void ScheduledQueuePopsFromTheEarliestBucketAndRefusesABadStartOrStop()
    {
        var queue = new ScheduledQueue<string>();
        var hour = DateTimeOffset.UtcNow.AddHours(1);
        queue.Enqueue(hour.AddHours(1), "b");
        queue.Enqueue(hour, "a1");
        queue.Enqueue(hour, "a2");

        Assert.True(queue.TryPopWhere(s => s == "a2", out var popped));
        Assert.Equal((hour, "a2"), popped);
        // Only the earliest bucket that holds items is searched.
        Assert.False(queue.TryPopWhere(s => s == "b", out _));
        queue.RemoveWhere(s => s.StartsWith('a'));
        Assert.True(queue.TryPopWhere(s => s == "b", out popped));
        Assert.Equal((hour.AddHours(1), "b"), popped);
        Assert.Equal(0, queue.Count());

        Assert.Throws<InvalidOperationException>(() => queue.Stop(CancellationToken.None));
        // Running the loop as the signed-in user needs Windows.
        Assert.Throws<InvalidOperationException>(() => queue.StartMonitor(Loop, runLoopAsInteractiveUser: true));
        Assert.False(queue.IsStarted);
        Assert.Throws<ArgumentNullException>(() => queue.Enqueue(hour, null));
    }

    [Fact]
    public void TimeRangeRefusesAStartAfterItsEndAlsoWhenReadFromJson()
    {
        var start = new DateTimeOffset(2024, 3, 1, 0, 0, 0, TimeSpan.FromHours(2));
        var range = new TimeRange(start, start.AddHours(3));
        Assert.Equal(TimeSpan.FromHours(3), range.Duration);
        Assert.Equal(TimeSpan.Zero, new TimeRange(start, start).Duration);

        var utc = range.ToUniversalTime();
        Assert.Equal(TimeSpan.Zero, utc.Start.Offset);
        Assert.Equal(range.Start, utc.Start);
        Assert.Equal(range.End, utc.End);

        var copy = JsonConvert.DeserializeObject<TimeRange>(JsonConvert.SerializeObject(range));
        Assert.Equal(range.Start, copy.Start);
        Assert.Equal(range.End, copy.End);

        Assert.Throws<ArgumentException>(() => new TimeRange(start, start.AddTicks(-1)));
        Assert.Throws<ArgumentException>(() => JsonConvert.DeserializeObject<TimeRange>(
            "{\"Start\":\"2024-03-02T00:00:00+00:00\",\"End\":\"2024-03-01T00:00:00+00:00\"}"));
    }

    [Fact]
    public void SynchronizeWaitsForTheTaskAndSurfacesItsFaultOrCancellation()
    {
        Assert.Equal(42, SyncHelper.Synchronize(Task.Run(async () =>
        {
            await Task.Delay(50);
            return 42;
        }), TimeSpan.FromMilliseconds(10)));

        var fault = Assert.Throws<AggregateException>(() => SyncHelper.Synchronize(Task.FromException(new IOException("disk"))));
        Assert.IsType<IOException>(Assert.Single(fault.InnerExceptions));
        Assert.Throws<OperationCanceledException>(() => SyncHelper.Synchronize(Task.FromCanceled<int>(new CancellationToken(true))));
    }
}
