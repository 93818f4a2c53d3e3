using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.Scheduler.Interfaces;
using System;

namespace Torritix.Client.Framework.Plugin.Scheduler
{
    /// <summary>
    /// Represents the scheduled task builder.
    /// </summary>
    public class ScheduleTaskBuilder
    {
        /// <summary>
        /// Maintains the local time of day.
        /// </summary>
        private TimeSpan timeOfDay = TimeSpan.Zero;

        /// <summary>
        /// Maintains the frequency unit.
        /// </summary>
        private RepeatUnit frequency = RepeatUnit.Once;

        /// <summary>
        /// Maintains the repeat time interval.
        /// </summary>
        private TimeSpan repeatInterval = TimeSpan.Zero;

        /// <summary>
        /// Maintains the task name.
        /// </summary>
        private readonly string taskName;

        /// <summary>
        /// Maintains the task action.
        /// </summary>
        private TaskAction action;

        /// <summary>
        /// Maintains the task end time.
        /// </summary>
        private DateTime? endTime;
        /// <summary>
        /// Optional; passed through to every task built and may be null.
        /// </summary>
        private readonly ILog _log;

        /// <summary>
        /// Represents the overloaded constructor of <see cref="ScheduleTaskBuilder"/>.
        /// </summary>
        /// <param name="taskName">Represents the name of the task.</param>
        /// <param name="log">Represents the <see cref="ILog"/> to write logs to the file.</param>
        public ScheduleTaskBuilder(string taskName, ILog log = null)
        {
            // Whitespace-only names are rejected too, though the exception type names null.
            if (string.IsNullOrWhiteSpace(taskName))
            {
                throw new ArgumentNullException(nameof(taskName));
            }

            this.taskName = taskName;
            this._log = log;
        }

        /// <summary>
        /// Sets the time of day.
        /// </summary>
        /// <param name="time">Represents the <see cref="TimeSpan"/> for the task to run.</param>
        /// <returns>The <see cref="ScheduleTaskBuilder"/>.</returns>
        public ScheduleTaskBuilder At(TimeSpan time)
        {
            // Call At before RepeatEvery with RepeatUnit.Once, since that case reads the time of
            // day when it runs.
            this.timeOfDay = time;
            return this;
        }

        /// <summary>
        /// Sets the task frequency.
        /// </summary>
        /// <param name="every">Repeat interval.</param>
        /// <param name="unitOfTime">Task repeat frequency.</param>
        /// <returns>The <see cref="ScheduleTaskBuilder"/>.</returns>
        public ScheduleTaskBuilder RepeatEvery(int every, RepeatUnit unitOfTime)
        {
            this.frequency = unitOfTime;
            switch (this.frequency)
            {
                case RepeatUnit.Once:
                    // For Once the interval is the delay until the time of day, with a 100 ms
                    // floor; the every argument is ignored. Example: at 10:00:00 with At(10:00:05)
                    // the delay is 5000 ms; with At(09:00) the gap is negative, so 100 ms is used.
                    this.repeatInterval =
                        TimeSpan.FromMilliseconds(Math.Max((this.timeOfDay - DateTime.Now.TimeOfDay).TotalMilliseconds, 100));
                    break;
                case RepeatUnit.Second:
                    // Here every is not checked; zero or a negative value is caught only later, by
                    // Build.
                    this.repeatInterval = TimeSpan.FromSeconds(every);
                    break;
                case RepeatUnit.Minute:
                    this.repeatInterval = TimeSpan.FromMinutes(every);
                    break;
                case RepeatUnit.Hour:
                    this.repeatInterval = TimeSpan.FromHours(every);
                    break;
                case RepeatUnit.Day:
                    this.repeatInterval = TimeSpan.FromDays(every);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unitOfTime));
            }

            return this;
        }

        /// <summary>
        /// Sets the task end time.
        /// </summary>
        /// <param name="endTime">Represents the task end time.</param>
        /// <returns>The <see cref="ScheduleTaskBuilder"/>.</returns>
        public ScheduleTaskBuilder EndAt(DateTime? endTime)
        {
            if (!endTime.HasValue)
            {
                return this;
            }

            // A local or unspecified value is converted to UTC so the built task always sees an
            // end time in UTC.
            this.endTime = endTime?.Kind == DateTimeKind.Utc ? endTime : endTime.Value.ToUniversalTime();
            return this;
        }

        /// <summary>
        /// Sets the perform task action.
        /// </summary>
        /// <param name="action">Represents <see cref="TaskAction"/> that performs the ScheduleTask.</param>
        /// <returns>The <see cref="ScheduleTaskBuilder"/>.</returns>
        public ScheduleTaskBuilder PerformTask(TaskAction action)
        {
            this.action = action;
            return this;
        }

        /// <summary>
        /// Sets the perform action to run now.
        /// </summary>
        /// <returns>The <see cref="ScheduleTaskBuilder"/>.</returns>
        public ScheduleTaskBuilder RunNow()
        {
            // Uses local time to match LocalTimeOfDay; calling this after RepeatEvery with Once
            // leaves the interval already computed.
            this.timeOfDay = DateTime.Now.TimeOfDay;
            return this;
        }

        /// <summary>
        /// Builds the task.
        /// </summary>
        /// <param name="agent">Represents the instance of <see cref="IAgent"/>.</param>
        /// <returns>Represents the instance of <see cref="ScheduledTask"/>.</returns>
        public IScheduledTask Build(IAgent agent)
        {
            // Validation is postponed until Build, so setters may be called in any order and only
            // the final state is checked.
            this.ValidateRepeatInterval(this.frequency, this.repeatInterval);

            if (this.action == null)
            {
                throw new InvalidOperationException("Task action cannot be null.");
            }

            // The builder stays unchanged, so each Build call returns a new task sharing the same
            // action.
            return new ScheduledTask(this.taskName, agent, this._log)
            {
                LocalTimeOfDay = this.timeOfDay,
                RepeatUnitOfTime = this.frequency,
                RepeatInterval = this.repeatInterval,
                EndTimeUTC = this.endTime,
                TaskAction = this.action
            };
        }

        /// <summary>
        /// Validates repeat interval with respect to task frequency.
        /// </summary>
        /// <param name="frequency">Task repeat frequency.</param>
        /// <param name="interval">Task interval.</param>
        private void ValidateRepeatInterval(RepeatUnit frequency, TimeSpan interval)
        {
            switch (frequency)
            {
                case RepeatUnit.Second:
                    // Each unit needs at least one whole unit, so RepeatEvery(0, ...) or a
                    // negative count is rejected here.
                    if (interval < TimeSpan.FromSeconds(1))
                    {
                        throw new ArgumentException("Repeat interval not supported for selected frequency.");
                    }
                    break;
                case RepeatUnit.Minute:
                    if (interval < TimeSpan.FromMinutes(1))
                    {
                        throw new ArgumentException("Repeat interval not supported for selected frequency.");
                    }
                    break;
                case RepeatUnit.Hour:
                    if (interval < TimeSpan.FromHours(1))
                    {
                        throw new ArgumentException("Repeat interval not supported for selected frequency.");
                    }
                    break;
                case RepeatUnit.Day:
                    if (interval < TimeSpan.FromDays(1))
                    {
                        throw new ArgumentException("Repeat interval not supported for selected frequency.");
                    }
                    break;
                default:
                    // Once is exempt because its interval is always at least 100 ms by
                    // construction.
                    if (frequency != RepeatUnit.Once)
                    {
                        throw new ArgumentOutOfRangeException(nameof(frequency));
                    }

                    break;
            }
        }
    }
}
