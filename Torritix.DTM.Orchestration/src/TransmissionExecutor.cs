/*
 * Sends collection, analysis and alert datatype items to a client request handler as one bundle,
 * then stores a bundle transmission record for it in the orchestrator data manager. Each transmit
 * call first checks that the handler reports an available state and that an app id is registered,
 * then groups the items into payload units, attaches application and bundle-id metadata, and
 * transmits. RegisterAsync must succeed before any transmit call; it also subscribes an observer
 * whose status updates are passed on to delegates added through RegisterTransmissionStateChanged.
 * InitTDUConfiguration builds the TransmissionConfiguration that callers pass in, after checking
 * the Authenticode signature of the executing assembly.
 */
using IConfigurationRequestHandler = Torritix.TechHub.Sdk.Common.PluginInterfaces.Orchestrator.IConfigurationRequestHandler;
using Torritix.DTM.Workflow;
using System.Reflection;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Security;
using Torritix.Client.Framework.Security.Interfaces;
using Torritix.DTM.Common;
using Torritix.DTM.ConfigurationManager.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Orchestration;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.Orchestrator;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Transmission;

namespace Torritix.DTM.Orchestration;

public class TransmissionExecutor : ITransmissionExecutor, IExecutor, IBundleTransmission
{
    /// <summary>
    /// Key under which the bundle id's string form is stored in the custom payload metadata.
    /// </summary>
    private const string BundleIdKey = "BID";
    /// <summary>
    /// Key added with the value "1" to the application metadata only when the client device manager
    /// flag is enabled.
    /// </summary>
    private const string DcdmKey = "DCDM";
    /// <summary>
    /// Schema version written into every configuration built by InitTDUConfiguration.
    /// </summary>
    private static readonly int SchemaVersion = 1;
    private static readonly DataClassificationId DataClassification = DataClassificationId.TelemetryAndRawData;
    private readonly IDtpLog _log;
    private readonly IClientRequestHandler RequestHandler;
    private readonly BundleIdGenerator _bundleIdGenerator;
    /// <summary>
    /// Lock taken only by IsRegistered; the other methods that read or write RegisteredAppId do not
    /// take it.
    /// </summary>
    private readonly object _transmissionExecutorSync = new();
    /// <summary>
    /// The single app id this executor is registered for; null means unregistered and makes every
    /// transmit call throw.
    /// </summary>
    private ClientAppId? RegisteredAppId;
    private readonly IConfigurationRequestHandler _configurationCrh;
    private ITelemetryAuditFlagsProvider _telemetryAuditFlagsProvider;
    private IDataManager _orchestratorDataManager;
    internal const string OrchestratorApplicationName = "DTMOrchestrator";
    /// <summary>
    /// Private event, so subscribers can only be added or removed through the two methods below;
    /// NotifyClient raises it.
    /// </summary>
    private event TransmissionNotificationCallback? TransmissionStateChanged;

    public void RegisterTransmissionStateChanged(TransmissionNotificationCallback func)
    {
        TransmissionStateChanged += func;
    }

    public void UnregisterTransmissionStateChanged(TransmissionNotificationCallback func)
    {
        TransmissionStateChanged -= func;
    }

    public TransmissionExecutor(IClientRequestHandler transmissionCrh,
        ITelemetryAuditFlagsProvider telemetryAuditFlagsProvider, IConfigurationRequestHandler configurationCrh,
        IDataManager orchestratorDataManager, BundleIdGenerator bundleIdGenerator, IDtpLog log)
    {
        _log = log;
        RequestHandler = transmissionCrh;
        _bundleIdGenerator = bundleIdGenerator;
        _telemetryAuditFlagsProvider = telemetryAuditFlagsProvider;
        _configurationCrh = configurationCrh;
        _orchestratorDataManager = orchestratorDataManager;
    }

