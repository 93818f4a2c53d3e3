/*
 * Runs a configured action on a repeating schedule aligned to a local time of day, and catches up
 * runs that fell due while it was stopped. Start loads the next due time saved through the agent,
 * runs any overdue slots, and then arms a one-shot timer. Each tick runs the action and re-arms
 * the timer for the following slot, saving that slot's time. Each run is a Task that the calling
 * thread waits on. Stop and Dispose cancel the shared token source and clear the completed-run
 * mark, and Start swaps in a fresh token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.Scheduler.Interfaces;
using Microsoft.Win32;
using Timer = System.Timers.Timer;

namespace Torritix.Client.Framework.Plugin.Scheduler
{
    /// <summary>
    /// Set LocalTimeOfDay, RepeatUnitOfTime, RepeatInterval and TaskAction before Start, because
    /// scheduling reads them each time it computes a slot.
    /// </summary>
    internal class ScheduledTask : IScheduledTask, IDisposable
    {
        /// <summary>
        /// Stop and Dispose cancel it. While it is cancelled, new runs are blocked because each
        /// Task is built with it, and ScheduleNextExecution does not re-arm the timer.
        /// </summary>
        private CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();
        private readonly string _taskName;
        private readonly IAgent _agent;
        /// <summary>
        /// Guards the token swap in Start and the whole of ScheduleNextExecution, so a reschedule
        /// cannot interleave with a token replacement.
        /// </summary>
        private readonly object _executionLock = new object();
        /// <summary>
        /// A one-shot timer (AutoReset false) that ScheduleNextExecution re-arms after each run;
        /// Stop sets it to null.
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// The run in progress. ExecuteTask sets and clears it, and Stop and Dispose read it to
        /// wait on that run.
        /// </summary>
        private Task _currentTask;
        /// <summary>
        /// The next slot in UTC, and also the point CalculateNextExecutionTimeUtc steps forward
        /// from.
        /// </summary>
        private DateTime? _nextExecutionTimeUtc;
        /// <summary>
        /// Set when a run completes; while it is set, Start returns early.
        /// </summary>
        private DateTime? _lastExecutedTimeUtc;
        /// <summary>
        /// The storage key for the saved next due time, built from the task name so that each name
        /// gets its own entry.
        /// </summary>
        private readonly string _nextExecutionTimeIdentifier;
        private bool _disposed;
        /// <summary>
        /// The wall-clock time of day, in local time, that slots are aligned to.
        /// </summary>
        public TimeSpan LocalTimeOfDay { get; set; }
        public RepeatUnit RepeatUnitOfTime { get; set; }
        public TaskAction TaskAction { get; set; }
        /// <summary>
        /// The step between slots. It must be positive, or the stepping loops in
        /// CalculateNextExecutionTimeUtc and GetTimePeriods never advance.
        /// </summary>
        public TimeSpan RepeatInterval { get; set; }
        /// <summary>
        /// No slot at or after this UTC time is armed, and a tick at or after it does not run.
        /// </summary>
        public DateTime? EndTimeUTC { get; set; }
        /// <summary>
        /// Raised after each run whose Task reached RanToCompletion, which includes runs where the
        /// action threw, because that exception is caught inside the Task.
        /// </summary>
        public event EventHandler TaskCompleted;

        private ILog _log { get; }

        public ScheduledTask(string taskName, IAgent agent, ILog log = null)
        {
            _taskName = taskName;
            _agent = agent;
            this._log = log;
            _nextExecutionTimeIdentifier = _taskName + "-nextexecutionTime";
        }

        public void Start()
        {
            ThrowIfDisposed();
            lock (_executionLock)
            {
                // A Stop during a run leaves the token cancelled, and a cancelled token lets no run
                // start, so Start takes a fresh one.
                if (CancellationTokenSource.IsCancellationRequested)
                {
                    CancellationTokenSource = new CancellationTokenSource();
                }

                // A run has completed since the last Stop, so the schedule is treated as live and
                // nothing is reloaded.
                if (_lastExecutedTimeUtc.HasValue)
                {
                    return;
                }
            }

            // Overdue slots run on the calling thread before Start returns, because ExecuteTask
            // waits for each run.
            RetrieveExecutionTimeAndScheduleNextExecution();
        }

        public Task GetCurrentTask()
        {
            ThrowIfDisposed();
            return _currentTask;
        }

        public void Stop()
        {
            ThrowIfDisposed();
            _log?.Info($"Stopping task \"{ _taskName}\"");
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Elapsed -= TimerElapsed;
                _timer?.Dispose();
                _timer = null;
            }
            // ExecuteTask waits, disposes and clears _currentTask itself on its own thread, so the
            // task is read once here, and the field is left for ExecuteTask to clear.
            var currentTask = _currentTask;
            if (currentTask != null && currentTask.Status == TaskStatus.Running)
            {
                // The action is never given the token, so cancelling only marks the run; Wait
                // still blocks until the action finishes.
                CancellationTokenSource.Cancel();
                currentTask.Wait();
                currentTask.Dispose();
            }
            // Clearing the mark lets the next Start reload the saved time and reschedule.
            // _nextExecutionTimeUtc is kept.
            _lastExecutedTimeUtc = null;
        }

        /// <summary>
        /// Checks the planned time against the current clock. If that time has passed, it runs now
        /// together with any later overdue slots, and in either case the timer is re-armed. Does
        /// nothing unless the timer is armed and a next time is known.
        /// </summary>
        public void ReEvaluateNextExecutionTime()
        {
            ThrowIfDisposed();
            if (_timer == null || !_timer.Enabled || !_nextExecutionTimeUtc.HasValue)
            {
                return;
            }

            _log?.Trace($"{nameof(ReEvaluateNextExecutionTime)}: Re-evaluating next execution time for task \"{_taskName}\". " +
                     $"Previously calculated next execution time (in UTC): {_nextExecutionTimeUtc} current UTC `time: {DateTime.UtcNow}");
            RaiseMissedExecutionEvent();
        }

        private void RetrieveExecutionTimeAndScheduleNextExecution()
        {
            try
            {
                var lastExecutionTimeUnixTimeSeconds = RetrieveNextExecutionTimeUtc();
                // A null result, or a value of zero or less, leaves _nextExecutionTimeUtc
                // unchanged, so scheduling starts from the in-memory time or from today's
                // LocalTimeOfDay.
                if (lastExecutionTimeUnixTimeSeconds > 0)
                {
                    _nextExecutionTimeUtc = DateTimeOffset.FromUnixTimeSeconds(lastExecutionTimeUnixTimeSeconds.Value)
                        .DateTime;
                    _log?.Info($"Retrieved next execution time as {TimeZoneInfo.ConvertTimeFromUtc(_nextExecutionTimeUtc.Value, TimeZoneInfo.Local)} for task \"{_taskName}\" from registry.");
                }
                
            }
            catch (Exception ex)
            {
                _log?.Warning(ex, $"Exception received while trying to retrieve last execution time for task \"{_taskName}\".");
            }
            // Reached even when loading failed, so the task still gets scheduled.
            RaiseMissedExecutionEvent();
        }

        private void SaveExecutionTimes()
        {
            try
            {
                if (RepeatUnitOfTime == RepeatUnit.Once)
                {
                    // Cannot reliably save this next execution time to registry, as the task may not run if the system is down. But the same scenario wouldn't happen if this is set to run once over and over
                    return;
                }
                _log?.Info($"Saving next execution time for task \"{_taskName}\" as {_nextExecutionTimeUtc}(UTC) and last execution time as  {_lastExecutedTimeUtc}(UTC)");
                // Stored as Unix seconds in text form, which RetrieveNextExecutionTimeUtc parses
                // back with int.TryParse.
                _agent.SecureDataSave(((DateTimeOffset)_nextExecutionTimeUtc.Value).ToUnixTimeSeconds().ToString(), _nextExecutionTimeIdentifier);
            }
            catch (Exception ex)
            {
                _log?.Warning(ex, $"Exception received while trying to save next execution time for task \"{_taskName}\".");
            }
        }

        private int? RetrieveNextExecutionTimeUtc()
        {
            try
            {
                // Missing data, non-numeric text, a value outside the int range and any load
                // exception all yield null.
                if (int.TryParse((_agent.SecureDataLoad(typeof(string), _nextExecutionTimeIdentifier) as string)!, out var value))
                {
                    return value;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void RaiseMissedExecutionEvent()
        {
            try
            {
                // Overdue means the due time is at or before now. Once tasks never catch up.
                if (RepeatUnitOfTime != RepeatUnit.Once && _nextExecutionTimeUtc.HasValue && DateTime.UtcNow >= _nextExecutionTimeUtc.Value)
                {
                    _log?.Trace($"RaiseMissedExecutionEvent: Task  \"{_taskName}\" Missed execution so executing immediately");
                    // The first catch-up run reports the stored due time itself.
                    ExecuteTask(new SchedulerInvocationDetails { ExecutionType = ExecutionType.Missed, IntendedExecutionTimeUTC = _nextExecutionTimeUtc.Value });

                    // Each extra run is one slot after the stored time, stepping by RepeatInterval
                    // from the local date at LocalTimeOfDay. Slots must fall strictly after the
                    // stored time and strictly before now.
                    // Example: stored day 1 09:00, LocalTimeOfDay 09:00, interval one day, now day
                    // 3 10:00. The extra slots are day 2 09:00 and day 3 09:00, so three runs in
                    // all.
                    foreach (var (fromTime, toTime) in GetTimePeriods(_nextExecutionTimeUtc.Value, DateTime.UtcNow))
                    {
                        ExecuteTask(new SchedulerInvocationDetails { ExecutionType = ExecutionType.Missed, IntendedExecutionTimeUTC = toTime.ToUniversalTime() });
                    }
                }
            }
            finally
            {
                // Scheduling runs whether or not anything was overdue;
                // CalculateNextExecutionTimeUtc then steps past now.
                ScheduleNextExecution();
            }
        }

        /// <summary>
        /// Returns pairs of consecutive local slot times after fromTime and before toTime; the
        /// caller uses only the second of each pair.
        /// </summary>
        private List<Tuple<DateTime, DateTime>> GetTimePeriods(DateTime fromTime, DateTime toTime)
        {
            var timePeriods = new List<Tuple<DateTime, DateTime>>();
            var dateTimeToEvaluate = TimeZoneInfo.ConvertTimeFromUtc(fromTime, TimeZoneInfo.Local);
            // The first candidate is one interval after LocalTimeOfDay on the stored day. Example:
            // interval 6 h, LocalTimeOfDay 00:00, stored 13:00 local; the candidates 06:00 and
            // 12:00 are skipped, so the first slot is 18:00.
            var tomorrowAtSpecificTime = dateTimeToEvaluate.Date.Add(LocalTimeOfDay.Add(RepeatInterval));
            // With an interval shorter than a day, slots at or before the stored time have run.
            while (tomorrowAtSpecificTime <= dateTimeToEvaluate)
            {
                tomorrowAtSpecificTime = tomorrowAtSpecificTime.Add(RepeatInterval);
            }
            var localToTime = TimeZoneInfo.ConvertTimeFromUtc(toTime, TimeZoneInfo.Local);
            while (tomorrowAtSpecificTime < localToTime)
            {
                timePeriods.Add(new Tuple<DateTime, DateTime>(dateTimeToEvaluate, tomorrowAtSpecificTime));
                dateTimeToEvaluate = tomorrowAtSpecificTime;
                tomorrowAtSpecificTime = tomorrowAtSpecificTime.Add(RepeatInterval);
            }

            return timePeriods;
        }

        private void ScheduleNextExecution()
        {
            lock (_executionLock)
            {
                // A Stop or Dispose during a run cancels the token, so the run that ends after it
                // schedules nothing. Start takes a fresh token and schedules again.
                if (CancellationTokenSource.IsCancellationRequested)
                {
                    return;
                }

                // Stepping starts from the previous due time, so the slot grid stays fixed instead
                // of drifting by the length of each run.
                _nextExecutionTimeUtc = CalculateNextExecutionTimeUtc();
                if (_nextExecutionTimeUtc.HasValue)
                {
                    // Saved before the end-time check, so storage holds the next slot even when
                    // that slot will not be armed.
                    SaveExecutionTimes();
                    if (EndTimeUTC.HasValue)
                    {
                        if (DateTime.Compare(_nextExecutionTimeUtc.Value, EndTimeUTC.Value) >= 0)
                        {
                            _log?.Info($"Scheduled end time reached. No more executions will be scheduled for task \"{_taskName}\".");
                            _timer?.Dispose();
                            return;
                        }
                    }

                    var delay = _nextExecutionTimeUtc.Value - DateTime.UtcNow;
                    if (_timer == null)
                    {
                        _timer = new Timer { AutoReset = false };
                        _timer.Elapsed += TimerElapsed;
                        // Clamped to 1 ms because System.Timers.Timer rejects an interval of zero
                        // or less. The next slot is normally at least a second ahead.
                        _timer.Interval = Math.Max(delay.TotalMilliseconds, 1);
                    }
                    else
                    {
                        // Reuses the existing timer: stopping it, setting the interval and
                        // starting it again begins a fresh countdown.
                        _timer.Stop();
                        _timer.Interval = delay.TotalMilliseconds;
                    }

                    _log?.Info($"Task \"{_taskName}\" timer started. Next execution set to happen in {delay:dd\\.hh\\:mm\\:ss\\.fff}");
                    _timer.Start();
                }
            }
        }

        /// <summary>
        /// Steps by RepeatInterval until the time is at least one second ahead. Example:
        /// LocalTimeOfDay 09:00, interval one day, no stored time, now 10:00; today's 09:00 is an
        /// hour behind, so the result is tomorrow 09:00 local, converted to UTC.
        /// </summary>
        private DateTime? CalculateNextExecutionTimeUtc()
        {
            var currentDate = DateTime.Now;
            var nextExecutionTime = _nextExecutionTimeUtc.HasValue
                ? TimeZoneInfo.ConvertTimeFromUtc(_nextExecutionTimeUtc.Value, TimeZoneInfo.Local)
                : new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, LocalTimeOfDay.Hours, LocalTimeOfDay.Minutes, LocalTimeOfDay.Seconds, DateTimeKind.Local);
            while (nextExecutionTime - currentDate < TimeSpan.FromSeconds(1))
            {
                nextExecutionTime = nextExecutionTime.AddTicks(RepeatInterval.Ticks);
            }
            return TimeZoneInfo.ConvertTimeToUtc(nextExecutionTime, TimeZoneInfo.Local);
        }

        /// <summary>
        /// Raised on a thread-pool thread, which stays blocked for the whole run.
        /// </summary>
        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            _timer?.Stop();
            // Checks the end time against the clock again, because the slot was armed before this
            // tick.
            if (EndTimeUTC.HasValue)
            {
                if (DateTime.Compare(DateTime.UtcNow, EndTimeUTC.Value) >= 0)
                {
                    _log?.Info($"Task \"{_taskName}\" End time has passed. Task will not execute.");
                    _timer?.Dispose();
                    return;
                }
            }
            // Normal runs report their actual start time, not the slot time.
            ExecuteTask(new SchedulerInvocationDetails
                {ExecutionType = ExecutionType.Normal, IntendedExecutionTimeUTC = DateTime.UtcNow});
            // A Once task runs on one tick and its timer stays stopped afterwards.
            if (RepeatUnitOfTime == RepeatUnit.Once)
            {
                _log?.Trace($"Task \"{_taskName}\" was set to run once so not going to reschedule the task.");
                return;
            }
            ScheduleNextExecution();
        }

        /// <summary>
        /// Runs the action synchronously: the Task is started and waited on here, so the calling
        /// thread blocks until the run ends.
        /// </summary>
        private void ExecuteTask(SchedulerInvocationDetails schedulerInvocationDetails)
        {
            try
            {
                
                _currentTask = new Task(() =>
                {
                    try
                    {
                        // Action exceptions are logged here, so the Task still ends as
                        // RanToCompletion.
                        TaskAction(schedulerInvocationDetails);
                    }
                    catch (Exception ex)
                    {
                        _log?.Error(ex, $"Exception received when invoking the task action for task \"{_taskName}\"");
                    }
                }, CancellationTokenSource.Token);
                _log?.Trace($"Task \"{_taskName}\" Id {_currentTask.Id} is intended to run at {schedulerInvocationDetails.IntendedExecutionTimeUTC}");

                _currentTask.Start();
                _currentTask.Wait();
                if (_currentTask.Status == TaskStatus.RanToCompletion)
                {
                    _log?.Info($"Task \"{_taskName}\" Id {_currentTask.Id} completed at {DateTime.Now}");
                    try
                    {
                        try
                        {
                            TaskCompleted?.Invoke(this, EventArgs.Empty);
                        }
                        catch (Exception ex)
                        {
                            _log?.Error(ex, $"Exception received when Invoking {nameof(TaskCompleted)} for task \"{_taskName}\"");
                        }
                    }
                    finally
                    {
                        // Marks that a run completed, which makes later Start calls no-ops until
                        // Stop. A run that Stop cancelled is not marked, as Stop may already have
                        // cleared the mark.
                        if (!CancellationTokenSource.IsCancellationRequested)
                        {
                            _lastExecutedTimeUtc = DateTime.UtcNow;
                        }
                        
                    }
                }
            }
            catch (Exception ex)
            {
                _log?.Error(ex, $"Exception received while performing task \"{_taskName}\".");
            }
            finally
            {
                // Cleared on every path, so GetCurrentTask returns null between runs.
                if (_currentTask != null)
                {
                    _log?.Trace($"Task \"{_taskName}\" Id {_currentTask.Id} disposed at {DateTime.Now}");
                    _currentTask.Dispose();
                    _currentTask = null;
                }
            }
        }

        private void ThrowIfDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Like Stop, but it also forgets the due time and cancels and disposes the token, and
        /// later public calls throw ObjectDisposedException.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                if (_timer != null)
                {
                    _timer.Stop();
                    _timer.Elapsed -= TimerElapsed;
                    _timer?.Dispose();
                }

                var currentTask = _currentTask;
                if (currentTask != null && currentTask.Status == TaskStatus.Running)
                {
                    CancellationTokenSource.Cancel();
                    currentTask.Wait();
                    currentTask.Dispose();
                }

                _timer = null;
                _nextExecutionTimeUtc = null;
                _lastExecutedTimeUtc = null;
                // Cancelled even when no run was active, so a run that ends after disposal
                // schedules nothing.
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
            }
            _disposed = true;
        }
    }
}
