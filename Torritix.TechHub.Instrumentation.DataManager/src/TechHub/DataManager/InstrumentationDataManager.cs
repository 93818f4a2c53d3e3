namespace Torritix.TechHub.DataManager;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Security;
using Torritix.Client.Framework.Security.Interfaces;
using Torritix.TechHub.Analytics;
using IDataManager = Torritix.TechHub.Instrumentation.IDataManager;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using static Torritix.TechHub.Common.PluginInformation.Instrumentation;
using Torritix.TechHub.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Exceptions.DataManager;
using Torritix.TechHub.Sdk.Metadata;

/// <summary>
/// The Instrumentation DataManager plugin provides access to instrumentation data and entity data storage
/// where instrumentation data is results collected by agent tasks(plugins).
/// Entity data are methods that allow other plugins to store information about their requesting applications
/// (clients that wish to load instrumentation data).
/// </summary>
/// <seealso cref="Torritix.TechHub.Analytics.IPrivateDataStreamingSupport" />
[DtpPlugin("{2f2b6c6b-b306-4a6c-933a-71ac7ae1db30}", Name, Description)]
[DtpPublisher]
[PublishedInterface(typeof(IDataManager), typeof(IPrivateDataStreamingSupport))]
[PluginRequires(
    Id = "{024189cd-e1fe-49a9-b07e-e0d9ac262945}",
    Version = "3.5.13.8973",
    AllowDynamicResolving = false)]
public sealed partial class InstrumentationDataManager : BaseDataManager, IDataManager
{
    private const string Name = "Instrumentation Data Manager Plugin";
    private const string LogId = "InstrDataManager";
    private const string Description = "Provides access to instrumentation data and entity methods";
#pragma warning disable SA1310 // Field names should not contain underscore
    private IDataTable? _instrumentationResults;
    private IDataTable? _requestingAppIds;
    private IDataTable? _scheduleRequests;
    private IDataTable? _datatypes;
    private IDataTable? _collectionSmiPolicies;
    private ConfigurationProfileDataManagerHelper? _configurationProfiles;
#pragma warning restore SA1310
    private bool _baseInitialized;

    private readonly InitializationNotificationSupport _notificationSupport;
    private readonly AssemblyResourceHelper _assemblyResourceHelper;
    private IDataStoreProvider? _dataStoreProvider;
    private IDataStore? _nativeDataStore;
    private bool _initialized;
    private bool _disposed;

    /// <summary>
    /// The three entries added here are registered along with
    /// ApplicationContracts.KnownApplications when the tables are seeded.
    /// </summary>
    private readonly List<ClientApplication> _knownApplications = ApplicationContracts.KnownApplications
        .Concat(new ClientApplication[]
        {
            new(new ClientAppId("{675f1370-b7ce-4113-8d6e-a128ee3bb74b}"), "SampleSubAgent"),
            new(new ClientAppId("{0d215ac8-a3ed-4c31-8084-eb541d929f55}"), "TransmissionSampleSubAgent"),
            new(new ClientAppId("{7153e2d7-bb0d-4771-b88d-3661ab18de25}"), "DTMUtil"),
        })
        .ToList();