    /// <summary>
    /// Returns null without transmitting when both inputs are null or empty; if only one is empty,
    /// an error is logged and the other is sent alone.
    /// </summary>
    public async Task<TransmissionId?> TransmitCollectionAndAnalysisDatatypeItems(
        ClientInformation clientInfo, TransmissionConfiguration configuration,
        IEnumerable<CollectionDatatypeWithItem>? collectionData,
        IEnumerable<AnalysisDatatypeWithItem>? analysisData, DateOnly targetDate, CancellationToken ct)
    {
        var isFailure = false;
        // The null-conditional form treats a null sequence the same as an empty one, so either
        // sets the failure flag.
        if (!(collectionData?.Any() ?? false))
        {
            isFailure = true;
            _log.Error($"{nameof(TransmitCollectionAndAnalysisDatatypeItems)}(): the collection data is empty");
        }

        if (!(analysisData?.Any() ?? false))
        {
            _log.Error($"{nameof(TransmitCollectionAndAnalysisDatatypeItems)}(): the analysis data is empty");
            // Worked case: collection null and analysis empty log two errors and return here;
            // collection empty but analysis with items continues with analysis only.
            if (isFailure)
            {
                return null;
            }
        }

        // Throws ExecutorNotInitializedException when the handler is not available or no app id is
        // registered, before any grouping work.
        await ValidateStatusAsync(nameof(TransmitCollectionAndAnalysisDatatypeItems)).ConfigureAwait(false);
        var clientAppIds = await GetClientsWithCustomAppConfigProfilesAsync(ct).ConfigureAwait(false);
        // Group collection data by its collection id
        var collectionPayloadUnits = collectionData?.GroupBy(x => x.DatatypeItem.CollectionId).Select(item =>
            CreatePayloadUnit(item.First().Type, item.Select(x => x.DatatypeItem), clientAppIds));

        // Group analysis data by its analysis id
        var analysisPayloadUnits = analysisData?.GroupBy(x => x.Value.AnalysisId).Select(item =>
            CreatePayloadUnit(item.First().Type, item.Select(x => x.Value), clientAppIds));

        // These sequences are lazy, so the Count and Any calls below and the later transmit each
        // run the grouping and CreatePayloadUnit again.
        var totalPayloadUnits = (collectionPayloadUnits ?? Enumerable.Empty<PayloadUnit>())
            .Concat(analysisPayloadUnits ?? Enumerable.Empty<PayloadUnit>());
        
        _log.Info(
            $"{nameof(TransmitCollectionAndAnalysisDatatypeItems)}(): {collectionPayloadUnits?.Count() ?? 0} collection + " +
            $"{analysisPayloadUnits?.Count() ?? 0} analyses = {totalPayloadUnits?.Count() ?? 0} payload unit(s)");
        if (!(totalPayloadUnits?.Any() ?? false))
        {
            return null;
        }
        
        // Collection and analysis bundles are always recorded as BundleType.Standard, which makes
        // the record replace any earlier Standard record with the same bundle id.
        return await TransmitAndRecordBundlePayloadAsync(clientInfo, configuration, totalPayloadUnits, BundleType.Standard, targetDate, ct).ConfigureAwait(false);
    }
    
    /// <summary>
    ///  Transmit data using the provided identifier information, then create a bundle transmission record in the DB.
    /// </summary>
    /// <param name="clientInfo">The device/client information being transmitted.</param>
    /// <param name="configuration">The transmission configuration information being transmitted.</param>
    /// <param name="totalPayloadUnits">The payload units being transmitted, still encapsulated as analysis or collection data.</param>
    /// <param name="bundleType">Indicates if this bundle is a collection or an analysis bundle.</param>
    /// <param name="targetDate">The targeted date of the bundle payload.</param>
    /// <param name="ct"></param>
    /// <returns></returns>
    private async Task<TransmissionId?> TransmitAndRecordBundlePayloadAsync(ClientInformation clientInfo,
        TransmissionConfiguration configuration, IEnumerable<PayloadUnit> totalPayloadUnits, BundleType bundleType,
        DateOnly targetDate, CancellationToken ct)
    {
        // Checked before any request is made, so a cancelled call sends nothing.
        ct.ThrowIfCancellationRequested();

        // The bundle id is taken from the payload metadata step, so the record written below
        // carries the same id that was sent.
        var (transmissionId, bundleId, schemaId) = await TransmitDataAsync(clientInfo, configuration, totalPayloadUnits, targetDate, ct).ConfigureAwait(false);

        var bundleTransmissionRecord = new BundleTransmissionRecord(transmissionId, bundleId, bundleType,
            targetDate.ToDateTimeOffsetUtc(), schemaId);
        // Exceptions from deleting or creating the record are logged and swallowed, so the
        // transmission id is returned even when the record is not stored.
        await CreateBundleTransmissionRecordAsync(bundleTransmissionRecord, ct).ConfigureAwait(false);

        return transmissionId;
    }

