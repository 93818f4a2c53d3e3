using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

namespace Torritix.TechHub.Common
{
    /// <summary>
    /// A scheduled queue is a time driven queue container, where items can be enqueued with an expected action time
    /// and will be returned after that time has reach within some accuracy that is tunable through the loop interval
    /// </summary>
    /// <typeparam name="T">The data type of the data within the queue</typeparam>
    public class ScheduledQueue<T> : IScheduledQueue<T>
        where T : class
    {
        public event ScheduledItemHandler<T>? QueueItemAvailable;
        public event QueueLoopOccurred? QueueLoop;

        /// <summary>
        /// Check if the queue is started and running
        /// </summary>
        public bool IsStarted { get; private set; } = false;

        /// <summary>
        /// Sorted list of queue items, always ordered by time so the smallest items are closer to the head of the list
        /// </summary>
        private readonly SortedList<DateTimeOffset, List<T>> _dataQueue = [];
        private CancellationTokenSource _cts = new();

        /// <summary>
        /// Pulse monitor lock object to synchronize thread blocking and enforce thread safety
        /// </summary>
        private readonly object _queueSync = new();

        /// <summary>
        /// The task for the background event loop that processes time events
        /// </summary>
        private Task? _loopTask = null;

        /// <summary>
        /// Creates a scheduled queue object
        /// </summary>
        public ScheduledQueue()
        {
        }

        public void StartMonitor(TimeSpan loopInterval, bool runLoopAsInteractiveUser)
        {
            StartMonitor(loopInterval, null, new TimeManager(), runLoopAsInteractiveUser);
        }

        /// <summary>
        /// Starts the monitor loop which will monitor the next <see cref="QueueItem"/> in the queue, waiting for it to reach
        /// its <see cref="QueueItem.ActionTime"/>, before emitting the <see cref="QueueItemAvailable"/> event
        /// </summary>
        /// <param name="loopInterval">How often to loop when checking the schedule</param>
        /// <param name="loopPrereq">Prerequisite check that must be true before the queue can be inspected</param>
        /// <param name="runLoopAsInteractiveUser">Whether or not to startup the loop with the context of an interactive user session. Requires admin permission</param>
        /// <exception cref="InvalidOperationException"></exception>
        public void StartMonitor(TimeSpan loopInterval, Func<Task<bool>>? loopPrereq, ITimeManager timeManager, bool runLoopAsInteractiveUser)
        {
            // A previous Stop leaves _cts null, so restarting needs a new source.
            if (_cts is null)
            {
                _cts = new CancellationTokenSource();
            }

            // Impersonation is only attempted on Windows; asking for it elsewhere throws before
            // IsStarted is set.
            _loopTask = OperatingSystem.IsWindows() && runLoopAsInteractiveUser
                ? UserImpersonator.RunAsLoggedOnUser(() => MonitorQueueAsync(loopInterval, loopPrereq, timeManager, _cts.Token), true)
                : runLoopAsInteractiveUser
                    ? throw new InvalidOperationException($"Cannot run the loop as user on a non-windows platform")
                    : MonitorQueueAsync(loopInterval, loopPrereq, timeManager, _cts.Token);
            IsStarted = true;
        }

        /// <summary>
        /// Stops the monitoring event loop
        /// </summary>
        /// <param name="ct">A cancellation token to cancel waiting for the loop to exit</param>
        /// <exception cref="InvalidOperationException"></exception>
        public void Stop(CancellationToken ct)
        {
            if (_loopTask is null)
            {
                throw new InvalidOperationException($"Cannot stop a queue that has not been started");
            }
            // Cancel before pulsing so the woken loop sees the token and exits instead of waiting
            // again.
            _cts?.Cancel();
            _cts?.Dispose();
            // Nulling the source lets a later StartMonitor create a fresh one, since a cancelled
            // source cannot be reused.
            _cts = null;
            //pulse the loop so it won't have to wait for another item to happen, and it will abort
            lock (_queueSync)
            {
                Monitor.Pulse(_queueSync);
            }
            //wait for the loop to exit
            _loopTask.Wait(ct);
            IsStarted = false;
        }

        /// <summary>
        /// Adds an item to the queue with the specified action time (when it should be released from the queue)
        /// </summary>
        /// <param name="expectedActionTime">When the <paramref name="data"/> should be considered "fireable"</param>
        /// <param name="data">The data within the queue item</param>
        public void Enqueue(DateTimeOffset expectedActionTime, T data)
        {
            ArgumentNullException.ThrowIfNull(data, nameof(data));

            lock (_queueSync)
            {
                // Items sharing an action time share one bucket; TryAdd leaves an existing bucket
                // untouched, so duplicates of the same item are kept side by side.
                _dataQueue.TryAdd(expectedActionTime, []);
                _dataQueue[expectedActionTime].Add(data);
                // Wakes the loop if it is blocked on an empty queue.
                Monitor.Pulse(_queueSync);
            }
        }

        /// <summary>
        /// Removes an item from the queue with the specified predicate
        /// </summary>
        /// <param name="predicate">A method to determine which item to remove</param>
        public void RemoveWhere(Func<T, bool> predicate)
        {
            ArgumentNullException.ThrowIfNull(predicate, nameof(predicate ));
            lock (_queueSync)
            {
                // Matches are collected first because removing while enumerating the buckets would
                // invalidate the enumeration. Emptied buckets stay until CleanQueue runs.
                var removeList = _dataQueue.SelectMany(kvp => kvp.Value.Where(predicate).Select(x => (TimeStamp: kvp.Key, Data: x))).ToList();
                foreach (var item in removeList)
                {
                    // List.Remove drops only the first equal item, so equal duplicates in one
                    // bucket are each matched and removed once per match.
                    _dataQueue[item.TimeStamp].Remove(item.Data);
                }
            }
        }

        /// <summary>
        /// Monitors data queue
        /// </summary>
        /// <returns>An awaitable task that blocks execution</returns>
        private async Task MonitorQueueAsync(TimeSpan loopInterval, Func<Task<bool>>? loopPrereq, ITimeManager timeManager, CancellationToken ct)
        {
            try
            {
                // The timer gates every pass, so a due item is released up to one loopInterval
                // after its action time (e.g. 5 s interval, item due at 12:00:01, released at
                // about 12:00:05).
                using var timer = new PeriodicTimer(loopInterval);
                while (await timer.WaitForNextTickAsync(ct))
                {
                    // Block the loop and wait for queue items to be available
                    // Use a lock and condition to wait for items
                    lock (_queueSync)
                    {
                        // Blocks with no timeout while the queue is empty; only Enqueue or Stop
                        // pulses the monitor, so Stop must cancel before pulsing or the loop waits
                        // again.
                        while (!_dataQueue.Any())
                        {
                            ct.ThrowIfCancellationRequested();
                            // Monitor.Wait releases the lock while blocked, which lets Enqueue
                            // take it and pulse.
                            Monitor.Wait(_queueSync);
                        }
                    }
                    try
                    {
                        ct.ThrowIfCancellationRequested();
                        // The listener sees wall-clock UTC, not the injected time manager's clock.
                        await (QueueLoop?.SafeInvoke<Task>(DateTimeOffset.UtcNow) ?? Task.CompletedTask);
                        // A false or failing prerequisite skips this tick; items stay queued for
                        // the next one.
                        if (loopPrereq is not null && !await loopPrereq.SafeInvoke<Task<bool>>())
                        {
                            continue;
                        }
                        lock (_queueSync)
                        {
                            // The queue may have been drained by TryPopWhere or RemoveWhere since
                            // the wait above.
                            if (_dataQueue.Count == 0)
                            {
                                continue;
                            }
                        }
                        // Release times are compared against the injected clock, so tests can
                        // control which items are due.
                        var nowDate = timeManager.GetCurrentUtcTime();

                        //clean the queue of empty entries to reduce any perpetual looping
                        CleanQueue();

                        // Keys strictly earlier than now are due; an item scheduled exactly at now
                        // waits one more tick.
                        if (!TryGetPastDataUnitCollection(nowDate, out List<QueueItem>? pastDataUnits))
                        {
                            continue;
                        }

                        foreach(QueueItem item in pastDataUnits!)
                        {
                            // Listeners run outside the lock and in action-time order; an
                            // exception here abandons the remaining popped items, which are
                            // already out of the queue.
                            await (QueueItemAvailable?.SafeInvoke<Task>(item.ActionTime, item.Data) ?? Task.CompletedTask);
                        }
                    }
                    catch (OperationCanceledException oce) when (oce.CancellationToken == ct)
                    {
                        //this is thrown when the ct.ThrowIfCancellationRequested is called
                        //and is expected
                        return;
                    }
                    catch (Exception)
                    {
                        //ignored since what we want to happen is for this to keep
                        //checking
                    }
                }
            }
            catch (OperationCanceledException oce) when (oce.CancellationToken == ct)
            {
                return;
            }
        }

        /// <summary>
        /// Pops an item off the queue that matches a predicate, or fails and returns false
        /// </summary>
        /// <param name="predicate">A predicate to attempt to match against entries in the queue</param>
        /// <param name="item">The data that was returned and removed from the queue</param>
        public bool TryPopWhere(Func<T, bool> predicate, out (DateTimeOffset, T) item)
        {
            item = default;
            lock (_queueSync)
            {
                // Empty buckets may linger between cleanups, so they are ignored when picking the
                // head.
                if (!_dataQueue.Any(kvp => kvp.Value.Any()))
                {
                    return false;
                }
                var nextAvailable = _dataQueue
                    .Where(kvp => kvp.Value.Any())
                    .Min(kvp => kvp.Key);
                T? dataUnit = _dataQueue[nextAvailable]
                    .FirstOrDefault(predicate);
                if (dataUnit is null)
                {
                    return false;
                }
                try
                {
                    _dataQueue[nextAvailable].Remove(dataUnit);
                }
                catch
                {
                    //eat the exception
                    return false;
                }
                item = (nextAvailable, dataUnit);
                return true;
            }

        }

        /// <summary>
        /// Counts the amount of items in the given bucket
        /// </summary>
        /// <param name="bucket">The timebucket to count</param>
        /// <returns>The count of items in the bucket</returns>
        public int CountBucket(DateTimeOffset bucket)
        {
            lock (_queueSync)
            {
                if (_dataQueue.TryGetValue(
                    bucket,
                    out var list))
                {
                    return list.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Counts the number of items in the entire queue
        /// </summary>
        /// <returns>The count of items in the queue</returns>
        public int Count()
        {
            lock (_queueSync)
            {
                return _dataQueue.Sum(b => b.Value.Count);
            }
        }

        /// <summary>
        /// Reads all items in the queue
        /// </summary>
        public IEnumerator<KeyValuePair<DateTimeOffset, List<T>>> GetEnumerator()
        {
            SortedList<DateTimeOffset, List<T>>? clone = null;
            lock (_queueSync)
            {
                // The copy is taken under the lock so callers can enumerate without blocking the
                // queue, but the bucket lists themselves are shared with the live queue.
                clone = new(_dataQueue);
            }
            return clone.GetEnumerator();
        }

        /// <summary>
        /// Reads all items in the queue
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #region Privates

        private void CleanQueue()
        {
            lock (_queueSync)
            {
                //remove any empty collections
                //this keeps the head of the list pointing to a valid target, rather than an empty bucket that will take
                //several checks to clear
                var removeKeys = _dataQueue.Where(kvp => !kvp.Value.Any()).Select(kvp => kvp.Key).ToList();
                foreach(var badValue in removeKeys)
                {
                    _dataQueue.Remove(badValue);
                }
            }
        }

        /// <summary>
        /// Tries to safely get all past data items up to the current date
        /// </summary>
        /// <param name="currentTime">The current time clock</param>
        /// <param name="pastDataUnits">All past data units</param>
        /// <returns>True, if there were values to pop off and expire the queue, false otherwise</returns>
        private bool TryGetPastDataUnitCollection(DateTimeOffset currentTime, out List<QueueItem>? pastDataUnits)
        {
            lock (_queueSync)
            {
                pastDataUnits = [];
                // Keys are gathered first because removing from the sorted list during the Where
                // would break enumeration.
                var clone = _dataQueue.Where(kvp => kvp.Key < currentTime).Select(kvp => kvp.Key).ToList();
                if (!clone.Any())
                {
                    return false;
                }

                foreach (var timestamp in clone)
                {
                    if (_dataQueue.Remove(timestamp, out var val))
                    {
                        pastDataUnits.AddRange(val.Select(d => new QueueItem(timestamp, d)));
                    }
                }
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Placeholder for queue items, even though the sorted list is using keys and indices to sort the objects
        /// </summary>
        private record QueueItem(DateTimeOffset ActionTime, T Data);
    }
}
