/*
 * Turns an untyped IModel into a strongly typed streaming interface at runtime. CreateAsync builds
 * a DispatchProxy for the caller's interface T, fetches the model descriptor once and stores it
 * with the model in a private Implementation object. Every call on the proxy enters Invoke, which
 * routes by the method's declaring interface and then by method name and argument count to a
 * handler. The handler unpacks the boxed arguments, checks them for null and forwards to
 * Implementation, which wraps inputs and callbacks and calls the IModel. The proxy must come from
 * CreateAsync, because every handler throws while Implementation is unset.
 */
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using System.Reflection;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.ModelManagement.Framework.Middleware;

/// <summary>
/// A proxy implementation that allows one to convert the JSON-RPC calls as a typed stream model. 
/// </summary>
/// <typeparam name="TInput">The typed model input</typeparam>
/// <typeparam name="TOutput">The typed model output</typeparam>
public partial class StreamModelProxy<TInput, TOutput> : DispatchProxy where TInput : class, IInput where TOutput : class, IOutput
{
    private partial class Implementation : IStreamModel<TInput, TOutput>, IModelInterface, IDisposable
    {
        /// <summary>
        /// The remote model that every Implementation member forwards to; Dispose is the only
        /// member that tolerates it being null.
        /// </summary>
        private readonly IModel _model;
        /// <summary>
        /// Set once when CreateAsync builds the Implementation, so reading it later never calls the
        /// model again.
        /// </summary>
        public ModelDescriptor ModelDescriptor { get; private init; } 

        /// <summary>
        /// Without constraints, both callback forms substitute ConstraintSpec.Empty() and fall
        /// through to the constrained overload, so the model receives a non-null spec from these
        /// paths.
        /// </summary>
        public async Task StreamAsync (TInput inputs, Action<StreamResult<TOutput>> callback, string traceId, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            await StreamAsync(inputs, callback, ConstraintSpec.Empty(), traceId, ct);
        }

        public async Task StreamAsync (TInput inputs, Func<StreamResult<TOutput>, Task> callback, string traceId, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            await StreamAsync(inputs, callback, ConstraintSpec.Empty(), traceId, ct);
        }

        public async Task StreamAsync (TInput inputs, Action<StreamResult<TOutput>> callback, ConstraintSpec constraints, string traceId, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            // The observer adapts the callback to the IAsyncObserver that IModel.StreamAsync
            // expects; a new one is created for each call and is not disposed here.
            var observer = new AsyncActionObserver<TOutput>(callback);
            // ModelInput.FromInput wraps the typed input into the untyped form; the returned task
            // completes when the model's StreamAsync task does.
            await _model.StreamAsync(ModelInput.FromInput(inputs), observer, constraints, traceId, ct);
        }

        public async Task StreamAsync (TInput inputs, Func<StreamResult<TOutput>, Task> callback, ConstraintSpec constraints, string traceId, CancellationToken ct)
        {
            // Checking the token before building the observer means an already cancelled call
            // never reaches the model.
            ct.ThrowIfCancellationRequested();
            var observer = new AsyncActionObserver<TOutput>(callback);
            await _model.StreamAsync(ModelInput.FromInput(inputs), observer, constraints, traceId, ct);
        }

        /// <summary>
        /// The remaining members pass straight through to the IModel after the same early
        /// cancellation check.
        /// </summary>
        public async ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync (CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await _model.GetSupportedConstraintsAsync(ct);
        }

        public async ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync (ConstraintId id, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await _model.GetConstraintValuesAsync(id, ct);
        }

        /// <summary>
        /// Disposes the wrapped IModel itself; the field is not cleared, so a second Dispose
        /// reaches the model again.
        /// </summary>
        public void Dispose ()
        {
            _model?.Dispose();
        }

        public async ValueTask LoadModelAsync (ConstraintSpec constraints, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            await _model.LoadModelAsync(constraints, ct);
        }

        /// <summary>
        /// Like the token-only IsLoadedAsync below, this maps to the constrained overload with
        /// ConstraintSpec.Empty().
        /// </summary>
        public async ValueTask LoadModelAsync (CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            await LoadModelAsync(ConstraintSpec.Empty(), ct);
        }

