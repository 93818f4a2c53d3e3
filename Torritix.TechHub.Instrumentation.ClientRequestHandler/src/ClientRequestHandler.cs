/*
 * Serves client requests for collected data on the server side. It checks that a client is
 * registered, then passes collection, periodic-request, metadata, row-identifier and telemetry
 * calls to a collection manager, and passes stored-data reads to the base class's DataManager.
 * Almost every public operation first waits on a shared initialization gate. That gate opens only
 * when four things hold: a collection manager exists, the telemetry handler is set, the base class
 * reports Initialized, and the configuration-profile helper exists. The helper is built once the
 * base class is ready. App registration events start profile activation, which submits each
 * profile's datatypes. App unregistration events cancel the app's requests, return unwatched
 * non-periodic datatypes to dormant, and disable profiles with no registered app left.
 * Cancellation links each caller's token with the plugin's token source, which OnStopPlugin
 * cancels.
 */
using System.Runtime.CompilerServices;

using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.DTM.Workflow;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.SoftwareTelemetry.CustomEvents;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Instrumentation.SoftwareTelemetry;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Instrumentation;

/// <summary>
/// Declares the plugin identity and publisher role, the three required plugins at ApiVersion with
/// dynamic resolving allowed, the published IClientRequestHandler interface, and the collection and
/// data manager dependency types.
/// </summary>
[DtpPlugin("{8328a7f0-21b0-41cd-85bf-7e019afd273d}", Name, Description)]
[DtpPublisher]
[PluginRequires(Id = "{2f2b6c6b-b306-4a6c-933a-71ac7ae1db30}", Version = ApiVersion, AllowDynamicResolving = true)]
[PluginRequires(Id = "{a7036587-de7b-46a5-a946-647c1916408d}", Version = ApiVersion, AllowDynamicResolving = true)]
[PluginRequires(Id = "{c073f24f-5935-4be4-a5ad-ae7233b8e554}", Version = ApiVersion, AllowDynamicResolving = true)]
[PublishedInterface(typeof(IClientRequestHandler))]
[DependencyKnownTypes(typeof(ICollectionManager), typeof(IDataManager))]
public class ClientRequestHandler : BaseClientRequestHandler<IDataManager>, IClientRequestHandler, ICustomSoftwareTelemetryHandler
{
    /// <summary>
    /// The plugin attribute uses Name and Description, and GetAgentPluginInfo reports them again,
    /// so a change shows up in both places.
    /// </summary>
    private const string Name = "Instrumentation Client Request Handler Plugin";
    /// <summary>
    /// Serves as the base class log name and as the log name of the collection manager proxy built
    /// by the public constructor.
    /// </summary>
    private const string LogId = "INST_CRH";
    private const string Description = "Server side client SDK for client registration, subscription of collection datatypes and unregistration.";
    /// <summary>
    /// One value fills three roles: the version required of each dependency, the reported plugin
    /// version and the reported API version.
    /// </summary>
    private const string ApiVersion = "3.5.13.8973";
    /// <summary>
    /// Event-based datatype data is stored under this fixed client id, not under the requesting
    /// client. RetrieveClientDataAsync reads it for every client, and the row-id helper reads it
    /// through _eventAppId.
    /// </summary>
    private const string EventClientAppId = "{682F7AA8-6B26-4CC4-830D-852D199E4FCD}";

    /// <summary>
    /// Set in OnBaseInitialized from the state the base class reports; it is one of the four gate
    /// conditions.
    /// </summary>
    private bool _baseInitialized;
    /// <summary>
    /// The constructor sets this to true once the telemetry handler is assigned; nothing here
    /// resets it.
    /// </summary>
    private bool _collectionManagerInitialized;
    /// <summary>
    /// Evaluates the gate conditions and signals initialization. Public methods await its
    /// WaitForStartAsync before they touch the managers.
    /// </summary>
    private readonly InitializationNotificationSupport _notificationSupport;

    /// <summary>
    /// Nullable because the main constructor does not null-check it; a null value leaves the first
    /// gate condition false.
    /// </summary>
    private ICollectionManager? _collectionManager;

    private readonly FileSystemUtility _fileSystemUtility;
    private readonly FileValidator _fileValidator;
    /// <summary>
    /// Assigned in the constructor and dereferenced with ! by both telemetry emit overloads.
    /// </summary>
    private ICustomSoftwareTelemetryHandler? _customSoftwareTelemetryHandler;
    private readonly ClientAppId _eventAppId;
    /// <summary>
    /// Stays null until OnBaseInitialized builds it from DataManager. Until then the last gate
    /// condition is false and initialization is not signalled.
    /// </summary>
    private ConfigurationProfileRequestHandlerHelper? _configurationProfiles;

    /// <summary>
    /// Agent-facing entry point. It builds a collection manager proxy with a log named by LogId,
    /// creates a file system utility for this class and a second one inside the file validator, and
    /// uses the fixed event client id.
    /// </summary>
    public ClientRequestHandler(IAgent agent) : this(PluginProxy.Create<ICollectionManager>(agent, DtpLog.Create(LogId)), new FileSystemUtility(), new FileValidator(new FileSystemUtility()), new ClientAppId(EventClientAppId))
    {
    }

    /// <summary>
    /// Builds the telemetry handler so that its event validator shares this instance's file system
    /// utility and validator and default validation options, and so that it posts events to the
    /// same collection manager.
    /// </summary>
    private ClientRequestHandler(ICollectionManager collectionManager, FileSystemUtility fileSystemUtility, FileValidator fileValidator, ClientAppId eventAppId) : this(collectionManager,
        fileSystemUtility, fileValidator, eventAppId, new CustomSoftwareTelemetryHandler(DtpLog.Create("CustomSoftwareTelemetryHandler"), new EventValidator(fileSystemUtility, fileValidator, EventValidationOptions.Defaults), collectionManager))
    {
    }

