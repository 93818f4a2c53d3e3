/*
 * Builds a runtime proxy that implements a caller-chosen interface T, which must be IRunModel or
 * derive from it, and forwards its calls to an IModel. CreateAsync generates the proxy, asks the
 * model for its descriptor once, and stores both in a private Implementation. Invoke then sorts
 * each intercepted call by the interface that declares it and hands it to one of three handlers.
 * Each handler matches the method by name and argument count, unwraps the boxed arguments and
 * calls the matching Implementation member, which checks cancellation and forwards to the model. A
 * proxy is usable only after CreateAsync has assigned the Implementation.
 */
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Middleware;

namespace Torritix.ModelManagement.Framework.Sdk;
/// <summary>
/// Instances come from DispatchProxy.Create, which emits a subclass of this type that implements T.
/// The class constraints on TInput and TOutput let the handlers recover typed arguments from the
/// object array with `as`.
/// </summary>
internal class RunModelProxy<TInput, TOutput> : System.Reflection.DispatchProxy where TInput : class, IInput where TOutput : class, IOutput
{
    /// <summary>
    /// Null until CreateAsync assigns it. Every handler reads it first and throws
    /// InvalidOperationException while it is still null.
    /// </summary>
    private Implementation _implementation;

    /// <summary>
    /// DispatchProxy can only generate T if T is an interface. The descriptor is requested from the
    /// model once here and cached, so later ModelDescriptor reads never go back to the model.
    /// </summary>
    public static async System.Threading.Tasks.Task<T> CreateAsync<T>(IModel model, System.Threading.CancellationToken ct) where T : class, IRunModel<TInput, TOutput>
    {
        // Cancels before any proxy is created or the model is asked for its descriptor.
        ct.ThrowIfCancellationRequested();
        // The generated object derives from RunModelProxy, so the cast succeeds and the throw
        // guards only a null result.
        var proxy = (object)System.Reflection.DispatchProxy.Create<T, RunModelProxy<TInput, TOutput>>() as RunModelProxy<TInput, TOutput> ?? throw new System.InvalidOperationException("Unable to generate a proxy for T");
        // If GetModelDescriptorAsync throws or is cancelled, the new proxy is dropped and the
        // exception reaches the caller.
        proxy._implementation = new Implementation(model, await model.GetModelDescriptorAsync(ct));
        return (object)proxy as T;
    }
    /// <summary>
    /// Dispatch compares the exact declaring type, so a method declared on any other interface,
    /// including one added on T itself, falls through to the final throw. DispatchProxy converts
    /// whatever a handler returns to the interface method's return type, so each returned task type
    /// has to match the declared one.
    /// </summary>
    protected override object Invoke(System.Reflection.MethodInfo targetMethod, object[] args)
    {
        System.ArgumentNullException.ThrowIfNull(targetMethod);
        if (targetMethod.DeclaringType == typeof(IRunModel<TInput, TOutput>))
        {
            return HandleRunModel(targetMethod, args);
        }
        else if (targetMethod.DeclaringType == typeof(System.IDisposable))
        {
            return HandleDisposable(targetMethod, args);
        }
        else if (targetMethod.DeclaringType == typeof(IModelInterface))
        {
            return HandleModelInterface(targetMethod, args);
        }
        throw new System.InvalidOperationException($"The method {targetMethod?.Name} is not supported");
    }

    private object HandleRunModel(System.Reflection.MethodInfo targetMethod, object[] args)
    {
        var runImplementation = _implementation ?? throw new System.InvalidOperationException("The proxy is in an invalid state");

        // The RunAsync overloads share one name, so args.Length picks the arm: two arguments
        // (input, token) run without constraints, and three (input, spec, token) pass the spec. A
        // null args array matches neither RunAsync arm and ends in the default throw.
        return targetMethod.Name switch
        {
            nameof(IRunModel<TInput, TOutput>.RunAsync) when args?.Length == 2 => RunAsync(args?[0] as TInput, null, args?[1] as System.Threading.CancellationToken?),
            nameof(IRunModel<TInput, TOutput>.RunAsync) when args?.Length == 3 => RunAsync(args?[0] as TInput, args?[1] as ConstraintSpec, args?[2] as System.Threading.CancellationToken?),
            "get_ModelDescriptor" => runImplementation.ModelDescriptor,
            _ => throw new System.InvalidOperationException($"The method {targetMethod?.Name} is not supported"),
        };