        public async ValueTask<bool> IsLoadedAsync (CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await IsLoadedAsync(ConstraintSpec.Empty(), ct);
        }

        public async ValueTask<bool> IsLoadedAsync (ConstraintSpec constraints, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await _model.IsLoadedAsync(constraints, ct);
        }


        public async ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsByPluginIdAsync (PluginId pluginId, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await _model.GetSupportedConstraintsByPluginIdAsync(pluginId, ct);
        }

        public async ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync (PluginId pluginId, ConstraintId id, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await _model.GetConstraintValueByPluginIdAsync(pluginId, id, ct);
        }
    }

    /// <summary>
    /// Null until CreateAsync assigns it; each handler copies it to a local and throws
    /// InvalidOperationException while it is still null.
    /// </summary>
    private Implementation? _implementation; 

    /// <summary>
    /// Creates a DispatchProxy of the given model. This is a proxy using DispatchProxy which implements T as a interface
    /// from an IModel that is provided. This is a DispatchProxy so T must be an interface. Inputs and Output must back the
    /// correctly required types (i.e. IModel{Tuple{string}, Tuple{string}} => IModel{TInput, TOutput}.
    /// </summary>
    /// <typeparam name="T">The interface type to implement as a wrapper.</typeparam>
    /// <param name="model">The underling class that implements the untyped model</param>
    /// <param name="ct">A <see cref="CancellationToken"/> to observe while awaiting the task.</param> 
    /// <returns>The proxy interface that backs the model.</returns>
    public static async Task<T> CreateAsync<T> (IModel model, CancellationToken ct) where T : class, IStreamModel<TInput, TOutput>
    {
        ct.ThrowIfCancellationRequested();
        // DispatchProxy.Create generates a T whose calls all land in Invoke; the cast back to this
        // class gives access to the private field.
        var proxy = Create<T, StreamModelProxy<TInput, TOutput>>() as StreamModelProxy<TInput, TOutput> ?? throw new InvalidOperationException("Unable to generate a proxy for T");
        // The descriptor is awaited before the proxy is returned, so a failing or cancelled
        // GetModelDescriptorAsync leaves the caller with no proxy.
        proxy._implementation = new Implementation(model, await model.GetModelDescriptorAsync(ct));
        return proxy as T;
    }

    /// <summary>
    /// Determines the calling method and forwards the call to an appropriate helper method (IModelInterface, IStreamModel,
    /// IDisposable) - or throws an InvalidOperationException for unsupported methods.
    /// </summary>
    /// <param name="targetMethod">The <see cref="MethodInfo"/> of the method being called by the proxy.</param>
    /// <param name="args">Arguments to the method.</param>
    protected override object Invoke (MethodInfo targetMethod, object[] args)
    {
        ArgumentNullException.ThrowIfNull(targetMethod, nameof(targetMethod));
        // Routing compares exact declaring types, so a method declared on T itself or on any
        // interface other than these three throws InvalidOperationException.
        Type declaringType = targetMethod.DeclaringType!;
        object result;
        if (declaringType == typeof(IStreamModel<TInput, TOutput>))
        {
            result = HandleStreamModel(targetMethod, args);
        }
        else if (declaringType == typeof(System.IDisposable))
        {
            result = HandleDisposable(targetMethod);
        }
        else if (declaringType == typeof(IModelInterface))
        {
            result = HandleModelInterface(targetMethod, args);
        }
        else
            throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported");

        return result;
    }

    /// <summary>
    /// Handles the IStreamModel members by name: the StreamAsync overloads and the ModelDescriptor
    /// property getter.
    /// </summary>
    private object HandleStreamModel (MethodInfo targetMethod, object[] args)
    {
        var streamImplementation = _implementation;
        if (streamImplementation == null)
            throw new InvalidOperationException("The proxy is in an invalid state");