    /// <summary>
    /// Only the file system utility and validator are null-checked here. The collection manager and
    /// event app id are stored as they are given.
    /// </summary>
    public ClientRequestHandler(ICollectionManager collectionManager, FileSystemUtility fileSystemUtility, FileValidator fileValidator, ClientAppId eventAppId, CustomSoftwareTelemetryHandler customSoftwareTelemetryHandler)
        : base(LogId)
    {
        _collectionManager = collectionManager;
        _fileSystemUtility = fileSystemUtility ?? throw new ArgumentNullException(nameof(fileSystemUtility));
        _fileValidator = fileValidator ?? throw new ArgumentNullException(nameof(fileValidator));
        _eventAppId = eventAppId;

        // Each condition is a lambda that reads current field values, so every later
        // InitializationConditionsMet call sees the latest state, not a snapshot taken now.
        _notificationSupport = new InitializationNotificationSupport(this, _log, new[]
        {
            new InitializationNotificationCondition("CollectionManager is not null", () => _collectionManager is not null),
            new InitializationNotificationCondition("CollectionManagerInitialized", () => _collectionManagerInitialized),
            new InitializationNotificationCondition("Base class Initialized", () => _baseInitialized),
            new InitializationNotificationCondition("ConfigurationProfiles are not null", () => _configurationProfiles is not null)
        });
        // Raises the support object's state changes again through this class's own
        // InitializationStateNotification event, so that subscribers of the published interface
        // receive them.
        _notificationSupport.InitializationStateNotification += (s, e) => InitializationStateNotification.SafeInvoke(s, e);

        _customSoftwareTelemetryHandler = customSoftwareTelemetryHandler;
        // Set only after the telemetry handler is assigned, so the emit methods find a handler
        // once the gate opens.
        _collectionManagerInitialized = true;

        // At this point _baseInitialized is still false and the profile helper does not exist, so
        // the signal in practice comes from OnBaseInitialized.
        if (_notificationSupport.InitializationConditionsMet())
        {
            _notificationSupport.SignalInitialization();
        }

        // Runs on the thread pool and discards the task, so the constructor returns without
        // waiting for the base class to initialize.
        _ = Task.Run(async () =>
        {
            // The base. prefix is needed because this class declares an event with the same name.
            // Subscribing before the state query means an initialization that finishes between the
            // two steps is still seen; in that case OnBaseInitialized can run twice, and each run
            // recreates the profile helper.
            base.InitializationStateNotification += (s, e) => OnBaseInitialized(e.CurrentState);
            if (await base.GetCurrentInitializationStateAsync().ConfigureAwait(false) == InitializationState.Initialized)
            {
                OnBaseInitialized(InitializationState.Initialized);
            }
        });

        // Ties client registration to profile activation and client unregistration to profile
        // cleanup. Both handlers start work without awaiting it.
        AppRegistered += OnAppRegistered;
        AppUnregistered += OnAppUnregistered;
    }

    /// <summary>
    /// The GUID comes from PluginInformation, not from the string in the plugin attribute, and
    /// PluginEnabled is always reported as true.
    /// </summary>
    public AgentPluginInfo GetAgentPluginInfo() =>
        new()
        {
            PluginName = Name,
            PluginGuid = PluginInformation.Instrumentation.ClientRequestHandler.Guid,
            PluginVersion = ApiVersion,
            PluginDescription = Description,
            PluginEnabled = true,
            PluginApiVersion = ApiVersion
        };

    /// <summary>
    /// Only logs. Disposable runs its action when disposed, so the "Started" line is written as the
    /// empty using block exits.
    /// </summary>
    public void OnStartPlugin()
    {
        _log.Trace("Starting ClientRequestHandler...");
        using (new Disposable(() => _log.Trace("Started ClientRequestHandler."), _log))
        { }
    }

    /// <summary>
    /// After this runs, _tokenSource is null. OnAppUnregistered falls back to
    /// CancellationToken.None in that case.
    /// </summary>
    public void OnStopPlugin()
    {
        _log.Trace("Stopping ClientRequestHandler...");
        using (new Disposable(() => _log.Trace("Stopped ClientRequestHandler."), _log))
        {
            // Cancel comes before Dispose so that operations linked to this source see the
            // cancellation before the source goes away.
            _tokenSource?.Cancel();
            _tokenSource?.Dispose();
            _tokenSource = null;
        }
    }

