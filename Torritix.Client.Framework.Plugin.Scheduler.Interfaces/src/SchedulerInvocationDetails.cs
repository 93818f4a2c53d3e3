/*
 * Holds the details handed to each TaskAction call: whether the run was Missed or Normal, and its
 * intended UTC execution time.
 */
using System;

namespace Torritix.Client.Framework.Plugin.Scheduler.Interfaces
{
    public class SchedulerInvocationDetails
    {
        public ExecutionType ExecutionType {get; set;}

        public DateTime  IntendedExecutionTimeUTC {get; set;}

    }

    public enum ExecutionType 
    {
        Missed,
        Normal,
    }
}
