using Torritix.DTM.Workflow;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Exceptions.Configuration;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;

namespace Torritix.DTM.Orchestration;

/// <summary>
/// Provides systems data collection orchestration operations.
/// </summary>
/// <remarks>
/// Use the <see cref="CollectionExecutor"/> class to collect the systems data.
/// All methods collect the data in an asynchronous pattern.
/// </remarks>
public class CollectionExecutor : ICollectionExecutor
{
    /// <summary>
    /// Shared across every instance and filled only once, by the first constructor to run; later
    /// instances reuse the same map.
    /// </summary>
    private readonly static Dictionary<DatatypeId, Type> _collectionDatatypeIdToTypeMap = [];
    private readonly IDtpLog? _log;
    private readonly IClientRequestHandler ClientRequestHandler;
    /// <summary>
    /// Guarded by locking on the set itself; every read and write goes through such a lock because
    /// registration and validation can run at once.
    /// </summary>
    private HashSet<ClientAppId> RegisteredAppIds = [];
    private readonly ClientAppId _antaresAppId = ApplicationContracts.ApplicationGuid("Antares");
    private readonly ClientAppId _defaultOrchestratorClientAppId = ApplicationContracts.ApplicationGuid("DTMOrchestrator");


    /// <summary>
    /// Initializes a new instance of the <see cref="CollectionExecutor"/> class.
    /// </summary>
    /// <param name="crh">this is <see cref="IClientRequestHandler"/> instance.</param>
    /// <param name="log">this is the log instance.</param>
    public CollectionExecutor(IClientRequestHandler crh, IDtpLog log)
    {
        _log = log;
        ClientRequestHandler = crh;
        InitAllCollectionDatatypeIdToTypeDictionary();
    }

    /// <summary>
    /// Fills the shared map only while it is empty, so running the constructor again adds nothing.
    /// If a datatype id is duplicated it throws, and the map keeps only the entries added before
    /// that.
    /// </summary>
    private static void InitAllCollectionDatatypeIdToTypeDictionary()
    {
        lock (_collectionDatatypeIdToTypeMap)
        {
            // An empty map means nothing has been loaded yet. If the mapper returns no collection
            // types, the map stays empty and every later instance will try again.
            if (_collectionDatatypeIdToTypeMap.Any())
            {
                return;
            }
            var collectionTypes = DatatypeIdMapper.GetCollectionDatatypes();
            foreach (var type in collectionTypes)
            {
                var datatypeId = DatatypeIdMapper.GetDatatypeId(type);
                if (!_collectionDatatypeIdToTypeMap.TryAdd(datatypeId, type))
                {
                    throw new DtpException($"Datatype id [{datatypeId}] of {type.Name} is duplicated");
                }
            }
        }
    }

    private static bool GetCollectionDatatypeByDatatypeId(
        DatatypeId datatypeId,
        [NotNullWhen(true)] out Type? type)
    {
        lock (_collectionDatatypeIdToTypeMap)
        {
            return _collectionDatatypeIdToTypeMap.TryGetValue(datatypeId, out type);
        }
    }