    /// <summary>
    /// Profiles with empty DatatypeIds are still seeded, which links their applications to a
    /// profile without naming any datatype.
    /// </summary>
    private readonly List<ConfigurationProfile> _knownConfigurationProfiles =
    [
        new ConfigurationProfile
        {
            ProfileId = new ProfileId("{eedefee9-4dfa-4d59-bdc6-3049e036b661}"),
            ProfileName = "DDV_Data_Parity",
            AssociatedClientApplications = new[] { ApplicationContracts.Application("DDVLite") },
            DatatypeIds = Enumerable.Empty<DatatypeId>(),
            State = default,
        },
        new ConfigurationProfile
        {
            ProfileId = new ProfileId("{599310a2-83da-47e6-aef4-b4b09aa6ce81}"),
            ProfileName = "Dominator_Data_Parity",
            AssociatedClientApplications = new[] { ApplicationContracts.Application("Dominator") },
            DatatypeIds = new[] { GetDatatypeId<LogicalDriveDynamicInfo>(), GetDatatypeId<LogicalDriveStaticInfo>() },
            State = default,
        },
        new ConfigurationProfile
        {
            ProfileId = new ProfileId("{82144297-65d3-4375-94ee-edab141659dc}"),
            ProfileName = "TorritixOptimizer_Data_Parity",
            AssociatedClientApplications = new[] { ApplicationContracts.Application("TorritixOptimizer") },
            DatatypeIds = new[] { GetDatatypeId<BiosEventData>() },
            State = default,
        },
        new ConfigurationProfile
        {
            ProfileId = new ProfileId("{c1e7d073-1353-44b6-af88-d1370796df39}"),
            ProfileName = "Nova_Data_Parity",
            AssociatedClientApplications = new[] { ApplicationContracts.Application("Nova") },
            DatatypeIds = new[] { GetDatatypeId<BiosEventData>() },
            State = default,
        },
        new ConfigurationProfile
        {
            ProfileId = new ProfileId("{5685d738-b202-4eb9-bf95-c5969a20adc4}"),
            ProfileName = "INSTA_Data_Parity",
            AssociatedClientApplications = new[] { ApplicationContracts.Application("IntelligentAndSmartTelemetryAcquisition") },
            DatatypeIds = Enumerable.Empty<DatatypeId>(),
            State = default,
        },
        new ConfigurationProfile
        {
            ProfileId = new ProfileId("{a7c31acf-6126-49b3-be8b-ccb1ff21eb5f}"),
            ProfileName = "Generic_Profile",
            AssociatedClientApplications = new[]
            {
                ApplicationContracts.Application("SupportAssist"),
                new ClientApplication(new ClientAppId("{675f1370-b7ce-4113-8d6e-a128ee3bb74b}"), "SampleSubAgent"),
            },
            DatatypeIds = Enumerable.Empty<DatatypeId>(),
            State = default,
        },
    ];

    /// <summary>
    /// Thirty days is what GetRetentionDurationAsync reports to callers.
    /// </summary>
    private readonly TimeSpan _retentionDuration = TimeSpan.FromDays(30);

    /// <summary>
    /// Initializes a new instance of the <see cref="InstrumentationDataManager"/> class.
    /// </summary>
    /// <param name="agent">The agent that loads this plugin.</param>
    public InstrumentationDataManager(IAgent agent)
        : base(LogId, SupportFlags.LoadData | SupportFlags.StoreData, "Instrumentation")
    {
        _dataStoreProvider = PluginProxy.Create<IDataStoreProvider>(agent);
        _assemblyResourceHelper = new();

        // Initialization is signalled only when every condition in this list holds. A new table
        // field that the query methods use should get its own entry here, or callers may run
        // before it is set.
        _notificationSupport = new(owner: this, log: _log, conditions: [
            new(Label: "IDataStoreProvider is ready.", Predicate: () => _dataStoreProvider is not null),
            new(Label: $"{nameof(BaseDataManager)} initialized", Predicate: () => _baseInitialized),
            new(Label: "Initialized", Predicate: () => _initialized),
            new(Label: "Instrumentation Results Table ready", Predicate: () => _instrumentationResults is not null),
            new(Label: "Schedule Requests Table ready", Predicate: () => _scheduleRequests is not null),
            new(Label: "Datatype Table ready", Predicate: () => _datatypes is not null),
            new(Label: "Configuration Profiles Table ready", Predicate: () => _configurationProfiles is not null)
        ]);

        // The helper's notification is re-raised through this plugin's own event, so subscribers
        // see this plugin's state changes.
        _notificationSupport.InitializationStateNotification += (s, e) =>
        {
            InitializationStateNotification.SafeInvoke(s, e);
        };

        // Initialization runs on a pool thread so the constructor returns at once. Callers that
        // need the tables wait through _notificationSupport instead of relying on construction
        // order.
        _ = Task.Run(OnBaseInitializedAsync);
    }