    /// <summary>
    /// Waits for the gate, checks that the client is registered, then asks the collection manager
    /// to cancel the request identified by client, datatype and item.
    /// </summary>
    public async Task CancelPeriodicCollectionRequestAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CancellationToken cancellationToken)
    {
        await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);

        // The linked source is disposed at method end by the using declaration, after the awaited
        // cancel call completes.
        using var linkedTokenSource = LinkToken(cancellationToken);
        await ValidateClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false);

        await _collectionManager.CancelClientRequestAsync(clientAppId, datatypeId, itemId, linkedTokenSource.Token);
    }

    /// <summary>
    /// C# does not allow yield return inside a try block that has a catch clause. The whole result
    /// is therefore buffered into a list inside the try, so failures can be wrapped and logged, and
    /// it is yielded afterwards.
    /// </summary>
    public async IAsyncEnumerable<ICollectionDatatypeItem> CollectDatatypeAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeSpan maximumAge, [EnumeratorCancellation] CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        // Used only as the context text if the wrapped exception is thrown.
        string location = $"{nameof(CollectDatatypeAsync)}: clientAppId({clientAppId}),datatype({datatypeId}), itemId({itemId})";

        // The null! placeholder is safe to read after the try, because the try either assigns it
        // or the catch throws.
        List<ICollectionDatatypeItem> coll = null!;
        try
        {
            using var linkedTokenSource = LinkToken(ct);

            // Check client registration.
            await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

            // The manager receives the caller's token ct here, while the linked source is created
            // and disposed around it.
            coll = await _collectionManager.CollectDatatypeAsync(clientAppId, datatypeId, itemId, maximumAge, ct);
        }
        catch (Exception e)
        {
            // WrapAndLog returns the exception to throw, carrying the call location and an
            // operation description, so callers see one wrapped type with context.
            throw e.WrapAndLog(location, _log, "Collecting the datatype value");
        }

        foreach (ICollectionDatatypeItem item in coll)
        {
            yield return item;
        }
    }

    /// <summary>
    /// Same flow as CollectDatatypeAsync, but the manager chooses the maximum age and receives the
    /// linked token.
    /// </summary>
    public async IAsyncEnumerable<ICollectionDatatypeItem> CollectDatatypeUsingDefaultAgeAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, [EnumeratorCancellation] CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        string location = $"{nameof(CollectDatatypeUsingDefaultAgeAsync)}: clientAppId({clientAppId}),datatype({datatypeId}),itemId({itemId})";

        List<ICollectionDatatypeItem> coll = null!;
        try
        {
            using var linkedTokenSource = LinkToken(ct);

            // Check client registration.
            await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

            coll = await _collectionManager.CollectDatatypeUsingDefaultAgeAsync(clientAppId, datatypeId, itemId, linkedTokenSource.Token);
        }
        catch (Exception e)
        {
            throw e.WrapAndLog(location, _log, "Collecting the datatype value with the default maximum age");
        }

        foreach (ICollectionDatatypeItem item in coll)
        {
            yield return item;
        }
    }

    /// <summary>
    /// Reads persisted data for all clients without a registration check. The time window is
    /// validated before anything is logged or fetched.
    /// </summary>
    public async IAsyncEnumerable<ICollectionDatatypeItem> RetrieveCollectionDatatypeAsync(DatatypeId datatypeId, ItemId itemId, DateTimeOffset from, DateTimeOffset to, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);

        // A reversed range is rejected, but an equal from and to passes. For example, from 10:00
        // to 09:00 gives a difference of minus one hour and throws.
        if (to - from < TimeSpan.Zero)
        {
            string msg = $"Negative time range from {from} to {to}";
            _log.Debug(msg);
            throw new ArgumentException(msg);
        }

        // Only the start must not lie in the future; the end may. For example, a from that is five
        // minutes ahead gives a negative difference and throws.
        if (DateTimeOffset.UtcNow - from < TimeSpan.Zero)
        {
            string msg = $"Future time range from {from} to {to}";
            _log.Debug(msg);
            throw new ArgumentException(msg);
        }

        // ItemId.IsAll only changes the log text; the itemId is passed through unchanged.
        string itemString = itemId.IsAll ? "all item id" : $"item id {itemId}";
        _log.Debug($"Retrieving persisted collection data for datatype {datatypeId} with {itemString} from {from} to {to}.");

        IAsyncEnumerable<ICollectionDatatypeItem> collectionData = null!;
        try
        {
            using var linkedTokenSource = LinkToken(cancellationToken);
            // Only exceptions thrown while obtaining the sequence are wrapped here. Exceptions
            // raised while it is enumerated at the await foreach below propagate unwrapped.
            collectionData = DataManager.RetrieveSavedCollectionDataAsync(datatypeId, itemId, from, to, linkedTokenSource.Token);
        }
        catch (Exception e)
        {
            throw e.WrapAndLog(nameof(RetrieveCollectionDatatypeAsync), _log, "Retrieving saved collection data");
        }

        // Streams items as DataManager produces them, without the list buffering used by the
        // collect methods.
        await foreach(ICollectionDatatypeItem item in collectionData)
        {
            yield return item;
        }
    }

    /// <summary>
    ///  Gets the periodic collection requests registered by the client with the specified client ID for the specified datatype Id and item Id.
    ///  Used by Client in the case where they want to retrieve what periodic requests they have registered. 
    /// </summary>
    /// <param name="clientAppId">Client requesting the operation.</param>
    /// <param name="datatypeId">DatatypeId being requested. </param>
    /// <param name="itemId">ItemId Being requested. </param>
    /// <param name="ct">Cancellation token.</param>
    /// <returns>The registered collection requests.</returns>
    public async IAsyncEnumerable<CollectionRequestData> RetrievePeriodicCollectionRequestsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, [EnumeratorCancellation] CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        string itemString = itemId.IsAll ? "all items" : $"item {itemId}";
        _log.Debug($"Retrieving periodic collection request for datatype {datatypeId} with {itemString} for client {clientAppId}.");

        List<CollectionRequestData> results;
        try
        {
            using var linkedTokenSource = LinkToken(ct);
            // The parameter is replaced by the linked token, so both the registration check and
            // the enumeration below respond to caller or plugin cancellation.
            ct = linkedTokenSource.Token;

            await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
            // ToListAsync reads the whole sequence inside the try, so any failure is wrapped. The
            // yields come after the try because of the rule on yield return inside try with catch.
            results = await DataManager.RetrieveCollectionRequestAsync(clientAppId, datatypeId, itemId, ct).ToListAsync(cancellationToken: ct);
        }
        catch (Exception e)
        {
            // The location text is the datatype followed by the quoted item id.
            throw e.WrapAndLog($"{datatypeId} \"{itemId}\"", _log, "Retrieving periodic collection request");
        }

        foreach(var result in results)
        {
            yield return result;
        }
    }

    /// <summary>
    /// Order: wait for the gate, check registration, validate the duration, build the request,
    /// register it. The returned id is what CancelPeriodicCollectionRequestAsync later identifies
    /// by client, datatype and item.
    /// </summary>
    public async Task<CollectionRequestId> StartPeriodicCollectionRequestAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeSpan collectionInterval, TimeSpan requestDuration, CancellationToken cancellationToken)
    {
        await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);

        _log.Debug($"Registering client {clientAppId} periodic collection request for datatype {datatypeId}");

        try
        {
            // This links through an extension on _tokenSource itself rather than the LinkToken
            // helper used elsewhere.
            using var linkedTokenSource = _tokenSource.LinkToken(cancellationToken);
            await ValidateClientRegisteredAsync(clientAppId, linkedTokenSource.Token).ConfigureAwait(false);

            // Runs only after the registration check, so an unregistered client fails on
            // registration even when its duration is also invalid.
            RequestDurationValidationHelper.Validate(requestDuration);
            CollectionRequestData request = new(clientAppId, datatypeId, itemId, collectionInterval, requestDuration);
            _log.Trace($"{nameof(StartPeriodicCollectionRequestAsync)}: Request is {request}");

            return await _collectionManager.RegisterCollectionRequestAsync(request, linkedTokenSource.Token);
        }
        catch (DtpException ex)
        {
            // Framework exceptions are logged and rethrown as they are, keeping their type and
            // stack. The next catch wraps every other exception.
            _log?.Error(ex, $"{nameof(StartPeriodicCollectionRequestAsync)} registering periodic collection request for {datatypeId} by client {clientAppId}.");
            throw;
        }
        catch (Exception e)
        {
            throw e.WrapAndLog($"{nameof(StartPeriodicCollectionRequestAsync)} registering periodic collection request for {datatypeId} by client {clientAppId}", _log, "Periodic request registration");
        }
    }

    /// <summary>
    /// The cast is checked at run time; if the collection manager does not implement
    /// IDatatypeRestrictions, it throws InvalidCastException.
    /// </summary>
    public async Task<DatatypeRestrictions> GetCurrentDatatypeRestrictionsAsync(CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        return await ((IDatatypeRestrictions)_collectionManager).GetCurrentDatatypeRestrictionsAsync(ct);
    }

    /// <summary>
    /// Buffers the manager's metadata enumerable inside the try so failures are wrapped, then
    /// yields each entry.
    /// </summary>
    public async IAsyncEnumerable<ICollectionDatatypeMetadata> GetMetadataByCommodityAsync(CommodityType commodityType, [EnumeratorCancellation] CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        IEnumerable<ICollectionDatatypeMetadata> coll = null!;
        try
        {
            using var linkedTokenSource = LinkToken(ct);
            coll = await _collectionManager.GetDatatypeMetadataByCommodityAsync(commodityType, linkedTokenSource.Token);
        }
        catch (Exception e)
        {
            throw e.WrapAndLog(nameof(GetMetadataByCommodityAsync), _log, $"Failed to collect metadata for {commodityType}");
        }

        foreach (ICollectionDatatypeMetadata metadata in coll)
        {
            yield return metadata;
        }
    }

    /// <summary>
    /// Two items count as the same record when the hash of their ItemId, CollectionId and Timestamp
    /// matches. HashCode.Combine is stable within one process, which is enough for deduplication
    /// during one call.
    /// </summary>
    private int GetCollectionItemUniqueId(ICollectionDatatypeItem item) =>
        System.HashCode.Combine(item.ItemId, item.CollectionId, item.Timestamp);

    /// <summary>
    /// Merges three sources in this order: data stored under the client itself, data stored under
    /// each configuration profile associated with the client, and event data stored under the fixed
    /// event client id. An item is yielded only the first time its key is seen.
    /// </summary>
    public async IAsyncEnumerable<ICollectionDatatypeItem> RetrieveClientDataAsync(
        ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId,
        DateTimeOffset fromTime, DateTimeOffset toTime, [EnumeratorCancellation] CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

        // One set spans all three passes, so a record found under the client is not repeated when
        // it shows up again under a profile or the event id.
        HashSet<int> uniqueIds = new();

        // The local function fixes the datatype, item, time window and token so each pass varies
        // only the client id.
        IAsyncEnumerable<ICollectionDatatypeItem> RetrieveForClient(ClientAppId client) =>
            DataManager.RetrieveSavedCollectionDataForClientAsync(client, datatypeId, itemId, fromTime, toTime, ct);

        await foreach (ICollectionDatatypeItem item in RetrieveForClient(clientAppId))
        {
            int uniqueId = GetCollectionItemUniqueId(item);
            if (!uniqueIds.Contains(uniqueId))
            {
                // The key is added after the yield. If the consumer stops enumerating at that
                // point, the add never runs, which has no effect because the set is discarded.
                yield return item;
                uniqueIds.Add(uniqueId);
            }
        }

        // The profile helper is one of the gate conditions awaited at the start of this method.
        IEnumerable<IConfigurationProfile> configurationProfiles = await _configurationProfiles.LoadConfigurationProfilesAsync(ct);

        // A profile qualifies when any of its associated applications has this client's id.
        bool Selector(IConfigurationProfile p)
        {
            return p.AssociatedClientApplications.FirstOrDefault(c => c.Id == clientAppId) is not null;
        }

        foreach (var profile in configurationProfiles.Where(Selector))
        {
            // The profile id is turned into a string and used as a client id, which matches the
            // client id EnableDatatypesAsync uses when it submits profile requests.
            await foreach (ICollectionDatatypeItem item in RetrieveForClient(new ClientAppId(profile.ProfileId.ToString())))
            {
                int uniqueId = GetCollectionItemUniqueId(item);
                if (!uniqueIds.Contains(uniqueId))
                {
                    yield return item;
                    uniqueIds.Add(uniqueId);
                }
            }
        }

        // Event-based data is appended for every client, because it is stored under the fixed
        // event id and not under the client that enabled it.
        await foreach (ICollectionDatatypeItem item in RetrieveForClient(new ClientAppId(EventClientAppId)))
        {
            int uniqueId = GetCollectionItemUniqueId(item);
            if (!uniqueIds.Contains(uniqueId))
            {
                yield return item;
                uniqueIds.Add(uniqueId);
            }
        }
    }

    /// <summary>
    /// date.Date drops the time, and the DateTimeOffset(DateTime) constructor applies the machine's
    /// local offset. For example, 13:45 at +02:00 becomes midnight of that day at the local offset,
    /// and the range ends 24 hours later. No gate wait happens here; the wait occurs when the
    /// returned sequence is enumerated.
    /// </summary>
    public IAsyncEnumerable<ICollectionDatatypeItem> RetrieveDailyClientDataAsync(ClientAppId clientAppId,
        DatatypeId datatypeId, ItemId itemId, DateTimeOffset date, CancellationToken ct)
    {
        DateTimeOffset fromDate = new DateTimeOffset(date.Date);
        DateTimeOffset toDate = fromDate + TimeSpan.FromDays(1);

        return RetrieveClientDataAsync(clientAppId, datatypeId, itemId, fromDate, toDate, ct);
    }

    /// <summary>
    /// To get a specific collection datatype's metadata.
    /// </summary>
    public async ValueTask<ICollectionDatatypeMetadata> GetDatatypeMetadataAsync(DatatypeId datatypeId, CancellationToken ct)
    {
        // Waits for the gate, then passes the lookup to the collection manager.
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        return await _collectionManager.GetDatatypeMetadataAsync(datatypeId, ct);
    }

    /// <summary>
    /// To get all supported collection datatype's metadata.
    /// </summary>
    public async ValueTask<IEnumerable<ICollectionDatatypeMetadata>> GetAllDatatypeMetadataAsync(CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        return await _collectionManager.GetAllDatatypeMetadataAsync(ct);
    }

    /// <summary>
    /// To get collection datatype's metadata filtered by commodity type.
    /// </summary>
    public async ValueTask<IEnumerable<ICollectionDatatypeMetadata>> GetDatatypeMetadataByCommodityAsync(CommodityType commodityType, CancellationToken ct)
    {
        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
        return await _collectionManager.GetDatatypeMetadataByCommodityAsync(commodityType, ct);
    }

    /// <summary>
    /// The metadata and trigger checks run before the gate wait. An unknown id or a non-periodic
    /// datatype throws ArgumentException; otherwise the datatype's default collection interval is
    /// passed to the full overload.
    /// </summary>
    public async Task<CollectionRequestId> StartPeriodicCollectionRequestAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeSpan requestDuration, CancellationToken cancellationToken)
    {
        var metadata = DatatypeMetadataVault.Collection.GetMetadata(datatypeId) ?? throw new ArgumentException($"{datatypeId} is not an existing Instrumentation datatype", nameof(datatypeId));
        if (metadata.Trigger != CollectionTrigger.Periodic)
        {
            throw new ArgumentException($"{metadata.Name} ({datatypeId}) is not a Periodic datatype", nameof(datatypeId));
        }
        return await StartPeriodicCollectionRequestAsync(clientAppId, datatypeId, itemId, metadata.DefaultCollectionInterval, requestDuration, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Enables an event-based datatype for a duration. The checks run in this order, all before the
    /// gate wait: metadata exists, duration is not below the shortest collection interval, general
    /// duration validation, and the trigger is event-based.
    /// </summary>
    public async Task<DatatypeStateChangeRequestId> EnableEventBasedDatatypeAsync(ClientAppId clientAppId, DatatypeId datatypeId, TimeSpan duration, CancellationToken cancellationToken)
    {
        ArgumentNullException.ThrowIfNull(clientAppId);
        ArgumentNullException.ThrowIfNull(datatypeId);
        ArgumentNullException.ThrowIfNull(cancellationToken);

        var metadata = DatatypeMetadataVault.Collection.GetMetadata(datatypeId) ?? throw new ArgumentException($"{datatypeId} is not an existing Collection datatype", nameof(datatypeId));
        // For example, if the shortest interval is 5 minutes and duration is 1 minute, this throws
        // DisallowedIntervalException before the trigger type is checked.
        if (duration < metadata.ShortestCollectionInterval)
        {
            throw new DisallowedIntervalException($"{duration} is less than {metadata.Name} shortest collection interval ({metadata.ShortestCollectionInterval})");
        }

        RequestDurationValidationHelper.Validate(duration);

        if (metadata.Trigger != CollectionTrigger.EventBased)
        {
            throw new InvalidOperationException(metadata.Name + " must be an Event Based datatype");
        }

        // A plain var with a finally block plays the same role as the using declarations
        // elsewhere; the source is disposed whichever way the awaits end.
        var linkedTokenSource = _tokenSource.LinkToken(cancellationToken);
        try
        {
            var ct = linkedTokenSource.Token;

            // Waiting with the linked token means a plugin stop also aborts a caller that is still
            // waiting for initialization.
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

            await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

            return await _collectionManager.EnableEventBasedDatatypeAsync(clientAppId, datatypeId, duration, ct).ConfigureAwait(false);
        }
        finally
        {
            linkedTokenSource?.Dispose();
        }
    }

    /// <summary>
    /// Checks the arguments, waits for the gate, checks registration, then asks the collection
    /// manager to undo the state change identified by the request id that
    /// EnableEventBasedDatatypeAsync returned.
    /// </summary>
    public async Task UndoDatatypeStateRequestAsync(ClientAppId clientAppId, DatatypeStateChangeRequestId datatypeStateChangeRequestId, CancellationToken cancellationToken)
    {
        ArgumentNullException.ThrowIfNull(clientAppId);
        ArgumentNullException.ThrowIfNull(datatypeStateChangeRequestId);
        ArgumentNullException.ThrowIfNull(cancellationToken);

        var linkedTokenSource = _tokenSource.LinkToken(cancellationToken);
        try
        {
            var ct = linkedTokenSource.Token;

            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

            await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

            await _collectionManager.UndoDatatypeStateRequestAsync(clientAppId, datatypeStateChangeRequestId, ct).ConfigureAwait(false);
        }
        finally
        {
            linkedTokenSource?.Dispose();
        }
    }

    /// <summary>
    /// Collects the specified datatype and returns both the value and the row id that the datatype is stored as.
    /// </summary>
    /// <param name="clientAppId">Client requesting the operation.</param>
    /// <param name="datatypeId">DatatypeId being collected.</param>
    /// <param name="itemId">ItemId being collected.</param>
    /// <param name="cancellationToken">cancellationToken for cancelling the operation while it is in progress.</param>
    /// <returns>A list of ValueTuples with row id, ID of the stored datatype, paired with the collected datatype information.</returns>
    public async Task<List<(long rowId, ICollectionDatatypeItem value)>> CollectDatatypeAndRowIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, CancellationToken cancellationToken)
    {
        // The linked source is created before the gate wait, so that wait can also be cancelled by
        // a plugin stop.
        using var linkedTokenSource = LinkToken(cancellationToken);
        var ct = linkedTokenSource.Token;

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        // Check client registration.
        await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

        return await _collectionManager.CollectDatatypeAndRowIdsAsync(clientAppId, datatypeId, itemId, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// The four public row-id overloads differ in two ways: the ForClient names set client
    /// filtering, and the overloads without an option pass
    /// default(TelemetryInstrumentationRetrievalOption).
    /// </summary>
    public Task<List<long>> RetrieveCollectionDataRowIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange timeRange, CancellationToken cancellationToken)
    {
        return RetrieveCollectionDataRowIdsHelperAsync(clientAppId, datatypeId, itemId, timeRange, false, default(TelemetryInstrumentationRetrievalOption), cancellationToken);
    }

    public Task<List<long>> RetrieveCollectionDataRowIdsAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange timeRange, TelemetryInstrumentationRetrievalOption retrievalOption, CancellationToken cancellationToken)
    {
        return RetrieveCollectionDataRowIdsHelperAsync(clientAppId, datatypeId, itemId, timeRange, false, retrievalOption, cancellationToken);
    }

    public Task<List<long>> RetrieveCollectionDataRowIdsForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange timeRange, CancellationToken cancellationToken)
    {
        return RetrieveCollectionDataRowIdsHelperAsync(clientAppId, datatypeId, itemId, timeRange, true, default(TelemetryInstrumentationRetrievalOption), cancellationToken);
    }

    public Task<List<long>> RetrieveCollectionDataRowIdsForClientAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange timeRange, TelemetryInstrumentationRetrievalOption retrievalOption, CancellationToken cancellationToken)
    {
        return RetrieveCollectionDataRowIdsHelperAsync(clientAppId, datatypeId, itemId, timeRange, true, retrievalOption, cancellationToken);
    }

    /// <summary>
    /// Picks the storage query by the datatype's trigger. Event-based rows come from the fixed
    /// event client. Periodic and temporal rows come from all clients, or from the client plus its
    /// profiles when applyClientFiltering is true. Any other trigger yields an empty list.
    /// </summary>
    private async Task<List<long>> RetrieveCollectionDataRowIdsHelperAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, TimeRange timeRange, bool applyClientFiltering, TelemetryInstrumentationRetrievalOption retrievalOption, CancellationToken cancellationToken)
    {
        using var linkedTokenSource = LinkToken(cancellationToken);
        var ct = linkedTokenSource.Token;

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

        List<long>? result = null;

        // The closure reads result when the method exits, so the log reflects whatever list was
        // returned. For example, rows 4 and 7 log "2 row identifiers returned ...: 4,7", and an
        // early exception logs 0.
        using var _ = new Disposable(() =>
        {
            var log = _log;
            log.Trace($"{result?.Count ?? 0} row identifiers returned from {nameof(RetrieveCollectionDataRowIdsAsync)}: {(result == null ? "" : string.Join(",", result.Select(x => x.ToString())))}");
        });

        var metadata = DatatypeMetadataVault.Collection.GetMetadata(datatypeId);
        var trigger = metadata.Trigger;

        // Event-based rows are always read under _eventAppId, whatever client is asking and
        // whether filtering was requested.
        if (trigger == CollectionTrigger.EventBased)
        {
            return result = await DataManager.RetrieveSavedCollectionDataRowIdsAsync(_eventAppId, datatypeId, itemId, timeRange, retrievalOption, ct).ConfigureAwait(false);
        }

        // Any trigger other than event-based, periodic or temporal is logged as an error and
        // returns an empty list instead of throwing.
        if (trigger != CollectionTrigger.Periodic && trigger != CollectionTrigger.Temporal)
        {
            _log.Error($"Unexpected {metadata.Name} Collection Trigger: {trigger}");
            return result = new();
        }

        // The data from DataManager is periodic datatype and data from all clients

        List<long> data = result = await DataManager.RetrieveSavedCollectionDataRowIdsAsync(applyClientFiltering ? clientAppId : null, datatypeId, itemId, timeRange, retrievalOption, ct).ConfigureAwait(false);
        // The query above passed null as the client when not filtering, which reads rows of all
        // clients. When filtering, rows stored under each profile associated with the client are
        // appended to the same list as data. Unlike RetrieveClientDataAsync, no deduplication is
        // done here.
        if (applyClientFiltering)
        {
            var configurationProfiles = await _configurationProfiles.LoadConfigurationProfilesAsync(ct).ConfigureAwait(false);

            // Get all the collection data associated with the client from each configuration profile
            foreach (ClientAppId clientId in configurationProfiles.Where(cp =>
                                                                             cp.AssociatedClientApplications.FirstOrDefault(
                                                                                 aca => aca.Id == clientAppId) is not null)
                                                                                     .Select(cp => new ClientAppId(cp.ProfileId.ToString())))
            {
                // Each profile id string serves as a client id, the same id under which
                // EnableDatatypesAsync registers profile requests.
                List<long> rows = await DataManager.RetrieveSavedCollectionDataRowIdsAsync(clientId, datatypeId, itemId, timeRange, retrievalOption, ct).ConfigureAwait(false);
                result.AddRange(rows);
            }
        }

        return result;
    }

    /// <summary>
    /// Given a list of rowIds, returns datatypes stored for the input list of rowIds and the corresponding datatypeIds.
    /// This method requires the rowIds to be the primary key of the datatypes saved in the database.
    /// </summary>
    /// <param name="clientAppId">Client requesting the operation.</param>
    /// <param name="rowIds">Rows that the data is saved as in the database, excluding archived data.</param>
    /// <param name="cancellationToken">cancellationToken for cancelling the operation while it is in progress.</param>
    /// <returns>Returns a collection of ValueTuple with the details of the datatype, the type of the datatype ie: the DatatypeID (for eg: "CPUInfo_V1") </returns>
    public async IAsyncEnumerable<(DatatypeId datatypeId, ICollectionDatatypeItem data)> RetrieveSavedCollectionDataAsync(ClientAppId clientAppId, IEnumerable<long> rowIds, [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // Async iterators run only when enumerated, so this check throws on the first
        // MoveNextAsync, not at the call. For example, rows 3, 5, 3 give a count of 3 against 2
        // distinct and throw. The sequence is enumerated twice here and again by DataManager.
        if (rowIds.Count() != rowIds.Distinct().Count())
        {
            throw new ArgumentException("Duplicate row identifiers", nameof(rowIds));
        }

        using var linkedTokenSource = LinkToken(cancellationToken);
        var ct = linkedTokenSource.Token;

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);

        IAsyncEnumerable<(DatatypeId datatypeId, ICollectionDatatypeItem data)> response = null!;
        try
        {
            // Only obtaining the sequence is wrapped; errors raised while the await foreach reads
            // it are not.
            response = DataManager.RetrieveSavedCollectionDataAsync(rowIds, ct);
        }
        catch (Exception e)
        {
            throw e.WrapAndLog(nameof(RetrieveSavedCollectionDataAsync), _log, "Retrieving collection datatype items using their row identifier");
        }

        await foreach ((DatatypeId datatypeId, ICollectionDatatypeItem data) in response)
        {
            yield return (datatypeId, data);
        }
    }

    /// <summary>
    /// Raised through the forwarding set up in the constructor from _notificationSupport. It is
    /// separate from the base class event that the constructor reaches through base.
    /// </summary>
    public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

    /// <summary>
    /// Reports the gate's combined state, which can stay uninitialized after the base class is
    /// already Initialized, for example while the profile helper is being built.
    /// </summary>
    public async ValueTask<InitializationState> GetCurrentInitializationStateAsync() =>
        await _notificationSupport.GetCurrentInitializationStateAsync();

    /// <summary>
    /// Hides the base method with new. An already-cancelled token throws before any waiting; the
    /// method then waits for the gate, checks registration and passes the event to the telemetry
    /// handler.
    /// </summary>
    public new async Task EmitCustomSoftwareTelemetryEventAsync(ClientAppId clientAppId, DateTimeOffset eventTimestamp, CustomSoftwareTelemetryEvent eventValue, CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
        await _customSoftwareTelemetryHandler!.EmitCustomSoftwareTelemetryEventAsync(clientAppId, eventTimestamp, eventValue, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Same flow as the overload above, but the associated file is passed to the handler as well.
    /// </summary>
    public new async Task EmitCustomSoftwareTelemetryEventAsync(ClientAppId clientAppId, DateTimeOffset eventTimestamp, CustomSoftwareTelemetryEvent eventValue, AssociatedFile associatedFile, CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();

        await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);

        await ValidateClientRegisteredAsync(clientAppId, ct).ConfigureAwait(false);
        await _customSoftwareTelemetryHandler!.EmitCustomSoftwareTelemetryEventAsync(clientAppId, eventTimestamp, eventValue, associatedFile, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Runs from the base initialization event or from the initial state check, possibly both. The
    /// profile helper is rebuilt on every call, whatever the state, and the gate is signalled only
    /// if all conditions now hold.
    /// </summary>
    private void OnBaseInitialized(InitializationState state)
    {
        _baseInitialized = state == InitializationState.Initialized;

        _configurationProfiles = new ConfigurationProfileRequestHandlerHelper(DataManager, _log);

        if (_notificationSupport.InitializationConditionsMet())
        {
            _notificationSupport.SignalInitialization();
        }
    }

    /// <summary>
    /// Starts activation without awaiting it. Errors are caught and logged inside
    /// ActivateConfigurationProfileAsync, so none surface here.
    /// </summary>
    private void OnAppRegistered(object? sender, AppRegistrationStateEventArgs e)
    {
        _log.Trace("Entering OnAppRegistered");
        _ = ActivateConfigurationProfileAsync(e.AppId, _tokenSource!.Token);
    }

    /// <summary>
    /// Copies _tokenSource into a local, so a stop that sets the field to null between the null
    /// check and the read cannot affect this call; after a stop, CancellationToken.None is used.
    /// </summary>
    private void OnAppUnregistered(object? sender, AppRegistrationStateEventArgs e)
    {
        _log.Trace("Entering OnAppUnregistered");
        var tokenSource = _tokenSource;
        _ = DisableConfigurationProfileAsync(e.AppId, tokenSource?.Token ?? CancellationToken.None);
    }

    /// <summary>
    /// Hands EnableDatatypesAsync to the helper as the callback that applies each activated
    /// profile. All exceptions are logged, because the event handler discards the returned task.
    /// </summary>
    private async Task ActivateConfigurationProfileAsync(ClientAppId appId, CancellationToken cancellationToken)
    {
        try
        {
            await _configurationProfiles.ActivateConfigurationProfilesForClientAsync(appId, EnableDatatypesAsync, cancellationToken);
        }
        catch (Exception e)
        {
            _log.Error(e, $"An unexpected exception occurred while activating profiles for {appId}");
        }
    }

    /// <summary>
    /// Checks all the configurations, if it is associated with the client app
    /// the method finds out all the datatype associated and figures out what needs to be done
    /// based on the collection trigger.
    /// </summary>
    /// <param name="clientAppId">The app Id being unregistered</param>
    /// <param name="cancellationToken">The cancellation token</param>
    private async Task DisableConfigurationProfileAsync(ClientAppId clientAppId, CancellationToken cancellationToken)
    {
        try
        {
            // The aggregator collects failures from request cancellation and from profile-request
            // removal so later steps still run. It throws them together at the end into the outer
            // catch.
            ExceptionAggregator aggregator = new ExceptionAggregator();
            await aggregator.ExecuteAsync(async () =>
                                          {
                                              // All requests of the unregistering client are
                                              // cancelled first, before any profile is inspected.
                                              await _collectionManager.CancelAllClientRequestsAsync(clientAppId, cancellationToken);
                                          });
            // Uses this class's own loader, which logs the profile count, rather than the profile
            // helper.
            var configurationProfiles = await LoadConfigurationProfilesAsync(cancellationToken).ConfigureAwait(false);

            // The test is true only for a non-null empty list, so an empty list throws into the
            // outer catch and is logged, while a null list passes this check.
            if (configurationProfiles?.Any() == false)
            {
                throw new InvalidOperationException("No configuration profiles exists associated with " + ApplicationContracts.ApplicationName(clientAppId));
            }

            var registeredApps = await DataManager.GetRegisteredAppsAsync(cancellationToken).ConfigureAwait(false);

            // #1 Set each non-periodic datatype of the enabled profiles back to dormant, unless an
            // enabled profile of a still registered app watches it.
            var watchedDatatypeIds = configurationProfiles.Where(p => p.State == ProfileState.Enabled
                                                                      && p.AssociatedClientApplications.Select(x => x.Id).Intersect(registeredApps ?? Enumerable.Empty<ClientAppId>()).Any())
                                                          .SelectMany(p => p.DatatypeIds)
                                                          .ToHashSet();
            // Considers the distinct datatypes of enabled profiles that are not in the watched
            // set. For example, if enabled profile A {X, Y} belongs to a registered app and B {Y,
            // Z} does not, the watched set is {X, Y} and only Z is considered.
            foreach (var datatypeId in configurationProfiles.Where(p => p.State == ProfileState.Enabled)
                                                            .SelectMany(p => p.DatatypeIds)
                                                            .Distinct()
                                                            .Where(d => !watchedDatatypeIds.Contains(d)))
            {
                try
                {
                    var metaData = await _collectionManager.GetDatatypeMetadataAsync(datatypeId, cancellationToken).ConfigureAwait(false);
                    // Periodic datatypes are never set to dormant here; their profile requests are
                    // removed in step 2 when the profile is disabled.
                    if (metaData.Trigger == CollectionTrigger.Periodic)
                    {
                        continue;
                    }

                    await _collectionManager.SetDatatypeStateAsync(datatypeId, DatatypeState.Dormant, cancellationToken).ConfigureAwait(false);

                    _log.Trace(datatypeId, "Successfully changed the state back to dormant as no more profiles are watching the datatype");
                }
                catch (Exception e)
                {
                    // A failure on one datatype is logged as a warning and the loop moves on to
                    // the next.
                    _log.Warning(e, $"An exception occurred while changing the state back to dormant for datatypeId {datatypeId}");
                    continue;
                }
            }

            // #2 Determine the profiles to disable
            // Get the profiles that obviously need to be disabled, meaning they are associated with the client app passed in.
            // Some apps passed in may not have any registered datatypes on the CRH so those are just cleanup calls.
            var profilesToDisable = registeredApps?.Any() != false
                ? configurationProfiles.Where(profile => profile.AssociatedClientApplications.Any(x => x.Id == clientAppId)).ToList()
                : configurationProfiles;

            // The lines above select every loaded profile when registeredApps is a non-null empty
            // list, and only the client's profiles when it is null or non-empty. Nothing more is
            // done if that selection is null or empty.
            if (profilesToDisable?.Any() != true)
            {
                _log.Debug($"No profile associated with {clientAppId}");
                return;
            }

            // Removing stale collection requests incase if the client crashes
            if (registeredApps is not null)
            {
                // Runs only when the registered-app list is non-null. A profile is disabled only
                // when none of its associated apps remains registered, so a profile shared with a
                // live app stays enabled.
                foreach (var configProfile in profilesToDisable)
                {
                    try
                    {
                        // disable the profile only if no registered app remains in its context
                        if (!configProfile.AssociatedClientApplications.Select((x) => x.Id).Intersect(registeredApps).Any())
                        {
                            // Profile requests are removed only when the state update reports
                            // true; removal failures go to the aggregator instead of stopping the
                            // loop.
                            if (await DataManager.UpdateConfigurationProfileStateAsync(configProfile.ProfileId, ProfileState.Disabled, cancellationToken).ConfigureAwait(false) == true)
                            {
                                _log.Info($"Disabled profile {configProfile.ProfileName} as {ApplicationContracts.ApplicationName(clientAppId)} unregistered");

                                // since the profile is disabled, the collection request registered by this is no longer needed
                                await aggregator.ExecuteAsync(async () =>
                                                              {
                                                                  await _collectionManager.RemoveProfileRequestsAsync(configProfile.DatatypeIds,
                                                                      configProfile.ProfileId, cancellationToken).ConfigureAwait(false);
                                                              });
                            }
                            else
                            {
                                _log.Warning($"Failed to disable profile {configProfile.ProfileId}");
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure on one profile is logged and the loop continues with the next
                        // profile.
                        _log.Error("Failure to dissable profile actions").Debug(e);
                    }
                }
            }

            // Throws the collected step failures as one exception into the outer catch, which logs
            // them, so this method never throws to its caller.
            aggregator.ThrowIfExceptionsPresent("Failures occurred while performing unregistration steps");
        }
        catch (Exception e)
        {
            _log.Error("Failed to perform unregistration actions").Debug(e);
        }
    }

    /// <summary>
    /// Applies one profile during activation. Each non-periodic datatype is set to DormantRequest.
    /// Each periodic datatype gets a collection request submitted under the profile id as client,
    /// for all items, at the default interval. A failure on one datatype is logged and the rest
    /// continue.
    /// </summary>
    private async Task EnableDatatypesAsync(IConfigurationProfile profile, CancellationToken cancellationToken)
    {
        // Waits for the gate because registration events can arrive before the managers are ready.
        await _notificationSupport.WaitForStartAsync(cancellationToken).ConfigureAwait(false);

        _log.Debug($"Registering collection requests for profileId: {profile.ProfileId}");

        foreach (var datatype in profile.DatatypeIds)
        {
            try
            {
                var metadata = await _collectionManager.GetDatatypeMetadataAsync(datatype, cancellationToken);

                if (metadata.Trigger != CollectionTrigger.Periodic)
                {
                    await _collectionManager.SetDatatypeStateAsync(metadata.DatatypeId, DatatypeState.DormantRequest, cancellationToken);
                    _log.Debug("Enabled non-periodic datatype " + metadata.Name);
                    continue;
                }

                // The profile id becomes the client id, so the data this request produces is found
                // by the profile passes in RetrieveClientDataAsync and the row-id helper.
                var request = new CollectionRequestData(new ClientAppId(profile.ProfileId.ToString()), datatype, ItemId.All, metadata.DefaultCollectionInterval);

                await _collectionManager.SubmitCollectionRequestAsync(request, cancellationToken);

                _log.Debug("Registered collection request for datatype " + metadata.Name);
            }
            catch (Exception e)
            {
                string message = "Failed to enable/register for datatype";
                _log.Error(message).Debug(datatype, e);
            }
        }
    }

    /// <summary>
    /// Returns the DataManager list unchanged, which may be null or empty; only the log message
    /// differs between those cases and a non-empty list.
    /// </summary>
    private async Task<List<IConfigurationProfile>> LoadConfigurationProfilesAsync(CancellationToken cancellationToken)
    {
        var profiles = await DataManager.LoadConfigurationProfilesAsync(cancellationToken).ConfigureAwait(false);
        if (profiles?.Any() != true)
        {
            _log.Debug($"{nameof(LoadConfigurationProfilesAsync)}: No configuration profiles exist");
        }
        else
        {
            _log.Debug($"{nameof(LoadConfigurationProfilesAsync)}: {profiles.Count} Configuration profile(s) exist");
        }
        return profiles;
    }
}
