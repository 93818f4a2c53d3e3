using System;
using System.Threading;
using System.Threading.Tasks;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

namespace Torritix.ModelManagement.Framework.Middleware
{
    /// <summary>
    /// Represents a ModelJobQueueManager that is responsible for managing a models LifeTime processing of Jobs
    /// ie. At any given time, single model will be prepared to run, single model is running and 
    /// some models might be in an uninitialized state.
    /// </summary>
    public interface IModelJobQueueManager : IModelState, IProvideConstraintValues, IDisposable
    {
        /// <summary> 
        /// The unique ManagerId for the ModelJobQueueManager. This parameter can be passed to the
        /// CancelAll, SubmitJob for ModelOrchestrator to have ModelOrchestrator call these methods
        /// specificly for the model associated with the passed ManagerId.
        /// </summary>
        ModelJobQueueManagerId ManagerId { get; }
        /// <summary>
        /// Gets the IModel reference to the model instance.
        /// </summary>
        IModelPlugin Model { get; }

        /// <summary>
        /// Plugin description for the model this manager controls. It is exposed as a plain
        /// property, unlike the asynchronous GetModelPluginInfoAsync on the plugin itself, so a
        /// caller can read it without a remote call once the manager exists.
        /// </summary>
        ModelPluginInfo ModelPluginInfo { get; }
        /// <summary>
        /// Submits a job to the ModelJobQueueManager.
        /// </summary>
        /// <param name="job">The job to submit</param>
        /// <param name="ct">The cancellation token controling the background processing engine (i.e. such as an init/uninit)</param>
        /// <returns>Returns a Task that completes after the job has been submitted.</returns>
        Task SubmitJobAsync (ICancellableJob job, CancellationToken ct);
        /// <summary>
        /// Starts the ModelJobQueueManager - which prepares the model for use.
        /// </summary>
        /// <param name="ct">The cancellation token controling the background processing engine (i.e. such as an init/uninit)</param>
        /// <returns>Returns a Task that completes after the processing engine has started processing Jobs.</returns>
        Task StartAsync (CancellationToken ct); 
    }
}