    /// <inheritdoc/>
    protected override string SubAgentKey => @"HKEY_LOCAL_MACHINE\SOFTWARE\TORRITIX\DTP.Instrumentation.SubAgent";

    /// <summary>
    /// A new T is created only to read its metadata, which is why T needs a parameterless
    /// constructor.
    /// </summary>
    private static DatatypeId GetDatatypeId<T>()
        where T : IMetadataProvider<CollectionDatatypeMetadata>, new()
        => new T().Metadata.DatatypeId;

    /// <summary>
    /// Gets the retention duration.
    /// </summary>
    public ValueTask<TimeSpan> GetRetentionDurationAsync() => new(_retentionDuration);

    /// <summary>
    /// Gets the plugin information.
    /// </summary>
    /// <returns>
    /// The AgentPluginInfo.
    /// </returns>
    public AgentPluginInfo GetAgentPluginInfo()
    {
        return new AgentPluginInfo
        {
            PluginName = Name,
            PluginGuid = DataManager.Guid,
            PluginVersion = "3.5.13.8973",
            PluginDescription = Description,
            PluginEnabled = true,
            PluginApiVersion = "3.5.13.8973"
        };
    }

    /// <summary>
    /// Called when the plugin is started.
    /// </summary>
    public void OnStartPlugin()
    {
        _log.Trace($"{nameof(OnStartPlugin)}: Starting...");
        // The "Started" trace is written when the Disposable goes out of scope, right after the
        // "Starting..." trace.
        using var d = new Disposable(() => _log.Trace($"{nameof(OnStartPlugin)}: Started"), _log);
    }

    /// <summary>
    /// Called when the plugin is stopped.
    /// </summary>
    public void OnStopPlugin()
    {
        _log.Trace($"{nameof(OnStopPlugin)}: Stopping...");
        // The "Stopped" trace is likewise written on scope exit. This method only logs and does
        // not release anything.
        using var d = new Disposable(() => _log.Trace($"{nameof(OnStopPlugin)}: Stopped"), _log);
    }

    /// <summary>
    /// Disposes resources.
    /// </summary>
    /// <param name="disposing">``true`` to dispose managed resources; otherwise, ``false``.</param>
    protected override void Dispose(bool disposing)
    {
        // The base class is disposed before the _disposed guard, so it receives every Dispose
        // call. Only this class's own cleanup is guarded against repeats.
        base.Dispose(disposing);

        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            // Cancelling before disposing lets work that holds the token see cancellation, rather
            // than meeting a disposed source.
            _tokenSource?.Cancel();

            _tokenSource?.Dispose();
            // Clearing the field makes a later Dispose(true) skip both calls through the
            // null-conditional operator.
            _tokenSource = null;
        }

