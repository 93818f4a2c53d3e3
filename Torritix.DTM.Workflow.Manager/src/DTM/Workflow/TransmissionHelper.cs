/*
 * Wraps a transmission request handler on behalf of one registered client app id. Registering
 * stores the id and attaches an observer, and each status update it receives is re-raised to
 * subscribers of TransmissionStateChanged. Preparing a data unit turns collection, analysis and
 * alert results into payload units and keeps only the successful ones. It then merges application
 * metadata and stamps the result with ids and times. Transmitting rebuilds TransmissionData from a
 * unit's payload units and hands it to the handler. Availability comes from the handler's plugin
 * condition when it exposes one, otherwise from its initialization state, and configurations are
 * built only after the executing assembly file passes a verifier check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Security;
using Torritix.Client.Framework.Security.Interfaces;
using Torritix.DTM.Common;
using Torritix.DTM.ConfigurationManager.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Metadata;
using IObserver = System.IObserver<Torritix.TechHub.Common.PluginInterfaces.Transmission.TransmissionStatus>;

namespace Torritix.DTM.Workflow
{
    public class TransmissionHelper
    {
        /// <summary>
        /// Key added with value "1" to application metadata when the telemetry audit provider
        /// reports the client device manager as enabled.
        /// </summary>
        private const string DcdmKey = "DCDM";
        /// <summary>
        /// Stays null when the internal parameterless constructor is used, so uses go through the
        /// null-conditional operator, except in MergeCustomAppMetadata.
        /// </summary>
        private readonly TechHub.Sdk.Common.Utilities.Logging.IDtpLog? _log;
        private readonly TechHub.Transmission.IClientRequestHandler _requestHandler;
        /// <summary>
        /// Guards the read of _registeredAppId inside IsRegistered.
        /// </summary>
        private readonly object _transmissionExecutorSync = new();
        /// <summary>
        /// The single app id this helper acts for; null means nothing is registered. RegisterAsync
        /// sets it, and a failed registration or UnregisterAsync clears it.
        /// </summary>
        private ClientAppId? _registeredAppId;
        private ITelemetryAuditFlagsProvider _telemetryAuditFlagsProvider;
        /// <summary>
        /// Raised from NotifyClient for every status update the registered observer receives.
        /// </summary>
        public event EventHandler<TransmissionNotificationEventArgs>? TransmissionStateChanged;

        /// <summary>
        /// Leaves the request handler, telemetry provider and log unset, so only members that never
        /// reach them can run on such an instance.
        /// </summary>
        internal TransmissionHelper()
        {
        }

        public TransmissionHelper(TechHub.Transmission.IClientRequestHandler transmissionCrh, ITelemetryAuditFlagsProvider telemetryAuditFlagsProvider, TechHub.Sdk.Common.Utilities.Logging.IDtpLog log)
        {
            _log = log;
            _requestHandler = transmissionCrh;
            _telemetryAuditFlagsProvider = telemetryAuditFlagsProvider;
        }

        /// <summary>
        /// Distinguishes three cases: nothing registered gives false, the same id gives true, and a
        /// different id throws. For example, with A registered, asking about B throws
        /// TransmissionHelperNotInitializedException instead of returning false.
        /// </summary>
        public bool IsRegistered(ClientAppId clientAppId)
        {
            lock (_transmissionExecutorSync)
            {
                if (_registeredAppId != null)
                {
                    if (_registeredAppId != clientAppId)
                        throw new TransmissionHelperNotInitializedException(
                            $"{nameof(IsRegistered)}: the transmission has been registered by {_registeredAppId}");
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Allows one registration at a time and returns false when any id, even the same one, is
        /// already stored. After the handler accepts, an observer is attached so status changes
        /// reach NotifyClient.
        /// </summary>
        public async Task<bool> RegisterAsync(ClientAppId clientAppId, CancellationToken ct)
        {
            if (_registeredAppId != null)
            {
                return false;
            }

            // The id is stored before the request and cleared again when registration returns
            // false or throws, so a later call can register.
            _registeredAppId = clientAppId;
            bool result;
            try
            {
                result = await _requestHandler.RegisterAsync(clientAppId, ct).ConfigureAwait(false);
            }
            catch
            {
                _registeredAppId = null;
                throw;
            }
            if (result == false)
            {
                _registeredAppId = null;
                return false;
            }

            // This call is outside the try, so if it throws, the exception propagates with
            // _registeredAppId still set.
            await _requestHandler.RegisterObserverAsync(clientAppId, new TransmissionStateObserver(this),
                    ct)
                .ConfigureAwait(false);
            return true;
        }

        /// <summary>
        /// Always returns true. Handler errors are logged and swallowed, and the stored id is
        /// cleared either way, so a new RegisterAsync can follow.
        /// </summary>
        public async Task<bool> UnregisterAsync(CancellationToken ct)
        {
            if (_registeredAppId == null)
                return true;
            try
            {
                // The observer is removed before the app is unregistered. If that removal throws,
                // the handler's UnregisterAsync is skipped, but the id is still cleared below.
                await _requestHandler.UnregisterObserverAsync(_registeredAppId, ct)
                    .ConfigureAwait(false);
                await _requestHandler.UnregisterAsync(_registeredAppId, ct)
                    .ConfigureAwait(false);
            }
            catch (Exception e)
            {
                _log?.Error(e,
                    $"{nameof(UnregisterAsync)}: Exception during unregister the {_registeredAppId}.");
            }

            _registeredAppId = null;
            return true;
        }

        /// <summary>
        /// Cancellation is checked only once, up front, because GetStatusAsync takes no token.
        /// Unknown and Unavailable both yield false.
        /// </summary>
        public async Task<bool> IsAvailableAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            return await GetStatusAsync().ConfigureAwait(false) == TransmissionHelperStatus.Available;
        }

        /// <summary>
        /// Builds one payload unit per workflow result and treats a null input sequence as empty.
        /// Units whose Status is not Success are dropped, and null is returned when none remain. A
        /// null transmissionId gets a fresh guid, CreationTime is targetDate, and the wrapper
        /// receives its own new id and the current UTC time.
        /// </summary>
        public async Task<TransmissionDataUnit> PrepareTransmissionDataUnitAsync(
            ClientInformation clientInfo,
            HashSet<ClientAppId> supplementalClientAppIds,
            TransmissionConfiguration configuration,
            IEnumerable<WorkflowResult<Torritix.TechHub.Common.PluginInterfaces.Instrumentation.ICollectionDatatypeItem>>? collectionDatatypeItems,
            IEnumerable<WorkflowResult<Torritix.TechHub.Common.PluginInterfaces.Analytics.IAnalysisDatatypeItem>>? analysisDatatypeItems,
            IEnumerable<WorkflowResult<Torritix.TechHub.Common.PluginInterfaces.Analytics.IAlertDatatypeItem>>? alertDatatypeItems,
            DateTimeOffset targetDate,
            Dictionary<string, string> appMetadata,
            Dictionary<string, string> customPayloadmetadata,
            TransmissionId? transmissionId,
            CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            // These Select queries are deferred, so CreatePayloadUnit runs again every time a
            // sequence is enumerated, including by the Count calls in the log line and by Any
            // below.
            var payloadUnitsCollections =
                collectionDatatypeItems?.Select(item =>
                    CreatePayloadUnit(DatatypeIdMapper.DatatypeToType(item.DatatypeId), item.Items,
                        supplementalClientAppIds));
            var payloadUnitsAnalyses =
                analysisDatatypeItems?.Select(item =>
                    CreatePayloadUnit(DatatypeIdMapper.DatatypeToType(item.DatatypeId),
                        item.Items,
                        supplementalClientAppIds));
            var payloadAlerts =
                alertDatatypeItems?.Select(item =>
                    CreatePayloadUnit(DatatypeIdMapper.DatatypeToType(item.DatatypeId), item.Items,
                        supplementalClientAppIds));

            // Order is collections, then analyses, then alerts. That order carries into the
            // payload units of TransmissionData.
            var totalPayloadUnits = (payloadUnitsCollections?
                                         .Where(x => x.Status is PayloadUnit.Success) ??
                                     [])
                                    .Concat(payloadUnitsAnalyses?
                                        .Where(x => x.Status is PayloadUnit.Success) ?? []);

            var allPayloadAlerts = payloadAlerts?
                .Where(x => x.Status is PayloadUnit.Success);

            totalPayloadUnits = totalPayloadUnits.Concat(allPayloadAlerts ?? []);

            // Collection and analysis counts are taken before the success filter, alert counts
            // after it. With 3 collections (one failed), 2 analyses and 1 alert, the log shows 3 +
            // 2 + 1 = 5.
            _log?.Info($"{nameof(PrepareTransmissionDataUnitAsync)}(): {payloadUnitsCollections?.Count() ?? 0} collection + {payloadUnitsAnalyses?.Count() ?? 0} analyses  + {allPayloadAlerts?.Count() ?? 0} alerts = {totalPayloadUnits?.Count() ?? 0} payload unit(s)");

            // totalPayloadUnits is never null at this point, so the check is true exactly when no
            // successful unit exists.
            if (totalPayloadUnits?.Any() == false)
            {
                return null;
            }

            // Provider entries go in first and caller entries are then added on top; a colliding
            // key is logged and the caller's value wins. For example, DCDM=1 from the provider and
            // DCDM=0 from appMetadata ends as 0.
            var customAppMetaData = await CreateApplicationMetadataAsync(ct).ConfigureAwait(false);
            foreach (var metaData in appMetadata)
            {
                if (!customAppMetaData.TryAdd(metaData.Key, metaData.Value))
                {
                    _log?.Warning($"{nameof(PrepareTransmissionDataUnitAsync)}(): app metadata key collision: {metaData.Key}");
                    customAppMetaData[metaData.Key] = metaData.Value;
                }
            }

            var transmissionData = new TransmissionData(
                clientInfo,
                configuration,
                totalPayloadUnits!,
                customPayloadMetadata: customPayloadmetadata,
                customApplicationMetadata: customAppMetaData);

            transmissionData.Id = transmissionId ?? GuidIdentifier<TransmissionId>.New();
            transmissionData.CreationTime = targetDate;

            _log?.Info($"{nameof(PrepareTransmissionDataUnitAsync)}(): Created data unit: {transmissionData}");

            // The wrapper's id is generated separately and differs from transmissionData.Id set
            // above.
            return new TransmissionDataUnit<TransmissionData>(transmissionData,
                GuidIdentifier<TransmissionId>.New(), DateTimeOffset.UtcNow);
        }

        /// <summary>
        /// Shared by every configuration that CreateTduConfiguration builds: schema version 1 and
        /// the combined GeneralIT and ThirdPartyData classification.
        /// </summary>
        private static readonly int SchemaVersion = 1;

        private static readonly DataClassificationId DataClassification =
            DataClassificationId.GeneralIT | DataClassificationId.ThirdPartyData;

        /// <summary>
        /// Passes the query straight to the handler. It is virtual, so a subclass can supply
        /// statuses without a handler.
        /// </summary>
        internal virtual async Task<TransmissionStatus> GetTransmissionStatusAsync(ClientAppId clientAppId,
            TransmissionId id, CancellationToken ct)
        {
            return await _requestHandler.QueryCurrentTransmissionStatusAsync(clientAppId, id, ct)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Reuses only the payload units of the data unit; client info, configuration and metadata
        /// come from the arguments instead. The cast throws InvalidCastException for any unit that
        /// is not a TransmissionDataUnit&lt;TransmissionData&gt;. Returns the id the handler
        /// assigns.
        /// </summary>
        internal virtual async Task<TransmissionId> TransmitDataAsync(ClientInformation clientInfo,
            TransmissionConfiguration configuration, TransmissionDataUnit transmissionDataUnit,
            Dictionary<string, string> appMetaData, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            var totalPayloadUnits = ((TransmissionDataUnit<TransmissionData>)transmissionDataUnit).Data.PayloadUnits;
            return await TransmitDataAsync(clientInfo, configuration, totalPayloadUnits, appMetaData, ct)
                .ConfigureAwait(false);
        }

        private async Task<TransmissionId> TransmitDataAsync(ClientInformation clientInfo,
            TransmissionConfiguration configuration,
            IEnumerable<PayloadUnit> totalPayloadUnits, Dictionary<string, string>? appMetaData,
            CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            // Metadata is rebuilt on every send, so the provider flag is read again rather than
            // taken from the prepared unit.
            var customAppMetaData = await CreateApplicationMetadataAsync(ct).ConfigureAwait(false);
            MergeCustomAppMetadata(appMetaData, customAppMetaData);

            var transmissionData = new TransmissionData(
                clientInfo,
                configuration,
                totalPayloadUnits,
                customPayloadMetadata: null,
                customApplicationMetadata: customAppMetaData);
            return await _requestHandler.TransmitDataAsync(transmissionData, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Mutates customAppMetaData in place and follows the same rule as the loop in
        /// PrepareTransmissionDataUnitAsync: on a duplicate key a warning is logged and the
        /// appMetaData value replaces the existing one.
        /// </summary>
        private void MergeCustomAppMetadata(Dictionary<string, string> appMetaData,
            Dictionary<string, string> customAppMetaData)
        {
            foreach (var (key, value) in appMetaData)
            {
                if (!customAppMetaData.TryAdd(key, value))
                {
                    _log!.Warning($"{nameof(MergeCustomAppMetadata)}(): {key} already exists in the app metadata");
                    customAppMetaData[key] = value;
                }
            }
        }

        /// <summary>
        /// Returns a new dictionary on each call. It holds only DCDM=1 when the provider flag is
        /// enabled and is empty otherwise.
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

        /// <summary>
        /// Checks availability first and registration second, so an unavailable service is reported
        /// even when no id is registered.
        /// </summary>
        private async Task ValidateStatusAsync(string funcName)
        {
            var status = await GetStatusAsync().ConfigureAwait(false);
            if (status != TransmissionHelperStatus.Available)
            {
                throw new TransmissionHelperNotInitializedException(
                    $"{funcName}(): Transmission is unavailable due to the status is {status}.");
            }

            if (_registeredAppId == null)
            {
                throw new TransmissionHelperNotInitializedException(
                    $"{funcName}(): The ClientAppId is not registered.");
            }
        }

        private async Task<TransmissionHelperStatus> GetStatusAsync()
        {
            // When the handler exposes no plugin condition, the initialization state alone
            // decides.
            if (_requestHandler is not IFrameworkPluginConditionNotification notification)
            {
                return await GetServiceInitializationStateAsync();
            }

            try
            {
                var condition = await notification.CurrentConditionAsync().ConfigureAwait(false);
                // A running plugin defers to the initialization state, and an error condition
                // means Unavailable. Any other condition, including null (which the type patterns
                // don't match), gives Unknown.
                return condition switch
                {
                    PluginRunningCondition => await GetServiceInitializationStateAsync(),
                    PluginErrorCondition => TransmissionHelperStatus.Unavailable,
                    _ => TransmissionHelperStatus.Unknown
                };
            }
            catch (InvalidOperationException e)
            {
                _log?.Warning("GetStatusAsync is currently unavailable: " + e.Message);
                return TransmissionHelperStatus.Unavailable;
            }
            catch (Exception e)
            {
                _log?.Warning("GetStatusAsync: An exception occurred: " + e.Message);
                return TransmissionHelperStatus.Unknown;
            }
        }

        /// <summary>
        /// Only InitializationState.Initialized maps to Available. Every other state maps to
        /// Unavailable.
        /// </summary>
        private async Task<TransmissionHelperStatus> GetServiceInitializationStateAsync()
        {
            try
            {
                var initState = await _requestHandler.GetCurrentInitializationStateAsync().ConfigureAwait(false);
                _log?.Trace($"{nameof(TransmissionHelper)}.{nameof(GetStatusAsync)}: the state is {initState}");
                return initState == InitializationState.Initialized
                    ? TransmissionHelperStatus.Available
                    : TransmissionHelperStatus.Unavailable;
            }
            catch (InvalidOperationException e)
            {
                _log?.Warning("GetStatusAsync is currently unavailable: " + e.Message);
                return TransmissionHelperStatus.Unavailable;
            }
            catch (Exception e)
            {
                _log?.Warning("GetStatusAsync: An exception occurred: " + e.Message);
                return TransmissionHelperStatus.Unknown;
            }
        }

        /// <summary>
        /// Works on a copy of the invocation list, so handlers added or removed during the loop
        /// don't affect this pass. Each handler gets its own event args object. An exception from
        /// one handler (wrapped by DynamicInvoke in TargetInvocationException) is logged and does
        /// not stop the handlers after it.
        /// </summary>
        internal void NotifyClient(TransmissionId id, Transmitter transmitter, TransmissionState state)
        {
            var delegates = TransmissionStateChanged?.GetInvocationList().ToList();
            if (delegates is null) return;

            foreach (var @delegate in delegates)
            {
                try
                {
                    // Invoke each subscriber's event handler method for 'TransmissionStateChanged' event
                    @delegate.DynamicInvoke([this, new TransmissionNotificationEventArgs { Id = id, Transmitter = transmitter, State = state }]);
                }
                catch (Exception ex)
                {
                    _log?.Warning($"A client notification delegate threw an exception: {ex}");
                }
            }
        }

        //An internal observer for Transmission status change
        private class TransmissionStateObserver : IObserver
        {
            private readonly TransmissionHelper? _executor;

            public TransmissionStateObserver(TransmissionHelper? sdk)
            {
                _executor = sdk;
            }

            public TransmissionStateObserver()
            {
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }

            /// <summary>
            /// Forwards every status update to the owning helper. OnCompleted and OnError do
            /// nothing, so only OnNext has an effect.
            /// </summary>
            public void OnNext(TransmissionStatus value)
            {
                _executor!.NotifyClient(value.Id, value.Transmitter, value.State);
            }
        }

        /// <summary>
        ///     CloudPayload
        /// </summary>
        public static TransmissionConfiguration CreateTduConfiguration(SchemaId schemaId, Priority priority, TransmissionOptions transmissionOptions)
        {
            // The enum value becomes the numeric schema id directly; for example, AlertsId is
            // passed on as 1010.
            return CreateTduConfiguration((int)schemaId, priority, transmissionOptions);
        }

        /// <summary>
        /// Opens the executing assembly file for reading, with read sharing, while the verifier
        /// checks it. Any nonzero result throws SecurityException, and no configuration is built.
        /// The configuration carries an empty byte array.
        /// </summary>
        public static TransmissionConfiguration CreateTduConfiguration(int schemaId, Priority priority, TransmissionOptions transmissionOptions)
        {
            var verifier = new PeAuthenticodeVerifier();
            using (var executable = new FileLock(Assembly.GetExecutingAssembly().Location, PathCheckOption.None, true,
                       new FileLockOptions(FileAccess.Read, FileShare.Read)))
            {
                var result = verifier.Verify(executable, false);
                if (result != 0)
                {
                    throw new SecurityException(
                        "Verify file failed: Not allowed upload data to the cloud.");
                }

                return new TransmissionConfiguration(schemaId, SchemaVersion, DataClassification,
                    priority,
                    Array.Empty<byte>(),
                    transmissionOptions);
            }
        }

        /// <summary>
        /// The numbers here are the schema ids that reach TransmissionConfiguration through the
        /// enum overload.
        /// </summary>
        public enum SchemaId
        {
            AlertsId = 1010,

            DTMStandardBundleId = 1012,
        }

        /// <summary>
        /// Creates the datatype through its parameterless constructor only to read its metadata;
        /// the cast throws if the type does not implement
        /// IMetadataProvider&lt;IDatatypeMetadata&gt;. Null data yields a Failure unit with no
        /// items, which callers then filter out. Otherwise a Success unit is built, always with
        /// classification None.
        /// </summary>
        private static PayloadUnit CreatePayloadUnit(Type datatypeType,
            IEnumerable<Torritix.TechHub.Sdk.Common.PluginInterfaces.IDatatypeItem> data,
            HashSet<ClientAppId> clientAppIds)
        {
            var datatype = (IMetadataProvider<IDatatypeMetadata>)Activator.CreateInstance(datatypeType);
            if (!ShouldEnrichPayloadUnitWithClientAppIds(datatype.Metadata))
            {
                // Replaces only the local reference, so the caller's set is left unchanged and the
                // unit is given no app ids.
                clientAppIds = [];
            }

            var payloadUnit = data is not null
                ? new PayloadUnit(datatype.Metadata.DatatypeId, data, DataClassificationId.None, clientAppIds.ToArray())
                { Status = new PayloadUnit.Success() }
                : new PayloadUnit(datatype.Metadata.DatatypeId, Enumerable.Empty<TechHub.Sdk.Common.PluginInterfaces.IDatatypeItem>()
            , DataClassificationId.None, clientAppIds.ToArray())
                { Status = new PayloadUnit.Failure() };

            return payloadUnit;
        }

        private static bool ShouldEnrichPayloadUnitWithClientAppIds(IDatatypeMetadata datatypeMetadata)
        {
            // Currently, we don't enrich the CustomSoftwareTelemetryEvents with any ClientAppIds as they are used for opsware to produce aggregate results across apps and if this changes, they need to make changes with Opsware.
            return datatypeMetadata.DatatypeId != CustomSoftwareTelemetryEvent.DatatypeId;
        }
    }
}
