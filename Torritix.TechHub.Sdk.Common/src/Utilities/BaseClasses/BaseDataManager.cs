using System.Data;
using System.Linq.Expressions;
using System.Runtime.Versioning;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.Concurrency;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Exceptions;
using System.Data.Common;
using Torritix.Client.Framework.Common;
using Newtonsoft.Json;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Exceptions.Configuration;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;

/// <summary>
/// Provides  necessary implementations to support Data Manager-type plugins.
/// </summary>
public abstract class BaseDataManager : IStreamingSupport, IRegistrationSupport, IInitializationNotificationSupport, IDisposable
{
    /// <summary>
    /// This mutex will be shared between all plugins in case they have cleanup functionality
    /// </summary>
    private static SemaphoreSlim _periodicCleanupSemaphore = new(1, 1);

    /// <summary>
    /// The Global\ prefix puts this name in the machine-wide Windows namespace, so the lock is
    /// shared by processes in every session, not only this one.
    /// </summary>
    private const string PeriodicCleanupMutexName = @"Global\{F3856DD3-C2E5-4F12-BD3F-36F399852A5E}";
    protected readonly IAgent _agent = AgentInstance.Current;
    protected IDataStorePlugin? _dataStore;
    protected readonly IDtpLog _log;
    protected readonly DebugEx DebugEx;
    private readonly IConfigurationManager _configurationManager = new ConfigurationManager();
    private bool _registrationKeyChecked;
    private readonly string? _registrationKey;
    private IDisposable? _watchDispose;
    /// <summary>
    /// CleanupInterval controls how often the data manager will attempt to cleanup its partition of the datastore.
    /// </summary>
    protected readonly TimeSpan _cleanupInterval = TimeSpan.FromDays(3);
    private Task? _scheduledCleanup;
    protected CancellationTokenSource _tokenSource = new();
    private bool _initialized;
    private readonly InitializationNotificationSupport _notificationSupport;
    private bool _disposed;

    /// <summary>
    /// Identifies the subscriptions to a datatype and item.
    /// </summary>
    protected record SubscriptionsKey(DatatypeId DatatypeId, ItemId ItemId);

    /// <summary>
    /// Called once this Data Manager is initialized and ready to process other plugins' data
    /// </summary>
    protected abstract Task OnInitializationCompleteAsync(CancellationToken ct);

    /// <summary>
    /// Returns the name of the root registry key for the current CPG.
    /// </summary>
    protected virtual string SubAgentKey
    {
        // Throws on non-Windows, and the constructor reads this property. A derived class that
        // must run elsewhere has to override it.
        get
        {
            if (!OperatingSystem.IsWindows())
            {
                throw new NotSupportedException();
            }

            return AgentInstance.Current.RegKeyAppProduct.Name;
        }
    }

    /// <summary>
    /// Provides streaming support or null, if streaming isn't supported
    /// </summary>
    protected StreamingSupport? Streaming
    {
        get; init;
    }

    /// <summary>
    /// Provides registration support or null, if registration isn't supported
    /// </summary>
    protected RegistrationSupport? Registration
    {
        get; init;
    }

    /// <inheritdoc />
    protected BaseDataManager(string logId)
        : this(logId, SupportFlags.None, null)
    {
        // This constructor has been purposefully left blank
    }

    /// <inheritdoc />
    protected BaseDataManager(string logId, SupportFlags supportFlags)
        : this(logId, supportFlags, null)
    {
        // This constructor has been purposefully left blank
    }

    /// <summary>
    /// Protected constructor that sets up a BaseDataManager with a given log identifier, supported features via the
    /// <paramref name="supportFlags" />, and a subagent name.  Only Data Managers which need to supply the
    /// <see cref="IRegistrationSupport" />-compliant methods should be using this overload; others can use the other
    /// <see cref="BaseDataManager(string)" /> and <see cref="BaseDataManager(string,SupportFlags)" />.
    /// </summary>
    /// <param name="logId">The name of the current Data Manager, so that DTP logging can properly identify it.  This
    /// really should be the class name of your custom Data Manager</param>
    /// <param name="supportFlags">Flags that indicate what IStreamingSupport and/or IRegistrationSupport functionality
    /// your custom Data Manager supports.</param>
    /// <param name="subagentName">The name of your subagent.</param>
    /// <exception cref="ArgumentException">Thrown in the event that the supportFlags and subagentName parameters aren't
    /// compatible with each other</exception>
    protected BaseDataManager(string logId, SupportFlags supportFlags, string? subagentName)
    {
        // Validate that if we support registration, that we're supplying a subagent name as well
        if ((supportFlags & SupportFlags.Registration) == SupportFlags.Registration && subagentName == null)
        {
            throw new ArgumentException("subagentName should be provided to support registration");
        }

        // Configure logging
        _log = DtpLog.Create(logId);
        DebugEx = new DebugEx(_log);

        // Try to access the data store
        _dataStore = PluginProxy.Create<IDataStorePlugin>(_agent, _log);

        // SubAgentKey is virtual and is called here, during construction. An override runs before
        // the derived constructor body, and on non-Windows the base getter throws, so construction
        // fails.
        _registrationKey = !string.IsNullOrWhiteSpace(SubAgentKey) ? Path.Join(SubAgentKey, "Registration") : null;

        // Initialize fields configure InitializationNotifications
        _notificationSupport = new InitializationNotificationSupport(this, _log, new[]
        {
            new InitializationNotificationCondition("DataStore plugin ready", () => (_dataStore as PluginProxy)?.IsReady(_tokenSource.Token) ?? false), new InitializationNotificationCondition("BaseDataManager initialized", () =>
            {
                // Blocks a worker thread on the async initialization, because the condition
                // delegate has to return a bool synchronously.
                try
                {
                    InitializeAsync(_tokenSource.Token).ConfigureAwait(false).GetAwaiter().GetResult();
                    return _initialized;
                } catch (Exception ex)
                {
                    _log.Error(ex, $"{nameof(BaseDataManager)} failed to initialize.");
                    return false;
                }
            }),
            new InitializationNotificationCondition("Registration Key Checked",
                () => _registrationKeyChecked ||
                      (supportFlags & SupportFlags.Registration) != SupportFlags.Registration)
        });
        // Forwards the helper's notifications as this object's own event. SafeInvoke is used
        // because the event may have no subscribers.
        _notificationSupport.InitializationStateNotification += (s, e) => InitializationStateNotification.SafeInvoke(s, e);
        
        // Initialize support fields before doing any asynchronous work
        Streaming = (supportFlags & SupportFlags.Streaming) == SupportFlags.Streaming ? new(_log) : null;
        // Streaming and Registration are set before initialization starts on the thread pool. The
        // conditions and InitializeAsync read them, so this order must stay.
        Registration = (supportFlags & SupportFlags.Registration) == SupportFlags.Registration
            ? new(_log, subagentName)
            : null;

        // Start initialization now
        Task.Run(() => _notificationSupport.SignalInitialization());
    }