        _disposed = true;
    }

    private void OnBaseInitialized(InitializationState state)
    {
        if (state != InitializationState.Initialized)
        {
            return;
        }

        // This line runs only after the guard above, so it always stores true. Any other state
        // leaves the plugin uninitialized, and no later call retries.
        _baseInitialized = state == InitializationState.Initialized;

        var token = _tokenSource.Token;
        try
        {
            // A missing data store throws here. The catch below logs it, and _initialized stays
            // false, so WaitForStartAsync callers keep waiting.
            _nativeDataStore = _dataStoreProvider!.DataStore
                               ?? throw new PluginNotReadyException($"${nameof(IDataStore)} is not provided by {nameof(IDataStoreProvider)}");

            // The steps below run in a fixed order. Tables must exist before known applications,
            // profiles and SMI policies are written into them.
            _notificationSupport.WaitOnFastStartupAsync(token).Wait(token);

            // Each step is awaited synchronously with the same token, so a cancelled token stops
            // the sequence at the step in progress.
            CreateInstrumentationTablesAsync(token).Wait(token);
            AddKnownAppsAsync(_knownApplications, token).Wait(token);
            AddConfigurationProfilesAsync(_knownConfigurationProfiles, token).Wait(token);
            PopulateCollectionSmiPoliciesTableAsync(token).Wait(token);

            // This is set only after every seeding step has succeeded. A failure in any step skips
            // it, and the exception goes to the catch.
            _initialized = true;

            // Signalling happens only when all registered conditions are met, including the table
            // fields that the steps above assign.
            if (_notificationSupport.InitializationConditionsMet())
            {
                _notificationSupport.SignalInitialization();
            }
        }
        catch (Exception ex)
        {
            // Initialization errors are logged and not rethrown. Nothing observes this
            // fire-and-forget task, so a throw here would go unseen.
            _log.Error($"An exception occurred while initializing {nameof(InstrumentationDataManager)}")
                .Debug(ex);
        }
    }

    // Left out: clashes with the copy in InstrumentationDataManager.RequestLoading.cs, which CollectionRequestData and the ScheduleRequests columns match.
#if CLASHING_COPY
    /// <inheritdoc/>
    public async IAsyncEnumerable<CollectionRequestData> LoadCollectionRequestsAsync([EnumeratorCancellation] CancellationToken cancellationToken)
    {
        // The caller's token is linked with the plugin's own token, so both caller cancellation
        // and plugin shutdown end the query.
        using var cancellation = LinkToken(cancellationToken);
        var ct = cancellation.Token;

        // Every public query waits here until initialization has signalled. Before that point the
        // table fields may still be null.
        await _notificationSupport.WaitForStartAsync(ct);

        var sql =
                $"""
                SELECT DISTINCT
                    schedule.Id, schedule.ClientAppId, schedule.DatatypeId, schedule.ItemId, datatypes.CollectionType, schedule.DataId, schedule.ComponentId, schedule.PolicyExecutionCount, 
                    schedule.State, datatypes.State AS DatatypeState, datatypes.SupportsPrivateStreaming, datatypes.SupportsPublicStreaming,
                    preferences.SmiPolicyId, preferences.PolicyState, schedule.Created, schedule.LastModified
                FROM 
                    {_scheduleRequests!.Name} AS schedule
                JOIN
                    {_datatypes!.Name} AS datatypes
                    ON datatypes.DatatypeId = schedule.DatatypeId
                LEFT JOIN
                    {_collectionSmiPolicies!.Name} AS policies
                    ON datatypes.DatatypeId = policies.DatatypeId
                LEFT JOIN
                    {_scheduleRequests!.Name} AS preferences
                    ON schedule.ClientAppId = preferences.ClientAppId
                    AND schedule.DatatypeId = preferences.DatatypeId
                    AND schedule.ItemId = preferences.ItemId
                ORDER BY
                    schedule.ClientAppId, schedule.DatatypeId, schedule.ItemId;
                """;

        var dataSet = await _scheduleRequests!.ExecuteRawQueryAsync(sql, ct);
        var table = dataSet.Tables[0]!;

        // An empty result ends the sequence before the requesting-app table is read at all.
        var isEmpty = !table.TableHasRows();
        if (isEmpty)
        {
            yield break;
        }

        // A null key reads every requesting-app row once. Rows are then matched per client in
        // memory, which avoids one query per schedule row.
        var appIdsTable = await _requestingAppIds!.ReadRecordAsync((string?)null, ct);

        foreach (DataRow row in table.Rows)
        {
            var clientAppId = row.GetAppIdOrInvalid("ClientAppId");
            // Only valid requesting ids are kept. A client with no matching rows, or a missing
            // table, gets an empty array.
            var accessibleAppIdsArray = appIdsTable?.Tables[0]?.Rows
                .Cast<DataRow>()
                .Where(r => r.GetAppIdField("ClientAppId") == clientAppId)
                .Select(r => r.GetAppIdField("RequestingAppId"))
                .Where(id => id.IsValid)
                .ToArray() ?? [];

            var schedule = new CollectionRequestData(
                Id: (row["Id"] as long? ?? 0).ToString(),
                ClientAppId: clientAppId,
                RequestingAppIds: accessibleAppIdsArray,
                Datatype: new()
                {
                    DatatypeId = row.GetDatatypeIdOrInvalid("DatatypeId"),
                    Type = (CollectionType)row.GetIntegerField("CollectionType"),
                    State = (DatatypeState)row.GetIntegerField("DatatypeState"),
                    SupportsPrivateStreaming = row.GetBoolField("SupportsPrivateStreaming"),
                    SupportsPublicStreaming = row.GetBoolField("SupportsPublicStreaming")
                },
                Item: new ItemId(row.GetStringOrDefault("ItemId") ?? string.Empty),
                Data: new DataId(row.GetStringOrDefault("DataId") ?? string.Empty),
                Component: new ComponentId(row.GetStringOrDefault("ComponentId") ?? string.Empty),
                ExecutionCount: row.GetIntegerFieldOrDefault("PolicyExecutionCount"),
                SchedulePreferences: new(Enabled: row.GetIntegerFieldOrDefault("SchedulePreferences") != 0),
                SmiPolicyPreferences: new(
                    state: row.GetIntegerField("PolicyState"),
                    policyId: row.GetStringField("SmiPolicyId")),
                State: (ScheduleRequestState)row.GetIntegerField("State"),
                Created: row.GetDateTimeOffset("Created")!.Value,
                LastModified: row.GetDateTimeOffset("LastModified")!.Value);

            yield return schedule;
        }
    }