    /// <summary>
    /// Perform client side transmission
    /// </summary>
    /// <param name="clientInfo">Client information</param>
    /// <param name="configuration">Transmission configuration</param>
    /// <param name="totalPayloadUnits">Datatypes wrapped in payload units</param>
    /// <param name="ct"></param>
    /// <param name="targetDate"></param>
    /// <returns>
    /// Returns a tuple containing the transmission ID for tracking the initialized transmission,
    /// the bundle ID associated with the transmission, and the schema ID used for the transmitted data.
    /// </returns>
    /// <exception cref="OperationCanceledException">Throws when the cancellation token is triggered.</exception>
    private async Task<(TransmissionId transmissionId, BundleId bundleId, int schemaId)> TransmitDataAsync(
        ClientInformation clientInfo, TransmissionConfiguration configuration,
        IEnumerable<PayloadUnit> totalPayloadUnits,
        DateOnly targetDate, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        // Application metadata is either empty or contains just the DCDM flag.
        var metadata = await CreateApplicationMetadataAsync(ct).ConfigureAwait(false);
        var (customMetaData, bundleId) = await CreateCustomPayloadMetaDataWithBundleIdAsync(targetDate, ct).ConfigureAwait(false);

        var dataToTransmit = new TransmissionData(clientInfo, configuration, totalPayloadUnits, customMetaData,
            metadata);
        // The app id passed to the handler is derived from the orchestrator name constant, not
        // from RegisteredAppId.
        var appId = ApplicationContracts.ApplicationGuid(OrchestratorApplicationName);
        var requestId =
            await RequestHandler.TransmitDataAsync(appId, dataToTransmit, targetDate.ToDateTime(TimeOnly.MinValue), ct)
                .ConfigureAwait(false);

        // The schema id is read back from the configuration passed in by the caller.
        return (requestId, bundleId, dataToTransmit.Configuration.SchemaId);
    }

    /// <summary>
    /// Returns a new dictionary on each call, so nothing is shared between transmissions.
    /// </summary>
    private async Task<Dictionary<string, string>> CreateApplicationMetadataAsync(CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();
        
        var customAppMetaData = new Dictionary<string, string>();
        if (await _telemetryAuditFlagsProvider.RetrieveClientDeviceManagerEnabledAsync(ct).ConfigureAwait(false))
        {
            customAppMetaData.Add(DcdmKey, "1");
        }

        return customAppMetaData;
    }

    private async Task<(Dictionary<string, string> customPayloadMetaData, BundleId bundleId)> CreateCustomPayloadMetaDataWithBundleIdAsync(
        DateOnly targetDate, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        var customPayloadMetaData = new Dictionary<string, string>();
        // The target date is turned into midnight of that day before the generator is asked for an
        // id.
        var bundleId = await _bundleIdGenerator.RetrieveBundleIdAsync(targetDate.ToDateTime(TimeOnly.MinValue), ct).ConfigureAwait(false);
        customPayloadMetaData.Add(BundleIdKey, $"{bundleId}");
        return (customPayloadMetaData, bundleId);
    }

    /// <summary>
    /// Asynchronously creates a bundle transmission record in the data manager, while ensuring that old records are deleted so we mark the new one as the latest transmission record.
    /// </summary>
    /// <param name="bundleTransmissionRecord">The record to create in the data manager.</param>
    /// <param name="ct">Cancellation token to request cancellation of the operation.</param>
    public async Task CreateBundleTransmissionRecordAsync(BundleTransmissionRecord bundleTransmissionRecord,
        CancellationToken ct)
    {
        ArgumentException.ThrowIfNullOrEmpty(nameof(bundleTransmissionRecord));
        // This check sits outside the try below, so cancellation after a transmission throws here
        // and no record is created.
        ct.ThrowIfCancellationRequested();
        await DeleteAndCreateRecordAsync(bundleTransmissionRecord, ct);
    }

