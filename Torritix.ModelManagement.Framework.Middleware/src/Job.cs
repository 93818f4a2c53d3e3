/*
 * Abstract base for jobs that fixes the job details, model input, logger and cancellation token at
 * construction and exposes them unchanged. Subclasses supply the error and completion handlers,
 * and Dispose does nothing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;

namespace Torritix.ModelManagement.Framework.Middleware
{
    public abstract class Job : ICancellableJob 
    {
        public abstract ValueTask OnErrorAsync(Exception ex);

        public abstract ValueTask OnCompletedAsync();

        /// <summary>
        /// The <see cref="ILog"/> instance to use for logging.
        /// </summary>
        protected ILog Log { get; private init; }

        #region Implementation of IJob

        

        /// <inheritdoc cref="IJob.JobDetails" />
        public JobDetails JobDetails { get; }

        /// <inheritdoc cref="IJob.Input" />
        public ModelInput Input { get; }

        ///<inheritdoc/>
        public CancellationToken CancellationToken { get; }

        #endregion

        protected Job(JobDetails jobDetails, ModelInput input, ILog log, CancellationToken cancellationToken)
        {
            Log = log;
            JobDetails = jobDetails;
            Input = input;
            CancellationToken = cancellationToken;
        }

        /// <inheritdoc cref="IDisposable.Dispose()"/>
        public void Dispose() { }

        /// <summary>
        /// Returns an already-completed ValueTask holding the stored details, so no task is
        /// allocated and the token is ignored.
        /// </summary>
        public ValueTask<JobDetails> GetJobDetailsAsync(CancellationToken ct)
            => new ValueTask<JobDetails>(JobDetails);

        public ValueTask<ModelInput> GetModelInputAsync(CancellationToken ct)
            => new ValueTask<ModelInput>(Input);
    }
}
