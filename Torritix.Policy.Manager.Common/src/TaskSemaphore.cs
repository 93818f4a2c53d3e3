/*
 * Limits how many async work items run at once, one at a time by default.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.Policy.Manager.Common
{
    public class TaskSemaphore : ITaskSemaphore
    {
        private SemaphoreSlim _semaphore;

        public TaskSemaphore(int concurrentTasks = 1)
        {
            _semaphore = new SemaphoreSlim(concurrentTasks, concurrentTasks);
        }

        public async Task Enter(System.Func<Task> taskWork)
        {
            await _semaphore.WaitAsync();

            try
            {
                await taskWork();
            }
            finally
            {
                // Released in finally, so a work item that throws still frees its slot.
                _semaphore.Release();
            }
        }
    }
}
