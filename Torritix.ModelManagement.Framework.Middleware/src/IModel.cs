using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using StreamJsonRpc;

namespace Torritix.ModelManagement.Framework.Middleware
{
    /// <summary>
    /// Defines a model that supports execution, streaming, constraints and other external controls. 
    /// 
    /// This is intended to be a remote interface that can be used to control a Model within a plugin - it operates as
    /// an async object and only features remote safe properties/methods. 
    /// </summary>
    [RpcMarshalable]
    public interface IModel : IModelDescriptionProvider, IDisposable
    {
        /// <summary>
        /// Runs a model as an asynchronous call - returning once its completion is done. This is suited for non-streaming
        /// responses.
        /// </summary>
        /// <param name="input">The <see cref="ModelInput"/> to use to control the run.</param>
        /// <param name="constraints">The runtime constraint specifier to use with the Model.</param>
        /// <param name="traceId">Bounded length string uniquely identifying the underling model run. Used with diagnoistic purposes. If omitted
        /// will be generated automatically by the base class.</param>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the task.</param>
        /// <returns>A <see cref="ModelOutput"/> stored in a <see cref="Task"/> that <see cref="Task{ModelOutput}"/>.</returns>
        Task<ModelOutput> RunAsync (ModelInput input, ConstraintSpec constraints, string traceId = null, CancellationToken ct = default(CancellationToken));

        /// <summary>
        /// Runs a model as an asynchronous call - returning data using the observer. This is a 5/4-like pattern that allows us to
        /// remote an enumerable and emit states. On failure, the observer's OnError is called, and on success the remote call returns
        /// (and the connection should me marshalled after the IAsyncObserver). On cancellation - the passed cancellation token is honored
        /// and the implementation should just stop running and signal completion (but not call OnError).
        /// </summary>
        /// <param name="input">The <see cref="ModelInput"/> to use to control the run.</param>
        /// <param name="observer">A <see cref="IAsyncObserver{ModelOutput}"/> which is used to observe the enumeration.</param>
        /// <param name="constraints">The runtime constraint specifier to use with the Model.</param>
        /// <param name="traceId">Bounded length string uniquely identifying the underling model run. Used with diagnoistic purposes. If omitted
        /// will be generated automatically by the base class.</param>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the task.</param>
        /// <returns>A <see cref="Task"/> that completes after the stream is completed. 
        /// NOTE: Implementations differ in the steps that they take to dispose of the observer and ending the async
        /// request - in some cases the asynchronous method completes and then the observer is disposed - hence
        /// <see cref="IAsyncObserver{T}.OnCompletedAsync"/> must be awaited before returning from OnNextAsync - however,
        /// others dispose of the observer and then finally complete the task - hence implementations <i>cannot</i> assume
        /// the ordering of Dispose/request completion.
        /// </returns>
        Task StreamAsync (ModelInput input, IAsyncObserver<ModelOutput> observer, ConstraintSpec constraints, string traceId = null, CancellationToken ct = default(CancellationToken));

        /// <summary>
        /// Gets the Constraints supported by the Model. 
        /// Returns an IReadOnlyList for supported constraints and returns values of the CommonConstraints
        /// if TConstraints is an IProvideCommonConstraints
        /// </summary>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the task.</param>
        /// <returns>TConstraints as a IReadOnlyList^[TConstraints]^
        /// </returns>
        ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync (CancellationToken ct);

        /// <summary>
        /// Gets the Supported Constraints in a model.
        /// </summary>
        /// <param name="pluginId">The unique PluginId to filter the constraints by.</param>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the task.</param>
        /// <returns>Returns a Task of SupportedConstraintCollection.</returns>
        ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsByPluginIdAsync (PluginId pluginId, CancellationToken ct);

        /// <summary>
        /// Gets a collection of constraint values by the given constraint identifier.
        /// </summary> 
        /// <param name="constraintId">A <see cref="ConstraintId"/> that identifies a constraint.</param>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the task.</param>
        /// <returns>A <see cref="ValueTask{IReadOnlyList​{IConstraintValue}}"/> that when awaited returns the current
        /// values of the given constraint</returns>
        ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync (ConstraintId constraintId, CancellationToken ct);

        /// <summary>
        /// Gets a constraint value by the pluginId and the constraintId. 
        /// </summary>
        /// <param name="pluginId">A <see cref="PluginId"/> that identifies a plugin.</param>
        /// <param name="id">The ConstraintId to filter the value by.</param>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the task.</param>
        /// <returns>Returns a Task of ModelConstraint.</returns>
        ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync (PluginId pluginId, ConstraintId id, CancellationToken ct);


        /// <summary>
        /// Postpones all serialization/deserialization until the model is called (i.e. does not force a load of the model)
        /// </summary>
        /// <param name="constraints">The constraints required by the model to perform the requested action.</param>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the task.</param>
        /// <returns>Returns a <see cref="ValueTask"/> that completes after the load of the model is complete.</returns>
        ValueTask LoadModelAsync (ConstraintSpec constraints, CancellationToken ct);

        /// <summary>
        /// Checks if the model is loaded or not.
        /// </summary>
        /// <param name="constraints">The constraints required by the model to perform the requested action.</param>
        /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the task.</param>
        /// <returns>Returns a <see cref="ValueTask"/> that completes after the load state has been resolved.</returns>
        ValueTask<bool> IsLoadedAsync (ConstraintSpec constraints, CancellationToken ct); 
    }
}
