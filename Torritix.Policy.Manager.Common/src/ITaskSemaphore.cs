using System;
using System.Threading.Tasks;
using Torritix.Policy.Manager.Common;
using Torritix.Policy.Manager.Interfaces;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Linq;

namespace Torritix.Policy.Manager.Common
{
    /// <summary>
    /// Class to invoke tasks from
    /// </summary>
    public interface ITaskSemaphore
    {
        /// <summary>
        /// Starts a new task using the semaphore
        /// </summary>
        /// <param name="taskWork">Delegate to run on the task</param>
        Task Enter(Func<Task> taskWork);
    }
}
