/*
 * Turns an IModel into a generated implementation of a typed IRunModel interface. CreateAsync
 * builds a DispatchProxy, fetches the model descriptor once, and stores both in a nested
 * Implementation. Every call on the proxy enters Invoke, which picks a handler by the interface
 * that declares the method. The handler then picks the target by method name and argument count,
 * and unpacks the untyped argument array into typed values. Each handler forwards to
 * Implementation, which wraps inputs as ModelInput, fills in an empty ConstraintSpec when none is
 * given, and converts results back to TOutput. The proxy must come from CreateAsync, because the
 * handlers refuse to run until the implementation is set.
 */
using System.Reflection;
using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.Middleware;

public partial class RunModelProxy<TInput, TOutput> : DispatchProxy where TInput : class, IInput where TOutput : class, IOutput
{
    /// <summary>
    /// Set only by CreateAsync, after the proxy instance exists; each handler checks it and throws
    /// InvalidOperationException while it is null.
    /// </summary>
    private Implementation? _implementation;

    /// <summary>
    /// T must be an interface type for DispatchProxy to generate it. Cancellation is checked before
    /// any work, and the descriptor fetch also receives the token, so a cancelled call yields no
    /// proxy.
    /// </summary>
    public static async Task<T> CreateAsync<T>(
        IModel model, 
        CancellationToken ct
    ) where T : class, IRunModel<TInput, TOutput>
    {
        ct.ThrowIfCancellationRequested();

        // Create returns the generated type as T; casting it back to this proxy class is what
        // gives access to the private field below.
        var proxy = (Create<T, RunModelProxy<TInput, TOutput>>() as RunModelProxy<TInput, TOutput>)
                    ?? throw new InvalidOperationException("Unable to generate a proxy for T");
            
        // Awaiting the descriptor here lets the ModelDescriptor property be answered later,
        // synchronously, from the stored value.
        proxy._implementation = new Implementation(model, await model.GetModelDescriptorAsync(ct));
            
        return proxy as T;
    }

    protected override object? Invoke(MethodInfo? targetMethod, object?[]? args)
    {
        ArgumentNullException.ThrowIfNull(targetMethod);
        // DeclaringType is the interface that declares the method, so a member inherited from
        // another interface arrives tagged with that interface rather than with T.
        var declaringType = targetMethod.DeclaringType;

        return declaringType switch
        {
            _ when declaringType == typeof(IRunModel<TInput, TOutput>) => HandleRunModel(targetMethod, args),
            _ when declaringType == typeof(IDisposable) => HandleDisposable(targetMethod),
            _ when declaringType == typeof(IModelInterface) => HandleModelInterface(targetMethod, args),
            _ => throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported")
        };
    }

    private object? HandleRunModel(MethodInfo targetMethod, object?[]? args)
    {
        if (_implementation is not {} runImplementation)
            throw new InvalidOperationException("The proxy is in an invalid state");
        
        // Overloads share one name, so the argument count tells them apart: three arguments are
        // input, trace id and token, while four put a ConstraintSpec second. The property getter
        // arrives under its accessor name get_ModelDescriptor. The returned Task goes back to the
        // caller as the interface method's return value.
        return targetMethod.Name switch
        {
            "RunAsync" when args is {Length: 3} => RunAsync(args[0] as TInput, null, args[1] as string, args[2] as CancellationToken?),
            "RunAsync" when args is {Length: 4} => RunAsync(args[0] as TInput, args[1] as ConstraintSpec, args[2] as string, args[3] as CancellationToken?),
            "get_ModelDescriptor" => runImplementation.ModelDescriptor,
            _ => throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported")
        };
        
        async Task<TOutput> RunAsync(TInput? inputs, ConstraintSpec? constraints, string? traceId, CancellationToken? ct)
        {
            // An argument of the wrong type also becomes null through the as casts above, and it
            // fails here.
            ArgumentNullException.ThrowIfNull(inputs);
            
            // A CancellationToken arrives boxed. Unboxing it as a nullable gives null only when
            // the slot holds no token, and that case is reported as a missing argument.
            if(ct is not {} cancellationToken)
                throw new ArgumentNullException(nameof(ct));
                  
            // A null ConstraintSpec, as in the three-argument overload, takes the path that
            // substitutes ConstraintSpec.Empty().
            if(constraints is null)
                return await runImplementation.RunAsync(inputs, traceId, cancellationToken);
            
            return await runImplementation.RunAsync(inputs, constraints, traceId, cancellationToken);
        }
    }
    