        // A boxed CancellationToken unboxes through `as` to a nullable token. Because this is an
        // async local function, the ArgumentNullException is stored in the returned Task and
        // surfaces on await, not when the proxy method is called.
        async System.Threading.Tasks.Task<TOutput> RunAsync(TInput? inputs, ConstraintSpec? constraints, System.Threading.CancellationToken? ct)
        {
            System.ArgumentNullException.ThrowIfNull(inputs);
            System.ArgumentNullException.ThrowIfNull(ct);
            // A null spec goes to the two-argument overload, which substitutes
            // ConstraintSpec.Empty(). For example, RunAsync(input, ct) on the proxy ends as
            // model.RunAsync(ModelInput.FromInput(input), ConstraintSpec.Empty(), ct).
            return constraints is {} ? await runImplementation.RunAsync(inputs, constraints, ct.Value) : await runImplementation.RunAsync(inputs, ct.Value);
        }
    }

    private object HandleModelInterface(System.Reflection.MethodInfo targetMethod, object[] args)
    {
        var modelImplementation = _implementation ?? throw new System.InvalidOperationException("The proxy is in an invalid state");

        // The first four arms take args by position without checking its length. PluginId is cast
        // directly, while the other values use `as`, so only those values reach the null checks
        // inside the local functions.
        return targetMethod.Name switch
        {
            nameof(IModelInterface.GetSupportedConstraintsAsync) => GetSupportedConstraintsAsync(args?[0] as System.Threading.CancellationToken?),
            nameof(IModelInterface.GetConstraintValuesAsync) => GetConstraintValuesAsync(args?[0] as StrongTypes.ConstraintId?, args?[1] as System.Threading.CancellationToken?),
            nameof(IModelInterface.GetSupportedConstraintsByPluginIdAsync) => GetSupportedConstraintsByPluginIdAsync((StrongTypes.PluginId)args?[0], args?[1] as System.Threading.CancellationToken?),
            nameof(IModelInterface.GetConstraintValueByPluginIdAsync) => GetConstraintValueByPluginIdAsync((StrongTypes.PluginId)args?[0], args?[1] as StrongTypes.ConstraintId?, args?[2] as System.Threading.CancellationToken?),
            nameof(IModelInterface.LoadModelAsync) when args?.Length == 1 => LoadModelAsync(null, args?[0] as System.Threading.CancellationToken?),
            nameof(IModelInterface.LoadModelAsync) when args?.Length == 2 => LoadModelAsync(args?[0] as ConstraintSpec, args?[1] as System.Threading.CancellationToken?),
            nameof(IModelInterface.IsLoadedAsync) when args?.Length == 1 => IsLoadedAsync(null, args?[0] as System.Threading.CancellationToken?),
            nameof(IModelInterface.IsLoadedAsync) when args?.Length == 2 => IsLoadedAsync(args?[0] as ConstraintSpec, args?[1] as System.Threading.CancellationToken?),
            _ => throw new System.InvalidOperationException($"The method {targetMethod?.Name} is not supported"),
        };

        // Each local function awaits its Implementation call and returns its own ValueTask, so
        // both validation failures and failures of the forwarded call are observed when the caller
        // awaits.
        async System.Threading.Tasks.ValueTask<System.Collections.Generic.IReadOnlyList<StrongTypes.ConstraintId>> GetSupportedConstraintsAsync(System.Threading.CancellationToken? ct)
        {
            System.ArgumentNullException.ThrowIfNull(ct);
            return await modelImplementation.GetSupportedConstraintsAsync(ct.Value);
        }

        async System.Threading.Tasks.ValueTask<System.Collections.Generic.IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(StrongTypes.ConstraintId? id, System.Threading.CancellationToken? ct)
        {
            System.ArgumentNullException.ThrowIfNull(id);
            System.ArgumentNullException.ThrowIfNull(ct);
            return await modelImplementation.GetConstraintValuesAsync(id.Value, ct.Value);
        }

        async System.Threading.Tasks.ValueTask<System.Collections.Generic.IReadOnlyList<StrongTypes.ConstraintId>> GetSupportedConstraintsByPluginIdAsync(StrongTypes.PluginId pluginId, System.Threading.CancellationToken? ct)
        {
            System.ArgumentNullException.ThrowIfNull(ct);
            return await modelImplementation.GetSupportedConstraintsByPluginIdAsync(pluginId, ct.Value);
        }

        async System.Threading.Tasks.ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(StrongTypes.PluginId pluginId, StrongTypes.ConstraintId? id, System.Threading.CancellationToken? ct)
        {
            System.ArgumentNullException.ThrowIfNull(id);
            System.ArgumentNullException.ThrowIfNull(ct);
            return await modelImplementation.GetConstraintValueByPluginIdAsync(pluginId, id.Value, ct.Value);
        }

        // One argument means only a token was passed, so the spec is null and the token-only
        // overload loads with ConstraintSpec.Empty(). IsLoadedAsync below splits the same way.
        async System.Threading.Tasks.ValueTask LoadModelAsync(ConstraintSpec? constraintSpec, System.Threading.CancellationToken? ct)
        {
            System.ArgumentNullException.ThrowIfNull(ct);
            await (constraintSpec is {} ? modelImplementation.LoadModelAsync(constraintSpec, ct.Value) : modelImplementation.LoadModelAsync(ct.Value));
        }

