using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Common.Platform;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.Scheduler.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;
using System.Threading.Tasks;

namespace Torritix.Client.Framework.Plugin.Scheduler
{
    /// <summary>
    /// Represents the plugin for the Scheduler component.
    /// </summary>
    [Plugin("{354F7252-4D27-47F0-9219-E83877FBE6DF}", "Scheduler", CheckPlatformFamily = Family.Windows, CheckPlatformOS = OS.AllSupported)]
    [Descriptor(Description = "This plugin creates a  SchedulerPlugin.")]
    [Publisher(Name = "Torritix Inc.", Website = "https://torritix.example", Support = "https://torritix.example")]
    [SupportedOSPlatform("windows")]
    public class SchedulerPlugin : BaseAgentPlugin, IScheduler
    {
        /// <summary>
        /// Represents the bag of scheduled tasks.
        /// </summary>
        private ConcurrentBag<IScheduledTask> _scheduleTaskList;

        /// <summary>
        /// Represents the constructor of <see cref="SchedulerPlugin"/>.
        /// </summary>
        /// <param name="agent">Instance of <see cref="IAgent"/></param>
        public SchedulerPlugin(IAgent agent) : base(agent, "Scheduler")
        {
        }

        /// <summary>
        /// Initializes the Scheduler plugin.
        /// </summary>
        private void Initialize()
        {
            // The bag, the time-changed hook and the running condition are all set under the same
            // lock that AddTask, WaitForAllTasks and the time-changed handler take, so none of
            // them sees a half-initialized plugin.
            lock (SyncObject)
            {
                // Ignore if already initialized.
                if (this._scheduleTaskList == null)
                {
                    this._scheduleTaskList = new ConcurrentBag<IScheduledTask>();
                }

                // Hook to the system time changed.
                Microsoft.Win32.SystemEvents.TimeChanged += this.SystemTimeChanged;
                // AddTask and WaitForAllTasks throw unless this condition is set, so it is
                // assigned only after the bag exists.
                this.PluginCondition = new PluginRunningCondition();
                this.Log.Info("Plugin Scheduler Running");
            }
        }

        /// <summary>
        /// Gets invoked when the plugin is starting.
        /// </summary>
        protected override void OnPluginStarting()
        {
            try
            {
                base.OnPluginStarting();
                this.Initialize();
            }
            catch (Exception e)
            {
                // Marking the plugin stopped before rethrowing keeps AddTask and WaitForAllTasks
                // rejecting calls after a failed start.
                this.PluginCondition = new PluginStoppedCondition();
                this.Log.Error($"Exception occured while starting plugin : {e}");
                throw;
            }
        }

        /// <summary>
        /// Gets invoked when the plugin is stopping.
        /// </summary>
        protected override void OnPluginStopping()
        {
            lock (SyncObject)
            {
                try
                {
                    // An empty bag is left in place rather than set to null, so the stopped
                    // message is logged only when tasks were actually disposed.
                    if (this._scheduleTaskList != null && this._scheduleTaskList.Count > 0)
                    {
                        foreach (IScheduledTask task in this._scheduleTaskList)
                        {
                            task?.Dispose();
                        }

                        // Setting the bag to null lets Initialize create a fresh one on a later
                        // start and makes SystemTimeChanged return early.
                        this._scheduleTaskList = null;
                        this.Log.Info("Plugin Scheduler Stopped");
                    }

                    // This runs even when no tasks were present, so the plugin always reports
                    // stopped unless disposing a task throws first.
                    this.PluginCondition = new PluginStoppedCondition();
                }
                catch (Exception e)
                {
                    this.Log.Error($"Exception occured while disposing ScheduleTask: {e}");
                }
            }
        }

        /// <summary>
        /// Adds a <see cref="IScheduledTask"/> to the task list.
        /// </summary>
        /// <param name="taskList"><see cref="IEnumerable{IscheduledTask}"/> representing list of <see cref="IScheduledTask"/> to add the tasks.</param>
        public void AddTasks(IEnumerable<IScheduledTask> taskList)
        {
            foreach (var task in taskList)
            {
                this.AddTask(task);
            }
        }

