using System.Collections.Generic;

namespace Torritix.Client.Framework.Plugin.Scheduler.Interfaces
{
    /// <summary>
    /// Represents a thread based scheduler meant to run scheduled tasks.
    /// </summary>
    public interface IScheduler
    {
        /// <summary>
        /// Add a new scheduled task to start autmaticaly.
        /// </summary>
        /// <param name="taskList"></param>
        void AddTasks(IEnumerable<IScheduledTask> taskList);

        /// <summary>
        /// Add a new scheduled task to start autmaticaly.
        /// </summary>
        /// <param name="task"></param>
        void AddTask(IScheduledTask task);

        /// <summary>
        /// Wait for any invocation to finish. Allow a scheduled task to invoke at most once during a thread sleep, though.
        /// </summary>
        void WaitForAllTasks();

        /// <summary>
        /// Force a recomputation of next run times across tasks
        /// </summary>
        void RecalculateNextRunTime();
    }
}
