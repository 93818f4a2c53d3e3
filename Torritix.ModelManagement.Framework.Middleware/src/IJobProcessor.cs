using System.Threading.Tasks;
using System.Threading;

namespace Torritix.ModelManagement.Framework.Middleware
{
    /// <summary>
    /// Represents a type that can process jobs
    /// </summary>
    public interface IJobProcessor
    {
        /// <summary>
        /// Runs the job when ready - the job processor is reponsible for removing jobs that have been
        /// cancelled before executing. 
        /// </summary>
        /// <param name="job">The job to run</param>
        /// <param name="ct">The cancellation token controling the background processing engine (i.e. such as an init/uninit)</param>
        /// <returns>A Task that completes after the job is submitted.</returns>
        Task RunJobAsync (IJob job, CancellationToken ct);


        /// <summary>
        /// Cancels any running jobs (within a processing engine for instance)
        /// </summary>
        /// <param name="ct">A cancellation token that can be used to cancel the request.</param>
        /// <returns>Returns a <see cref="ValueTask"/> that completes after the request is sent.</returns>
        public ValueTask CancelRunningJobsAsync (CancellationToken ct);
    }
}
