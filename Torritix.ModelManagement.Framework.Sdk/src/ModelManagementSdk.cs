/*
 * Turns a model interface type into a working proxy. The model id and version are read from the
 * ModelInterfaceAttribute on the interface and cached. The model manager is then asked for the
 * matching IModel. The interface's IRunModel<,> and IStreamModel<,> bases decide which proxy class
 * wraps that model. The proxy's public static generic CreateAsync is found by reflection, closed
 * over the requested interface and called through a ModelCreator delegate. Readiness members
 * report ready at once, because the owning base class only constructs this type after the manager
 * reports a running condition.
 */
namespace Torritix.ModelManagement.Framework.Sdk;

using System.Collections.Concurrent;
using System.Reflection;

using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Torritix.ModelManagement.Framework.Middleware;

internal class ModelManagementSdk : IModelManagementSdk
{
    private readonly IModelManager _modelManager;
    
    /// <summary>
    /// Static, so resolved ids are shared by every instance in the process. When the attribute
    /// lookup throws, nothing is stored, so each later call for that type throws again.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, ModelId> _modelIdMap = new();
    private readonly ConcurrentDictionary<Type, int> _supportedMajorVersions;
    /// <summary>
    /// Per-instance cache of the attribute's version, keyed by interface type and filled by
    /// GetModelVersion.
    /// </summary>
    private readonly ConcurrentDictionary<Type, InterfaceVersion> _supportedModelVersions;

    public ModelManagementSdk(IModelManager modelManager)
    {
        _modelManager = modelManager;
        _supportedMajorVersions = new();
        _supportedModelVersions = new();
    }

    /// <summary>
    /// Get a model by interface
    /// </summary>
    /// <typeparam name="T">The model interface type</typeparam>
    /// <param name="ct">Cancellation Token</param>
    /// <returns>The model</returns>
    async Task<T> IModelManagementSdk.GetModelAsync<T>(CancellationToken ct) 
    {
        // The overload without a behavior argument resolves with MinorVersionExact.
        return await ((IModelManagementSdk)this).GetModelAsync<T>(VersionResolutionBehavior.MinorVersionExact, ct);
    }

    async Task<T> IModelManagementSdk.GetModelAsync<T>(VersionResolutionBehavior versionResolutionBehavior, CancellationToken ct) 
    {
        // The id and version both come from the attribute on T. If T lacks it, ResolveModel throws
        // ArgumentException before the manager is called.
        var model = await _modelManager.GetModelAsync(ResolveModel(typeof(T)), GetModelVersion<T>(), versionResolutionBehavior, ct);

        // The proxy choice is worked out again by reflection on every call; the creator delegate
        // is not cached.
        var realInterfaces = typeof(T).GetInterfaces().Where(i => i.IsInterface && i.IsGenericType).ToArray();
        // This array matches realInterfaces position by position only until the filter drops
        // entries. Later lookups match by generic type definition instead.
        var genericInterfaces = realInterfaces
            .Select(i => i.GetGenericTypeDefinition())
            .Where(t => t == typeof(IRunModel<,>) || t == typeof(IStreamModel<,>))
            .ToArray();

        var createMethod = GetModelCreator<T>(realInterfaces, genericInterfaces);
        return await createMethod(model, ct);
    }

    private static ModelCreator<T> GetModelCreator<T>(Type[] realInterfaces, Type[] genericInterfaces)
    {
        // With two matches, ModelProxy takes the run arguments first and then the stream
        // arguments. For example, T : IRunModel<A,B>, IStreamModel<C,D> gives ModelProxy<A,B,C,D>.
        if (genericInterfaces.Length == 2)
        {
            var input = realInterfaces.First(i => i.GetGenericTypeDefinition() == typeof(IRunModel<,>)).GetGenericArguments();
            var output = realInterfaces.First(i => i.GetGenericTypeDefinition() == typeof(IStreamModel<,>)).GetGenericArguments();
            
            return GetModelMethod<T>(typeof(ModelProxy<,,,>).MakeGenericType(input[0], input[1], output[0], output[1]), typeof(T));
        }
        
        // A single match picks the run-only or stream-only proxy, closed over that interface's two
        // generic arguments.
        if (genericInterfaces.Length == 1)
        {
            if (genericInterfaces[0] == typeof(IRunModel<,>))
            {
                // Takes the generic arguments from the generic interface of T that matched.
                var types = realInterfaces.First(i => i.GetGenericTypeDefinition() == genericInterfaces[0]).GetGenericArguments();
                return GetModelMethod<T>(typeof(RunModelProxy<,>).MakeGenericType(types[0], types[1]), typeof(T));
            }
            if (genericInterfaces[0] == typeof(IStreamModel<,>))
            {
                var types = realInterfaces.First(i => i.GetGenericTypeDefinition() == genericInterfaces[0]).GetGenericArguments();
                return GetModelMethod<T>(typeof(StreamModelProxy<,>).MakeGenericType(types[0], types[1]), typeof(T));
            }
        }
        
        // Reached when T has no IRunModel<,> or IStreamModel<,> base, or has more than two such
        // bases.
        throw new ArgumentException("Could not resolve the provided interfaces to any of IRunModel<,> or IStreamModel<,>");
    }

    /// <summary>
    /// Completes immediately. Waiting for the manager happens in the base class before this
    /// instance exists.
    /// </summary>
    public Task WaitUntilReadyAsync(CancellationToken ct)
    {
        return Task.CompletedTask;
    }

    public Task WaitUntilReadyAsync(TimeSpan timeout, CancellationToken ct)
    {
        return Task.CompletedTask;
    }

    public bool IsReady() => true;

    public PluginCondition PluginCondition => new PluginRunningCondition();

    /// <summary>
    /// returns the version defined by [ModelInterface([Id],[Version])] on the input type
    /// </summary>
    private InterfaceVersion GetModelVersion<T>()
    {
        return _supportedModelVersions.GetOrAdd(typeof(T), type =>
            (type.GetCustomAttribute<ModelInterfaceAttribute>() ??
             throw new InvalidOperationException($"Type {type.FullName} does not have a {nameof(ModelInterfaceAttribute)}."))
            .Version);
    }

    /// <summary>
    /// returns the model id defined by [ModelInterface([Id],[Version])] on the input type
    /// </summary>
    private ModelId ResolveModel(Type @interface)
    {
        return _modelIdMap.GetOrAdd(@interface, _ =>
            (@interface.GetCustomAttribute<ModelInterfaceAttribute>() ??
             throw new ArgumentException(
                 $"The type {@interface} does not have a {nameof(ModelInterfaceAttribute)} applied to it")).ModelId);
    }

    /// <summary>
    /// Every proxy's CreateAsync&lt;T&gt; must fit this shape for CreateDelegate to bind: it takes
    /// the IModel from the manager and a token, and yields the proxy typed as T.
    /// </summary>
    private delegate Task<T> ModelCreator<T>(IModel model, CancellationToken ct);

    private static ModelCreator<T> GetModelMethod<T>(Type proxyType, Type interfaceType)
    {
        var createMethod = proxyType
            .GetMethod("CreateAsync", BindingFlags.Static | BindingFlags.Public)?
            .MakeGenericMethod(interfaceType);
        
        // A proxy without a public static CreateAsync ends the null-conditional chain with null
        // and lands here. A CreateAsync whose signature does not fit ModelCreator<T> makes
        // CreateDelegate throw ArgumentException instead.
        if (createMethod is null)
            throw new InvalidOperationException("No create method available for the proxy");
        
        return (ModelCreator<T>)Delegate.CreateDelegate(typeof(ModelCreator<T>), createMethod);
    }
}
