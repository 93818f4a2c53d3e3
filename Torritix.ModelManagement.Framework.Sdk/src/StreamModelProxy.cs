/*
 * Builds a runtime proxy that implements a caller-chosen stream-model interface T on top of an
 * untyped IModel. CreateAsync creates the proxy, awaits the model's descriptor through
 * IModelDescriptionProvider and stores both in a private Implementation. Every interface call then
 * enters Invoke. Invoke routes by declaring type to a handler, which picks the target by method
 * name and argument count, unboxes and null-checks the arguments, and calls the matching
 * Implementation overload. Implementation wraps inputs with ModelInput.FromInput and callbacks in
 * AsyncActionObserver, uses ConstraintSpec.Empty() when no constraints are given, and forwards to
 * the model. Until CreateAsync has set _implementation, every handler throws "invalid state".
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Torritix.ModelManagement.Framework.Middleware;

namespace Torritix.ModelManagement.Framework.Sdk
{
    internal class StreamModelProxy<TInput, TOutput> : DispatchProxy
        where TInput : class, IInput
        where TOutput : class, IOutput
    {
        /// <summary>
        /// Set only by CreateAsync; each handler reads it into a typed local and throws
        /// InvalidOperationException while it is still null.
        /// </summary>
        private Implementation? _implementation;

        public static async Task<T> CreateAsync<T>(IModel model, CancellationToken ct)
            where T : class, IStreamModel<TInput, TOutput>
        {
            // Cancellation is checked before any proxy is generated or the model is queried.
            ct.ThrowIfCancellationRequested();
            // DispatchProxy.Create returns an object that implements T and derives from this proxy
            // class; the as-cast recovers the proxy type so the private field can be assigned.
            var proxy = Create<T, StreamModelProxy<TInput, TOutput>>() as StreamModelProxy<TInput, TOutput> ?? throw new InvalidOperationException("Unable to generate a proxy for T");
            // The model must also implement IModelDescriptionProvider, or the explicit cast throws
            // InvalidCastException; the descriptor is awaited once here and cached, so later
            // ModelDescriptor reads never call the model.
            proxy._implementation = new Implementation(model, await ((IModelDescriptionProvider)model).GetModelDescriptorAsync(ct));

            return proxy as T;
        }

        /// <summary>
        /// Every call made through the T reference arrives here with the interface MethodInfo and
        /// boxed arguments, and the return value becomes the call's result.
        /// </summary>
        protected override object? Invoke(MethodInfo? targetMethod, object?[]? args)
        {
            ArgumentNullException.ThrowIfNull(targetMethod, nameof(targetMethod));

            var declaringType = targetMethod.DeclaringType;

            // Declaring types are compared for exact equality, so a member declared on T itself or
            // on any interface other than these three falls to the final throw.
            if (declaringType == typeof(IStreamModel<TInput, TOutput>))
            {
                return HandleStreamModel(targetMethod, args);
            }
            else if (declaringType == typeof(IDisposable))
            {
                return HandleDisposable(targetMethod, args);
            }
            else if (declaringType == typeof(IModelInterface))
            {
                return HandleModelInterface(targetMethod, args);
            }
            else
            {
                throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported");
            }
        }

        private object? HandleStreamModel(MethodInfo? targetMethod, object?[]? args)
        {
            // The assignment relies on Implementation implementing IStreamModel; the same pattern
            // is repeated in each handler for its own interface.
            IStreamModel<TInput, TOutput>? streamImplementation = _implementation;

            if (streamImplementation == null)
            {
                throw new InvalidOperationException($"The proxy is in an invalid state");
            }

            // StreamAsync overloads are told apart by argument count: 3 means (inputs, callback,
            // token) and 4 means (inputs, callback, constraints, token); any other count throws.
            // get_ModelDescriptor is the property getter, answered from the cached descriptor.
            return targetMethod!.Name switch
            {
                "StreamAsync" when args?.Length == 3 => StreamAsync(args?[0] as TInput, args?[1], null, args?[2] as CancellationToken?),
                "StreamAsync" when args?.Length == 4 => StreamAsync(args?[0] as TInput, args?[1], args?[2] as ConstraintSpec, args?[3] as CancellationToken?),
                "get_ModelDescriptor" => streamImplementation.ModelDescriptor,
                _ => throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported")
            };

            // Because this local function is async, the null checks below fault the returned Task
            // rather than throwing from Invoke; a token argument of the wrong type becomes null
            // through the as-cast and is reported the same way.
            async Task StreamAsync(TInput? inputs, object? callback, ConstraintSpec? constraints, CancellationToken? ct)
            {
                ArgumentNullException.ThrowIfNull(inputs, nameof(inputs));
                ArgumentNullException.ThrowIfNull(callback, nameof(callback));
                ArgumentNullException.ThrowIfNull(ct, nameof(ct));

                // The callback's runtime type chooses between the Action and Func overloads, and a
                // null constraints value chooses the overload without a spec. For example, a Func
                // callback with no constraints ends in Implementation filling in
                // ConstraintSpec.Empty(). Any other delegate type faults the task with
                // InvalidOperationException.
                await (callback switch
                {
                    Action<StreamResult<TOutput>> action when constraints is null => streamImplementation.StreamAsync(inputs, action, ct.Value),
                    Action<StreamResult<TOutput>> action when constraints is not null => streamImplementation.StreamAsync(inputs, action, constraints, ct.Value),
                    Func<StreamResult<TOutput>, Task> func when constraints is null => streamImplementation.StreamAsync(inputs, func, ct.Value),
                    Func<StreamResult<TOutput>, Task> func when constraints is not null => streamImplementation.StreamAsync(inputs, func, constraints, ct.Value),
                    _ => throw new InvalidOperationException($"Cannot handle callback type {callback.GetType().FullName}")
                });
            }
        }

        private object? HandleModelInterface(MethodInfo? targetMethod, object?[]? args)
        {
            IModelInterface? modelImplementation = _implementation;

            if (modelImplementation == null)
            {
                throw new InvalidOperationException($"The proxy is in an invalid state");
            }

            // The first four names are matched by name only; LoadModelAsync and IsLoadedAsync use
            // argument count, where a single argument is the token-only overload and is forwarded
            // with a null spec.
            return targetMethod!.Name switch
            {
                "GetSupportedConstraintsAsync" => GetSupportedConstraintsAsync(args?[0] as CancellationToken?),
                "GetConstraintValuesAsync" => GetConstraintValuesAsync(args?[0] as ConstraintId?, args?[1] as CancellationToken?),
                "GetSupportedConstraintsByPluginIdAsync" => GetSupportedConstraintsByPluginIdAsync(args?[0], args?[1] as CancellationToken?),
                "GetConstraintValueByPluginIdAsync" => GetConstraintValueByPluginIdAsync(args?[0], args?[1] as ConstraintId?, args?[2] as CancellationToken?),
                "LoadModelAsync" when args?.Length == 1 => LoadModelAsync(null, args?[0] as CancellationToken?),
                "LoadModelAsync" when args?.Length == 2 => LoadModelAsync(args?[0] as ConstraintSpec, args?[1] as CancellationToken?),
                "IsLoadedAsync" when args?.Length == 1 => IsLoadedAsync(null, args?[0] as CancellationToken?),
                "IsLoadedAsync" when args?.Length == 2 => IsLoadedAsync(args?[0] as ConstraintSpec, args?[1] as CancellationToken?),
                _ => throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported")
            };

            async ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync(CancellationToken? ct)
            {
                // ConstraintId and CancellationToken arrive boxed, so these nullable wrappers are
                // null only when the argument is missing or of another type.
                ArgumentNullException.ThrowIfNull(ct, nameof(ct));
                return await modelImplementation.GetSupportedConstraintsAsync(ct.Value);
            }

            async ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(ConstraintId? id, CancellationToken? ct)
            {
                ArgumentNullException.ThrowIfNull(id, nameof(id));
                ArgumentNullException.ThrowIfNull(ct, nameof(ct));
                return await modelImplementation.GetConstraintValuesAsync(id.Value, ct.Value);
            }

            async ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsByPluginIdAsync(object? pluginId, CancellationToken? ct)
            {
                ArgumentNullException.ThrowIfNull(pluginId, nameof(pluginId));
                ArgumentNullException.ThrowIfNull(ct, nameof(ct));
                // pluginId stays an object until this explicit cast, which throws
                // InvalidCastException if it is not a PluginId.
                return await modelImplementation.GetSupportedConstraintsByPluginIdAsync((PluginId)pluginId, ct.Value);
            }

            async ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(object? pluginId, ConstraintId? id, CancellationToken? ct)
            {
                ArgumentNullException.ThrowIfNull(pluginId, nameof(pluginId));
                ArgumentNullException.ThrowIfNull(id, nameof(id));
                ArgumentNullException.ThrowIfNull(ct, nameof(ct));
                return await modelImplementation.GetConstraintValueByPluginIdAsync((PluginId)pluginId, id.Value, ct.Value);
            }

            async ValueTask LoadModelAsync(ConstraintSpec? constraintSpec, CancellationToken? ct)
            {
                ArgumentNullException.ThrowIfNull(ct, nameof(ct));
                // A null spec selects the token-only overload, which substitutes
                // ConstraintSpec.Empty(); the result matches passing an empty spec directly.
                await (constraintSpec is null
                    ? modelImplementation.LoadModelAsync(ct.Value)
                    : modelImplementation.LoadModelAsync(constraintSpec, ct.Value));
            }

            async ValueTask<bool> IsLoadedAsync(ConstraintSpec? constraintSpec, CancellationToken? ct)
            {
                ArgumentNullException.ThrowIfNull(ct, nameof(ct));
                // Same selection rule as LoadModelAsync: null goes through the overload that
                // substitutes an empty spec.
                return await (constraintSpec is null
                    ? modelImplementation.IsLoadedAsync(ct.Value)
                    : modelImplementation.IsLoadedAsync(constraintSpec, ct.Value));
            }
        }

        private object? HandleDisposable(MethodInfo? targetMethod, object?[]? args)
        {
            IDisposable? disposableImplementation = _implementation;

            if (disposableImplementation == null)
            {
                throw new InvalidOperationException($"The proxy is in an invalid state");
            }

            return targetMethod!.Name switch
            {
                "Dispose" => Dispose(),
                _ => throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported")
            };

            // IDisposable.Dispose returns void, so null is handed back as the proxy's result.
            object? Dispose()
            {
                disposableImplementation.Dispose();
                return null;
            }
        }

        /// <summary>
        /// Typed adapter over IModel. Each method checks cancellation first and then forwards the
        /// call, so every proxy call ends in one of these members.
        /// </summary>
        private class Implementation : IStreamModel<TInput, TOutput>
        {
            private readonly IModel _model;

            /// <summary>
            /// Captured once by the constructor from the descriptor CreateAsync awaited.
            /// </summary>
            public ModelDescriptor ModelDescriptor { get; private init; }

            public Implementation(IModel model, ModelDescriptor modelDescriptor)
            {
                this._model = model;
                this.ModelDescriptor = modelDescriptor;
            }

            /// <summary>
            /// The overloads without constraints delegate to the overloads that take a spec,
            /// passing ConstraintSpec.Empty(), so only the spec overloads reach the model.
            /// </summary>
            public async Task StreamAsync(TInput inputs, Action<StreamResult<TOutput>> callback, CancellationToken ct)
            {
                ct.ThrowIfCancellationRequested();
                await this.StreamAsync(inputs, callback, ConstraintSpec.Empty(), ct);
            }
            public async Task StreamAsync(TInput inputs, Func<StreamResult<TOutput>, Task> callback, CancellationToken ct)
            {
                ct.ThrowIfCancellationRequested();
                await this.StreamAsync(inputs, callback, ConstraintSpec.Empty(), ct);
            }

            public async Task StreamAsync(TInput inputs, Action<StreamResult<TOutput>> callback, ConstraintSpec constraints, CancellationToken ct)
            {
                ct.ThrowIfCancellationRequested();
                // The model receives an observer rather than the raw callback; the Action and Func
                // paths differ only in which delegate the observer wraps.
                var observer = new AsyncActionObserver<TOutput>(callback);
                // Typed inputs are converted by ModelInput.FromInput before they reach the untyped
                // model.
                await this._model.StreamAsync(ModelInput.FromInput(inputs), observer, constraints, ct);
            }

            public async Task StreamAsync(TInput inputs, Func<StreamResult<TOutput>, Task> callback, ConstraintSpec constraints, CancellationToken ct)
            {
                ct.ThrowIfCancellationRequested();
                var observer = new AsyncActionObserver<TOutput>(callback);
                await this._model.StreamAsync(ModelInput.FromInput(inputs), observer, constraints, ct);
            }

            public async ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsAsync(CancellationToken ct)
            {
                ct.ThrowIfCancellationRequested();
                return await this._model.GetSupportedConstraintsAsync(ct);
            }

            public async ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(ConstraintId id, CancellationToken ct)
            {
                ct.ThrowIfCancellationRequested();
                return await this._model.GetConstraintValuesAsync(id, ct);
            }

            /// <summary>
            /// The explicit cast throws InvalidCastException if the model does not implement
            /// IDisposable; the null-conditional call only skips a null _model.
            /// </summary>
            public void Dispose()
            {
                ((IDisposable?)this._model)?.Dispose();
            }

            public async ValueTask LoadModelAsync(ConstraintSpec constraints, CancellationToken ct)
            {
                ct.ThrowIfCancellationRequested();
                await this._model.LoadModelAsync(constraints, ct);
            }

            /// <summary>
            /// Delegates to the spec overload with an empty spec, so the model is always called
            /// with a ConstraintSpec.
            /// </summary>
            public async ValueTask LoadModelAsync(CancellationToken ct)
            {
                ct.ThrowIfCancellationRequested();
                await this.LoadModelAsync(ConstraintSpec.Empty(), ct);
            }

            /// <summary>
            /// Same defaulting as LoadModelAsync: the token-only form asks the model with
            /// ConstraintSpec.Empty().
            /// </summary>
            public async ValueTask<bool> IsLoadedAsync(CancellationToken ct)
            {
                ct.ThrowIfCancellationRequested();
                return await this.IsLoadedAsync(ConstraintSpec.Empty(), ct);
            }

            public async ValueTask<bool> IsLoadedAsync(ConstraintSpec constraints, CancellationToken ct)
            {
                ct.ThrowIfCancellationRequested();
                return await this._model.IsLoadedAsync(constraints, ct);
            }

            public async ValueTask<IReadOnlyList<ConstraintId>> GetSupportedConstraintsByPluginIdAsync(PluginId pluginId, CancellationToken ct)
            {
                ct.ThrowIfCancellationRequested();
                return await this._model.GetSupportedConstraintsByPluginIdAsync(pluginId, ct);
            }

            public async ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(PluginId pluginId, ConstraintId id, CancellationToken ct)
            {
                ct.ThrowIfCancellationRequested();
                return await this._model.GetConstraintValueByPluginIdAsync(pluginId, id, ct);
            }
        }
    }
}