#endif

    /// <inheritdoc/>
    public async Task<DatatypeState> LoadDatatypeStateAsync(DatatypeId datatypeId, CancellationToken cancellationToken)
    {
        using var cts = LinkToken(cancellationToken);
        var ct = cts.Token;

        await _notificationSupport.WaitForStartAsync(ct);
        _log.Trace($"{nameof(LoadDatatypeStateAsync)}: Restoring datatype {datatypeId} state ...");

        IDbDataParameter param = await CreateParameterAsync(nameof(DatatypeId), datatypeId, ct);
        IEnumerable<(IDbDataParameter, string)> conditionParameters =
        [
            (param, DataTableManager.EqualityOperator)
        ];

        using var dataset = await _datatypes!.ReadRecordAsync(conditionParameters, null, ct);
        var table = dataset.Tables[0];

        // A datatype with no stored row reports Unknown instead of throwing.
        if (table?.Rows is null || table.Rows.Count == 0 || table.Rows[0] is null)
        {
            return DatatypeState.Unknown;
        }

        var datatypeState = (DatatypeState)table.Rows[0].GetIntegerField("State");

        _log.Trace($"Datatype: {datatypeId}: State: {datatypeState}");

        return datatypeState;
    }

    /// <inheritdoc/>
    public async Task RemoveCollectionRequestsAsync(
        DatatypeId datatypeId,
        ClientAppId clientAppId,
        ItemId itemId,
        CancellationToken cancellationToken)
    {
        using var cancellation = LinkToken(cancellationToken);
        var ct = cancellation.Token;

        await _notificationSupport.WaitForStartAsync(ct);

        _log.Trace($"{nameof(RemoveCollectionRequestsAsync)}: Removing request by client {clientAppId}");
        var paramClientAppId = await CreateParameterAsync(nameof(ClientAppId), clientAppId, ct);
        var conditionParameters = new List<IDbDataParameter>();
        // With no datatype given, the delete matches on client id alone plus any item filter, so
        // it can remove requests for every datatype of that client.
        if (datatypeId != null!)
        {
            conditionParameters.Add(await CreateParameterAsync(nameof(DatatypeId), datatypeId, ct));
        }

        // A wildcard item adds no item condition, so every item of the matched client and datatype
        // is removed.
        if (itemId.IsSpecific)
        {
            conditionParameters.Add(await CreateParameterAsync(nameof(ItemId), itemId, ct));
        }

        // The client id condition and the optional conditions are joined with AND. A null array
        // means the client id is the only filter.
        var recordsRemoved = await _scheduleRequests!.DeleteRecordAsync(
            paramClientAppId,
            DataTableManager.EqualityOperator,
            conditionParameters.Any() ? conditionParameters.ToArray() : null,
            DataTableManager.EqualityOperator,
            DataTableManager.LogicalOperatorAnd,
            ct);

        // Removing nothing is an error for callers: it throws NoRecordsDeletedException after
        // logging.
        if (recordsRemoved == 0)
        {
            var message = $"Cannot remove {clientAppId} client request as it doesn't exist for datatype {datatypeId}";
            _log.Error($"Cannot remove client request as it doesn't exist")
                        .Debug(message);
            throw new NoRecordsDeletedException(message);
        }

        var msg = $"Removed {recordsRemoved} client {clientAppId} requests for datatype {datatypeId}";
        // A single removal is the expected case. More than one is logged as a warning, because it
        // means several matching rows existed.
        if (recordsRemoved == 1)
        {
            _log.Info(msg);
        }
        else
        {
            _log.Warning(msg);
        }
    }

    // Left out: clashes with the copy in InstrumentationDataManager.Retrievals.cs, which CollectionRequestData and the ScheduleRequests columns match.