    /// <summary>
    /// Can be used to initialize anything needed after constructor, but before data manager is fully initialized.
    /// Invoked after plugins are initialized and before other plugins are notified data manager is initialized.
    /// </summary>
    protected virtual void OnStart()
    {
    }

    /// <summary>
    /// Dispose this object facilities the resource cleanup necessary to unload this Agent.
    /// </summary>
    protected virtual void OnStop()
    {
        // Stopping disposes the object, so it cannot be started again afterwards.
        Dispose(true);
    }

    #region IStreamingSupport-compliant methods
    /// <inheritdoc />
    public async Task<IMarshalableDisposable> SubscribeToDatatypeAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, IObserver<DatatypeStreamingArg> observer, CancellationToken cancellationToken)
    {
        // Throws NotImplementedException when the matching SupportFlags value was not passed to
        // the constructor.
        ThrowIfStreamingNotImplemented();
        using var linkedTokenSource = LinkToken(cancellationToken);
        // Every public entry point waits until initialization has finished. The wait is linked to
        // this object's token, so disposal also cancels callers that are still waiting.
        await _notificationSupport.WaitForStartAsync(linkedTokenSource.Token).ConfigureAwait(false);
        return await Streaming!.SubscribeToDatatypeAsync(clientAppId, datatypeId, itemId, observer, linkedTokenSource.Token).ConfigureAwait(false);
    }

    /// <inheritdoc />
    protected async Task StreamDataAsync(DatatypeId datatypeId, IEnumerable<(ItemId, IEnumerable<IDatatypeItem>)> data, CancellationToken ct)
    {
        ThrowIfStreamingNotImplemented();
        using var linkedTokenSource = LinkToken(ct);
        await _notificationSupport.WaitForStartAsync(linkedTokenSource.Token).ConfigureAwait(false);
        await Streaming!.StreamDataAsync(datatypeId, data, linkedTokenSource.Token).ConfigureAwait(false);
    }
    #endregion

    #region IRegistrationSupport-compliant methods
    /// <inheritdoc />
    public async Task<bool> SaveClientRegistrationAsync(ClientAppId clientAppId, CancellationToken cancellationToken)
    {
        ThrowIfRegistrationNotImplemented();
        using var linkedTokenSource = LinkToken(cancellationToken);
        await _notificationSupport.WaitForStartAsync(linkedTokenSource.Token).ConfigureAwait(false);
        return await Registration!.SaveClientRegistrationAsync(clientAppId, linkedTokenSource.Token).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public async Task<bool> IsClientRegisteredAsync(ClientAppId clientAppId, CancellationToken cancellationToken)
    {
        ThrowIfRegistrationNotImplemented();
        using var linkedTokenSource = LinkToken(cancellationToken);
        await _notificationSupport.WaitForStartAsync(linkedTokenSource.Token).ConfigureAwait(false);
        return await Registration!.IsClientRegisteredAsync(clientAppId, linkedTokenSource.Token).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public async Task<bool> RemoveClientRegistrationAsync(ClientAppId clientAppId, CancellationToken cancellationToken)
    {
        ThrowIfRegistrationNotImplemented();
        using var linkedTokenSource = LinkToken(cancellationToken);
        await _notificationSupport.WaitForStartAsync(linkedTokenSource.Token).ConfigureAwait(false);
        return await Registration!.RemoveClientRegistrationAsync(clientAppId, linkedTokenSource.Token)
            .ConfigureAwait(false);
    }

    /// <inheritdoc />
    public async ValueTask<IEnumerable<(ClientAppId ClientAppId, string ClientAppName)>> GetKnownApplicationsAsync(CancellationToken cancellationToken)
    {
        ThrowIfRegistrationNotImplemented();
        using var linkedTokenSource = LinkToken(cancellationToken);
        await _notificationSupport.WaitForStartAsync(linkedTokenSource.Token).ConfigureAwait(false);
        return await Registration!.GetKnownApplicationsAsync(linkedTokenSource.Token).ConfigureAwait(false);
    }

    /// <inheritdoc />
    public async Task<string> GetClientApplicationNameAsync(ClientAppId clientAppId, CancellationToken cancellationToken)
    {
        ThrowIfRegistrationNotImplemented();
        using var linkedTokenSource = LinkToken(cancellationToken);
        await _notificationSupport.WaitForStartAsync(linkedTokenSource.Token).ConfigureAwait(false);
        return await Registration!.GetClientApplicationNameAsync(clientAppId, linkedTokenSource.Token)
            .ConfigureAwait(false);
    }

    /// <inheritdoc />
    public async Task<List<ClientAppId>> GetRegisteredAppsAsync(CancellationToken cancellationToken)
    {
        ThrowIfRegistrationNotImplemented();
        using var linkedTokenSource = LinkToken(cancellationToken);
        await _notificationSupport.WaitForStartAsync(linkedTokenSource.Token).ConfigureAwait(false);
        return await Registration!.GetRegisteredAppsAsync(linkedTokenSource.Token).ConfigureAwait(false);
    }

    #endregion

    #region IInitializationNotificationSupport-compliant methods
    /// <inheritdoc />
    public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

    /// <inheritdoc />
    public async ValueTask<InitializationState> GetCurrentInitializationStateAsync()
    {
        return await _notificationSupport.GetCurrentInitializationStateAsync().ConfigureAwait(false);
    }
    #endregion


    /// <summary>
    /// Helper method to limit the given <see cref="CancellationToken" /> by the cancellation scope of this class
    /// </summary>
    /// <param name="ct">The supplied <see cref="CancellationToken" /> by the caller</param>
    /// <returns>A <see cref="CancellationTokenSource" /> combining the given token with the token provided by this object</returns>
    protected CancellationTokenSource LinkToken(CancellationToken ct)
    {
        // The caller owns the returned source and must dispose it. Cancelling either this object
        // or the caller's token cancels the linked token.
        return CancellationTokenSource.CreateLinkedTokenSource(_tokenSource.Token, ct);
    }

    /// <summary>
    /// Creates a time stamp with the timezone offest by using the <see cref="DataRow" />
    /// </summary>
    /// <param name="row">Data Row of the <see cref="DataTable" /></param>
    /// <param name="ct">Cancellation token</param>
    /// <returns>A time stamp with the timezone offset</returns>
    protected async Task<DateTimeOffset> GetTimestampWithOffsetAsync(DataRow row, CancellationToken ct)
    {
        // Reads the "Timestamp" and "TimeZoneOffset" columns as strings. The row's own table name
        // is used only in the error message.
        return await GetTimestampWithOffsetAsync(row.Table.TableName, row.Field<string>("Timestamp"),
            row.Field<string>("TimeZoneOffset"), ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Parses a time stamp and applies the given timezone offset to it
    /// </summary>
    /// <param name="tableName">Name of the table the values come from</param>
    /// <param name="timestampColumnValue">Time stamp in the datastore's format</param>
    /// <param name="timeZoneOffsetColumnValue">Timezone offset</param>
    /// <param name="ct">Cancellation token</param>
    /// <returns>A time stamp with the timezone offset</returns>
    /// <exception cref="DtpException">The timezone offset is given but can't be parsed</exception>
    protected async Task<DateTimeOffset> GetTimestampWithOffsetAsync(string tableName, string timestampColumnValue, string timeZoneOffsetColumnValue, CancellationToken ct)
    {
        var result = await _dataStore!.ParseDateTimeDbFormatAsync(timestampColumnValue, ct).ConfigureAwait(false);
        // The offset goes through TimeSpan.TryParse, so "05:30" moves the result to +05:30 and
        // "-05:00" to -05:00. The instant stays the same and only the offset shown changes.
        if (TimeSpan.TryParse(timeZoneOffsetColumnValue, out var timeSpan))
        {
            return result.ToOffset(timeSpan);
        }

        var error =
            $"Cannot parse the Time Zone Offset column in the {tableName} table. Value is \"{timeZoneOffsetColumnValue ?? string.Empty}\"";
        _log.Error(error);
        // A null or whitespace offset is logged but still returns the datastore time unchanged.
        // Only a non-empty value that cannot be parsed throws.
        if (!string.IsNullOrWhiteSpace(timeZoneOffsetColumnValue))
        {
            throw new DtpException(error);
        }

        return result;
    }

    /// <inheritdoc cref="Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager.IDataStorePlugin.CreateParameterAsync(string,object,System.Data.DbType,System.Threading.CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, object? value, DbType dbType, CancellationToken ct)
    {
        return await _dataStore!.CreateParameterAsync(name, value, dbType, ct).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IDataStorePlugin.CreateParameterAsync(string,object,DbType,CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, string? value, CancellationToken ct)
    {
        return await _dataStore!.CreateParameterAsync(name, value, DbType.String, ct).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IDataStorePlugin.CreateParameterAsync(string,object,DbType,CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, DateTimeOffset value, CancellationToken ct)
    {
        return await _dataStore!.CreateParameterAsync(name, value, DbType.DateTimeOffset, ct).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IDataStorePlugin.CreateParameterAsync(string,object,DbType,CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, TimeSpan value, CancellationToken ct)
    {
        return await _dataStore!.CreateParameterAsync(name, value, DbType.Time, ct).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IDataStorePlugin.CreateParameterAsync(string,object,DbType,CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, Guid value, CancellationToken ct)
    {
        return await CreateParameterAsync(name, value, DbType.Guid, ct).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IDataStorePlugin.CreateParameterAsync(string,object,DbType,CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, Version value, CancellationToken ct)
    {
        // Versions and ItemIds are stored as strings. The identifier types here are stored as
        // GUIDs.
        return await CreateParameterAsync(name, value, DbType.String, ct).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IDataStorePlugin.CreateParameterAsync(string,object,DbType,CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, byte[] value, CancellationToken ct)
    {
        return await CreateParameterAsync(name, value, DbType.Binary, ct).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IDataStorePlugin.CreateParameterAsync(string,object,DbType,CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, AlertId value, CancellationToken ct)
    {
        return await CreateParameterAsync(name, value, DbType.Guid, ct).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IDataStorePlugin.CreateParameterAsync(string,object,DbType,CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, AnalysisId value, CancellationToken ct)
    {
        return await CreateParameterAsync(name, value, DbType.Guid, ct).ConfigureAwait(false);
    }
    /// <inheritdoc cref="IDataStorePlugin.CreateParameterAsync(string,object,DbType,CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, ClientAppId value, CancellationToken ct)
    {
        return await CreateParameterAsync(name, value, DbType.Guid, ct).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IDataStorePlugin.CreateParameterAsync(string,object,DbType,CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, CollectionId value, CancellationToken ct)
    {
        return await CreateParameterAsync(name, value, DbType.Guid, ct).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IDataStorePlugin.CreateParameterAsync(string,object,DbType,CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, CollectionRequestId value, CancellationToken ct)
    {
        return await CreateParameterAsync(name, value, DbType.Guid, ct).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IDataStorePlugin.CreateParameterAsync(string,object,DbType,CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, CommodityEventSubscriptionId value, CancellationToken ct)
    {
        return await CreateParameterAsync(name, value, DbType.Guid, ct).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IDataStorePlugin.CreateParameterAsync(string,object,DbType,CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, CommodityInterfaceId value, CancellationToken ct)
    {
        return await CreateParameterAsync(name, value, DbType.Guid, ct).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IDataStorePlugin.CreateParameterAsync(string,object,DbType,CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, CustomAlertRequestId value, CancellationToken ct)
    {
        return await CreateParameterAsync(name, value, DbType.Guid, ct).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IDataStorePlugin.CreateParameterAsync(string,object,DbType,CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, DatatypeId value, CancellationToken ct)
    {
        return await CreateParameterAsync(name, value, DbType.Guid, ct).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IDataStorePlugin.CreateParameterAsync(string,object,DbType,CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, DatatypeSubscriptionId value, CancellationToken ct)
    {
        return await CreateParameterAsync(name, value, DbType.Guid, ct).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IDataStorePlugin.CreateParameterAsync(string,object,DbType,CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, ItemId value, CancellationToken ct)
    {
        return await CreateParameterAsync(name, value, DbType.String, ct).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IDataStorePlugin.CreateParameterAsync(string,object,DbType,CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, ProfileId value, CancellationToken ct)
    {
        return await CreateParameterAsync(name, value, DbType.Guid, ct).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IDataStorePlugin.CreateParameterAsync(string,object,DbType,CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, SecureFileId value, CancellationToken ct)
    {
        return await CreateParameterAsync(name, value, DbType.Guid, ct).ConfigureAwait(false);
    }

    /// <inheritdoc cref="IDataStorePlugin.CreateParameterAsync(string,object,DbType,CancellationToken)" />
    protected async ValueTask<IDbDataParameter> CreateParameterAsync(string name, TransmissionId value, CancellationToken ct)
    {
        return await CreateParameterAsync(name, value, DbType.Guid, ct).ConfigureAwait(false);
    }

    /// <summary>
    /// Stores the given client applications as known applications, skipping those that are already known
    /// </summary>
    /// <param name="knownApps">The client applications to store</param>
    /// <param name="ct">Cancellation token</param>
    protected async Task AddKnownAppsAsync(IEnumerable<ClientApplication> knownApps, CancellationToken ct)
    {
        using var linkedTokenSource = LinkToken(ct);
        // Throws NullReferenceException when registration support is not configured, because there
        // is no ThrowIfRegistrationNotImplemented check here.
        await Registration!.AddKnownAppsAsync(knownApps, linkedTokenSource.Token).ConfigureAwait(false);
    }

    private async Task InitializeAsync(CancellationToken cancellationToken)
    {
        // InitializeAsync may run more than once through the notification condition. This flag
        // makes a successful run the last one.
        if (_initialized)
        {
            return;
        }

        try
        {
            _log.Info($"Initializing {nameof(BaseDataManager)}...");
            
            if (Registration is not null)
            {
                // DataStore must be set before the tables are created, because every
                // RegistrationSupport query goes through it.
                Registration.DataStore = _dataStore;
                await Registration.CreateRegistrationTablesAsync(cancellationToken).ConfigureAwait(false);
                // Deregistration requests left in the registry while the agent was down are
                // handled before the watcher starts.
                await CheckRegistrationAsync().ConfigureAwait(false);
                
                // Set up watcher to catch registration or deregistration
                try
                {
                    WatchSubAgentRegistration();
                }
                catch (Exception ex)
                {
                    // A watcher that fails to start is logged and initialization still continues.
                    // In that case deregistrations are only picked up on the next start.
                    _log.Error($"An exception occurred while setting up the watcher for subagent registration")
                        .Debug(ex);
                }
            }

            // Started without awaiting. The task stays in a field so it is not lost, and it is
            // stopped through _tokenSource.
            _scheduledCleanup = PerformPeriodicCleanupAsync();
            _initialized = true;
            _log.Info($"{nameof(BaseDataManager)} initialization complete");
        }
        catch (Exception ex)
        {
            // Any failure leaves _initialized false, so a later evaluation of the condition
            // retries the whole initialization.
            _log.Error($"An exception occurred while finding the DataStore")
                .Debug(ex);
            _log.Trace($"{nameof(BaseDataManager)} failed to initalize");
        }

    }

    private void ThrowIfRegistrationNotImplemented()
    {
        if (Registration == null)
        {
            throw new NotImplementedException();
        }
    }

    private void ThrowIfStreamingNotImplemented()
    {
        if (Streaming == null)
        {
            throw new NotImplementedException();
        }
    }
    
    private async Task CheckRegistrationAsync()
    {
        if (string.IsNullOrWhiteSpace(_registrationKey))
        {
            throw new InvalidOperationException(
                $"Cannot check registration on a Data Manager that does not support registration");
        }

        try
        {
            // A new key has no values yet, so there is nothing to process after creating it.
            if (!_configurationManager.ExistsKey(_registrationKey))
            {
                _configurationManager.CreateKey(_registrationKey);
                return;
            }

            // Dereference to reduce churn; no inner loop references the field
            var registrationKey = _registrationKey;
            var valueNames = _configurationManager.GetValueNames(registrationKey);
            foreach (var valueName in valueNames)
            {
                try
                {
                    var value = _configurationManager.GetValue(_registrationKey, valueName);
                    if (value == null)
                    {
                        continue;
                    }

                    await UpdateRegistrationAsync(valueName, (string) value).ConfigureAwait(false);
                } catch (Exception ex)
                {
                    _log.Error($"{nameof(CheckRegistrationAsync)} on {_registrationKey}:{valueName} failed")
                        .Debug(ex);
                }
            }
        } finally 
        {
            // Set in finally so the "Registration Key Checked" condition can succeed even when
            // reading the registry fails.
            _registrationKeyChecked = true;
        }
    }

    private async Task UpdateRegistrationAsync(string valueName, string valueData)
    {
        // Only the exact, case-sensitive data "Deregister" triggers removal. Other values are left
        // in place.
        if (!string.Equals(valueData, "Deregister"))
        {
            _log.Debug($"ClientAppId: {valueName} does not have Deregister as Data");
            return;
        }
        
        try
        {
            var clientAppId = new ClientAppId(valueName);
            // Checked first, because RemoveClientRegistrationAsync throws for apps that are not
            // registered.
            if (await Registration!.IsClientRegisteredAsync(clientAppId, CancellationToken.None).ConfigureAwait(false))
            {
                await Registration.RemoveClientRegistrationAsync(clientAppId, CancellationToken.None).ConfigureAwait(false);
            }

            // The value is deleted only after removal succeeds. If removal throws, the value stays
            // and is processed again on the next start.
            _configurationManager.DeleteValue(_registrationKey!, valueName);
        } catch (Exception ex)
        {
            _log.Error($"{nameof(UpdateRegistrationAsync)} on {_registrationKey}:{valueName} failed")
                .Debug(ex);
        }
    }

    private void WatchSubAgentRegistration()
    {
        _watchDispose = _configurationManager.Watch(_registrationKey!, null, (keyName, valueName, newValue) =>
        {
            // Deleting a value, including the DeleteValue in UpdateRegistrationAsync, reports null
            // here and is ignored.
            if (newValue == null)
            {
                return;
            }

            // The watcher callback is synchronous, so it blocks on the async update.
            // UpdateRegistrationAsync logs its own failures.
            UpdateRegistrationAsync(valueName, (string) newValue).Wait();
        });
    }

    /// <summary>
    /// Waits until this Data Manager has started, then runs <see cref="PeriodicCleanupAsync"/> once every
    /// <see cref="_cleanupInterval"/>, holding the in-process semaphore and the global lock while it runs.
    /// </summary>
    private async Task PerformPeriodicCleanupAsync()
    {
        _tokenSource.Token.ThrowIfCancellationRequested();

        // Cleanup and OnInitializationCompleteAsync only run after every initialization condition
        // is met.
        await _notificationSupport.WaitForStartAsync(_tokenSource.Token).ConfigureAwait(false);
        
        // Wait for 15 mins after start of a Data Manager to allow any initial deployment or downloads to finish
        await Task.Delay(TimeSpan.FromMinutes(15), _tokenSource.Token).ConfigureAwait(false);
        
        // Fire the OnInitializationComplete
        await OnInitializationCompleteAsync(_tokenSource.Token).ConfigureAwait(false);
        
        // The loop ends only through cancellation. Either the check here or a cancelled wait
        // throws, and that fault is left in _scheduledCleanup.
        while (!_tokenSource.IsCancellationRequested)
        {
            // The in-process semaphore is taken before the global lock. Two managers in the same
            // process therefore never both poll the mutex.
            await _periodicCleanupSemaphore.WaitAsync(_tokenSource.Token).ConfigureAwait(false);
            
            try
            {
                using (await WaitOnGlobalLock(_tokenSource.Token).ConfigureAwait(false))
                {
                    _log.Trace($"Starting {nameof(PeriodicCleanupAsync)}...");
                    var performance = new Performance();
                    
                    // Invoke the actual periodic cleanup asynchronously
                    await performance.MeasureExecutionAsync(async () =>
                    {
                        await PeriodicCleanupAsync(_tokenSource.Token).ConfigureAwait(false);
                    }).ConfigureAwait(false);

                    _log.Info($"{nameof(PeriodicCleanupAsync)} took {performance.ExecutionTimeSpan}");
                }
            }
            catch (OperationCanceledException)
            {
                // ignore operation canceled exceptions.  We know this will happen and its ok
                _log.Info($"{nameof(PeriodicCleanupAsync)} has been cancelled.");

                // re-throw operation cancelled exceptions so that we bail out of this function
                throw;
            }
            catch(Exception ex)
            {
                // Any other failure is logged and the loop keeps going, with the next attempt one
                // interval later.
                _log.Error($"{nameof(PeriodicCleanupAsync)} failed").Debug(ex);
            }
            finally
            {
                // Released even on failure or cancellation, so a failing cleanup never blocks
                // other managers' cleanups.
                _periodicCleanupSemaphore.Release();
            }

            // finally, after all of the work is done, sleep until the next time this function runs.
            await Task.Delay(_cleanupInterval, _tokenSource.Token).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// A Periodic cleanup is called regularly to cleanup the datastore.
    /// This is meant to clean up any datastore elements that the CPG has a responsibility to maintain.  In most cases, that indicates that it's the data's original source.
    /// This method is first called after <see cref="OnInitializationCompleteAsync"/>.
    /// Derived DataManager classes override this method to implement custom clean up logic.
    /// </summary>
    /// <param name="ct">cancellation token when performing the <see cref="Task" />Periodic cleanup</param>
    protected abstract Task PeriodicCleanupAsync(CancellationToken ct);

    /// <summary>
    /// Can be called more than once, and only the first call does any work. Cancelling _tokenSource
    /// stops the cleanup loop and any pending waits.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _watchDispose?.Dispose();
            _tokenSource.Cancel();
        }

        _disposed = true;
    }

    /// <inheritdoc />
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Spins until the global (between-process) lock is obtained
    /// </summary>
    internal static async Task<IDisposable> WaitOnGlobalLock(CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        // The lock is held by whoever created the named mutex, not by calling WaitOne. A process
        // holds it while its handle stays open, and disposing the returned Mutex frees it once no
        // other handle is open.
        while (true)
        {
            ct.ThrowIfCancellationRequested();

            // Create a Mutex object.  This will open the existing mutex since it is named
            var globalMutex = new Mutex(false, PeriodicCleanupMutexName, out var mutexCreated);

            // if we created a new one, this is the first time doing periodic cleanup, so our job is done.
            if (mutexCreated)
            {
                // This handle is the lock. The caller must dispose it, which the using block in
                // PerformPeriodicCleanupAsync does, or other processes will keep retrying.
                return globalMutex;
            }

            // If the semaphore already exists, dispose of it, and wait one minute and try again.
            globalMutex.Dispose();
            await Task.Delay(TimeSpan.FromMinutes(1), ct).ConfigureAwait(false);
        }
    }

    #region StreamingSupport

    /// <summary>
    /// Supporting class for streaming support.  It can be used as is by concrete Data Managers to supply
    /// the implementation for <see cref="IStreamingSupport" />.
    /// </summary>
    protected class StreamingSupport(IDtpLog log) : DebugExProperty(log), IStreamingSupport
    {
        private readonly IDtpLog _log = log;

        /// <summary>
        /// Guards access to <see cref="Subscriptions" />.
        /// </summary>
        public AsyncSpinLock SubscriptionsAccess { get; private init; } = new(log);

        /// <summary>
        /// Collects current subscriptions as a dictionary of dictionaries, to make it easier to
        /// match datatype ID's and item ID's to streaming observers.  The inner dictionary
        /// is keyed by client app ID.
        /// </summary>
        public Dictionary<SubscriptionsKey, Dictionary<ClientAppId, IObserver<DatatypeStreamingArg>>> Subscriptions { get; private init; } = new();


        /// <inheritdoc />
        public async Task<IMarshalableDisposable> SubscribeToDatatypeAsync(ClientAppId clientAppId, DatatypeId datatypeId, ItemId itemId, IObserver<DatatypeStreamingArg> observer, CancellationToken cancellationToken)
        {
            // The same lock guards adding and removing subscriptions. If it cannot be taken within
            // 30 seconds, the spin lock's own failure applies.
            using var accessLock = await SubscriptionsAccess.SpinAsync(TimeSpan.FromSeconds(30), cancellationToken).ConfigureAwait(false);
            var key = new SubscriptionsKey(datatypeId, itemId);
            // TryAdd keeps the existing inner dictionary, so several clients share one key.
            Subscriptions.TryAdd(key, new Dictionary<ClientAppId, IObserver<DatatypeStreamingArg>>());
            // Each client can have only one observer per datatype and item. A second subscription
            // throws instead of replacing the first.
            if (!Subscriptions[key].TryAdd(clientAppId, observer))
            {
                throw new DuplicateSubscriptionException(key.ToString());
            }

            _log.Verbose($"Added client subscription for datatype {datatypeId} with {(itemId.IsAll ? "all items" : $"item {itemId}")}.");

            var unsubscribeAction = () =>
            {
                // Uses the cancellation token from the subscribe call, so disposing after that
                // token is cancelled depends on the spin lock's handling of cancellation.
                using var accessLock = SubscriptionsAccess.Spin(TimeSpan.FromSeconds(30), cancellationToken);
                var key = new SubscriptionsKey(datatypeId, itemId);
                // Removes only this client's observer, and the key once no observers remain under
                // the same datatype and item.
                if (!Subscriptions.TryGetValue(key, out var clients) || !clients.Remove(clientAppId))
                {
                    throw new NotSubscribedException(key.ToString());
                }

                if (clients.Count == 0)
                {
                    Subscriptions.Remove(key);
                }
            };

            return new MarshalableDisposable(unsubscribeAction);
        }

        /// <inheritdoc />
        public async Task StreamDataAsync(DatatypeId datatypeId, IEnumerable<(ItemId, IEnumerable<IDatatypeItem>)> itemIdAndDatatypeItemCollection, CancellationToken ct)
        {
            // Nothing to stream? bail out early
            if (!itemIdAndDatatypeItemCollection.Any())
            {
                return;
            }

            // Subscribers to ItemId.All first get every item of every ItemId in one batch. After
            // that, each item's own subscribers get their items.
            await SendDataAsync(datatypeId, ItemId.All, itemIdAndDatatypeItemCollection.SelectMany(o => o.Item2), ct).ConfigureAwait(false);
            foreach (var (itemId, items) in itemIdAndDatatypeItemCollection)
            {
                await SendDataAsync(datatypeId, itemId, items, ct).ConfigureAwait(false);
            }
        }

        private async Task SendDataAsync(DatatypeId datatypeId, ItemId itemId, IEnumerable<IDatatypeItem> items, CancellationToken ct)
        {
            List<KeyValuePair<ClientAppId, IObserver<DatatypeStreamingArg>>> observers;
            using (await SubscriptionsAccess.SpinAsync(TimeSpan.FromSeconds(30), ct).ConfigureAwait(false))
            {
                // A key with no subscribers is skipped without creating any tasks.
                if (!Subscriptions.TryGetValue(new SubscriptionsKey(datatypeId, itemId), out var value))
                {
                    return;
                }

                observers = value.ToList();
            }

            var allTasks = new List<Task>();
            var datatypeStreamingArg = new DatatypeStreamingArg(datatypeId, itemId, items);
            foreach (var (client, observer) in observers)
            {
                // Observers run in parallel on the thread pool. A cancelled token stops observers
                // that have not started yet, and WhenAll then throws.
                allTasks.Add(Task.Run(
                    () =>
                    {
                        try
                        {
                            observer.OnNext(datatypeStreamingArg);
                        } 
                        catch (Exception ex)
                        {
                            // An exception from one observer is logged and does not reach the
                            // caller or the other observers.
                            _log.Error(ex, $"Failed to stream one or more {datatypeId}'s items to client {client}");
                        }
                    }, ct));
            }

            await Task.WhenAll(allTasks).ConfigureAwait(false);
        }
    }
    #endregion

    #region RegistrationSupport
    /// <summary>
    /// Provides a basic setup for registrations within the datastore.
    /// A new table is created specific to this CPG plugin (i.e. <code>subagentName + "Registrations"</code>)
    /// keyed by the ClientAppID, holding the ClientAppName and RegistrationState.
    /// <code>DataStore</code> must be set before this module is intialized.
    /// </summary>
    protected class RegistrationSupport(IDtpLog log, string subagentName) : DebugExProperty(log), IRegistrationSupport
    {
        //
        // DataStore objects that require special threading access.
        //
        private IDataStorePlugin? _dataStorePlugin;
        private readonly object _dataStorePluginAccess = new();

        //
        // DataStore objects that require special threading access
        // 
        private RegisteredObject? _clientApps;

        //
        // Constructor dependencies
        // 
        private readonly IDtpLog _log = log;
        private readonly string _subagentName = subagentName;
        private readonly CancellationTokenSource _pluginConditionCancellation = new();
        private AsyncSpinLock _asyncSpinLock = new();


        private bool didLoseDataManagerConnection;

        /// <summary>
        /// The <see cref="IDataStorePlugin" /> that's used to manage registration in the datastore
        /// </summary>
        public IDataStorePlugin? DataStore
        {
            get => _dataStorePlugin;
            set
            {
                // The lock keeps the unsubscribe-then-subscribe swap atomic when the setter is
                // called from more than one thread.
                lock (_dataStorePluginAccess)
                {
                    // Attempt to unsubscribe if we have subscribed on a previous DataStore
                    if (_dataStorePlugin is IFrameworkPluginConditionNotification previousConditionNotifier)
                    {
                        previousConditionNotifier.PluginConditionChangeHandler -= OnDataManagerPluginConditionChange;
                    }

                    _dataStorePlugin = value;
                    
                    // Attempt to subscribe
                    if (_dataStorePlugin is IFrameworkPluginConditionNotification dataStoreConditionNotifier)
                    {
                        // Populate the plugin's first condition
                        ProcessDataStorePluginConditionAsync().GetAwaiter().GetResult();
                        
                        dataStoreConditionNotifier.PluginConditionChangeHandler += OnDataManagerPluginConditionChange;
                    }
                }
            }
        }

        #region IRegistrationSupport-compliant methods

        /// <inheritdoc />
        public async Task CreateRegistrationTablesAsync(CancellationToken ct)
        {
            // Version and disposition go to the datastore together with the schema below, so a
            // change to the columns goes together with this version.
            var currentVersion = new VersionInfo(0, 0, 0, 2);
            const CreationDisposition createDispose = CreationDisposition.RecreateIfNecessary;
            _log.Trace("Creating client request handler tables");

            // Create registrations table
            var fields = new[]
            {
                new ColumnInfo("ClientAppId", typeof(Guid), ColumnConstraint.PrimaryKey),
                new ColumnInfo("ClientAppName", typeof(string), ColumnConstraint.Unique),
                new ColumnInfo("RegistrationState", typeof(int), ColumnConstraint.NotNull),
            };

            var newRegisteredObject =
                await DataStore!.CreateTableReferenceAsync($"{_subagentName}Registrations",
                        currentVersion,
                        fields,
                        createDispose,
                        ct)
                    .ConfigureAwait(false);
            _clientApps = newRegisteredObject;
            _log.Trace("Created registration table");
        }

        /// <inheritdoc />
        public async Task<string> GetClientApplicationNameAsync(ClientAppId clientAppId, CancellationToken cancellationToken)
        {
            var knownApps = await GetKnownApplicationsAsync(cancellationToken).ConfigureAwait(false);
            // When nothing matches, FirstOrDefault returns the default tuple with both parts null,
            // which is the not-found case below.
            var (appId, appName) = knownApps.FirstOrDefault(x => x.ClientAppId == clientAppId);
            if (appId == null && appName == null)
            {
                throw new ArgumentException(@"app ID not found", nameof(clientAppId));
            }
            return appName;
        }

        /// <inheritdoc />
        public async ValueTask<IEnumerable<(ClientAppId ClientAppId, string ClientAppName)>> GetKnownApplicationsAsync(CancellationToken ct)
        {
            _log.Trace($"{nameof(GetKnownApplicationsAsync)}: Restoring known applications...");
            var loaded = await LoadKnownAppsAsync(ct).ConfigureAwait(false);

            // Only need to grab the ID and name; we don't need the registration state outside of this class
            return loaded.Select(x => (x.clientApp.Id, x.clientApp.Name)).ToList();
        }
        
        /// <inheritdoc />
        public async Task<List<ClientAppId>> GetRegisteredAppsAsync(CancellationToken ct)
        {
            _log.Trace($"{nameof(GetRegisteredAppsAsync)}: Loading registered apps...");
            var loaded = await LoadKnownAppsAsync(ct).ConfigureAwait(false);

            return loaded.Where(x => x.registrationState == RegistrationState.Registered).Select(x => x.clientApp.Id)
                .ToList();
        }

        /// <inheritdoc />
        public async Task<bool> IsClientRegisteredAsync(ClientAppId clientAppId, CancellationToken cancellationToken)
        {
            _log.Trace($"{nameof(IsClientRegisteredAsync)}: Checking if clientAppId: {clientAppId} is already registered");
            var clientAppIdParm = await DataStore!.CreateParameterAsync("ClientAppId", clientAppId, DbType.Guid, cancellationToken).ConfigureAwait(false);
            var whereClause = new[]
            {
                (clientAppIdParm, "=")
            };

            // Filters on the primary key, so at most one row comes back.
            var dsResultSet = await DataStore.ReadRecordByReferenceAsync(ClientApps(),
                whereClause,
                null,
                cancellationToken).ConfigureAwait(false);
            var apps = dsResultSet.Tables[0];

            // An app that is not known yet is not registered either
            var result = apps?.Rows != null && apps.Rows.Count > 0 &&
                         (int) apps.Rows[0].GetIntegerField("RegistrationState") == (int) RegistrationState.Registered;
            _log.Debug($"ClientAppId {clientAppId} is {(result ? "already" : "not")} registered.");

            return result;
        }

        /// <inheritdoc />
        public async Task<bool> RemoveClientRegistrationAsync(ClientAppId clientAppId, CancellationToken cancellationToken)
        {
            // Removing an app that is not registered throws instead of returning false.
            if (!await IsClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false))
            {
                throw new ClientNotRegisteredException(clientAppId);
            }

            _log.Trace($"{nameof(RemoveClientRegistrationAsync)}: Unregistering clientAppId: {clientAppId}");
            var paramClientAppId = await DataStore!.CreateParameterAsync("ClientAppId", clientAppId, DbType.Guid, cancellationToken).ConfigureAwait(false);
            var whereClause = new[]
            {
                (paramClientAppId, "=")
            };
            var valueClause = new[]
            {
                await DataStore!.CreateParameterAsync("RegistrationState", (int) RegistrationState.UnRegister, DbType.Int64, cancellationToken).ConfigureAwait(false),
            };

            // The app row is kept and only its state is set to UnRegister. Exactly one updated row
            // counts as success.
            var result = await DataStore.UpdateRecordByReferenceAsync(ClientApps(), paramClientAppId, valueClause, cancellationToken).ConfigureAwait(false);
            if (result == 1)
            {
                _log.Debug($"ClientAppId {clientAppId} is unregistered");
                return true;
            }

            _log.Error($"Failed to unregister ClientAppId {clientAppId}");
            return false;
        }

        /// <inheritdoc />
        public async Task<bool> SaveClientRegistrationAsync(ClientAppId clientAppId, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Registering an app that is already registered succeeds without writing anything.
            if (await IsClientRegisteredAsync(clientAppId, cancellationToken).ConfigureAwait(false))
            {
                _log.Debug($"{nameof(SaveClientRegistrationAsync)}: Client application already registered. ClientAppId: {clientAppId}");
                return true;
            }
            _log.Trace($"{nameof(SaveClientRegistrationAsync)}: Saving registration for clientAppId: {clientAppId}");
            
            var paramClientAppId = await DataStore!.CreateParameterAsync("ClientAppId", clientAppId, DbType.Guid, cancellationToken).ConfigureAwait(false);
            var whereClause = new[]
            {
                (await DataStore!.CreateParameterAsync("ClientAppId", clientAppId, DbType.Guid, cancellationToken).ConfigureAwait(false),
                    "=")
            };

            var dsResultSet = await DataStore!.ReadRecordByReferenceAsync(ClientApps(), whereClause, null, cancellationToken).ConfigureAwait(false);
            var app = dsResultSet.Tables[0];

            // Only apps already stored through AddKnownAppsAsync can be registered. Unknown IDs
            // throw instead of adding a row.
            if (app?.Rows == null || app.Rows.Count == 0 || app.Rows[0] == null)
            {
                // ClientAppId is not known to the CPG and this Data Manager. throw an exception
                throw new ArgumentException($"App {clientAppId} is unknown!");
            }

            var valueClause = new[]
            {
                await DataStore!.CreateParameterAsync("RegistrationState", (int) RegistrationState.Registered, DbType.Int64, cancellationToken).ConfigureAwait(false),
            };

            // True only if exactly one row was updated.
            var updateCount = await DataStore.UpdateRecordByReferenceAsync(ClientApps(), paramClientAppId, valueClause, cancellationToken).ConfigureAwait(false);

            return updateCount == 1;
        }

        /// <inheritdoc />
        public async Task AddKnownAppsAsync(IEnumerable<ClientApplication> knownApps, CancellationToken ct)
        {
            if (knownApps is null)
            {
                // No apps coming from the app's configuration; this is unexpected, but not an error
                _log.Warn("AddKnownApps called with a null value");
                return;
            }

            // The existing apps are loaded once. Apps added during this call are not rechecked
            // against each other.
            var loadedApps = await GetKnownApplicationsAsync(ct).ConfigureAwait(false);
            foreach (var app in knownApps)
            {
                // Validate the app
                app.Validate();

                // If it's already there, skip it
                if (loadedApps != null)
                {
                    var (existingId, existingName) =
                        loadedApps.FirstOrDefault(x => x.ClientAppId == app.Id || x.ClientAppName == app.Name);
                    // Existing apps are skipped, not updated, so a stored name or state is never
                    // overwritten here.
                    if (existingId != null || existingName != null)
                    {
                        continue;
                    }
                }
                
                // Save it to the database
                await SaveKnownAppAsync(app, ct).ConfigureAwait(false);
            }
        }

        #endregion


        #region Private methods

        private async Task SaveKnownAppAsync(ClientApplication clientApplication, CancellationToken ct)
        {
            _log.Trace($"Saving known application " + clientApplication.Name);
            
            var newLive = new[]
            {

                 await DataStore!.CreateParameterAsync("ClientAppId", clientApplication.Id, DbType.Guid, ct).ConfigureAwait(false),
                 await DataStore!.CreateParameterAsync("ClientAppName", clientApplication.Name, DbType.String, ct).ConfigureAwait(false),
                 await DataStore!.CreateParameterAsync("RegistrationState", (int) RegistrationState.UnRegister, DbType.Int64, ct).ConfigureAwait(false),
                
            };

            var scalar = await DataStore!.CreateRecordByReferenceAsync(ClientApps(), newLive, ct).ConfigureAwait(false);
            // The insert must affect exactly one row, or the call throws.
            if (scalar != 1)
            {
                throw new DtpException("An error occurred storing an application to the database");
            }

            _log.Debug($"Client app {clientApplication.Name} is stored");
        }

        private async Task<IEnumerable<(ClientApplication clientApp, RegistrationState registrationState)>>
            LoadKnownAppsAsync(CancellationToken ct)
        {
            _log.Trace($"{nameof(LoadKnownAppsAsync)}: Retrieving known apps...");

            var dsResultSet = await DataStore!.ReadRecordByReferenceAsync(ClientApps(), null, null, ct).ConfigureAwait(false);
            var apps = dsResultSet.Tables[0];
            // An empty or missing table gives an empty sequence, not null.
            if (apps?.Rows == null || apps.Rows.Count == 0 || apps.Rows[0] == null)
            {
                return Enumerable.Empty<(ClientApplication clientApp, RegistrationState registrationState)>();
            }

            var result = new List<(ClientApplication clientApp, RegistrationState registrationState)>(apps.Rows.Count);
            foreach (DataRow row in apps.Rows)
            {
                try
                {
                    // Now create the app config object
                    var clientApp = new ClientApplication(
                        new ClientAppId(row.Field<string>("ClientAppId")),
                        row.Field<string>("ClientAppName")
                    );

                    var registrationState = (RegistrationState)(int)row.GetIntegerField("RegistrationState");

                    result.Add((clientApp, registrationState));
                    _log.Trace($"{nameof(LoadKnownAppsAsync)}" +
                               $": ConfigProfile details:\n " +
                               $"{JsonConvert.SerializeObject(clientApp, Formatting.Indented)}" +
                               $", State = {registrationState}");
                    // Cancellation is checked after each row, so a cancelled call may already have
                    // read part of the table.
                    ct.ThrowIfCancellationRequested();
                } catch (ArgumentException e)
                {
                    _log.Error($"Failed to create ConfigurationProfile.").Debug(e);
                }
            }

            return result;
        }
        /// <summary>
        /// Returns the reference to the registration table
        /// </summary>
        /// <returns>The registration table reference</returns>
        RegisteredObject ClientApps() =>
            _clientApps ?? throw new NullReferenceException(nameof(_clientApps));

        private void OnDataManagerPluginConditionChange(object? sender, EventArgs e)
        {
            // Not awaited, because the event handler is synchronous. Failures in the returned task
            // are not observed here.
            ProcessDataStorePluginConditionAsync();
        }

        private async Task ProcessDataStorePluginConditionAsync()
        {
            var cancellationToken = _pluginConditionCancellation.Token;
            var dataManagerPluginCondition = await ((_dataStorePlugin as IFrameworkPluginConditionNotification)?
                .CurrentConditionAsync() ?? Task.FromResult<PluginCondition>(null)).ConfigureAwait(false);
            
            // The spin lock makes condition changes run one at a time, so the flag is read and
            // reset consistently.
            using var _ = await _asyncSpinLock.SpinAsync(TimeSpan.FromSeconds(30), cancellationToken).ConfigureAwait(false);

            // If in an error condition, the ClientMgr plugin reports, don't process the Plugin Condition yet
            if (dataManagerPluginCondition is PluginErrorCondition)
            {
                _log?.Info($"{nameof(ProcessDataStorePluginConditionAsync)} - Plugin is in an error condition");
                // The flag makes the next running condition recreate the table reference.
                didLoseDataManagerConnection = true;
                return;
            }

            // If running, and we were in an error condition,
            // then clear out the "didLoseClientRequestHandlerConnection", and resend the registration records
            if (dataManagerPluginCondition is PluginRunningCondition)
            {
                _log?.Info($"{nameof(ProcessDataStorePluginConditionAsync)} - Plugin is in a running condition");
                if (didLoseDataManagerConnection)
                {
                    // After the datastore recovers, the table reference is set up again before the
                    // flag is cleared. If recreation throws, the flag stays set and a later
                    // running condition retries.
                    await CreateRegistrationTablesAsync(cancellationToken).ConfigureAwait(false);
                    didLoseDataManagerConnection = false;
                }
            }
        }

        #endregion
    }
    #endregion
}