        object result;
        switch (targetMethod.Name)
        {
            case "StreamAsync":
            // Four arguments are inputs, callback, traceId and token; five insert a ConstraintSpec
            // at index 2. Any other count throws synchronously from Invoke rather than through the
            // returned task.
            if (args is not null && args.Length == 4)
            {
                    // Null constraints select the constraint-less overload, so a five-argument
                    // call with a null spec also ends up with ConstraintSpec.Empty().
                    result = HandlateStreamAsync(args[0] as TInput, args?[1], null, args?[2] as string, args?[3] as CancellationToken?);
            } else if (args != null && args.Length == 5)
            {
                result = HandlateStreamAsync(args?[0] as TInput, args?[1], args?[2] as ConstraintSpec, args?[3] as string, args?[4] as CancellationToken?);
            } else
                    throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported");
                break;

            // Property reads arrive as their getter method; the cached descriptor is returned
            // without a remote call.
            case "get_ModelDescriptor":
                result = streamImplementation.ModelDescriptor; 
                break;

            default:
                throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported");
        }
        return result;

        // As an async local function, the null checks below fault the returned task instead of
        // throwing out of Invoke.
        async Task HandlateStreamAsync (TInput? inputs, object? callback, ConstraintSpec? constraints, string? traceId, CancellationToken? ct)
        {
            ArgumentNullException.ThrowIfNull(inputs, nameof(inputs));
            ArgumentNullException.ThrowIfNull(callback, nameof(callback));
            // A boxed CancellationToken unboxes into the nullable, so HasValue is false only when
            // the argument slot held null.
            if (!ct.HasValue) throw new ArgumentNullException(nameof(ct));

            // This is using some dynamic dispatch for callbacks - we only handle two types of callbacks, Action requiring sync 
            // execution of the callback for every item received (and will block streaming until the Action is completed), and 
            // Func/Task which allows for asynchronous execution.
            switch (callback)
            {
                // Pattern matching on the runtime delegate type picks the overload; for example, a
                // Func returning ValueTask matches neither case and reaches the default.
                case Action<StreamResult<TOutput>> cb:
                    if (constraints is null)
                        await streamImplementation.StreamAsync(inputs, cb!, traceId!, ct!.Value);
                    else
                        await streamImplementation.StreamAsync(inputs, cb!, constraints!, traceId!, ct!.Value);
                    break;

                case Func<StreamResult<TOutput>, Task> cb:
                    if (constraints is null)
                        await streamImplementation.StreamAsync(inputs, cb!, traceId!, ct!.Value);
                    else
                        await streamImplementation.StreamAsync(inputs, cb!, constraints!, traceId!, ct!.Value);
                    break;

                default:
                    throw new InvalidOperationException($"Cannot handle callback type {callback.GetType().FullName}"); 

            }
        }
    }

    /// <summary>
    /// Handles the IModelInterface members by name; overloads with and without a ConstraintSpec are
    /// told apart by argument count, as with StreamAsync.
    /// </summary>
    private object HandleModelInterface (MethodInfo targetMethod, object[] args)
    {
        var modelImplementation = _implementation;

        if (modelImplementation == null)
            throw new InvalidOperationException("The proxy is in an invalid state");

        object result;
        switch (targetMethod.Name)
        {
            // ConstraintId and PluginId are unboxed into nullables here so that a missing argument
            // is reported as ArgumentNullException by the local handler.
            case "GetSupportedConstraintsAsync":
                result = HandleGetSupportedConstraintsAsync(args?[0] as CancellationToken?);
                break;

            case "GetConstraintValuesAsync":
                result = HandleGetConstraintValuesAsync(args?[0] as ConstraintId?, args?[1] as CancellationToken?);
                break;

            case "GetSupportedConstraintsByPluginIdAsync":
                result = HandleGetSupportedConstraintsByPluginIdAsync(args?[0] as PluginId?, args?[1] as CancellationToken?);
                break;

            case "GetConstraintValueByPluginIdAsync":
                result = HandleGetConstraintValueByPluginIdAsync(args?[0] as PluginId?, args?[1] as ConstraintId?, args?[2] as CancellationToken?);
                break;

            case "LoadModelAsync":
                // One argument is the token alone; two are the ConstraintSpec followed by the
                // token.
                if (args != null && args.Length == 1)
                {
                    result = HandleLoadModelAsync(null, args?[0] as CancellationToken?);
                }
                else if (args != null && args.Length == 2)
                {
                    result = HandleLoadModelAsync(args?[0] as ConstraintSpec, args?[1] as CancellationToken?);
                }
                else
                    throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported");
                break;

            case "IsLoadedAsync":
                if (args != null && args.Length == 1)
                {
                    result = HandleIsLoadedAsync(null, args?[0] as CancellationToken?);
                }
                else if (args != null && args.Length == 2)
                {
                    result = HandleIsLoadedAsync(args?[0] as ConstraintSpec, args?[1] as CancellationToken?);
                }
                else
                    throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported");
                break;

            default:
                throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported");
        }

