using System;
using System.Threading;

namespace Torritix.ModelManagement.Framework.Middleware
{
    /// <summary>
    /// Represents a job that can be cancelled. Jobs that can be cancelled derive from this job to implement the
    /// cancellation.
    /// </summary>
    public interface ICancellableJob : IJob, IDisposable
    {
        /// <summary>
        /// Gets a cancellation token that can be used to cancel the job's processing
        /// </summary>
        CancellationToken CancellationToken { get; }
        /// <summary>
        /// Details about the job (i.e. the job's ID and type and other core attributes)
        /// </summary>
        JobDetails JobDetails { get; }
        /// <summary>
        /// The raw inputs sent with the job (i.e. the unprocessed inputs - this is already bounded by the marshaling
        /// limits - i.e. that is we can serialize everything provided in this wrapper)
        /// </summary>
        ModelInput Input { get; }
    }
}