        /// <summary>
        /// Adds a <see cref="IScheduledTask"/> to the task list.
        /// </summary>
        /// <param name="task"><see cref="IScheduledTask"/> to add the task.</param>
        public void AddTask(IScheduledTask task)
        {
            // Ignore if not running.
            if (this.PluginCondition is not PluginRunningCondition)
            {
                // The check runs outside the lock, so a stop that lands between this check and the
                // lock can leave the bag null and the add fails inside the try below.
                throw new InvalidOperationException();
            }

            lock (this.SyncObject)
            {
                try
                {
                    // Add to the internal list and start the running thread.
                    this._scheduleTaskList.Add(task);
                    // A failure to start is only logged; the task stays in the bag and is still
                    // disposed when the plugin stops.
                    task.Start();
                }
                catch (Exception e)
                {
                    this.Log.Error($"Exception occured while adding ScheduleTask to task list: {e}");
                }
            }
        }

        /// <summary>
        /// Waits for all scheduled tasks to complete.
        /// </summary>
        public void WaitForAllTasks()
        {
            // Ignore if not running.
            if (this.PluginCondition is not PluginRunningCondition)
            {
                // Like AddTask, this is rejected unless the plugin is in the running condition.
                throw new InvalidOperationException();
            }

            var tasks = new List<Task>();
            lock (this.SyncObject)
            {
                foreach (var scheduledTask in this._scheduleTaskList)
                {
                    // Only tasks still in progress are collected, so waiting never blocks on work
                    // that has already ended in any state.
                    var task = scheduledTask.GetCurrentTask();
                    if (task != null
                        && !task.IsCanceled
                        && !task.IsCompleted
                        && !task.IsFaulted)
                    {
                        tasks.Add(task);
                    }
                }
            }

            if (tasks.Count > 0)
            {
                this.Log.Info("Waiting for all the ScheduleTask to complete");
                // The lock is released before the wait, so a running action may add tasks or
                // recalculate run times, and time-change handling goes on, while it waits.
                Task.WaitAll(tasks.ToArray());
                this.Log.Info("All ScheduleTask completed");
            }
            else
            {
                this.Log.Info("No ScheduleTask is currently running");
            }
        }

        /// <summary>
        /// Re-evaluates the next execution of the <see cref="IScheduledTask"/>.
        /// </summary>
        public void RecalculateNextRunTime()
        {
            // Unlike SystemTimeChanged there is no null check here, so this expects the plugin to
            // have been started and not stopped.
            lock (this.SyncObject)
            {
                foreach (var scheduledTask in this._scheduleTaskList)
                {
                    scheduledTask.ReEvaluateNextExecutionTime();
                }
            }
        }

        /// <summary>
        /// Gets invoked when the system time gets changed.
        /// </summary>
        /// <param name="sender">Source of the change.</param>
        /// <param name="e"><see cref="EventArgs"/> containing the event data.</param>
        private void SystemTimeChanged(object sender, EventArgs e)
        {
            // SystemEvents raises this on its own thread, which is why the bag is read under the
            // plugin lock.
            this.Log.Info("SystemTimeChanged: tasks intervals must be evaluated again as the time just changed.");
            lock (this.SyncObject)
            {
                // The handler may still fire after stopping, because only Dispose unhooks it.
                if (this._scheduleTaskList == null)
                {
                    return;
                }

                foreach (var scheduledTask in this._scheduleTaskList)
                {
                    scheduledTask.ReEvaluateNextExecutionTime();
                }
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by <see cref="SchedulerPlugin"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><see langword="false"/> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Nothing unmanaged is held, so the finalizer path has nothing to release.
            if (!disposing)
            {
                return;
            }

            lock (this.SyncObject)
            {
                // Unhooking comes first so no time-change callback reaches tasks that are being
                // disposed.
                Microsoft.Win32.SystemEvents.TimeChanged -= this.SystemTimeChanged;

                if (this._scheduleTaskList != null && this._scheduleTaskList.Count > 0)
                {
                    foreach (var task in this._scheduleTaskList)
                    {
                        task?.Dispose();
                    }

                    this._scheduleTaskList = null;
                }
            }

            base.Dispose(disposing);
        }
    }
}
