using System;
using System.Threading.Tasks;

namespace Torritix.Client.Framework.Plugin.Scheduler.Interfaces
{
    /// <summary>
    /// Represents the repetition interval for a scheduled task.
    /// </summary>
    public enum RepeatUnit
    {
        /// <summary>
        /// Represents single run of the Task
        /// </summary>
        Once = 1,

        /// <summary>
        /// Represents the repetition by second for a task
        /// </summary>
        Second = 2,

        /// <summary>
        /// Represents the repetition by minute for a task.
        /// Represents the time of the day to execute the task.
        /// </summary>
        Minute = 3,

        /// <summary>
        /// Represents the repetition by hour for a task.
        /// Represents the time of the day to execute the task.
        /// </summary>
        Hour = 4,

        /// <summary>
        /// Represents the repetition by day for a task.
        /// Represents the time of the day to execute the task.
        /// </summary>
        Day = 5
    };

    /// <summary>
    /// A delegate that TaskScheduler will call repeatedly when the scheduled task is due.
    /// </summary>
    public delegate void TaskAction(SchedulerInvocationDetails schedulerInvocationDetails);

    /// <summary>
    /// A task scheduled with the supplied repetition interval and unit.
    /// You use this interface to start, stop a scheduled task and set other properties.
    /// </summary>
    public interface IScheduledTask : IDisposable
    {
        /// <summary>
        /// The local time during the day that any repeat unit other than second or minute should run.
        /// The supplied value is converted to TimeSpan and the day of month, day of week, etc is ignored.
        /// </summary>
        TimeSpan LocalTimeOfDay { get; }

        /// <summary>
        /// The unit of time for which the task is to be repeated.
        /// </summary>
        RepeatUnit RepeatUnitOfTime { get; }

        /// <summary>
        /// The interval between repetitions. It is each RepeatUnit multiplied by this number.
        /// </summary>
        TimeSpan RepeatInterval { get; set; }

        /// <summary>
        /// A delegate that TaskScheduler will call repeatedly when the scheduled task is due.
        /// </summary>
        TaskAction TaskAction { get; }

        /// <summary>
        /// The ending time for the task to run
        /// </summary>
        DateTime? EndTimeUTC { get; }

        /// <summary>
        /// The task to be run at the scheduled time.
        /// </summary>
        /// <returns>Task</returns>
        Task GetCurrentTask();

        /// <summary>
        /// Start the task
        /// </summary>
        void Start();

        /// <summary>
        /// Stop executing the task
        /// </summary>
        void Stop();

        /// <summary>
        /// Invoked after running the task
        /// </summary>
        event EventHandler TaskCompleted;

        /// <summary>
        /// Update the next run time based on current settings.
        /// </summary>
        void ReEvaluateNextExecutionTime();
    }
}
