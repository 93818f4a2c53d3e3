/*
 * Forwards DTP transmission units to Bradaza through a BradazaTransmitterClient and turns the
 * client's UploadResult into a TransmissionAction that the host acts on. The constructor builds
 * the persistent stores and hands them to the static HeartBeatHelper, OTPHelper and AuthHelper. It
 * also makes sure a device-active id exists and creates proxies to agent services for the client.
 * Initialize must run before either TransmitDataAsync overload, since it sets the network settings
 * whose WebProxy both overloads read, and it initializes the client with a device profile. The
 * single-unit path can end in success, a timed retry, a reregistration or an ignore, while the
 * batch path only succeeds or ignores; in both, exceptions are logged and become Ignore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Bradaza.Sdk.Transmitter.Common;
using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Plugins.Helper;
using Torritix.TechHub.Plugins.Helper.Utility;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.Orchestrator;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins;

/// <summary>
/// A agent plugin that sends DTP data to bradaza
/// </summary>
[DtpPlugin("{fb4513d3-250b-461e-9df4-d4743b624b90}", Name, Description)]
public class BradazaTransmitter : BaseTransmitterPlugin, ITransmitter
{
    private const string Name = "Bradaza Transmitter";
    private const string LogId = "Bradaza_Tr";
    /// <summary>
    /// Key for the time of the last successful reregistration; it is read before reregistering and
    /// overwritten with the current UTC time after success.
    /// </summary>
    private const string DeviceReregisteredTimeKey = "DeviceReregisteredTime";
    /// <summary>
    /// Key for a GUID kept in the data store; the constructor creates it once if it is absent, and
    /// Initialize puts it into the device profile.
    /// </summary>
    private const string DeviceActiveIdKey = "DeviceActiveId";
    private const string Description = "Transmits DTP data to Bradaza";
    private BradazaTransmitterClient _bradazaTransmitterClient;
    private NetworkSettings _networkSettings;
    /// <summary>
    /// Handed to HeartBeatHelper and used to read and write the reregistration time.
    /// </summary>
    private readonly DateTimePersistentStore _dateTimePersistentStore;
    /// <summary>
    /// Handed to OTPHelper and AuthHelper as their data store.
    /// </summary>
    private readonly DataPersistentStore _dataPersistentStore;
    private readonly IPersistentStore _persistentStore;
    private readonly IConfigurationRequestHandler _configurationCrh;
    private readonly ISupplementalClientAppIdsProvider _supplementalClientAppIdsProvider;

    /// <summary>
    /// Gives information about the transmitter
    /// </summary>
    public override Common.Transmitter TransmitterSupport => Common.Transmitter.Bradaza;

    /// <inheritdoc />
    public BradazaTransmitter(IAgent agent) : base(LogId)
    {
        // Both typed stores below wrap this one instance, so data entries and time entries share a
        // single backing store.
        _persistentStore = new PersistentStore(_log);
        _dateTimePersistentStore = new DateTimePersistentStore(_log, _persistentStore);
        // These are static assignments, so each newly constructed transmitter replaces the stores
        // that the helpers use everywhere.
        HeartBeatHelper.PersistentStore = _dateTimePersistentStore;
        _dataPersistentStore = new DataPersistentStore(_persistentStore);
        OTPHelper.PersistentStore = _dataPersistentStore;
        AuthHelper.PersistentStore = _dataPersistentStore;

        // A new GUID is written only when the stored value is missing or whitespace, so once it is
        // saved the id stays the same across later constructions.
        if (string.IsNullOrWhiteSpace(_dataPersistentStore.GetData(DeviceActiveIdKey)))
        {
            _dataPersistentStore.UpdateData(DeviceActiveIdKey, Guid.NewGuid().ToString());
        }

        IDtpLog dtpLog = Sdk.Common.Utilities.Logging.DtpLog.Create(LogId);
        _configurationCrh = PluginProxy.Create<IConfigurationRequestHandler>(agent, dtpLog);
        // Built on the configuration proxy and handed to the client, which uses it together with
        // the telemetry audit-flag and consent proxies.
        _supplementalClientAppIdsProvider = new SupplementalClientAppIdsProvider(_configurationCrh, dtpLog);

        _bradazaTransmitterClient = new BradazaTransmitterClient(
            PluginProxy.Create<Torritix.DTM.ConfigurationManager.Interfaces.ITelemetryAuditFlagsProvider>(agent, dtpLog),
            PluginProxy.Create<NGA.Manager.Interfaces.ITelemetryConsent>(agent, dtpLog), _supplementalClientAppIdsProvider);
    }

    /// <inheritdoc />
    public override void Initialize(SystemEnvelope envelope, NetworkSettings networkSettings)
    {
        _networkSettings = networkSettings;
        // The device profile combines the envelope with the persisted device-active id. Until this
        // runs, _networkSettings is null and the client is not initialized.
        _bradazaTransmitterClient.Initialize(networkSettings, PayloadHelper.GetDeviceProfile(envelope, _dataPersistentStore.GetData(DeviceActiveIdKey)), KnownFolders.Logs);
    }

    public override async Task<ITransmissionResultAction> TransmitDataAsync(TransmissionDataUnit<TransmissionData> dataUnit, CancellationToken ct)
    {
        _log?.Debug($"Transmit request by app {dataUnit.Data.ClientInfo.ClientAppId} with configuration {dataUnit.Data.Configuration}, from agent {GetTransmissionInfo()}");

        // An empty payload list is ignored without contacting the client.
        if (!dataUnit.Data.PayloadUnits.Any())
        {
            return new TransmissionAction.Ignore("Transmission was not successful and will be ignored.");
        }

        try
        {
            _log?.Info("BradazaTransmitter: TransmitDataAsync");
            var uploadResult = new UploadResult();
            var proxySettings = new ProxySettings
            {
                Proxy = _networkSettings.WebProxy
            };
            // Only the first payload unit's datatype picks the route, but the whole data unit is
            // passed to whichever client method is chosen.
            var payloadUnit = dataUnit.Data.PayloadUnits.First();

            // temp solution to upload file data using UploadFileAsync method.
            var wrappedAttachmentPayloadType = new Guid("063a2659-6702-4308-811d-87092332a82b");
            // A datatype equal to this GUID goes to UploadFileAsync; every other datatype goes to
            // SendMessageAsync.
            if (payloadUnit.DatatypeId.Value == wrappedAttachmentPayloadType)
            {
                uploadResult = await _bradazaTransmitterClient.UploadFileAsync(dataUnit, proxySettings, ct);
            }
            else
            {
                uploadResult = await _bradazaTransmitterClient.SendMessageAsync(dataUnit, proxySettings, ct);
            }
            // A null result skips all branches and reaches the final Ignore.
            if (uploadResult != null)
            {
                _log?.Info("BradazaTransmitter: TransmitDataAsync: SendMessageAsync: Status: " + uploadResult.Success.ToString());
                if (uploadResult.Success)
                {
                    return new TransmissionAction.Success("Transmission was successful");
                }
                else
                {
                    if (uploadResult.Exception != null)
                    {
                        _log?.Info("BradazaTransmitter: TransmitDataAsync: SendMessageAsync: Exception: " + uploadResult.Exception.ToString());
                    }

                    // With RetryLater, RefreshProxy is copied from RefreshPolicy. MinimumWaitTime
                    // is set only for a nonzero duration: for example, RetryDurationInMinutes 5
                    // gives a 5-minute minimum wait, and 0 leaves the property unset.
                    if (uploadResult.TransmissionAction == Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic.TransmissionActionResult.RetryLater)
                    {
                        ITransmissionResultAction transmissionAction;
                        if (uploadResult.RetryDurationInMinutes != 0)
                        {
                            transmissionAction = new TransmissionAction.RetryLater("Transmission was not successful and will be retried later.")
                            {
                                RefreshProxy = uploadResult.RefreshPolicy,
                                MinimumWaitTime = TimeSpan.FromMinutes(uploadResult.RetryDurationInMinutes)
                            };
                        }
                        else
                        {
                            transmissionAction = new TransmissionAction.RetryLater("Transmission was not successful and will be retried later.")
                            {
                                RefreshProxy = uploadResult.RefreshPolicy
                            };
                        }
                        return transmissionAction;
                    }
                    else if (uploadResult.TransmissionAction == Torritix.Bradaza.Sdk.Transmitter.Common.RetryLogic.TransmissionActionResult.Reregister)
                    {
                        // The helper receives the last stored reregistration time. A true result
                        // stores the current time and asks for a retry, so the next attempt
                        // follows the reregistration. A false result drops the unit.
                        if (await DeviceReregisterHelper.ReregisterAsync(_dateTimePersistentStore.GetTimeInfo(DeviceReregisteredTimeKey), proxySettings, ct))
                        {
                            _dateTimePersistentStore.SetTimeInfo(DeviceReregisteredTimeKey, DateTime.UtcNow);
                            return new TransmissionAction.RetryLater("Transmission was not successful and will be retried later.");
                        }
                        else
                        {
                            return new TransmissionAction.Ignore("Transmission was not successful and will be ignored.");
                        }
                    }
                }
            }
            else
            {
                _log?.Error("BradazaTransmitter: TransmitDataAsync: Message upload failed.");
            }
            // Reached for a null result and for any failure whose action is neither RetryLater nor
            // Reregister.
            return new TransmissionAction.Ignore("Transmission was not successful and will be ignored.");
        }
        catch (Exception ex)
        {
            // Any exception thrown in the try block, including one raised during the awaited
            // upload, is logged as a warning and the unit is ignored, never retried.
            _log?.Warning(ex, "TransmitDataAsync: An exception occurred while transiting the data.");
            return new TransmissionAction.Ignore("Transmission was not successful and will be ignored.");
        }
    }

    /// <summary>
    /// Sends DTP data to Bradaza
    /// </summary>
    /// <param name="dataUnit"><see cref="TransmissionDataUnit{TransmissionData}"/></param>
    /// <param name="ct">Cancellation token</param>
    /// <returns><see cref="ITransmissionResultAction"/></returns>
    public Task<ITransmissionResultAction> TransmitDataAsync(TransmissionDataUnit<AggregateTransmissionData> dataUnit, CancellationToken ct)
    {
        // This overload handles aggregate data and always returns an already completed Task.
        _log?.Debug($"Transmit request by app {dataUnit.Data.ClientInfo.ClientAppId} with configuration {dataUnit.Data.Configuration}, from agent {GetTransmissionInfo()}");
        try
        {
            _log?.Info("BradazaTransmitter: TransmitDataAsync");
            // The aggregate is split into single transmission units, and all of them are sent
            // together in one batch call.
            var dataUnits = TransmissionDataUnit<AggregateTransmissionData>.SplitAggregate(dataUnit);
            _log.Info($"Split ATD into {dataUnits.Count} single TDUs");
            // Client app ids come from the custom payload metadata. When the metadata or the key
            // is missing, the value is an empty string; that is logged as an error, but the batch
            // is still sent.
            string clientAppIds = dataUnit.Data.CustomPayloadMetadata?.GetValueOrDefault("ClientAppIds") ?? string.Empty;
            _log?.Info($"BradazaTransmitter: TransmitDataAsync: ClientAppIds: {clientAppIds}");

            if (string.IsNullOrEmpty(clientAppIds))
            {
                _log?.Error("BradazaTransmitter: TransmitDataAsync: ClientAppIds not found.");
            }
            var uploadResult = new UploadResult();
            var proxySettings = new ProxySettings
            {
                Proxy = _networkSettings.WebProxy
            };

            // The batch send is awaited synchronously here, so the calling thread is held until
            // the upload finishes.
            uploadResult = _bradazaTransmitterClient.SendMessageBatchAsync(dataUnits, clientAppIds, proxySettings, ct).GetAwaiter().GetResult();

            if (uploadResult != null)
            {
                _log?.Info("BradazaTransmitter: TransmitDataAsync: SendMessageAsync: Status: " + uploadResult.Success.ToString());
                if (uploadResult.Success)
                {
                    return Task.FromResult<ITransmissionResultAction>(new TransmissionAction.Success("Transmission was successful"));
                }
                else
                {
                    // The exception carried by a failed result is only logged; it does not change
                    // the outcome.
                    if (uploadResult.Exception != null)
                    {
                        _log?.Info("BradazaTransmitter: TransmitDataAsync: SendMessageAsync: Exception: " + uploadResult.Exception.ToString());
                    }
                }
            }
            else
            {
                _log?.Error("BradazaTransmitter: TransmitDataAsync: Message batch upload failed.");
            }
            // The batch path has no retry or reregister mapping, so any result that is not a
            // success ends as Ignore.
            return Task.FromResult<ITransmissionResultAction>(new TransmissionAction.Ignore("Transmission was not successful and will be ignored."));
        }
        catch (Exception ex)
        {
            _log?.Warning(ex, "TransmitDataAsync: An exception occurred while transiting the batch data.");
            // Exceptions are wrapped in a completed Task instead of being thrown, so callers
            // always get an action.
            return Task.FromResult<ITransmissionResultAction>(new TransmissionAction.Ignore("Transmission was not successful and will be ignored."));
        }
    }

    protected override void OnPluginStart()
    {
        base.OnPluginStart();
        _log?.Info("BradazaTransmitter: OnPluginStart");
    }

    protected override void OnPluginStop()
    {
        // The shared HeartBeatHelper is disposed before the base stop logic runs.
        HeartBeatHelper.Dispose();
        base.OnPluginStop();
        _log?.Info("BradazaTransmitter: OnPluginStop");
    }
}