    /// <summary>
    /// Deletion runs first so that, for the bundle types it handles, only the new record remains
    /// for that bundle id.
    /// </summary>
    private async Task DeleteAndCreateRecordAsync(BundleTransmissionRecord bundleTransmissionRecord, CancellationToken ct)
    {
        try
        {
            // DeleteBundleRecordsAsync handles its own failures, so creation is still attempted
            // when deletion fails.
            await DeleteBundleRecordsAsync(bundleTransmissionRecord, ct).ConfigureAwait(false);
            await _orchestratorDataManager.CreateBundleTransmissionRecordAsync(bundleTransmissionRecord, ct)
                .ConfigureAwait(false);
            _log.Info(
                $"Successfully created bundle transmission record for: {bundleTransmissionRecord}");
        }
        catch (Exception ex)
        {
            _log.Error(ex,
                $"Failed to create bundle transmission record. BundleId: {bundleTransmissionRecord.BundleId}, TransmissionId: {bundleTransmissionRecord.TransmissionId}.");
        }
    }

    /// <summary>
    /// Unlike the collection path, the caller picks the bundle type, which decides whether older
    /// records are deleted.
    /// </summary>
    public async Task<TransmissionId?> TransmitAlertDatatypeItems(ClientInformation clientInfo,
        TransmissionConfiguration configuration,
        IEnumerable<AlertDatatypeWithItem> data, BundleType bundleType, DateOnly targetDate, CancellationToken ct)
    {
        // Checked before status validation, so an empty alert list returns null even when the
        // executor is unavailable.
        if (!data.Any())
        {
            return null;
        }

        await ValidateStatusAsync(nameof(TransmitAlertDatatypeItems)).ConfigureAwait(false);
        var clientAppIds = await GetClientsWithCustomAppConfigProfilesAsync(ct).ConfigureAwait(false);
        // One payload unit per alert id; the Type of the first item in each group is used for the
        // whole group.
        var payloadUnits = data.GroupBy(x => x.Value.AlertId).Select(item =>
            CreatePayloadUnit(item.First().Type, item.Select(x => x.Value), clientAppIds));

        return await TransmitAndRecordBundlePayloadAsync(clientInfo, configuration, payloadUnits, bundleType, targetDate, ct).ConfigureAwait(false);
    }
    
    private async Task ValidateStatusAsync(string funcName)
    {
        // Status is checked before registration, so an unavailable handler is reported even when
        // no app id is registered.
        var status = await GetStatusAsync().ConfigureAwait(false);
        if (status != IExecutor.ExecutorStatus.Available)
        {
            throw new ExecutorNotInitializedException($"{funcName}(): Transmission is unavailable due to the status is {status}.");
        }

        if (RegisteredAppId == null)
        {
            throw new ExecutorNotInitializedException(funcName + "(): The ClientAppId is not registered.");
        }
    }

    /// <summary>
    /// Worked cases: with nothing registered it returns false; with the same id registered it
    /// returns true; with a different id registered it throws.
    /// </summary>
    public bool IsRegistered(ClientAppId clientAppId)
    {
        lock (_transmissionExecutorSync)
        {
            if (RegisteredAppId != default && RegisteredAppId != clientAppId)
            {
                throw new ExecutorNotInitializedException($"{nameof(IsRegistered)}: the transmission has been registered by {RegisteredAppId}");
            }

            return RegisteredAppId != default;
        }
    }