    /// <summary>
    /// Collects the data from the plugin. 
    /// </summary>
    /// <param name="clientAppId">ClientAppId value of the current process.</param>
    /// <param name="datatypeId">data type id instance to specify the datatype to get the data from the corresponding plugin.</param>
    /// <param name="itemId">entity (prototype, device) to get the data from the corresponding plugin.</param>
    /// <param name="maximumAge">the maximum age of the data.</param>
    /// <param name="ct">this is <see cref="CancellationToken"/> instance.</param>
    /// <returns>entity data instance containing the data from the plugin.</returns>
    /// <exception cref="DtpException">thrown when any exception is encountered.</exception>
    public async Task<IAsyncEnumerable<ICollectionDatatypeItem>?> CollectDatatypeAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        TimeSpan maximumAge,
        CancellationToken ct)
    {
        // Throws unless the executor is available and the client is registered. The returned
        // enumerable is lazy, so any plugin error comes up only when the caller enumerates it.
        await ValidateStatusAsync(nameof(CollectDatatypeAsync), clientAppId).ConfigureAwait(false);
        return ClientRequestHandler.CollectDatatypeAsync(clientAppId, datatypeId, itemId, maximumAge, ct);
    }

    /// <summary>
    /// Collects the datatypes with item id from the plugin. 
    /// </summary>
    /// <param name="clientAppId">ClientAppId value of the current process.</param>
    /// <param name="datatypeIdWithItemId">Collection datatypes and itemIds to collect.</param>
    /// <param name="maximumAge">the maximum age of the data.</param>
    /// <param name="ct">this is <see cref="CancellationToken"/> instance.</param>
    /// <returns>entity data instance containing the data from the plugin.</returns>
    /// <exception cref="DtpException">thrown when any exception is encountered.</exception>
    public async Task<IEnumerable<CollectionDatatypeWithItem>> CollectDatatypeAsync(
        ClientAppId clientAppId,
        IEnumerable<(DatatypeId datatypeId, ItemId itemId)> datatypeIdWithItemId,
        TimeSpan maximumAge,
        CancellationToken ct)
    {
        await ValidateStatusAsync(nameof(CollectDatatypeAsync), clientAppId).ConfigureAwait(false);

        // An empty request skips every lookup and returns an empty sequence, but only after the
        // status check.
        if (!datatypeIdWithItemId.Any())
        {
            return Enumerable.Empty<CollectionDatatypeWithItem>();
        }

        List<CollectionDatatypeWithItem> result = [];

        // Items are collected one after another in request order. An unknown datatype, a failing
        // provider or an empty result drops only that entry, so the result can be shorter than the
        // request.
        foreach (var typeIdWithItemId in datatypeIdWithItemId)
        {
            if (!GetCollectionDatatypeByDatatypeId(typeIdWithItemId.datatypeId, out var collectionType))
            {
                _log?.Error($"{nameof(CollectDatatypeAsync)}: {typeIdWithItemId.datatypeId} not found in the collection datatype.");
                continue;
            }

            // Buffers the whole stream inside the try so that errors raised while enumerating are
            // caught here and turned into null. Returning the lazy enumerable would let them
            // escape outside the try.
            async Task<IEnumerable<ICollectionDatatypeItem>?> RunCollectionDatatypeProvider()
            {
                try
                {
                    _log?.Debug($"{nameof(CollectDatatypeAsync)}: running {nameof(CollectDatatypeAsync)} {typeIdWithItemId.datatypeId}.");

                    // wait for the entire enumeration to finish -- need to handle exceptions properly
                    // by the parent task
                    return await ClientRequestHandler.CollectDatatypeAsync(
                        clientAppId,
                        typeIdWithItemId.datatypeId,
                        typeIdWithItemId.itemId,
                        maximumAge,
                        ct: ct).ToListAsync(ct).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    _log?.Error(ex, $"{nameof(CollectDatatypeAsync)}: Exception during execution of the {typeIdWithItemId.datatypeId} collection.");
                    return null;
                }
            }

            var dataItem = await RunCollectionDatatypeProvider().ConfigureAwait(false);

            if (dataItem is null || !dataItem.Any())
            {
                continue;
            }

            // Every item is tagged with the CLR type mapped from its datatype id, so callers can
            // tell apart items from different datatypes in one flat list.
            result.AddRange(dataItem.Select((item) =>
            {
                return new CollectionDatatypeWithItem(collectionType, item);
            }));
        }

        return result;
    }

    /// <summary>
    /// retrieve the historical data from the Historical Collection Datat type.
    /// </summary>
    /// <param name="clientAppId">ClientAppId value of the current process.</param>
    /// <param name="datatypeIdWithItemId">Collection datatypes and itemIds to collect.</param>
    /// <param name="fromTime">earliest time to collect data for.</param>
    /// <param name="toTime">latest time to collect data for.</param>
    /// <param name="ct">this is <see cref="CancellationToken"/> instance.</param>
    /// <returns>event data instance containing the data from the plugin.</returns>
    /// <exception cref="DtpException">thrown when any exception is encountered.</exception>
    public async Task<IEnumerable<CollectionDatatypeWithItem>> RetrieveHistoricalCollectionDataAsync(
        ClientAppId clientAppId,
        IEnumerable<(DatatypeId datatypeId, ItemId itemId)> datatypeIdWithItemId,
        DateTimeOffset fromTime,
        DateTimeOffset toTime,
        CancellationToken ct)
    {
        await ValidateStatusAsync(nameof(RetrieveHistoricalCollectionDataAsync), clientAppId).ConfigureAwait(false);

        if (!datatypeIdWithItemId.Any())
        {
            return Enumerable.Empty<CollectionDatatypeWithItem>();
        }

        List<CollectionDatatypeWithItem> result = [];

        // Works like the current-data overload: skipped entries are logged and left out, and the
        // others keep request order.
        foreach (var typeIdWithItemId in datatypeIdWithItemId)
        {
            if (!GetCollectionDatatypeByDatatypeId(typeIdWithItemId.datatypeId, out var collectionType))
            {
                _log?.Error($"{nameof(RetrieveHistoricalCollectionDataAsync)}: {typeIdWithItemId.datatypeId} not found in the collection datatype.");
                continue;
            }

            async Task<IEnumerable<ICollectionDatatypeItem>?> RunHistoricalDataProvider()
            {
                try
                {
                    // The orchestrator's own id reads the stored collection history directly; any
                    // other client's data is read through the client-specific retrieval.
                    if (clientAppId == _defaultOrchestratorClientAppId)
                    {
                        _log?.Debug($"RetrieveDataForDatatypeAsync: running {nameof(ClientRequestHandler.RetrieveCollectionDatatypeAsync)} {typeIdWithItemId.datatypeId}.");

                        // wait for the entire enumeration to finish -- need to handle exceptions properly
                        // by the parent task
                        return await ClientRequestHandler.RetrieveCollectionDatatypeAsync(
                            typeIdWithItemId.datatypeId,
                            typeIdWithItemId.itemId,
                            fromTime,
                            toTime,
                            ct).ToListAsync(ct).ConfigureAwait(false);
                    }
                    else
                    {
                        _log?.Debug($"RetrieveDataForDatatypeAsync: running {nameof(ClientRequestHandler.RetrieveClientDataAsync)} {typeIdWithItemId.datatypeId}.");

                        // wait for the entire enumeration to finish -- need to handle exceptions properly
                        // by the parent task
                        return await ClientRequestHandler.RetrieveClientDataAsync(
                            clientAppId,
                            typeIdWithItemId.datatypeId,
                            typeIdWithItemId.itemId,
                            fromTime,
                            toTime,
                            ct).ToListAsync(ct).ConfigureAwait(false);
                    }
                }
                catch (ClientNotRegisteredException ex)
                {
                    // For Antares, an unregistered client is expected and logged only as info.
                    // Either way this entry gives no data.
                    if (clientAppId == _antaresAppId)
                    {
                        _log?.Info(ex, $"{nameof(RetrieveHistoricalCollectionDataAsync)}: Antares AppId {clientAppId} not registered on the box so no telemetry for it needs to be sent");
                    }
                    else
                    {
                        _log?.Error(ex, $"{nameof(RetrieveHistoricalCollectionDataAsync)}: ClientAppId [{clientAppId}] is not registered.");
                    }
                    return null;
                }
                catch (Exception ex)
                {
                    _log?.Error(ex, $"{nameof(RetrieveHistoricalCollectionDataAsync)}: Exception during execution of the {typeIdWithItemId.datatypeId} collection.");
                    return null;
                }
            }

            var dataItem = await RunHistoricalDataProvider().ConfigureAwait(false);

            if (dataItem is null || !dataItem.Any())
            {
                continue;
            }

            result.AddRange(dataItem.Select((item) =>
            {
                return new CollectionDatatypeWithItem(collectionType, item);
            }));
        }

        return result;
    }

    /// <summary>
    /// Subscribes to a collect datatype from the orchestrator.
    /// </summary>
    /// <param name="clientAppId">ClientAppId value of the current process.</param>
    /// <param name="datatypeId">Collection datatype id to collect.</param>
    /// <param name="itemId">entity (prototype, device) to get the data from the corresponding plugin.</param>
    /// <param name="observer">Receives subscription notifications from the orchestrator (DCF).</param>
    /// <param name="ct">this is <see cref="CancellationToken"/> instance.</param>
    /// <returns>An IMarshalableDisposable which can be later disposed to unsubscribe.</returns>
    public Task<IMarshalableDisposable> SubscribeToDatatypeAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, IObserver<DatatypeStreamingArg> observer, CancellationToken ct)
    {
        // Subscriptions are not offered by this executor; both overloads always throw.
        throw new NotSupportedException();
    }

    /// <summary>
    /// Subscribes to a collect datatypes from the orchestrator.
    /// </summary>
    /// <param name="clientAppId">ClientAppId value of the current process.</param>
    /// <param name="typeIdAndItemId">Collection datatypes and itemIds to collect.</param>
    /// <param name="observer">Receives subscription notifications from the orchestrator (DCF).</param>
    /// <param name="ct">this is <see cref="CancellationToken"/> instance.</param>
    /// <returns>An IMarshalableDisposable which can be later disposed to unsubscribe.</returns>
    public Task<IMarshalableDisposable> SubscribeToDatatypeAsync(ClientAppId clientAppId, IEnumerable<(DatatypeId datatypeId, ItemId itemId)> typeIdAndItemId, IObserver<DatatypeStreamingArg> observer, CancellationToken ct)
    {
        throw new NotSupportedException();
    }

    /// <inherit />
    public bool IsRegistered(ClientAppId clientAppId)
    {
        lock (RegisteredAppIds)
        {
            return RegisteredAppIds.Contains(clientAppId);
        }
    }

    /// <inherit />
    public async Task<bool> RegisterAsync(ClientAppId clientAppId, CancellationToken ct)
    {
        // The id is added before the remote call so that a second concurrent register sees it and
        // returns true at once. Both failure paths below must remove it again.
        lock (RegisteredAppIds)
        {
            if (RegisteredAppIds.Contains(clientAppId))
            {
                _log?.Info($"{nameof(RegisterAsync)} {clientAppId} is already registered");
                return true;
            }
            RegisteredAppIds.Add(clientAppId);
        }

        // Registering a client with the orchestration is only required when we want the orchestration to communicate 
        // pro-actively with the client. Due to all plugins being in process the orchestration can always request
        // data. however this is expensive and so should be consciously used.
        try
        {
            if (!await ClientRequestHandler.RegisterAsync(clientAppId, ct).ConfigureAwait(false))
            {
                lock (RegisteredAppIds)
                {
                    RegisteredAppIds.Remove(clientAppId);
                }
                return false;
            }
        }
        catch (Exception ex)
        {
            lock (RegisteredAppIds)
            {
                RegisteredAppIds.Remove(clientAppId);
            }
            // The exception is wrapped, and only the message of the original is kept in the new
            // one.
            throw new ExecutorNotInitializedException($"Register {clientAppId} failed. {ex.Message}");
        }

        return true;
    }

    /// <inherit />
    public async Task<bool> UnregisterAsync(ClientAppId clientAppId, CancellationToken ct)
    {
        // Only ids known locally are passed on. An id missing here gives false without calling the
        // handler.
        lock (RegisteredAppIds)
        {
            if (!RegisteredAppIds.Contains(clientAppId))
            {
                _log?.Warning($"{nameof(UnregisterAsync)} {clientAppId} not registered");
                return false;
            }
        }

        try
        {
            // The id is removed locally only after the handler confirms. If the handler returns
            // false or throws, the id stays registered here.
            if (!await ClientRequestHandler.UnregisterAsync(clientAppId, ct).ConfigureAwait(false))
            {
                return false;
            }
        }
        catch (ClientNotRegisteredException)
        {
            // `ClientNotRegisteredException` is expected and required when AppId is not registered.
            // So just don't couple OrchestrationLib with Datatype Manager.
            throw;
        }
        catch (Exception ex)
        {
            throw new ExecutorNotInitializedException($"Unregister {clientAppId} failed. {ex.Message}");
        }
        lock (RegisteredAppIds)
        {
            RegisteredAppIds.Remove(clientAppId);
        }

        return true;
    }

    /// <summary>
    /// Holds the ids and the token in a closure, so the returned delegate can cancel that periodic
    /// request later.
    /// </summary>
    private CancelPeriodicCollectionRequest CreateCancelRequestDelegate(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CancellationToken ct)
    {
        return new CancelPeriodicCollectionRequest(async () =>
        {
            await ClientRequestHandler.CancelPeriodicCollectionRequestAsync(clientAppId, datatypeId, itemId, ct).ConfigureAwait(false);
        });
    }

    /// <summary>
    /// Handlers that report plugin conditions are asked for their condition first; other handlers
    /// are judged only by their initialization state. A handler error gives Unknown rather than an
    /// exception.
    /// </summary>
    private async Task<IExecutor.ExecutorStatus> GetStatusAsync()
    {
        if (ClientRequestHandler is not IFrameworkPluginConditionNotification frameworkCondition)
        {
            try
            {
                var state = await ClientRequestHandler.GetCurrentInitializationStateAsync().ConfigureAwait(false);
                return state == InitializationState.Initialized ? IExecutor.ExecutorStatus.Available : IExecutor.ExecutorStatus.Unavailable;
            }
            // If an exception occurs while the initialization state processing, log it.
            catch (Exception ex)
            {
                _log?.Error(ex, $"{nameof(GetStatusAsync)}: An exception occurred while executing GetCurrentInitializationStateAsync()");
            }
            return IExecutor.ExecutorStatus.Unknown;
        }
        try
        {
            var pluginCondition = await frameworkCondition.CurrentConditionAsync().ConfigureAwait(false);

            // Only a running plugin goes on to check initialization; a plugin in an error
            // condition is Unavailable no matter its state.
            return pluginCondition switch
            {
                Client.Framework.Common.PluginConditions.PluginRunningCondition => getStatus(),
                Client.Framework.Common.PluginConditions.PluginErrorCondition => IExecutor.ExecutorStatus.Unavailable,
                _ => IExecutor.ExecutorStatus.Unknown
            }; ;
        }
        catch (InvalidOperationException exception)
        {
            // If an exception occurs while getting current condition, log it.
            _log?.Warning($"{nameof(GetStatusAsync)} is currently unavailable: {exception.Message}");
            return IExecutor.ExecutorStatus.Unavailable;
        }
        catch (Exception exception)
        {
            _log?.Warning($"{nameof(GetStatusAsync)}: An exception occurred: {exception.Message}");
            return IExecutor.ExecutorStatus.Unknown;
        }

        // Blocks on the handler task because a switch arm cannot await.
        IExecutor.ExecutorStatus getStatus()
        {
            var state = ClientRequestHandler.GetCurrentInitializationStateAsync().Result;
            _log?.Trace($"{nameof(CollectionExecutor)}.{nameof(GetStatusAsync)}: the state is {state}");
            return state == InitializationState.Initialized ? IExecutor.ExecutorStatus.Available : IExecutor.ExecutorStatus.Unavailable;
        }
    }

    private async Task ValidateStatusAsync(string method, ClientAppId clientAppId)
    {
        var status = await GetStatusAsync().ConfigureAwait(false);
        if (status != IExecutor.ExecutorStatus.Available)
        {
            throw new ExecutorNotInitializedException($"{method}(): Collection is unavailable due to the status being {status}.");
        }

        // A null client id skips the registration check, so only the status is validated.
        if (clientAppId is not null)
        {
            lock (RegisteredAppIds)
            {
                //Add in Antares since an exception is thrown earlier for apps not registered
                if (clientAppId == _antaresAppId)
                {
                    RegisteredAppIds.Add(clientAppId);
                }

                // Lookup uses Equals; a null result means the id is not in the set.
                if (RegisteredAppIds.FirstOrDefault(x => x.Equals(clientAppId)) == null)
                {
                    throw new ExecutorNotInitializedException($"{method}(): The ClientAppId [{clientAppId}] is not registered.");
                }
            }
        }
    }


    /// <summary>
    /// Determines if the Instrumentation piece of the framework is available.
    /// </summary>
    /// <returns>bool.</returns>
    public async Task<bool> IsAvailableAsync()
    {
        return await GetStatusAsync().ConfigureAwait(false) == IExecutor.ExecutorStatus.Available;
    }

    /// <summary>
    /// Initialize always completes at once and uninitialize always reports false; only the status
    /// is real.
    /// </summary>
    Task<IExecutor.ExecutorStatus> IExecutor.GetStatusAsync() => GetStatusAsync();
    Task IExecutor.InitializeAsync(CancellationToken ct) => Task.CompletedTask;
    Task IExecutor.InitializeAsync(TimeSpan timeout, CancellationToken ct) => Task.CompletedTask;
    Task<bool> IExecutor.UninitializeAsync(CancellationToken ct) => Task.FromResult(false);
    Task<bool> IExecutor.UninitializeAsync(TimeSpan timeout, CancellationToken ct) => Task.FromResult(false);
}