        return result;


        async ValueTask<IReadOnlyList<ConstraintId>> HandleGetSupportedConstraintsAsync (CancellationToken? ct)
        {
            // Using CancellationToken? is a bit of a problem because its not compatible with Nullable Reference Types - 
            // we need to check for null anyways as this is dispatched over JSON-RPC.
            if (!ct.HasValue) throw new ArgumentNullException(nameof(ct));
            return await modelImplementation.GetSupportedConstraintsAsync(ct.Value);
        }

        async ValueTask<IReadOnlyList<IConstraintValue>> HandleGetConstraintValuesAsync (ConstraintId? id, CancellationToken? ct)
        {
            if (!id.HasValue) throw new ArgumentNullException(nameof(id));
            if (!ct.HasValue) throw new ArgumentNullException(nameof(ct));
            return await modelImplementation.GetConstraintValuesAsync(id.Value, ct.Value);
        }

        async ValueTask<IReadOnlyList<ConstraintId>> HandleGetSupportedConstraintsByPluginIdAsync (PluginId? pluginId, CancellationToken? ct)
        {
            if (!pluginId.HasValue) throw new ArgumentNullException(nameof(pluginId));
            if (!ct.HasValue) throw new ArgumentNullException(nameof(ct));
            return await modelImplementation.GetSupportedConstraintsByPluginIdAsync(pluginId.Value, ct.Value);
        }

        async ValueTask<IConstraintValue> HandleGetConstraintValueByPluginIdAsync (PluginId? pluginId, ConstraintId? id, CancellationToken? ct)
        {
            if (!pluginId.HasValue) throw new ArgumentNullException(nameof(pluginId));
            if (!id.HasValue) throw new ArgumentNullException(nameof(id));
            if (!ct.HasValue) throw new ArgumentNullException(nameof(ct));
            return await modelImplementation.GetConstraintValueByPluginIdAsync(pluginId.Value, id.Value, ct.Value);
        }

        // A null spec routes to the token-only overload, which supplies ConstraintSpec.Empty(), so
        // a two-argument call with a null spec behaves like the one-argument form.
        async ValueTask HandleLoadModelAsync (ConstraintSpec constraintSpec, CancellationToken? ct)
        {
            if (!ct.HasValue) throw new ArgumentNullException(nameof(ct));
            if (constraintSpec == null)
                await modelImplementation.LoadModelAsync(ct.Value);
            else
                await modelImplementation.LoadModelAsync(constraintSpec, ct.Value);
        }

        // Same null-spec routing as HandleLoadModelAsync, returning the model's loaded flag.
        async ValueTask<bool> HandleIsLoadedAsync (ConstraintSpec constraintSpec, CancellationToken? ct)
        {
            if (!ct.HasValue) throw new ArgumentNullException(nameof(ct));
            if (constraintSpec == null)
                return await modelImplementation.IsLoadedAsync(ct.Value);
            else
                return await modelImplementation.IsLoadedAsync(constraintSpec, ct.Value);
        }
    }

    private object HandleDisposable (MethodInfo targetMethod)
    {
        var disposableImplementation = _implementation;

        if (disposableImplementation == null)
            throw new InvalidOperationException("The proxy is in an invalid state");

        object result;
        if (targetMethod.Name == "Dispose")
        {
            disposableImplementation.Dispose();
            // Dispose returns void, so the proxy hands back null as the call's result.
            result = null!;
        }
        else
            throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported");

        return result;
    }
}