    public async Task<bool> RegisterAsync(ClientAppId clientAppId, CancellationToken ct)
    {
        // A second registration returns false and leaves the existing id and observer in place.
        if (RegisteredAppId != default)
        {
            return false;
        }
        // The id is stored before the request handler is called and is cleared again when
        // registration returns false.
        RegisteredAppId = clientAppId;
        if (await RequestHandler.RegisterAsync(clientAppId, ct).ConfigureAwait(false))
        {
            // The observer forwards each status update to NotifyClient, so clients hear about
            // transmission state only after a successful registration.
            await RequestHandler.RegisterObserverAsync(clientAppId, new TransmissionStateObserver(this), ct)
                .ConfigureAwait(false);
            return true;
        }

        RegisteredAppId = default;
        return false;
    }

    /// <summary>
    /// Always clears the id and returns true, even when the handler throws during unregistration.
    /// </summary>
    public async Task<bool> UnregisterAsync(CancellationToken ct)
    {
        if (RegisteredAppId is not null)
        {
            try
            {
                // The observer is removed before the app id is unregistered.
                await RequestHandler.UnregisterObserverAsync(RegisteredAppId, ct).ConfigureAwait(false);
                await RequestHandler.UnregisterAsync(RegisteredAppId, ct).ConfigureAwait(false);   
            }
            catch (Exception ex)
            {
                _log?.Error(ex, $"{nameof(UnregisterAsync)}: Exception during unregister the {RegisteredAppId}.");
            }
        }

        RegisteredAppId = default;
        
        return true;
    }
    
    /// <summary>
    /// Falls back to an empty set on a null result or any exception, so transmission continues with
    /// payload units that carry no client app ids.
    /// </summary>
    private async Task<HashSet<ClientAppId>> GetClientsWithCustomAppConfigProfilesAsync(
        CancellationToken cancellationToken = default)
    {
        try
        {
            return await _configurationCrh.GetClientsWithCustomAppConfigProfilesAsync(cancellationToken)
                       .ConfigureAwait(false) ??
                   new HashSet<ClientAppId>();
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Failed to get ClientAppIds which have custom app profiles applied.");
            return new HashSet<ClientAppId>();
        }
    }
    
    private static PayloadUnit CreatePayloadUnit(Type datatypeType, IEnumerable<IDatatypeItem>? data,
      HashSet<ClientAppId> clientAppIds)
    {
        // Create datatype metadata
        var datatypeMetadata = ((IMetadataProvider<IDatatypeMetadata>?)Activator.CreateInstance(datatypeType))?.Metadata!;
        if (!ShouldEnrichPayloadUnitWithClientAppIds(datatypeMetadata))
        {
            // Reassigning the parameter rather than clearing it leaves the caller's set intact,
            // since the same set is shared by every payload unit in one call.
            clientAppIds = new HashSet<ClientAppId>();
        }

        // A null item sequence gives a unit with no items and a Failure status; any other
        // sequence, even an empty one, gives Success.
        var payloadUnit = data != null
            ? new PayloadUnit(datatypeMetadata.DatatypeId, data,
                default(DataClassificationId), clientAppIds.ToArray())
            {
                Status = new PayloadUnit.Success()
            }
            : new PayloadUnit(datatypeMetadata.DatatypeId, Array.Empty<IDatatypeItem>(),
                default(DataClassificationId), clientAppIds.ToArray())
            {
                Status = new PayloadUnit.Failure()
            };

        return payloadUnit;
    }

    /// <summary>
    /// Only the CustomSoftwareTelemetryEvent datatype is left without client app ids.
    /// </summary>
    private static bool ShouldEnrichPayloadUnitWithClientAppIds(IDatatypeMetadata datatypeMetadata)
      => datatypeMetadata.DatatypeId != CustomSoftwareTelemetryEvent.DatatypeId;