    private object? HandleModelInterface(MethodInfo targetMethod, object?[]? args)
    {
        if (_implementation is not {} modelImplementation)
            throw new InvalidOperationException("The proxy is in an invalid state");
        
        // Arguments are read by position with null-conditional access. LoadModelAsync and
        // IsLoadedAsync are split by count the same way as RunAsync, and their one-argument form
        // passes only the token.
        return targetMethod.Name switch
        {
            "GetSupportedConstraintsAsync" => GetSupportedConstraintsAsync(args?[0] as CancellationToken?),
            "GetConstraintValuesAsync" => GetConstraintValuesAsync(args?[0] as StrongTypes.ConstraintId?, args?[1] as CancellationToken?),
            "GetSupportedConstraintsByPluginIdAsync" => GetSupportedConstraintsByPluginIdAsync(args?[0] as StrongTypes.PluginId?, args?[1] as CancellationToken?),
            "GetConstraintValueByPluginIdAsync" => GetConstraintValueByPluginIdAsync(args?[0] as StrongTypes.PluginId?, args?[1] as StrongTypes.ConstraintId?, args?[2] as CancellationToken?),
            "LoadModelAsync" when args is {Length: 1} => LoadModelAsync(null, args[0] as CancellationToken?),
            "LoadModelAsync" when args is {Length: 2} => LoadModelAsync(args[0] as ConstraintSpec, args[1] as CancellationToken?),
            "IsLoadedAsync" when args is {Length: 1} => IsLoadedAsync(null, args[0] as CancellationToken?),
            "IsLoadedAsync" when args is {Length: 2} => IsLoadedAsync(args[0] as ConstraintSpec, args[1] as CancellationToken?),
            _ => throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported")
        };

        async ValueTask<IReadOnlyList<StrongTypes.ConstraintId>> GetSupportedConstraintsAsync(CancellationToken? ct)
        {
            if(ct is not {} cancellationToken)
                throw new ArgumentNullException(nameof(ct));

            return await modelImplementation.GetSupportedConstraintsAsync(cancellationToken);
        }
        
        async ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(StrongTypes.ConstraintId? id,
            CancellationToken? ct)
        {
            // Strong-typed ids are unboxed as nullable, so a missing or mistyped id fails with
            // ArgumentNullException before the model is called.
            if(id is not {} constraintId)
                throw new ArgumentNullException(nameof(id));
            
            if(ct is not {} cancellationToken)
                throw new ArgumentNullException(nameof(ct));

            return await modelImplementation!.GetConstraintValuesAsync(constraintId, cancellationToken);
        }
        
        async ValueTask<IReadOnlyList<StrongTypes.ConstraintId>> GetSupportedConstraintsByPluginIdAsync(StrongTypes.PluginId? pluginId,
            CancellationToken? ct)
        {
            if(pluginId is not {} id)
                throw new ArgumentNullException(nameof(pluginId));
            
            if(ct is not {} cancellationToken)
                throw new ArgumentNullException(nameof(ct));

            return await modelImplementation.GetSupportedConstraintsByPluginIdAsync(id, cancellationToken);
        }
        
        async ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(StrongTypes.PluginId? pluginId,
            StrongTypes.ConstraintId? id, CancellationToken? ct)
        {
            if(pluginId is not {} plugin)
                throw new ArgumentNullException(nameof(pluginId));
            
            if(id is not {} constraintId)
                throw new ArgumentNullException(nameof(id));
            
            if(ct is not {} cancellationToken)
                throw new ArgumentNullException(nameof(ct));

            return await modelImplementation.GetConstraintValueByPluginIdAsync(plugin, constraintId, cancellationToken);
        }
        
