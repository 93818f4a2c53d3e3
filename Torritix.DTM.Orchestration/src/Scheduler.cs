using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Plugin.Scheduler;
using Torritix.Client.Framework.Plugin.Scheduler.Interfaces;
using System;
using System.Collections.Generic;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.DTM.Orchestration
{
    /// <summary>
    /// Registers the agent's daily and startup jobs with the plugin scheduler. It keeps its own
    /// list of those jobs so that Dispose can stop them.
    /// </summary>
    public class Scheduler : IDisposable
    {
        private readonly List<IScheduledTask> _scheduledTasks = [];

        readonly IScheduler _scheduler;

        public IReadOnlyList<IScheduledTask> Tasks => _scheduledTasks;

        bool _disposedValue;

        /// <summary>
        /// These are local times of day. Each daily job repeats every 1 day at its time.
        /// </summary>
        static internal readonly TimeOnly MiddayEventTime = new(12, 0);

        static internal readonly TimeOnly MorningEventTime = new(1, 0);

        static internal readonly TimeOnly MidnightEventTime = new(0, 0);

        readonly IDtpLog? _log = DtpLog.Create("DTM-Scheduler");

        /// <summary>
        /// Initializes a new instance of the <see cref="Scheduler"/> class.
        /// </summary>
        /// <param name="scheduler">The scheduler associated with a plugin.</param>
        /// <exception cref="ArgumentNullException">Thrown when the scheduler is null.</exception>
        public Scheduler(
            IScheduler scheduler)
        {
            _scheduler = scheduler ?? throw new ArgumentNullException(nameof(scheduler));
        }

        /// <summary>
        /// Creates a midnight event task.
        /// </summary>
        /// <param name="action">The task action.</param>
        /// <exception cref="ObjectDisposedException">Thrown when the task is disposed.</exception>
        public void ScheduleMidnightEvent(TaskAction action)
        {
            // Every Schedule method throws once Dispose has run. A disposed instance cannot
            // register new jobs.
            if (_disposedValue)
            {
                throw new ObjectDisposedException(nameof(Scheduler));
            }

            var task = CreateScheduledTask(
                "DTM-MidnightEvent",
                action,
                MidnightEventTime.Hour,
                MidnightEventTime.Minute,
                RepeatUnit.Day,
                1);
            // The task is recorded before it is handed to the scheduler, so Dispose can reach it.
            _scheduledTasks.Add(task);
            _scheduler.AddTask(task);
        }

        /// <summary>
        /// Creates a midday event task.
        /// </summary>
        /// <param name="action">The task action.</param>
        /// <exception cref="ObjectDisposedException">Thrown when the task is disposed.</exception>
        public void ScheduleMiddayEvent(TaskAction action)
        {
            if (_disposedValue)
            {
                throw new ObjectDisposedException(nameof(Scheduler));
            }

            var task = CreateScheduledTask(
                "DTM-MiddayEvent",
                action,
                MiddayEventTime.Hour,
                MiddayEventTime.Minute,
                RepeatUnit.Day,
                1);
            _scheduledTasks.Add(task);
            _scheduler.AddTask(task);
        }

        /// <summary>
        /// Creates a morning event task.
        /// </summary>
        /// <param name="action">The task action.</param>
        /// <exception cref="ObjectDisposedException">Thrown when the task is disposed.</exception>
        public void ScheduleMorningEvent(TaskAction action)
        {
            if (_disposedValue)
            {
                throw new ObjectDisposedException(nameof(Scheduler));
            }

            var task = CreateScheduledTask(
                "DTM-MorningEvent",
                action,
                MorningEventTime.Hour,
                MorningEventTime.Minute,
                RepeatUnit.Day,
                1);
            _scheduledTasks.Add(task);
            _scheduler.AddTask(task);
        }

        /// <summary>
        /// Creates a startup event task.
        /// </summary>
        /// <param name="action">The task action.</param>
        /// <exception cref="ObjectDisposedException">Thrown when the task is disposed.</exception>
        public void ScheduleOnStartupEvent(TaskAction action)
        {
            if (_disposedValue)
            {
                throw new ObjectDisposedException(nameof(Scheduler));
            }

            // Only the hour and minute of this time are kept, so the target falls within the next
            // minute. For example, a call at 10:42:50 gives 10:43, and a call at 23:59:30 gives
            // 00:00.
            var timeToExecute = DateTime.Now.AddMinutes(1);

            var task = CreateScheduledTask(
                "DTM-OnStartupEvent",
                action,
                timeToExecute.Hour,
                timeToExecute.Minute,
                RepeatUnit.Once,
                1);
            _scheduledTasks.Add(task);
            _scheduler.AddTask(task);
        }

        /// <summary>
        /// Runs now each daily window whose last local occurrence lies between the given event time
        /// and now, as a missed invocation (the plugin scheduler has no run-now of its own). With
        /// missedOnly false every daily window runs, each with its last occurrence.
        /// </summary>
        public Task InvokeRegularServiceWindows(DateTime eventTimeUtc, bool missedOnly)
        {
            if (_disposedValue)
            {
                throw new ObjectDisposedException(nameof(Scheduler));
            }

            var now = DateTime.Now;
            foreach (var task in _scheduledTasks.Where(t => t.RepeatUnitOfTime is RepeatUnit.Day).ToList())
            {
                var lastOccurrence = now.Date + task.LocalTimeOfDay;
                if (lastOccurrence > now)
                {
                    lastOccurrence = lastOccurrence.AddDays(-1);
                }

                var lastOccurrenceUtc = lastOccurrence.ToUniversalTime();
                if (missedOnly && lastOccurrenceUtc < eventTimeUtc.ToUniversalTime())
                {
                    continue;
                }

                _log?.Info($"Invoking the window at {task.LocalTimeOfDay} as missed since {eventTimeUtc:u}.");
                task.TaskAction(new SchedulerInvocationDetails { ExecutionType = ExecutionType.Missed, IntendedExecutionTimeUTC = lastOccurrenceUtc });
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds a task that first runs at startHour:startMinute and then repeats per repeatUnit
        /// and repeatInterval. Each completed invocation is traced by the task's name.
        /// </summary>
        private IScheduledTask CreateScheduledTask(
            string taskName,
            TaskAction action,
            int startHour,
            int startMinute,
            RepeatUnit repeatUnit,
            int repeatInterval)
        {
            // new TimeOnly throws ArgumentOutOfRangeException for an hour outside 0 to 23 or a
            // minute outside 0 to 59.
            IScheduledTask workerTask = new ScheduleTaskBuilder(taskName, _log?.DcfLog)
                .At(new TimeOnly(startHour, startMinute).ToTimeSpan())
                .PerformTask(action)
                .RepeatEvery(repeatInterval, repeatUnit)
                .Build(AgentInstance.Current);

            workerTask.TaskCompleted += (sender, e) =>
            {
                _log?.Trace($"Task {taskName} completed invocation.");
            };

            return workerTask;
        }

        #region IDisposable Support

        public void Dispose()
        {
            // Repeated calls do nothing.
            if (_disposedValue)
            {
                return;
            }

            // Each task is stopped before it is disposed. The list is then emptied.
            _scheduledTasks.ForEach(task =>
            {
                task.Stop();
                task.Dispose();
            });
            _scheduledTasks.Clear();
            _disposedValue = true;
        }
        #endregion
    }
}