    private async Task<IExecutor.ExecutorStatus> GetStatusAsync()
    {
        // Handlers that do not report a plugin condition are judged only by their initialization
        // state.
        if (RequestHandler is not IFrameworkPluginConditionNotification pluginConditionHandler)
        {
            return await GetAgentInitializationStatusAsync().ConfigureAwait(false);
        }
        try
        {
            var pluginCondition = await pluginConditionHandler.CurrentConditionAsync().ConfigureAwait(false);
            // Running defers to the initialization state, Error maps to Unavailable, and any other
            // condition maps to Unknown.
            switch (pluginCondition)
            {
                case PluginRunningCondition:
                    return await GetAgentInitializationStatusAsync().ConfigureAwait(false);

                case PluginErrorCondition:
                    return IExecutor.ExecutorStatus.Unavailable;

                default:
                    return IExecutor.ExecutorStatus.Unknown;
            }
        }
        catch (InvalidOperationException ioe)
        {
            _log?.Warning($"GetStatusAsync is currently unavailable: {ioe.Message}");
            return IExecutor.ExecutorStatus.Unavailable;
        }
        catch (Exception e)
        {
            _log?.Warning($"GetStatusAsync: An exception occurred: {e.Message}");
            return IExecutor.ExecutorStatus.Unknown;
        }
    }

    private async Task<IExecutor.ExecutorStatus> GetAgentInitializationStatusAsync()
    {
        try
        {
            var currentState = await RequestHandler.GetCurrentInitializationStateAsync().ConfigureAwait(false);
            _log?.Trace($"{nameof(TransmissionExecutor)}.{nameof(GetStatusAsync)}: the state is {currentState.ToString()}");

            // Any state other than Initialized, including states still in progress, maps to
            // Unavailable.
            return currentState is InitializationState.Initialized ? IExecutor.ExecutorStatus.Available : IExecutor.ExecutorStatus.Unavailable;
        }
        catch (InvalidOperationException ioe)
        {
            _log?.Warning($"GetStatusAsync is currently unavailable: {ioe.Message}");
            return IExecutor.ExecutorStatus.Unavailable;
        }
        catch (Exception e)
        {
            _log?.Warning($"GetStatusAsync: An exception occurred: {e.Message}");
            return IExecutor.ExecutorStatus.Unknown;
        }
    }

    internal void NotifyClient(TransmissionId id, Transmitter transmitter, TransmissionState state)
    {
        // A copy of the invocation list lets each receiver be called separately, so one throwing
        // delegate does not stop the rest.
        var invocationList = TransmissionStateChanged?.GetInvocationList().ToList();
        if (invocationList == null)
        {
            return;
        }
        foreach (var receiver in invocationList)
        {
            try
            {
                // DynamicInvoke wraps exceptions thrown by the receiver in a
                // TargetInvocationException, which the catch below logs.
                receiver.DynamicInvoke(id, transmitter, state);
            }
            catch (Exception e)
            {
                _log?.Warning($"A client notification delegate threw an exception: {e}");
            }
        }
    }
    
    /// <summary>
    /// Links the handler's status stream to this executor; completion and error notifications are
    /// ignored.
    /// </summary>
    private class TransmissionStateObserver(TransmissionExecutor sdk) : IObserver<TransmissionStatus>
    {
        private readonly TransmissionExecutor _executor = sdk;
        public TransmissionStateObserver() : this(default!) { }

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }

        public void OnNext(TransmissionStatus value)
        {
            _executor.NotifyClient(value.Id, value.Transmitter, value.State);
        }
    }
    
    private async Task DeleteBundleRecordsAsync(BundleTransmissionRecord bundleTransmissionRecord,
        CancellationToken ct)
    {
        // This throw happens outside the local try and is caught by DeleteAndCreateRecordAsync.
        ct.ThrowIfCancellationRequested();
        try
        {

            // Only Standard and ComputedAlert bundles replace earlier records; records for any
            // other bundle type build up.
            if (bundleTransmissionRecord.BundleType == BundleType.Standard ||
                bundleTransmissionRecord.BundleType == BundleType.ComputedAlert)
            {
                // Matches existing records by both bundle type and bundle id, and deletes each one
                // by its transmission id.
                var existingRecords = await _orchestratorDataManager.RetrieveBundleTransmissionRecordsAsync(
                    bundleTransmissionRecord.BundleType,
                    bundleTransmissionRecord.BundleId, ct).ConfigureAwait(false);
                foreach (var existingRecord in existingRecords)
                {
                    _log.Info(
                        $"Deleting existing bundle transmission record: {existingRecord}");
                    await _orchestratorDataManager
                        .DeleteBundleTransmissionRecordAsync(existingRecord.TransmissionId, ct)
                        .ConfigureAwait(false);
                    _log.Info(
                        $"Successfully Deleted existing bundle transmission record: {existingRecord}");
                }
            }
        }
        catch (Exception e)
        {
            _log.Error(e,
                $"Failed to delete all the bundle records for {bundleTransmissionRecord}");
        }
    }
    /// <summary>
    /// Check whether it is available to transmit data or not.
    /// </summary>
    /// <returns>Return <c>true</c> when the executor status is <c>ExecutorStatus.Available</c>; otherwise, return <c>false</c>.</returns>
    public async Task<bool> IsAvailableAsync()
        => await GetStatusAsync().ConfigureAwait(false) is IExecutor.ExecutorStatus.Available;


    /// <summary>
    /// Explicit interface member that forwards to the private status check.
    /// </summary>
    Task<IExecutor.ExecutorStatus> IExecutor.GetStatusAsync() => GetStatusAsync();
    
    /// <summary>
    /// These lifecycle members do no work; Task.FromResult completes at once, and the Uninitialize
    /// members report false.
    /// </summary>
    Task IExecutor.InitializeAsync(CancellationToken ct) => Task.FromResult(false);
    
    Task IExecutor.InitializeAsync(TimeSpan timeout, CancellationToken ct) => Task.FromResult(false);

    Task<bool> IExecutor.UninitializeAsync(CancellationToken ct) => Task.FromResult(false);
    
    Task<bool> IExecutor.UninitializeAsync(TimeSpan timeout, CancellationToken ct) => Task.FromResult(false);
    
    /// <summary>
    /// Create <c>TransmissionConfiguration</c> when initializing the Transmission Data Upload (TDU).
    /// </summary>
    /// <param name="schemaId"></param>
    /// <param name="priority"></param>
    /// <param name="transmissionOptions"></param>
    /// <exception cref="SecurityException">Thrown when the verify file failed.</exception>
    public static TransmissionConfiguration InitTDUConfiguration(SchemaId schemaId, Priority priority,
        TransmissionOptions transmissionOptions)
        => InitTDUConfiguration((int)schemaId, priority, transmissionOptions);

    /// <summary>
    /// Throws SecurityException and builds nothing unless the executing assembly passes the
    /// Authenticode check.
    /// </summary>
    public static TransmissionConfiguration InitTDUConfiguration(int schemaId, Priority priority, TransmissionOptions transmissionOptions)
    {
        var verifier = new PeAuthenticodeVerifier();

        var fullFilePath = Assembly.GetExecutingAssembly().Location;

        // GetCertHash returns the SHA-1 hash of the certificate that signed the assembly, which is
        // passed on as the trusted devices thumbprint.
        byte[] GetCertFromFile()
        {
            using var x509 = X509Certificate.CreateFromSignedFile(fullFilePath);
            return x509.GetCertHash();
        }
        // The assembly file is held open with read access and read sharing while it is verified,
        // and released when the method returns.
        using var fileLock = new FileLock
        (
            fullFilePath,
            PathCheckOption.Default,
            true,
            new FileLockOptions(System.IO.FileAccess.Read, System.IO.FileShare.Read)
        );

        var state = verifier.Verify(fileLock, false);
        // Any nonzero result from the verifier counts as a failure.
        if (state != 0)
        {
            throw new SecurityException($"Verify file failed: Not allowed upload data to the cloud.");
        }

        var trustedDevicesThumbprint = GetCertFromFile();
        // Every configuration built here gets schema version 1 and the TelemetryAndRawData
        // classification; only schema id, priority and options come from the caller.
        return new TransmissionConfiguration(schemaId, SchemaVersion, DataClassification, priority,
            trustedDevicesThumbprint, transmissionOptions);
    }
    
    /// <summary>
    /// The enum overload casts these values to int and passes them unchanged to the int overload.
    /// </summary>
    public enum SchemaId
    {
        AlertsId = 1010,
        DTMStandardBundleId = 1012
    }
}