#if CLASHING_COPY
    /// <inheritdoc/>
    public async IAsyncEnumerable<CollectionRequestData> RetrieveCollectionRequestAsync(
        ClientAppId clientAppId,
        DatatypeId datatypeId,
        ItemId itemId,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        using var cancellation = LinkToken(cancellationToken);
        var ct = cancellation.Token;

        await _notificationSupport.WaitForStartAsync(ct);

        _log.Trace($"{nameof(RetrieveCollectionRequestAsync)}: Retrieving requests by client {clientAppId}");
        var paramClientAppId = await CreateParameterAsync(nameof(ClientAppId), clientAppId, ct);
        var conditionParameters = new List<IDbDataParameter>();
        if (datatypeId != null!)
        {
            conditionParameters.Add(await CreateParameterAsync(nameof(DatatypeId), datatypeId, ct));
        }

        if (itemId.IsSpecific) // skip wildcard
        {
            conditionParameters.Add(await CreateParameterAsync(nameof(ItemId), itemId, ct));
        }

        var schedule = await _scheduleRequests!.ReadRecordAsync(
            paramClientAppId,
            DataTableManager.EqualityOperator,
            conditionParameters.Any() ? conditionParameters.ToArray() : null,
            DataTableManager.EqualityOperator,
            DataTableManager.LogicalOperatorAnd,
            ct);

        var table = schedule.Tables[0];
        if (table == null!)
        {
            yield break;
        }

        foreach (DataRow row in table.Rows)
        {
            // Requesting ids are filtered by the same client id for every row. Each row therefore
            // repeats one identical query and gets the same list.
            var requests = await _requestingAppIds!.ReadRecordAsync(
                new[] { (paramClientAppId, DataTableManager.EqualityOperator) },
                null,
                ct);

            var itemRecord = new CollectionRequestData(
                Id: (row["Id"] as long? ?? 0).ToString(),
                ClientAppId: row.GetAppIdOrInvalid("ClientAppId"),
                RequestingAppIds: requests.Tables[0]?.Rows
                    .OfType<DataRow>()
                    .Select(r => r.GetAppIdOrInvalid("RequestingAppId"))
                    .ToArray()
                  ?? [],
                Datatype: new()
                {
                    DatatypeId = row.GetDatatypeIdOrInvalid("DatatypeId"),
                    Type = (CollectionType)row.GetIntegerField("CollectionType")
                },
                Item: new ItemId(row.GetStringOrDefault("ItemId") ?? string.Empty),
                Data: new DataId(row.GetStringOrDefault("DataId") ?? string.Empty),
                Component: new ComponentId(row.GetStringOrDefault("ComponentId") ?? string.Empty),
                ExecutionCount: row.GetIntegerFieldOrDefault("PolicyExecutionCount"),
                SchedulePreferences: new() { Enabled = row.GetIntegerFieldOrDefault("SchedulePreferences") != 0 },
                SmiPolicyPreferences: null!,
                State: (ScheduleRequestState)row.GetIntegerField("State"),
                Created: row.GetDateTimeOffset("Created")!.Value,
                LastModified: row.GetDateTimeOffset("LastModified")!.Value);

            yield return itemRecord;
        }
    }
