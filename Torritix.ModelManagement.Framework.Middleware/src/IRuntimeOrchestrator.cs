using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

namespace Torritix.ModelManagement.Framework.Middleware
{
    /// <summary>
    /// Represents an interface that exports IModelRuntimeOrchestrator (MEF) and provides services for running models. 
    /// </summary>
    public interface IRuntimeOrchestrator 
    { 
        /// <summary>
        /// Submits a job to the given Model. If the model is not available, the job submission fails and the exception
        /// is thrown. The job may fail (described a request failure).
        /// 
        /// This is still subject to semantics and type validation (so while you may create a job for a Model that matches
        /// the ModelId, the underling job may still fail). The job method may not fail - if you cancel the job.
        /// </summary>
        /// <param name="job">The job to submit</param>
        /// <param name="ct">The cancellation token controling the background processing engine (i.e. such as an init/uninit)</param>
        /// <returns>Returns a Task that completes after the job has been submitted.</returns>
        Task SubmitJobAsync (ICancellableJob job, CancellationToken ct);

        /// <summary>
        /// Gets the <see cref="ModelDescriptor"/> for the given model. This is invoked without a <see cref="IModel"/> interface - only
        /// returns descriptions in the runtime.
        /// </summary>
        /// <param name="modelId">The Model UUID that you want to invoke.</param>
        /// <param name="version">The InterfaceVersion of model you want to run.</param>
        /// <param name="versionResolutionBehavior">The behavior of the version resolution. SelectLatest will pick the highest matching interface version for the
        /// requested abstraction. StrictResolution will resolve only if the interface version matches exactly.</param>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the task.</param>
        /// <returns>Returns a <see cref="ValueTask{ModelDescriptor}"/></returns>
        ValueTask<ModelDescriptor> GetModelDescriptorAsync (ModelId modelId, InterfaceVersion version, VersionResolutionBehavior versionResolutionBehavior, CancellationToken ct);

        /// <summary>
        /// Gets the Supported Constraints in a model.
        /// </summary>
        /// <param name="modelId">The Model UUID that you want to invoke.</param>
        /// <param name="version">The InterfaceVersion of model you want to run.</param>
        /// <param name="versionResolutionBehavior">The behavior of the version resolution. SelectLatest will pick the highest matching interface version for the
        /// requested abstraction. StrictResolution will resolve only if the interface version matches exactly.</param>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the task.</param>
        /// <returns>Returns a Task of SupportedConstraintCollection.</returns>
        ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync(ModelId modelId, InterfaceVersion version, 
                                                                            VersionResolutionBehavior versionResolutionBehavior, 
                                                                            CancellationToken ct);

        /// <summary>
        /// Gets the Supported Constraints in a model - with this overload, it assumes that only one version is providing the model. This is sufficient
        /// for runtimes which do not support multiversioning (i.e. version matching). This overload would be suitable for use in singular runtime 
        /// instances or single version of a multiversion host.
        /// </summary>
        /// <param name="pluginId">The unique PluginId to filter the constraints by.</param>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the task.</param>
        /// <returns>Returns a Task of SupportedConstraintCollection.</returns>
        ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsByPluginIdAsync (PluginId pluginId, CancellationToken ct);

        /// <summary>
        /// Gets a collection of constraint values by the given constraint identifier.
        /// </summary>
        /// <param name="modelId">The Model UUID that you want to invoke.</param>
        /// <param name="version">The InterfaceVersion of model you want to run.</param>
        /// <param name="versionResolutionBehavior">The behavior of the version resolution. SelectLatest will pick the highest matching interface version for the
        /// requested abstraction. StrictResolution will resolve only if the interface version matches exactly.</param>
        /// <param name="constraintId">A <see cref="ConstraintId"/> that identifies a constraint.</param>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the task.</param>
        /// <returns>A <see cref="ValueTask{IReadOnlyList​{IConstraintValue}}"/> that when awaited returns the current
        /// values of the given constraint</returns>
        ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync (ModelId modelId, 
                                                                             InterfaceVersion version,
                                                                             VersionResolutionBehavior versionResolutionBehavior,
                                                                             ConstraintId constraintId, 
                                                                             CancellationToken ct);

        /// <summary>
        /// Gets a constraint value by the pluginId and the constraintId. 
        /// </summary>
        /// <param name="pluginId">A <see cref="PluginId"/> that identifies a plugin.</param>
        /// <param name="id">The ConstraintId to filter the value by.</param>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the task.</param>
        /// <returns>Returns a Task of ModelConstraint.</returns>
        ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync (PluginId pluginId, ConstraintId id, CancellationToken ct);

        /// <summary>
        /// Checks if the ModelId is loaded or not.
        /// </summary>
        /// <param name="modelId">The Model UUID that you want to invoke.</param>
        /// <param name="version">The InterfaceVersion of model you want to run.</param>
        /// <param name="versionResolutionBehavior">The behavior of the version resolution. SelectLatest will pick the highest matching interface version for the
        /// requested abstraction. StrictResolution will resolve only if the interface version matches exactly.</param>
        /// <param name="constraints">The constraints required by the model to perform the requested action.</param>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the task.</param>
        /// <returns>Returns a <see cref="ValueTask"/> that completes after the load state has been resolved.</returns>
        ValueTask<bool> IsLoadedAsync(ModelId modelId, 
                                      InterfaceVersion version,
                                      VersionResolutionBehavior versionResolutionBehavior,
                                      ConstraintSpec constraints, 
                                      CancellationToken ct); 
    }
}