        async System.Threading.Tasks.ValueTask<bool> IsLoadedAsync(ConstraintSpec? constraintSpec, System.Threading.CancellationToken? ct)
        {
            System.ArgumentNullException.ThrowIfNull(ct);
            return await (constraintSpec is {} ? modelImplementation.IsLoadedAsync(constraintSpec, ct.Value) : modelImplementation.IsLoadedAsync(ct.Value));
        }
    }

    /// <summary>
    /// Dispose also requires the Implementation, so disposing an uninitialised proxy throws instead
    /// of doing nothing.
    /// </summary>
    private object HandleDisposable(System.Reflection.MethodInfo targetMethod, object[] args)
    {
        var disposableImplementation = _implementation ?? throw new System.InvalidOperationException("The proxy is in an invalid state");

        return targetMethod.Name switch
        {
            nameof(System.IDisposable.Dispose) => DisposeImplementation(),
            _ => throw new System.InvalidOperationException($"The method {targetMethod?.Name} is not supported"),
        };

        object DisposeImplementation()
        {
            disposableImplementation.Dispose();
            // Dispose returns void, so this null result is not used by the caller.
            return null;
        }
    }
    /// <summary>
    /// Holds the model and the descriptor fetched in CreateAsync. Each member checks the token and
    /// then forwards to the model; the token-only overloads add ConstraintSpec.Empty() and call the
    /// full overload.
    /// </summary>
    private class Implementation(IModel model, ModelDescriptor modelDescriptor) : IRunModel<TInput, TOutput>
    {
        /// <summary>
        /// Assigned from the constructor argument; the private init keeps it fixed once the
        /// Implementation exists.
        /// </summary>
        public ModelDescriptor ModelDescriptor { get; private init; } = modelDescriptor;

        public async System.Threading.Tasks.Task<TOutput> RunAsync(TInput inputs, System.Threading.CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await RunAsync(inputs, ConstraintSpec.Empty(), ct);
        }

        public async System.Threading.Tasks.Task<TOutput> RunAsync(TInput inputs, ConstraintSpec constraints, System.Threading.CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            // The input is wrapped with ModelInput.FromInput before the call, and the model's
            // result is converted back with ToOutput<TOutput>, so the proxy's caller deals only in
            // TInput and TOutput.
            return (await model.RunAsync(ModelInput.FromInput(inputs), constraints, ct)).ToOutput<TOutput>();
        }

        public async System.Threading.Tasks.ValueTask<System.Collections.Generic.IReadOnlyList<StrongTypes.ConstraintId>> GetSupportedConstraintsAsync(System.Threading.CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await model.GetSupportedConstraintsAsync(ct);
        }

        public async System.Threading.Tasks.ValueTask<System.Collections.Generic.IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(StrongTypes.ConstraintId id, System.Threading.CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await model.GetConstraintValuesAsync(id, ct);
        }

        public void Dispose()
        {
            // The null-conditional skips the call when the model is null. Repeated Dispose calls
            // on the proxy each reach the model.
            model?.Dispose();
        }

        public async System.Threading.Tasks.ValueTask LoadModelAsync(ConstraintSpec constraints, System.Threading.CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            await model.LoadModelAsync(constraints, ct);
        }

        /// <summary>
        /// On this path the token is checked here and again in the full overload; either check
        /// throws OperationCanceledException once cancellation has been requested.
        /// </summary>
        public async System.Threading.Tasks.ValueTask LoadModelAsync(System.Threading.CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            await LoadModelAsync(ConstraintSpec.Empty(), ct);
        }

        public async System.Threading.Tasks.ValueTask<bool> IsLoadedAsync(System.Threading.CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await IsLoadedAsync(ConstraintSpec.Empty(), ct);
        }

        public async System.Threading.Tasks.ValueTask<bool> IsLoadedAsync(ConstraintSpec constraints, System.Threading.CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await model.IsLoadedAsync(constraints, ct);
        }

        /// <summary>
        /// The proxy's Invoke routes the plugin-id methods here through the model-interface
        /// dispatch.
        /// </summary>
        public async System.Threading.Tasks.ValueTask<System.Collections.Generic.IReadOnlyList<StrongTypes.ConstraintId>> GetSupportedConstraintsByPluginIdAsync(StrongTypes.PluginId pluginId, System.Threading.CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await model.GetSupportedConstraintsByPluginIdAsync(pluginId, ct);
        }

        public async System.Threading.Tasks.ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(StrongTypes.PluginId pluginId, StrongTypes.ConstraintId id, System.Threading.CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await model.GetConstraintValueByPluginIdAsync(pluginId, id, ct);
        }
    }
}
