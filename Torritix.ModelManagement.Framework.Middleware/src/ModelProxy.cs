/*
 * Builds a runtime proxy that implements a caller-chosen interface combining IRunModel and
 * IStreamModel and forwards every call to an IModel. CreateAsync generates the proxy type, fetches
 * the model descriptor and stores a strongly typed Implementation in the proxy. Invoke routes each
 * intercepted call by the interface that declares the method. The handler for that interface then
 * unpacks the boxed arguments by method name and argument count and calls the Implementation. The
 * Implementation converts typed inputs into ModelInput, wraps stream callbacks in
 * AsyncActionObserver and converts run output back with ToOutput before reaching the model.
 * CreateAsync must finish before any call; until then every handler throws an invalid-state error.
 */
using System.Reflection;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

namespace Torritix.ModelManagement.Framework.Middleware;

public partial class ModelProxy<TRunInput, TRunOutput, TStreamInput, TStreamOutput> : DispatchProxy
    where TRunInput : class, IInput
    where TRunOutput : class, IOutput
    where TStreamInput : class, IInput
    where TStreamOutput : class, IOutput
{
    /// <summary>
    /// Null until CreateAsync assigns it, so a proxy obtained from DispatchProxy.Create directly,
    /// or one whose descriptor fetch failed, rejects every call in the handlers below.
    /// </summary>
    private Implementation? _implementation;

    /// <summary>
    /// The returned T is the generated proxy itself. The descriptor is awaited before the proxy is
    /// returned, so a failure or cancellation while fetching it surfaces here and no proxy is
    /// handed out.
    /// </summary>
    public static async Task<T> CreateAsync<T>(
        IModel model,
        CancellationToken ct)
        where T : class, IRunModel<TRunInput, TRunOutput>, IStreamModel<TStreamInput, TStreamOutput>
    {
        // Checked up front so a cancelled token avoids the cost of emitting the proxy type and
        // calling the model.
        ct.ThrowIfCancellationRequested();

        // DispatchProxy.Create emits a type that derives from this class and implements T. The
        // pattern match turns the returned object into this class so the private field can be set.
        if (Create<T, ModelProxy<TRunInput, TRunOutput, TStreamInput, TStreamOutput>>() is not
                ModelProxy<TRunInput, TRunOutput, TStreamInput, TStreamOutput> proxy)
        {
            throw new InvalidOperationException("Unable to generate a proxy for T");
        }

        // The descriptor is fetched once here. Later get_ModelDescriptor calls return this cached
        // value without asking the model again.
        proxy._implementation = new(model, await model.GetModelDescriptorAsync(ct));

        // The generated type implements T, so this cast yields the proxy rather than null.
        return proxy as T;
    }

    // ReSharper disable once InconsistentNaming
    protected override object? Invoke(MethodInfo? targetMethod, object?[]? args)
    {
        // Routing compares the declaring type for exact equality. Any member declared on T itself,
        // or on an interface other than the four listed, falls to the default arm and throws.
        ArgumentNullException.ThrowIfNull(targetMethod);

        // ReSharper disable once StringLiteralTypo
        object? result = targetMethod.DeclaringType switch
        {
            var type when (type == typeof(IRunModel<TRunInput, TRunOutput>)) => HandleRunModel(targetMethod, args),
            var type when (type == typeof(IStreamModel<TStreamInput, TStreamOutput>)) => HandleStreamModel(
                targetMethod,
                args),
            var type when (type == typeof(IDisposable)) => HandleDisposable(targetMethod),
            var type when (type == typeof(IModelInterface)) => HandleModelInterface(targetMethod, args),

            // ReSharper disable once StringLiteralTypo
            _ => throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported"),
        };

        // For the async members this is the Task or ValueTask from a local function, returned
        // unawaited. Argument-null errors raised inside those functions therefore reach the caller
        // only when it awaits the result.
        return result;
    }

    /// <summary>
    /// Views the stored Implementation through the run interface, which it implements, so the null
    /// test doubles as the invalid-state check.
    /// </summary>
    private object? HandleRunModel(MethodInfo? targetMethod, object?[]? args)
    {
        IRunModel<TRunInput, TRunOutput>? runImplementation = _implementation;
        if (runImplementation is null)
        {
            throw new InvalidOperationException("The proxy is in an invalid state");
        }

        object? result = null;

        // Overloads are told apart by argument count. Three means (input, traceId, ct) and four
        // means (input, constraints, traceId, ct). Each "as" cast gives null on a type mismatch,
        // which InvokeRunAsync rejects for the input and the token. A null trace id is passed on
        // as is.
        switch (targetMethod!.Name)
        {
            case "RunAsync" when args?.Length == 3:
                result = InvokeRunAsync(
                    args?[0] as TRunInput,
                    null,
                    args?[1] as string,
                    args?[2] as CancellationToken?);
                break;
            case "RunAsync" when args?.Length == 4:
                result = InvokeRunAsync(
                    args?[0] as TRunInput,
                    args?[1] as ConstraintSpec,
                    args?[2] as string,
                    args?[3] as CancellationToken?);
                break;
            // Property reads arrive as calls to the getter accessor, so they are matched by the
            // accessor name.
            case "get_ModelDescriptor":
                result = runImplementation.ModelDescriptor;
                break;
            // ReSharper disable once StringLiteralTypo
            default: throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported");
        }

        return result;

        // A null constraint spec selects the overload without constraints, which substitutes
        // ConstraintSpec.Empty(). Both paths therefore reach the model with a spec.
        async Task<TRunOutput> InvokeRunAsync(
            TRunInput? inputs,
            ConstraintSpec? constraints,
            string? traceId,
            CancellationToken? ct)
        {
            ArgumentNullException.ThrowIfNull(inputs);
            if (ct is null)
            {
                throw new ArgumentNullException(nameof(ct));
            }

            if (constraints is null)
            {
                return await runImplementation.RunAsync(inputs, traceId, ct.Value);
            }

            return await runImplementation.RunAsync(inputs, constraints, traceId, ct.Value);
        }
    }

    /// <summary>
    /// Mirrors HandleRunModel for streaming. The callback stays an object because it may be either
    /// of two delegate types, chosen later in InvokeStreamAsync.
    /// </summary>
    private object? HandleStreamModel(MethodInfo? targetMethod, object?[]? args)
    {
        IStreamModel<TStreamInput, TStreamOutput>? streamImplementation = _implementation;
        if (streamImplementation is null)
        {
            throw new InvalidOperationException("The proxy is in an invalid state");
        }

        object? result = null;

        switch (targetMethod!.Name)
        {
            // Four arguments are (input, callback, traceId, ct). Five insert the constraint spec
            // at index 2, which shifts the trace id and token one place right.
            case "StreamAsync" when args?.Length == 4:
                result = InvokeStreamAsync(
                    args?[0] as TStreamInput,
                    args?[1],
                    null,
                    args?[2] as string,
                    args?[3] as CancellationToken?);
                break;
            case "StreamAsync" when args?.Length == 5:
                result = InvokeStreamAsync(
                    args?[0] as TStreamInput,
                    args?[1],
                    args?[2] as ConstraintSpec,
                    args?[3] as string,
                    args?[4] as CancellationToken?);
                break;
            case "get_ModelDescriptor":
                result = streamImplementation.ModelDescriptor;
                break;
            // ReSharper disable once StringLiteralTypo
            default: throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported");
        }

        return result;

        async Task InvokeStreamAsync(
            TStreamInput? inputs,
            object? callback,
            ConstraintSpec? constraints,
            string? traceId,
            CancellationToken? ct)
        {
            ArgumentNullException.ThrowIfNull(inputs);
            ArgumentNullException.ThrowIfNull(callback);
            if (ct is null)
            {
                throw new ArgumentNullException(nameof(ct));
            }

            // Picks one of four Implementation overloads from the delegate type and whether
            // constraints were given. For example, a Func callback with a spec goes to the Func
            // overload with constraints. A delegate of any other type throws, and the error is
            // stored in the returned task.
            Task task = callback switch
            {
                Action<StreamResult<TStreamOutput>> action when constraints is null =>
                    streamImplementation.StreamAsync(inputs, action, traceId, ct.Value),
                Action<StreamResult<TStreamOutput>> action when constraints is not null =>
                    streamImplementation.StreamAsync(inputs, action, constraints, traceId, ct.Value),
                Func<StreamResult<TStreamOutput>, Task> func when constraints is null =>
                    streamImplementation.StreamAsync(inputs, func, traceId, ct.Value),
                Func<StreamResult<TStreamOutput>, Task> func when constraints is not null =>
                    streamImplementation.StreamAsync(inputs, func, constraints, traceId, ct.Value),
                _ => throw new InvalidOperationException(
                    $"Cannot handle callback type {callback.GetType().FullName}"),
            };

            // Awaiting here lets the returned Task complete only when the model's stream call
            // finishes, and carries its exception.
            await task;
        }
    }

    /// <summary>
    /// Forwards the model-management members: constraint discovery, loading and load-state checks.
    /// </summary>
    private object? HandleModelInterface(MethodInfo? targetMethod, object?[]? args)
    {
        IModelInterface? modelImplementation = _implementation;
        if (modelImplementation is null)
        {
            throw new InvalidOperationException("The proxy is in an invalid state");
        }

        // The constraint lookups are matched by name alone, with no argument count. They must
        // stay free of overloads unless a count guard is added like the ones for LoadModelAsync
        // and IsLoadedAsync.
        object? result = targetMethod!.Name switch
        {
            "GetSupportedConstraintsAsync" => InvokeGetSupportedConstraintsAsync(args?[0] as CancellationToken?),
            "GetConstraintValuesAsync" => InvokeGetConstraintValuesAsync(
                args?[0] as ConstraintId?,
                args?[1] as CancellationToken?),
            "GetSupportedConstraintsByPluginIdAsync" => InvokeGetSupportedConstraintsByPluginIdAsync(
                args?[0] as PluginId?,
                args?[1] as CancellationToken?),
            "GetConstraintValueByPluginIdAsync" => InvokeGetConstraintValueByPluginIdAsync(
                args?[0] as PluginId?,
                args?[1] as ConstraintId?,
                args?[2] as CancellationToken?),
            "LoadModelAsync" when args?.Length == 1 => InvokeLoadModelAsync(
                null,
                args?[0] as CancellationToken?),
            "LoadModelAsync" when args?.Length == 2 => InvokeLoadModelAsync(
                args?[0] as ConstraintSpec,
                args?[1] as CancellationToken?),
            "IsLoadedAsync" when args?.Length == 1 => InvokeIsLoadedAsync(
                null,
                args?[0] as CancellationToken?),
            "IsLoadedAsync" when args?.Length == 2 => InvokeIsLoadedAsync(
                args?[0] as ConstraintSpec,
                args?[1] as CancellationToken?),

            // ReSharper disable once StringLiteralTypo
            _ => throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported"),
        };

        return result;

        // A missing token arrives as null because the cast is to a nullable struct. The nullable
        // parameters let each local function report the exact argument name instead of failing on
        // an unboxing cast.
        async ValueTask<IReadOnlyList<ConstraintId>> InvokeGetSupportedConstraintsAsync(CancellationToken? ct)
        {
            if (ct is null)
            {
                throw new ArgumentNullException(nameof(ct));
            }

            return await modelImplementation.GetSupportedConstraintsAsync(ct.Value);
        }

        // Both arguments are value types unpacked through nullable casts. A wrong type or a null
        // gives an ArgumentNullException naming the argument.
        async ValueTask<IReadOnlyList<IConstraintValue>> InvokeGetConstraintValuesAsync(
            ConstraintId? id,
            CancellationToken? ct)
        {
            if (id is null)
            {
                throw new ArgumentNullException(nameof(id));
            }

            if (ct is null)
            {
                throw new ArgumentNullException(nameof(ct));
            }

            return await modelImplementation.GetConstraintValuesAsync(id.Value, ct.Value);
        }

        async ValueTask<IReadOnlyList<ConstraintId>> InvokeGetSupportedConstraintsByPluginIdAsync(
            PluginId? pluginId,
            CancellationToken? ct)
        {
            if (pluginId is null)
            {
                throw new ArgumentNullException(nameof(pluginId));
            }

            if (ct is null)
            {
                throw new ArgumentNullException(nameof(ct));
            }

            return await modelImplementation.GetSupportedConstraintsByPluginIdAsync(pluginId.Value, ct.Value);
        }

        // All three arguments are required and checked in declaration order, so the first missing
        // one is the one reported.
        async ValueTask<IConstraintValue> InvokeGetConstraintValueByPluginIdAsync(
            PluginId? pluginId,
            ConstraintId? id,
            CancellationToken? ct)
        {
            if (pluginId is null)
            {
                throw new ArgumentNullException(nameof(pluginId));
            }

            if (id is null)
            {
                throw new ArgumentNullException(nameof(id));
            }

            if (ct is null)
            {
                throw new ArgumentNullException(nameof(ct));
            }

            return await modelImplementation.GetConstraintValueByPluginIdAsync(pluginId.Value, id.Value, ct.Value);
        }

        // One argument means only a token was passed. A null spec then goes to the parameterless
        // overload, which loads with ConstraintSpec.Empty().
        async ValueTask InvokeLoadModelAsync(ConstraintSpec? constraintSpec, CancellationToken? ct)
        {
            if (ct is null)
            {
                throw new ArgumentNullException(nameof(ct));
            }

            if (constraintSpec is null)
            {
                await modelImplementation.LoadModelAsync(ct.Value);
            }
            else
            {
                await modelImplementation.LoadModelAsync(constraintSpec, ct.Value);
            }
        }

        // Same split as InvokeLoadModelAsync: without a spec, the load state is checked against
        // ConstraintSpec.Empty().
        async ValueTask<bool> InvokeIsLoadedAsync(ConstraintSpec? constraintSpec, CancellationToken? ct)
        {
            if (ct is null)
            {
                throw new ArgumentNullException(nameof(ct));
            }

            if (constraintSpec is null)
            {
                return await modelImplementation.IsLoadedAsync(ct.Value);
            }

            return await modelImplementation.IsLoadedAsync(constraintSpec, ct.Value);
        }
    }

    /// <summary>
    /// Only Dispose is recognised. It returns null because the intercepted method is void.
    /// </summary>
    private object? HandleDisposable(MethodInfo? targetMethod)
    {
        IDisposable? disposableImplementation = _implementation;
        if (disposableImplementation is null)
        {
            throw new InvalidOperationException("The proxy is in an invalid state");
        }

        object? result = targetMethod!.Name switch
        {
            // ReSharper disable once RedundantNameQualifier
            nameof(System.IDisposable.Dispose) => DisposeProxy(),
            // ReSharper disable once StringLiteralTypo
            _ => throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported"),
        };

        return result;

        object? DisposeProxy()
        {
            // Disposes the wrapped IModel through the Implementation. The proxy holds no other
            // resources.
            disposableImplementation.Dispose();
            return null;
        }
    }

    private partial class Implementation: IRunModel<TRunInput, TRunOutput>,
        IStreamModel<TStreamInput, TStreamOutput>,
        IDisposable,
        IModelInterface
    {
        /// <summary>
        /// The model every member forwards to; it is disposed along with the proxy.
        /// </summary>
        private readonly IModel _model;

        /// <summary>
        /// Set once from the descriptor fetched in CreateAsync and init-only, so it stays fixed for
        /// the proxy's lifetime.
        /// </summary>
        public ModelDescriptor ModelDescriptor
        {
            get;
            private init;
        }

        /// <summary>
        /// The overloads without constraints forward to the matching overload with
        /// ConstraintSpec.Empty(). Only the two constraint-taking overloads reach the model.
        /// </summary>
        public async Task StreamAsync(TStreamInput inputs, Action<StreamResult<TStreamOutput>> callback,
            string? traceId, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            await StreamAsync(inputs, callback, ConstraintSpec.Empty(), traceId, ct);
        }

        public async Task StreamAsync(TStreamInput inputs, Func<StreamResult<TStreamOutput>, Task> callback,
            string? traceId, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            await StreamAsync(inputs, callback, ConstraintSpec.Empty(), traceId, ct);
        }

        public async Task StreamAsync(TStreamInput inputs, Action<StreamResult<TStreamOutput>> callback,
            ConstraintSpec constraints, string? traceId, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            // Both callback forms are wrapped in the same observer type, so the model sees one
            // observer interface whatever delegate the caller used.
            AsyncActionObserver<TStreamOutput> observer = new AsyncActionObserver<TStreamOutput>(callback);
            await _model.StreamAsync(ModelInput.FromInput(inputs), observer, constraints, traceId, ct);
        }

        public async Task StreamAsync(TStreamInput inputs, Func<StreamResult<TStreamOutput>, Task> callback,
            ConstraintSpec constraints, string? traceId, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            // Same path as the Action overload, but with an awaitable callback. The input is
            // converted to ModelInput before streaming.
            AsyncActionObserver<TStreamOutput> observer = new AsyncActionObserver<TStreamOutput>(callback);
            await _model.StreamAsync(ModelInput.FromInput(inputs), observer, constraints, traceId, ct);
        }

        public async Task<TRunOutput> RunAsync(TRunInput inputs, string? traceId, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            // An empty spec stands in for "no constraints", so the model always receives a spec.
            return await RunAsync(inputs, ConstraintSpec.Empty(), traceId, ct);
        }

        public async Task<TRunOutput> RunAsync(TRunInput inputs, ConstraintSpec constraints, string? traceId,
            CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            // The typed input is converted to ModelInput on the way in. The untyped output is
            // converted back to TRunOutput on the way out, and any conversion failure surfaces to
            // the caller of RunAsync.
            var output = await _model.RunAsync(ModelInput.FromInput(inputs), constraints, traceId, ct);
            return output.ToOutput<TRunOutput>();
        }

        public void Dispose()
        {
            // Null-conditional, so Dispose is a no-op on the model reference if it is null.
            _model?.Dispose();
        }

        /// <summary>
        /// Each member from here checks the token and forwards unchanged to the model. Only the
        /// overloads without a spec add behaviour, by passing ConstraintSpec.Empty().
        /// </summary>
        public async ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await _model.GetSupportedConstraintsAsync(ct);
        }

        public async ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(ConstraintId id,
            CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await _model.GetConstraintValuesAsync(id, ct);
        }

        public async ValueTask LoadModelAsync(ConstraintSpec constraints, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            await _model.LoadModelAsync(constraints, ct);
        }

        public async ValueTask LoadModelAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            // Delegates to the spec overload so loading without constraints and loading with an
            // empty spec reach the model identically.
            await LoadModelAsync(ConstraintSpec.Empty(), ct);
        }

        public async ValueTask<bool> IsLoadedAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            // Uses the same empty spec as LoadModelAsync, so it checks the state that the
            // parameterless load produces.
            return await IsLoadedAsync(ConstraintSpec.Empty(), ct);
        }

        public async ValueTask<bool> IsLoadedAsync(ConstraintSpec constraints, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await _model.IsLoadedAsync(constraints, ct);
        }

        /// <summary>
        /// Plugin-scoped lookups take plugin and constraint ids as value types and return the
        /// model's results without conversion.
        /// </summary>
        public async ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsByPluginIdAsync(PluginId pluginId,
            CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await _model.GetSupportedConstraintsByPluginIdAsync(pluginId, ct);
        }

        public async ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(PluginId pluginId, ConstraintId id,
            CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await _model.GetConstraintValueByPluginIdAsync(pluginId, id, ct);
        }
    }
}
