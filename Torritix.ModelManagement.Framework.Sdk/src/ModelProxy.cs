/*
 * Implements a typed model interface at runtime by forwarding its calls to a general IModel
 * through a DispatchProxy. CreateAsync generates the proxy, reads the model descriptor once and
 * stores it with the model in the nested Implementation. Invoke then routes each intercepted call
 * by the interface that declares the method; the handler matches the method name and argument
 * count, casts the object array back to typed values, checks them for null and calls the matching
 * Implementation overload. Implementation wraps typed inputs as ModelInput, turns stream callbacks
 * into AsyncActionObserver instances and converts ModelOutput back to the typed output.
 * CreateAsync must finish before any call, because until then every handler throws "invalid
 * state".
 */
using System.Reflection;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Torritix.ModelManagement.Framework.Middleware;
using Microsoft.VisualStudio.Validation;

namespace Torritix.ModelManagement.Framework.Sdk;

/// <summary>
///     A proxy that provides a remote model implementation.
/// </summary>
/// <typeparam name="TRunInput"> The type of the inputs for run operations. </typeparam>
/// <typeparam name="TRunOutput"> The type of the outputs for run operations. </typeparam>
/// <typeparam name="TStreamInput"> The type of the inputs for stream operations. </typeparam>
/// <typeparam name="TStreamOutput"> The type of the outputs for stream operations. </typeparam>
internal class ModelProxy<TRunInput, TRunOutput, TStreamInput, TStreamOutput> : DispatchProxy
    where TRunInput : class, IInput
    where TRunOutput : class, IOutput
    where TStreamInput : class, IInput
    where TStreamOutput : class, IOutput
{
    /// <summary>
    ///     The underlying implementation of the model.
    /// </summary>
    private Implementation? _implementation;

    /// <summary>
    ///     Creates a new instance of a proxy that provides an implementation of both run and stream operations.
    /// </summary>
    /// <typeparam name="T"> The type of the model interface.</typeparam>
    /// <param name="model">The model implementation.</param>
    /// <param name="ct">The cancellation token.</param>
    /// <returns> A proxy that provides a remote model implementation.</returns>
    // ReSharper disable once AsyncApostle.AsyncMethodNamingHighlighting
    public static async Task<T> CreateAsync<T>(IModel model, CancellationToken ct)
        where T : class, IRunModel<TRunInput, TRunOutput>, IStreamModel<TStreamInput, TStreamOutput>
    {
        // Checked first so that a token cancelled on entry creates no proxy; the token is also
        // passed on to GetModelDescriptorAsync.
        ct.ThrowIfCancellationRequested();

        // DispatchProxy.Create returns a generated type that implements T and derives from this
        // class, so casting it to the concrete proxy type gives access to the private field set
        // below.
        var proxy = DispatchProxy.Create<T, ModelProxy<TRunInput, TRunOutput, TStreamInput, TStreamOutput>>() as
            ModelProxy<TRunInput, TRunOutput, TStreamInput, TStreamOutput>
            ?? throw new InvalidOperationException("Unable to generate a proxy for T");

        // The descriptor is fetched once here and cached, so later get_ModelDescriptor calls
        // return it without asking the model again.
        proxy._implementation = new Implementation(model, await model.GetModelDescriptorAsync(ct));

        return (proxy as T)!;
    }

    /// <inheritdoc />
    // ReSharper disable once AsyncApostle.AsyncMethodNamingHighlighting
    protected override object? Invoke(MethodInfo? targetMethod, object?[]? args)
    {
        ArgumentNullException.ThrowIfNull(targetMethod);

        // An interface method reports the interface that declares it, so calls arrive grouped by
        // interface; for example Dispose reaches HandleDisposable even when it is called through
        // T.
        var methodType = targetMethod.DeclaringType;

        // This is exact equality against the closed generic types built from this proxy's own type
        // parameters, so a method declared on T itself or on any other interface falls through to
        // the final throw.
        if (methodType == typeof(IRunModel<TRunInput, TRunOutput>))
        {
            return HandleRunModel(targetMethod, args);
        }
        else if (methodType == typeof(IStreamModel<TStreamInput, TStreamOutput>))
        {
            return HandleStreamModel(targetMethod, args);
        }
        else if (methodType == typeof(IDisposable))
        {
            return HandleDisposable(targetMethod, args);
        }
        else if (methodType == typeof(IModelInterface))
        {
            return HandleModelInterface(targetMethod, args);
        }
        else
        {
            throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported");
        }
    }

    /// <summary>
    /// The object returned here becomes the result of the intercepted call, so it must be the
    /// Task&lt;TRunOutput&gt; produced by the local RunAsync, or the descriptor for the property
    /// getter.
    /// </summary>
    private object HandleRunModel(MethodInfo targetMethod, object?[]? args)
    {
        var runImplementation = _implementation ?? throw new InvalidOperationException("The proxy is in an invalid state");

        // Overloads share a name and are told apart by argument count: RunAsync(input, token)
        // gives two arguments and runs RunAsync(args[0], null, args[1]), while three arguments
        // carry a ConstraintSpec at index 1. "get_ModelDescriptor" is the compiler name of the
        // property getter.
        return targetMethod.Name switch
        {
            nameof(IRunModel<TRunInput, TRunOutput>.RunAsync) when args is { Length: 2 } =>
                RunAsync(
                                args[0] as TRunInput,
                                null,
                                args[1] as CancellationToken?),
            nameof(IRunModel<TRunInput, TRunOutput>.RunAsync) when args is { Length: 3 } =>
                RunAsync(
                                args[0] as TRunInput,
                                args[1] as ConstraintSpec,
                                args[2] as CancellationToken?),
                "get_ModelDescriptor" => runImplementation.ModelDescriptor,
                _ => throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported")
        };


        // Because this local function is async, the null checks below fail inside the returned
        // task rather than throwing synchronously out of Invoke; a wrong argument type also shows
        // up here as null, because the casts above use "as".
        async Task<TRunOutput> RunAsync(TRunInput? inputs, ConstraintSpec? constraints, CancellationToken? ct)
        {
            ArgumentNullException.ThrowIfNull(inputs);
            ArgumentNullException.ThrowIfNull(ct);

            // A null spec means the caller used the overload without constraints, which in
            // Implementation falls back to ConstraintSpec.Empty().
            return constraints == null
                ? await runImplementation.RunAsync(inputs, ct.Value)
                : await runImplementation.RunAsync(inputs, constraints, ct.Value);
        }
    }

    private object HandleStreamModel(MethodInfo targetMethod, object?[]? args)
    {
        var streamImplementation = _implementation ?? throw new InvalidOperationException("The proxy is in an invalid state");

        // StreamAsync takes three arguments (inputs, callback, token) or four, with the
        // ConstraintSpec at index 2. The callback stays an object until its delegate type is
        // checked inside the local function.
        return targetMethod.Name switch
        {
            nameof(IStreamModel<TStreamInput, TStreamOutput>.StreamAsync) when args is { Length: 3 } =>
                StreamAsync(
                                args[0] as TStreamInput,
                                args[1],
                                null,
                                args[2] as CancellationToken?),
            nameof(IStreamModel<TStreamInput, TStreamOutput>.StreamAsync) when args is { Length: 4 } =>
                StreamAsync(
                                args[0] as TStreamInput,
                                args[1],
                                args[2] as ConstraintSpec,
                                args[3] as CancellationToken?),
                "get_ModelDescriptor" => streamImplementation.ModelDescriptor,
                _ => throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported")
        };

        async Task StreamAsync(TStreamInput? inputs, object? callback, ConstraintSpec? constraints,
            CancellationToken? ct)
        {
            ArgumentNullException.ThrowIfNull(inputs);
            ArgumentNullException.ThrowIfNull(callback);
            ArgumentNullException.ThrowIfNull(ct);

            // The callback's runtime type picks the overload: an Action receives each StreamResult
            // synchronously, a Func returning Task is awaited per result, and any other delegate
            // type throws inside the returned task.
            await (callback switch
            {
                Action<StreamResult<TStreamOutput>> action => constraints == null
                    ? streamImplementation.StreamAsync(inputs, action, ct.Value)
                    : streamImplementation.StreamAsync(inputs, action, constraints, ct.Value),
                Func<StreamResult<TStreamOutput>, Task> func => constraints == null
                    ? streamImplementation.StreamAsync(inputs, func, ct.Value)
                    : streamImplementation.StreamAsync(inputs, func, constraints, ct.Value),
                _ => throw new InvalidOperationException(
                    $"Cannot handle callback type {callback.GetType().FullName}")
            });
        }
    }

    private object? HandleModelInterface(MethodInfo targetMethod, object?[]? args)
    {
        var modelImplementation =
            _implementation ?? throw new InvalidOperationException("The proxy is in an invalid state");


        // Only LoadModelAsync and IsLoadedAsync are told apart by argument count, and a single
        // argument means the token alone with a null spec. The other methods match by name alone
        // and index args directly, so if args is null the casts yield null and the local null
        // checks throw.
        return targetMethod.Name switch
        {
            nameof(IModelInterface.GetSupportedConstraintsAsync) => GetSupportedConstraintsAsync(
                args?[0] as CancellationToken?),
            nameof(IModelInterface.GetConstraintValuesAsync) => GetConstraintValuesAsync(args?[0] as ConstraintId?, args?[1] as CancellationToken?),
            nameof(IModelInterface.LoadModelAsync) when args is { Length: 1 } => LoadModelAsync(default,
                args?[0] as CancellationToken?),
            nameof(IModelInterface.LoadModelAsync) when args is { Length: 2 } => LoadModelAsync(
                args?[0] as ConstraintSpec, args?[1] as CancellationToken?),
            nameof(IModelInterface.IsLoadedAsync) when args is { Length: 1 } => IsLoadedAsync(default,
                args?[0] as CancellationToken?),
            nameof(IModelInterface.IsLoadedAsync) when args is { Length: 2 } => IsLoadedAsync(
                args?[0] as ConstraintSpec, args?[1] as CancellationToken?),
            nameof(IModelInterface.GetSupportedConstraintsByPluginIdAsync) => GetSupportedConstraintsByPluginIdAsync(
                args?[0], args?[1] as CancellationToken?),
            nameof(IModelInterface.GetConstraintValueByPluginIdAsync) => GetConstraintValueByPluginIdAsync(
                args?[0], args?[1] as ConstraintId?, args?[2] as CancellationToken?),
            _ => throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported")
        };


        // pluginId arrives as object and is cast to PluginId only after the null check; a value of
        // another type throws InvalidCastException inside the returned task.
        async ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsByPluginIdAsync(object? pluginId, CancellationToken? ct)
        {
            ArgumentNullException.ThrowIfNull(pluginId);
            ArgumentNullException.ThrowIfNull(ct);

            return await modelImplementation.GetSupportedConstraintsByPluginIdAsync((PluginId)pluginId, ct.Value);
        }

        async ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(object? pluginId, ConstraintId? id, CancellationToken? ct)
        {
            ArgumentNullException.ThrowIfNull(pluginId);
            ArgumentNullException.ThrowIfNull(id);
            ArgumentNullException.ThrowIfNull(ct);

            return await modelImplementation.GetConstraintValueByPluginIdAsync((PluginId)pluginId, id.Value, ct.Value);
        }

        async ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync(CancellationToken? ct)
        {
            ArgumentNullException.ThrowIfNull(ct);

            return await modelImplementation.GetSupportedConstraintsAsync(ct.Value);
        }

        // ConstraintId is unwrapped with .Value, so a missing or mistyped id is rejected by the
        // null check before the model is called.
        async ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(ConstraintId? id, CancellationToken? ct)
        {
            ArgumentNullException.ThrowIfNull(id);
            ArgumentNullException.ThrowIfNull(ct);

            return await modelImplementation.GetConstraintValuesAsync(id.Value, ct.Value);
        }

        // A null spec picks the overload without constraints, which Implementation turns into
        // ConstraintSpec.Empty(), so both paths reach model.LoadModelAsync with some spec.
        async ValueTask LoadModelAsync(ConstraintSpec? constraintSpec, CancellationToken? ct)
        {
            ArgumentNullException.ThrowIfNull(ct);

            await (constraintSpec == null
                ? modelImplementation.LoadModelAsync(ct.Value)
                : modelImplementation.LoadModelAsync(constraintSpec, ct.Value));
        }

        async ValueTask<bool> IsLoadedAsync(ConstraintSpec? constraintSpec, CancellationToken? ct)
        {
            ArgumentNullException.ThrowIfNull(ct);

            return await (constraintSpec == null
                ? modelImplementation.IsLoadedAsync(ct.Value)
                : modelImplementation.IsLoadedAsync(constraintSpec, ct.Value));
        }
    }

    /// <summary>
    /// The _implementation check runs before the name is matched, so Dispose on a proxy that
    /// CreateAsync never set up throws instead of doing nothing.
    /// </summary>
    private object? HandleDisposable(MethodInfo targetMethod, object?[]? args)
    {
        var disposableImplementation =
            _implementation ?? throw new InvalidOperationException("The proxy is in an invalid state");

        return targetMethod.Name switch
        {
            nameof(IDisposable.Dispose) => Dispose(),
            _ => throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported")
        };

        // Dispose is void, so the local function returns null only to fit the object result of the
        // switch expression.
        object? Dispose()
        {
            disposableImplementation.Dispose();
            return null;
        }
    }

    /// <summary>
    /// Holds the wrapped model and its cached descriptor through a primary constructor. Every
    /// overload without constraints checks cancellation and then calls its constrained twin with
    /// ConstraintSpec.Empty(), so only the constrained overloads reach the model.
    /// </summary>
    private class Implementation(IModel model, ModelDescriptor modelDescriptor) : IRunModel<TRunInput, TRunOutput>,
        IModelInterface, IDisposable, IStreamModel<TStreamInput, TStreamOutput>
    {
        /// <summary>
        /// The private init accessor lets the descriptor be set only while the object is being
        /// created.
        /// </summary>
        public ModelDescriptor ModelDescriptor { get; private init; } = modelDescriptor;

        public async Task StreamAsync(TStreamInput inputs,
            Action<StreamResult<TStreamOutput>> callback,
            CancellationToken ct)
        {
            // Cancellation is checked again at each level, so a token cancelled between the proxy
            // layer and the model call still stops the call before the model is reached.
            ct.ThrowIfCancellationRequested();
            await StreamAsync(inputs, callback, ConstraintSpec.Empty(), ct);
        }

        public async Task StreamAsync(TStreamInput inputs, Func<StreamResult<TStreamOutput>, Task> callback,
            CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            await StreamAsync(inputs, callback, ConstraintSpec.Empty(), ct);
        }

        public async Task StreamAsync(TStreamInput inputs, Action<StreamResult<TStreamOutput>> callback,
            ConstraintSpec constraints, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            // A new observer is built for each stream call; it converts every ModelOutput with
            // ToOutput<TStreamOutput> and wraps it in a StreamResult. It also delivers errors as
            // StreamResult values carrying the exception, and completion as one with IsDone set.
            var observer = new AsyncActionObserver<TStreamOutput>(callback);
            // ModelInput.FromInput wraps the typed input so the untyped IModel can consume it; the
            // constraints and token pass through unchanged.
            await model.StreamAsync(ModelInput.FromInput(inputs), observer, constraints, ct);
        }


        public async Task StreamAsync(TStreamInput inputs, Func<StreamResult<TStreamOutput>, Task> callback,
            ConstraintSpec constraints, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            // Same flow as the Action overload, except that the observer awaits each callback task
            // before returning from its own handler.
            var observer = new AsyncActionObserver<TStreamOutput>(callback);
            await model.StreamAsync(ModelInput.FromInput(inputs), observer, constraints, ct);
        }

        public async Task<TRunOutput> RunAsync(TRunInput inputs, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await RunAsync(inputs, ConstraintSpec.Empty(), ct);
        }

        public async Task<TRunOutput> RunAsync(TRunInput inputs, ConstraintSpec constraints, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            // The model works on untyped ModelInput and ModelOutput; the typed input is wrapped on
            // the way in and the result is converted back below.
            var output = await model.RunAsync(ModelInput.FromInput(inputs), constraints, ct);
            // ToOutput<TRunOutput> maps the untyped result onto the output type named in the
            // proxy's type parameters.
            return output.ToOutput<TRunOutput>();
        }

        public void Dispose()
        {
            // Disposing the proxy disposes the wrapped IModel it was created with.
            model?.Dispose();
        }

        public async ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            // Passes straight through to the model; the constraint ids are those the model
            // reports, with no filtering here.
            return await model.GetSupportedConstraintsAsync(ct);
        }

        public async ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(ConstraintId id,
            CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await model.GetConstraintValuesAsync(id, ct);
        }

        public async ValueTask LoadModelAsync(ConstraintSpec constraints, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            await model.LoadModelAsync(constraints, ct);
        }

        public async ValueTask LoadModelAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            // Loading without constraints is the same as loading with an empty spec.
            await LoadModelAsync(ConstraintSpec.Empty(), ct);
        }

        public async ValueTask<bool> IsLoadedAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            // The no-constraint check asks the model about the empty spec, matching the spec
            // LoadModelAsync(ct) loads with.
            return await IsLoadedAsync(ConstraintSpec.Empty(), ct);
        }

        public async ValueTask<bool> IsLoadedAsync(ConstraintSpec constraints, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            return await model.IsLoadedAsync(constraints, ct);
        }

        public async ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsByPluginIdAsync(PluginId pluginId, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            // The plugin id is passed to the model unchanged; whatever the model does with an id
            // it does not know is left to the model.
            return await model.GetSupportedConstraintsByPluginIdAsync(pluginId, ct);
        }

        public async ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(PluginId pluginId, ConstraintId id, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            return await model.GetConstraintValueByPluginIdAsync(pluginId, id, ct);
        }
    }
}