#endif

    /// <inheritdoc/>
    public IAsyncEnumerable<ICollectionDatatypeItem> RetrieveSavedCollectionDataAsync(
        DatatypeId datatypeId,
        ItemId itemId,
        DateTimeOffset from,
        DateTimeOffset to,
        CancellationToken cancellationToken)
        => RetrieveSavedCollectionDataWithIdsAsync(datatypeId, itemId, from, to, cancellationToken)
            .Select(x => x.Item2);

    // Left out: clashes with the copy in InstrumentationDataManager.SavedDataWithIds.cs, which reads the InstrumentationResults columns that the tables hold.
#if CLASHING_COPY
    /// <inheritdoc/>
    public async IAsyncEnumerable<(long rowId, ICollectionDatatypeItem item)> RetrieveSavedCollectionDataWithIdsAsync(
        DatatypeId datatypeId,
        ItemId itemId,
        DateTimeOffset from,
        DateTimeOffset to,
        [EnumeratorCancellation] CancellationToken cancellationToken)
    {
        using var cancellation = LinkToken(cancellationToken);
        var ct = cancellation.Token;
        await _notificationSupport.WaitForStartAsync(ct);

        // The datatype row is read only so that an empty result can be told apart from a datatype
        // that has no managed record.
        var datatype = await _datatypes!.ReadRecordAsync(
            new[] { (await CreateParameterAsync(nameof(DatatypeId), datatypeId, ct), DataTableManager.EqualityOperator) },
            null,
            ct);

        IDbDataParameter[] conditionParameters =
        [
            await CreateParameterAsync(nameof(DatatypeId), datatypeId, ct),
        ];

        // A wildcard item reads results for every item of the datatype. Otherwise results are
        // limited to that one item.
        if (itemId != ItemId.Wildcard) // skip wildcard
        {
            conditionParameters = [.. conditionParameters, await CreateParameterAsync(nameof(ItemId), itemId, ct)];
        }

        // Both bounds are exclusive. A result stamped exactly at from or at to is not returned.
        // The bounds are bound as Timestamp parameters, and all the conditions are joined with AND.
        (IDbDataParameter, string)[] timeStampFilter =
        [
            (await CreateParameterAsync("Timestamp", from, ct), ">"),
            (await CreateParameterAsync("Timestamp", to, ct), "<"),
        ];
        var record = await _instrumentationResults!.ReadRecordAsync(
            conditionParameters.Select(p => (p, DataTableManager.EqualityOperator)).Concat(timeStampFilter),
            "AND",
            ct);

        var table = record.Tables[0];

        if (table?.Rows.Count == 0)
        {
            if (datatype.Tables[0]?.Rows.Count == 0)
            {
                // The warning is logged only when there are no results and the datatype itself has
                // no row. A known datatype with no data in range just ends the sequence quietly.
                _log.Warning($"Datatype {datatypeId} not managed for all apps")
                    .Debug($"{nameof(RetrieveSavedCollectionDataWithIdsAsync)}: Collected no data for {datatypeId} and {itemId}");
            }

            yield break;
        }

        // The first row's DataFormat decides how every row is decoded. All rows for one datatype
        // are expected to share a format.
        var dataFormat = table?.Rows[0]?.GetIntegerField("DataFormat") ?? (int)CollectionDataFormat.Unknown;

        // Metadata supplies the concrete type used for deserialization. It is looked up once per
        // call, not once per row.
        var metadata = await _assemblyResourceHelper.GetMetadataAsync(datatypeId, (CollectionDataFormat)dataFormat);

        switch ((CollectionDataFormat)dataFormat)
        {
            // Instance rows hold JSON text in the Data column.
            case CollectionDataFormat.Instance:
                {
                    foreach (DataRow dataEntry in table!.Rows)
                    {
                        var datatypeItem = (ICollectionDatatypeItem)Newtonsoft.Json.JsonConvert.DeserializeObject(
                            dataEntry.GetString("Data"),
                            metadata.InstanceType)!;

                        yield return (dataEntry.GetLongField("Id"), datatypeItem)!;
                    }

                    break;
                }
            // All other formats store Data as UTF-8 bytes of JSON. Each row is decoded
            // independently.
            default:
                {
                    var cumulative = Array.Empty<byte>();

                    foreach (DataRow dataEntry in table!.Rows)
                    {
                        var data = (byte[])dataEntry["Data"];

                        // The range copies the row's bytes, so the buffer that gets decoded is not
                        // the array held by the DataRow.
                        cumulative = data[..];
                        var datatypeItem = (ICollectionDatatypeItem)Newtonsoft.Json.JsonConvert.DeserializeObject(
                            Encoding.UTF8.GetString(cumulative),
                            metadata.InstanceType)!;

                        yield return (dataEntry.GetLongField("Id"), datatypeItem)!;
                    }

                    break;
                }
        }
    }