        async ValueTask LoadModelAsync(
            ConstraintSpec? constraintSpec,
            CancellationToken? ct)
        {
            if(ct is not {} cancellationToken)
                throw new ArgumentNullException(nameof(ct));
            
            if(constraintSpec is null)
                await modelImplementation!.LoadModelAsync(cancellationToken);
            else if(constraintSpec is {} constraints)
                await modelImplementation!.LoadModelAsync(constraints, cancellationToken);
        }
        
        async ValueTask<bool> IsLoadedAsync(
            ConstraintSpec? constraintSpec,
            CancellationToken? ct)
        {
            if(ct is not {} cancellationToken)
                throw new ArgumentNullException(nameof(ct));

            // Null selects the overload that supplies an empty ConstraintSpec, so both arms end in
            // the same model call.
            return constraintSpec switch
            {
                null => await modelImplementation.IsLoadedAsync(cancellationToken),
                { } constraints => await modelImplementation.IsLoadedAsync(constraints, cancellationToken)
            };
        }
    }
    
    private object? HandleDisposable(MethodInfo targetMethod)
    {
        if(_implementation is not {} disposableImplementation)
            throw new InvalidOperationException("The proxy is in an invalid state");
        
        return targetMethod.Name switch
        {
            "Dispose" => 
                Dispose(),
            _ => throw new InvalidOperationException($"The method {targetMethod?.Name} is not supported")
        };
        
        object? Dispose()
        {
            // Disposing the proxy disposes the wrapped IModel, so the model given to CreateAsync
            // should not be used after that.
            disposableImplementation.Dispose();
            // Dispose returns void, so null is the value handed back to DispatchProxy.
            return null;
        }
    }
    
    private partial class Implementation : IRunModel<TInput, TOutput>
    {
        private readonly IModel _model;
        
        /// <summary>
        /// Filled once at creation and never refreshed afterwards.
        /// </summary>
        public ModelDescriptor ModelDescriptor { get; private init; }

        public async Task<TOutput> RunAsync(TInput inputs, string? traceId, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            // The overload without constraints is the same call with ConstraintSpec.Empty(), so
            // both overloads end in one model call.
            return await RunAsync(inputs, ConstraintSpec.Empty(), traceId, ct);
        }

        public async Task<TOutput> RunAsync(TInput inputs, ConstraintSpec constraints, string? traceId, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            // Input is wrapped by ModelInput.FromInput before the model sees it, and the model's
            // result is converted with ToOutput<TOutput> on the way back.
            return (await _model.RunAsync(ModelInput.FromInput(inputs), constraints, traceId, ct)).ToOutput<TOutput>();
        }

        public async ValueTask<IReadOnlyList<StrongTypes.ConstraintId>> GetSupportedConstraintsAsync(
            CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await _model.GetSupportedConstraintsAsync(ct);
        }
        
        public async ValueTask<IReadOnlyList<IConstraintValue>> GetConstraintValuesAsync(
            StrongTypes.ConstraintId id,
            CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await _model.GetConstraintValuesAsync(id, ct);
        }

        public void Dispose()
        {
            _model?.Dispose();
        }

        public async ValueTask LoadModelAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            // Same empty-constraint substitution as RunAsync, so a load without constraints is a
            // load with an empty spec.
            await LoadModelAsync(ConstraintSpec.Empty(), ct);
        }

        public async ValueTask LoadModelAsync(ConstraintSpec constraints, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            await _model.LoadModelAsync(constraints, ct);
        }

        public async ValueTask<bool> IsLoadedAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            // Checking without constraints asks the model about an empty ConstraintSpec.
            return await IsLoadedAsync(ConstraintSpec.Empty(), ct);
        }

        public async ValueTask<bool> IsLoadedAsync(ConstraintSpec constraints, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await _model.IsLoadedAsync(constraints, ct);
        }

        public async ValueTask<IReadOnlyList<StrongTypes.ConstraintId>> GetSupportedConstraintsByPluginIdAsync(StrongTypes.PluginId pluginId,
            CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await _model.GetSupportedConstraintsByPluginIdAsync(pluginId, ct);
        }

        public async ValueTask<IConstraintValue> GetConstraintValueByPluginIdAsync(StrongTypes.PluginId pluginId, StrongTypes.ConstraintId id,
            CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await _model.GetConstraintValueByPluginIdAsync(pluginId, id, ct);
        }
    }
}