#endif

    /// <summary>
    /// Retrieves the saved collection data records for <paramref name="datatypeId"/> and <paramref name="itemId"/>
    /// between <paramref name="from"/> and <paramref name="to"/>.
    /// </summary>
    /// <param name="datatypeId">The datatype identifier.</param>
    /// <param name="itemId">The item identifier.</param>
    /// <param name="from">The from.</param>
    /// <param name="to">The to.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>
    /// The <see cref="ICollectionDatatypeItem"/> objects with their record identifiers.
    /// </returns>
    public async Task<IEnumerable<(long rowId, ICollectionDatatypeItem item)>> RetrieveSavedCollectionDataWithIdsInBulkAsync(
        DatatypeId datatypeId, ItemId itemId, DateTimeOffset from, DateTimeOffset to, CancellationToken cancellationToken)
    {
        // This buffers the whole range in memory before returning, unlike the streaming variant.
        return await RetrieveSavedCollectionDataWithIdsAsync(datatypeId, itemId, from, to, cancellationToken)
            .ToListAsync(cancellationToken);
    }

    #region IStreamingSupport

    /// <summary>
    /// Observers for private streaming are grouped by datatype, so one datatype can have several
    /// subscribers.
    /// </summary>
    private Dictionary<DatatypeId, List<IObserver<(DatatypeId, IEnumerable<ItemAndAppIds<ICollectionDatatypeItem>>)>>> _privateStreaming = [];
    /// <summary>
    /// Each subscription id maps back to its datatype and observer, so a single subscription can be
    /// removed without scanning every datatype.
    /// </summary>
    private Dictionary<DatatypeSubscriptionId, (DatatypeId datatypeId, IObserver<(DatatypeId datatypeId, IEnumerable<ItemAndAppIds<ICollectionDatatypeItem>> data)>)> _privateStreamingSubscriptions = [];

    #endregion IStreamingSupport
}
