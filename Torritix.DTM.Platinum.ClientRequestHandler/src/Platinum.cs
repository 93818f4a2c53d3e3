/*
 * Builds telemetry events and log file uploads for a client and passes them to the transmission
 * layer. Every LogEventAsync, OneTimePingAsync and HeartbeatAsync overload builds a PlatinumEvent
 * and ends in TransmitPlatinumAsync, either directly, through a sibling overload that adds
 * transmission options, or through LogEventHelperAsync for key-value collections.
 * TransmitPlatinumAsync validates the event, serializes it into a CollectionDatatypeItem inside a
 * PayloadUnit, and hands it through TransmitInternalAsync to the transmission manager. Log file
 * uploads go to the client request handler instead, and proxy changes go to the configuration
 * request handler. The event and upload paths both run options through AdjustTransmissionOptions
 * and pick a domain id by comparing the caller's ClientAppId with _sampleAppId.
 */
using Torritix.Client.Framework.Common;
using Torritix.DTM.Common;
using Torritix.DTM.Platinum.ClientRequestHandler.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.TransmissionDatatypes;
using NGA.Manager.Interfaces;
using Google.Protobuf;

namespace Torritix.DTM.Platinum.ClientRequestHandler
{
    /// <summary>
    /// Implements IPlatinum by turning each public call into a request on one of three injected
    /// handlers; the fields are read-only after construction, so the instance keeps no per-call
    /// state.
    /// </summary>
    public class Platinum : IPlatinum
    {
        /// <summary>
        /// Inclusive bounds for the proxy Port check in ApplyProxySettingsAsync, so 0 and 65535
        /// pass and -1 or 65536 throw.
        /// </summary>
        private const int MinProxyPort = 0;
        private const int MaxProxyPort = 65535;
        /// <summary>
        /// Domain id for event transmissions when the caller's ClientAppId differs from
        /// _sampleAppId; the next constant is used when they are equal.
        /// </summary>
        private const int ClientEventDomainId = 2000;
        private const int SampleClientEventDomainId = 21000;
        /// <summary>
        /// Domain id for log file uploads when the caller's ClientAppId differs from _sampleAppId;
        /// the next constant is used when they are equal.
        /// </summary>
        private const int ClientFileUploadDomainId = 2100;
        private const int SampleClientFileUploadDomainId = 21001;

        /// <summary>
        /// Receives every event payload, through TransmitInternalAsync only.
        /// </summary>
        private readonly Torritix.TechHub.Transmission.ITransmissionManager _transmissionManager;
        /// <summary>
        /// Used only by the two proxy methods.
        /// </summary>
        private readonly Torritix.TechHub.Transmission.IConfigurationRequestHandler
            _transmissionConfigurationRequestHandler;
        /// <summary>
        /// Used only by UploadTextLogFileHelperAsync for file uploads.
        /// </summary>
        private readonly Torritix.TechHub.Transmission.IClientRequestHandler _clientRequestHandler;
        private readonly IDtpLog _logger;
        private readonly NGA.Manager.Interfaces.ITelemetryConsent _telemetryConsent;
        /// <summary>
        /// Compared by value with platinumConfiguration.ClientInfo.ClientAppId to choose between
        /// the paired domain id constants above.
        /// </summary>
        private readonly ClientAppId _sampleAppId = new("{37c52535-10f2-4365-b610-cdc6dcacbaa9}");

        /// <summary>
        /// Provides access to various platinum services
        /// </summary>
        /// <param name="transmissionManager"></param>
        /// <param name="transmissionConfigurationRequestHandler"></param>
        /// <param name="clientRequestHandler"></param>
        /// <param name="telemetryConsent"></param>
        /// <param name="logger"></param>
        internal Platinum(Torritix.TechHub.Transmission.ITransmissionManager transmissionManager,
            Torritix.TechHub.Transmission.IConfigurationRequestHandler transmissionConfigurationRequestHandler,
            Torritix.TechHub.Transmission.IClientRequestHandler clientRequestHandler,
            NGA.Manager.Interfaces.ITelemetryConsent telemetryConsent,
            Torritix.TechHub.Sdk.Common.Utilities.Logging.IDtpLog logger)
        {
            // Dependencies are stored as given, with no null checks, and every later call uses
            // them directly.
            _transmissionManager = transmissionManager;
            _transmissionConfigurationRequestHandler = transmissionConfigurationRequestHandler;
            _clientRequestHandler = clientRequestHandler;
            _telemetryConsent = telemetryConsent;
            _logger = logger;
        }

        #region Public Methods
        /// <summary>
        /// Log event asynchronously
        /// </summary>
        /// <param name="platinumConfiguration"></param>
        /// <param name="eventTag"></param>
        /// <param name="dataClassificationId"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration,
            string eventTag, DataClassificationId dataClassificationId, CancellationToken ct = default)
        {
            // EV is set to null here, while the option-taking overload without a value reaches the
            // string overload and passes null as eventValue.
            return await TransmitPlatinumAsync(platinumConfiguration, new PlatinumEvent()
            {
                ETT = PlatinumEvent.Types.PlatinumEventType.Generic,
                ET = eventTag,
                EV = null
            }, dataClassificationId, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Log event asynchronously
        /// </summary>
        /// <param name="platinumConfiguration"></param>
        /// <param name="eventTag"></param>
        /// <param name="dataClassificationId"></param>
        /// <param name="transmissionOption"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration,
            string eventTag, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption,
            CancellationToken ct = default)
        {
            // The (string?) cast picks the string eventValue overload; a bare null would also
            // match the IEnumerable<KeyValuePair<string, string>> overload and make the call
            // ambiguous.
            return await LogEventAsync(platinumConfiguration, eventTag, (string?)null, dataClassificationId, transmissionOption,
                ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Log event asynchronously
        /// </summary>
        /// <param name="platinumConfiguration"></param>
        /// <param name="eventTag"></param>
        /// <param name="eventState"></param>
        /// <param name="dataClassificationId"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration,
            string eventTag, bool eventState, DataClassificationId dataClassificationId, CancellationToken ct = default)
        {
            // bool.ToString yields "True" or "False", so the event value is sent as that text.
            return await TransmitPlatinumAsync(platinumConfiguration,
                new PlatinumEvent() { ETT = PlatinumEvent.Types.PlatinumEventType.Generic, ET = eventTag, EV = eventState.ToString() },
                dataClassificationId, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Log event asynchronously
        /// </summary>
        /// <param name="platinumConfiguration"></param>
        /// <param name="eventTag"></param>
        /// <param name="eventState"></param>
        /// <param name="dataClassificationId"></param>
        /// <param name="transmissionOption"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration,
            string eventTag, bool eventState, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption,
            CancellationToken ct = default)
        {
            // Converts the flag to "True" or "False" and reuses the string overload that carries
            // transmission options.
            return await LogEventAsync(platinumConfiguration, eventTag, eventState.ToString(), dataClassificationId,
                transmissionOption, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Log event asynchronously
        /// </summary>
        /// <param name="platinumConfiguration"></param>
        /// <param name="eventTag"></param>
        /// <param name="eventValue"></param>
        /// <param name="dataClassificationId"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration,
            string eventTag, double eventValue, DataClassificationId dataClassificationId, CancellationToken ct = default)
        {
            // The double is formatted with the current culture, so 1.5 may be sent as "1.5" or
            // "1,5" depending on the thread's culture.
            return await TransmitPlatinumAsync(platinumConfiguration,
                new PlatinumEvent() { ETT = PlatinumEvent.Types.PlatinumEventType.Generic, ET = eventTag, EV = eventValue.ToString() },
                dataClassificationId, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Log event asynchronously
        /// </summary>
        /// <param name="platinumConfiguration"></param>
        /// <param name="eventTag"></param>
        /// <param name="eventValue"></param>
        /// <param name="dataClassificationId"></param>
        /// <param name="transmissionOption"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration,
            string eventTag, double eventValue, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption,
            CancellationToken ct = default)
        {
            // Same culture-dependent formatting as the overload above, then delegated to the
            // string overload that carries options.
            return await LogEventAsync(platinumConfiguration, eventTag, eventValue.ToString(), dataClassificationId,
                transmissionOption, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Log event asynchronously
        /// </summary>
        /// <param name="platinumConfiguration"></param>
        /// <param name="eventTag"></param>
        /// <param name="eventValue"></param>
        /// <param name="dataClassificationId"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration,
            string eventTag, string eventValue, DataClassificationId dataClassificationId, CancellationToken ct = default)
        {
            // The string value is stored unchanged; the tag is checked for emptiness later in
            // TransmitPlatinumAsync.
            return await TransmitPlatinumAsync(platinumConfiguration,
                new PlatinumEvent() { ETT = PlatinumEvent.Types.PlatinumEventType.Generic, ET = eventTag, EV = eventValue },
                dataClassificationId, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Log event asynchronously 
        /// </summary>
        /// <param name="platinumConfiguration"></param>
        /// <param name="eventTag"></param>
        /// <param name="eventValue"></param>
        /// <param name="dataClassificationId"></param>
        /// <param name="transmissionOption"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration,
            string eventTag, string eventValue, DataClassificationId dataClassificationId,
            TransmissionOptions transmissionOption,
            CancellationToken ct = default)
        {
            // Only this value overload passes caller options on; the others that take options
            // convert their value and reach it.
            return await TransmitPlatinumAsync(platinumConfiguration,
                new PlatinumEvent()
                    { ETT = PlatinumEvent.Types.PlatinumEventType.Generic, ET = eventTag, EV = eventValue },
                dataClassificationId, transmissionOption, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Log event asynchronously
        /// </summary>
        /// <param name="platinumConfiguration"></param>
        /// <param name="eventTag"></param>
        /// <param name="eventValue"></param>
        /// <param name="dataClassificationId"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration,
            string eventTag, IEnumerable<KeyValuePair<string, string>> eventValue, DataClassificationId dataClassificationId,
            CancellationToken ct = default)
        {
            // Passing null options lets AdjustTransmissionOptions start from
            // TransmissionOptions.None.
            return await LogEventHelperAsync(platinumConfiguration, eventTag, eventValue, dataClassificationId, null, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Log event asynchronously
        /// </summary>
        /// <param name="platinumConfiguration"></param>
        /// <param name="eventTag"></param>
        /// <param name="eventValue"></param>
        /// <param name="dataClassificationId"></param>
        /// <param name="transmissionOption"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration,
            string eventTag, IEnumerable<KeyValuePair<string, string>> eventValue, DataClassificationId dataClassificationId,
            TransmissionOptions transmissionOption, CancellationToken ct = default)
        {
            // Same helper as above, with the caller's options added before the consent-based flag
            // is applied.
            return await LogEventHelperAsync(platinumConfiguration, eventTag, eventValue, dataClassificationId,
                transmissionOption, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// One-time ping asynchronously
        /// </summary>
        /// <param name="platinumConfiguration"></param>
        /// <param name="dataClassificationId"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<TransmissionId> OneTimePingAsync(PlatinumConfiguration platinumConfiguration,
            DataClassificationId dataClassificationId, CancellationToken ct = default)
        {
            // A Ping event carries no tag or value; TransmitPlatinumAsync exempts Ping from the
            // empty-tag check.
            return await TransmitPlatinumAsync(platinumConfiguration,
                new PlatinumEvent() { ETT = PlatinumEvent.Types.PlatinumEventType.Ping }, dataClassificationId,
                ct).ConfigureAwait(false);
        }

        /// <summary>
        /// One-time ping asynchronously
        /// </summary>
        /// <param name="platinumConfiguration"></param>
        /// <param name="dataClassificationId"></param>
        /// <param name="transmissionOption"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<TransmissionId> OneTimePingAsync(PlatinumConfiguration platinumConfiguration,
            DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct = default)
        {
            // Same Ping event as above, with caller options merged in AdjustTransmissionOptions.
            return await TransmitPlatinumAsync(platinumConfiguration,
                new PlatinumEvent() { ETT = PlatinumEvent.Types.PlatinumEventType.Ping }, dataClassificationId,
                transmissionOption, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Heartbeat asynchronously
        /// </summary>
        /// <param name="platinumConfiguration"></param>
        /// <param name="dataClassificationId"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<TransmissionId> HeartbeatAsync(PlatinumConfiguration platinumConfiguration,
            DataClassificationId dataClassificationId, CancellationToken ct = default)
        {
            // Heartbeat events, like Ping, are exempt from the empty-tag check, so no ET is set.
            return await TransmitPlatinumAsync(platinumConfiguration,
                new PlatinumEvent() { ETT = PlatinumEvent.Types.PlatinumEventType.Heartbeat }, dataClassificationId,
                ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Heartbeat asynchronously
        /// </summary>
        /// <param name="platinumConfiguration"></param>
        /// <param name="dataClassificationId"></param>
        /// <param name="transmissionOption"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<TransmissionId> HeartbeatAsync(PlatinumConfiguration platinumConfiguration,
            DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct = default)
        {
            // Same Heartbeat event, with caller options merged in AdjustTransmissionOptions.
            return await TransmitPlatinumAsync(platinumConfiguration,
                new PlatinumEvent() { ETT = PlatinumEvent.Types.PlatinumEventType.Heartbeat }, dataClassificationId,
                transmissionOption, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Upload text log file asynchronously
        /// </summary>
        /// <param name="platinumConfiguration"></param>
        /// <param name="logFilePath"></param>
        /// <param name="customMetadata"></param>
        /// <param name="dataClassificationId"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<TransmissionId> UploadTextLogFileAsync(PlatinumConfiguration platinumConfiguration,
            string logFilePath, IEnumerable<KeyValuePair<string, string>> customMetadata,
            DataClassificationId dataClassificationId, CancellationToken ct = default)
        {
            // Passing null options lets AdjustTransmissionOptions start from
            // TransmissionOptions.None.
            return await UploadTextLogFileHelperAsync(platinumConfiguration, logFilePath, customMetadata,
                dataClassificationId, null, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Upload text log file asynchronously
        /// </summary>
        /// <param name="platinumConfiguration"></param>
        /// <param name="logFilePath"></param>
        /// <param name="customMetadata"></param>
        /// <param name="dataClassificationId"></param>
        /// <param name="transmissionOption"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public async Task<TransmissionId> UploadTextLogFileAsync(PlatinumConfiguration platinumConfiguration,
            string logFilePath, IEnumerable<KeyValuePair<string, string>> customMetadata,
            DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct = default)
        {
            // Caller options are merged with the consent-based flag in the helper.
            return await UploadTextLogFileHelperAsync(platinumConfiguration, logFilePath, customMetadata,
                dataClassificationId, transmissionOption, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Shares option adjustment and app-id domain selection with the event path, but sends the
        /// file through _clientRequestHandler.FileUploadAsync instead of building a PayloadUnit.
        /// </summary>
        private async Task<TransmissionId> UploadTextLogFileHelperAsync(
            PlatinumConfiguration platinumConfiguration,
            string logFilePath, IEnumerable<KeyValuePair<string, string>> customMetadata,
            DataClassificationId dataClassificationId, TransmissionOptions? transmissionOption,
            CancellationToken ct = default)
        {
            // Cancellation is checked before any work; platinumConfiguration is dereferenced below
            // without a null check of its own.
            ct.ThrowIfCancellationRequested();
            var selectedTransmissionOption = AdjustTransmissionOptions(platinumConfiguration, transmissionOption);
            // A caller whose ClientAppId equals _sampleAppId gets SampleClientFileUploadDomainId
            // (21001); any other gets ClientFileUploadDomainId (2100), with SimpleNetworkQueue
            // type, High priority and an empty byte array.
            var transmissionProperties = new TransmissionConfiguration(
                _sampleAppId != platinumConfiguration.ClientInfo.ClientAppId ? ClientFileUploadDomainId : SampleClientFileUploadDomainId, 
                (int)TransmissionType.SimpleNetworkQueue, dataClassificationId, Priority.High, Array.Empty<byte>(), selectedTransmissionOption);

            // The TransmissionId returned by the handler is passed back to the caller unchanged.
            var transmissionId = await _clientRequestHandler.FileUploadAsync(logFilePath, platinumConfiguration.ClientInfo,
                    transmissionProperties, customMetadata, null, ct)
                .ConfigureAwait(false);

            return transmissionId;
        }

        /// <summary>
        /// Apply the proxy settings to be used for all transmissions.
        /// Multiple calls can be used to update the settings.
        /// </summary>
        /// <param name="platinumConfiguration"></param>
        /// <param name="proxySettings"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        /// <exception cref="OperationCanceledException"></exception>
        public async Task ApplyProxySettingsAsync(PlatinumConfiguration platinumConfiguration,
            Torritix.TechHub.Common.PluginInterfaces.Transmission.NetworkProxySettings proxySettings, CancellationToken ct)
        {
            // Cancellation is checked first, so a cancelled token throws
            // OperationCanceledException even when the arguments are invalid.
            ct.ThrowIfCancellationRequested();
            // platinumConfiguration must be non-null even though only proxySettings is forwarded.
            ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));
            ArgumentNullException.ThrowIfNull(proxySettings, nameof(proxySettings));
            // Null or empty Host throws ArgumentException; whitespace-only text passes this check.
            ArgumentException.ThrowIfNullOrEmpty(proxySettings.Host, "proxySettings.Host");
            // Example: Port 8080 passes, Port 70000 or -1 throws ArgumentOutOfRangeException
            // carrying the rejected value.
            if (proxySettings.Port is < MinProxyPort or > MaxProxyPort)
            {
                throw new ArgumentOutOfRangeException("proxySettings.Port", proxySettings.Port,
                    $"The ProxyPort must be between {MinProxyPort} and {MaxProxyPort} included.");
            }

            // Settings are forwarded as given; calling again replaces them, as the summary states.
            await _transmissionConfigurationRequestHandler.ApplyProxySettingsAsync(proxySettings, ct)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Reset all proxy settings
        /// </summary>
        /// <param name="platinumConfiguration"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="OperationCanceledException"></exception>
        public async Task ResetProxySettingsAsync(PlatinumConfiguration platinumConfiguration,
            CancellationToken ct)
        {
            // Cancellation is checked before the null check, matching ApplyProxySettingsAsync.
            ct.ThrowIfCancellationRequested();
            ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));

            // The reset is delegated without arguments other than the token.
            await _transmissionConfigurationRequestHandler.ResetProxySettingsAsync(ct).ConfigureAwait(false);
        }
        #endregion

        /// <summary>
        /// Builds an EventColl event whose map EVC holds the pairs, then sends it through the
        /// option-taking TransmitPlatinumAsync.
        /// </summary>
        private async Task<TransmissionId> LogEventHelperAsync(PlatinumConfiguration platinumConfiguration,
            string eventTag, IEnumerable<KeyValuePair<string, string>> eventValue,
            DataClassificationId dataClassificationId, TransmissionOptions? transmissionOption,
            CancellationToken ct = default)
        {
            // Null, an empty sequence, or any pair with a null or empty key throws
            // ArgumentException; the sequence is enumerated up to three times here and in the loop
            // below, so it must yield the same items each time.
            if (eventValue == null || !eventValue.Any() || eventValue.Any(x => string.IsNullOrEmpty(x.Key)))
            {
                throw new ArgumentException("Event value cannot be empty", nameof(eventValue));
            }

            // The tag is not checked here; TransmitPlatinumAsync rejects an empty tag because
            // EventColl is not Ping or Heartbeat.
            var platinumEvent = new PlatinumEvent()
            { 
                ETT = PlatinumEvent.Types.PlatinumEventType.EventColl,
                ET = eventTag
            };
            foreach (var eventData in eventValue)
            {
                // Indexer assignment lets a repeated key overwrite: pairs ("a","1") then ("a","2")
                // leave EVC["a"] = "2".
                platinumEvent.EVC[eventData.Key] = eventData.Value;
            }

            return await TransmitPlatinumAsync(platinumConfiguration, platinumEvent, dataClassificationId,
                transmissionOption, ct).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns the caller's flags, never removing any, plus TelemetryFilter unless unified
        /// consent is enforced.
        /// </summary>
        private TransmissionOptions AdjustTransmissionOptions(PlatinumConfiguration platinumConfiguration, TransmissionOptions? transmissionOptions)
        {
            // A missing InitializationOptions counts as not enforcing unified consent.
            var enforceUnifiedConsent = platinumConfiguration.InitializationOptions != null &&
                                        platinumConfiguration.InitializationOptions.EnforceUnifiedConsent;

            // Null options start from None, so the result is never null.
            var selectedTransmissionOption = transmissionOptions ?? TransmissionOptions.None;

            // Example: null options with no InitializationOptions give TelemetryFilter; null
            // options with EnforceUnifiedConsent true give None.
            if (!enforceUnifiedConsent)
            {
                selectedTransmissionOption |= TransmissionOptions.TelemetryFilter;
            }

            return selectedTransmissionOption;

        }

        /// <summary>
        /// Convenience overload that forwards with null options.
        /// </summary>
        private async Task<TransmissionId> TransmitPlatinumAsync(PlatinumConfiguration platinumConfiguration,
            PlatinumEvent eventData, DataClassificationId dataClassificationId, CancellationToken ct = default)
        {
            return await TransmitPlatinumAsync(platinumConfiguration, eventData, dataClassificationId, null, ct)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Central event path: validates inputs, adjusts options, checks the tag, wraps the
        /// serialized event in one CollectionDatatypeItem inside one PayloadUnit, and transmits it.
        /// </summary>
        private async Task<TransmissionId> TransmitPlatinumAsync(PlatinumConfiguration platinumConfiguration,
            PlatinumEvent eventData, DataClassificationId dataClassificationId, TransmissionOptions? transmissionOption,
            CancellationToken ct = default)
        {
            // Null checks run before the cancellation check here, the reverse of the proxy
            // methods.
            ArgumentNullException.ThrowIfNull(platinumConfiguration, nameof(platinumConfiguration));
            ArgumentNullException.ThrowIfNull(eventData, nameof(eventData));
            ct.ThrowIfCancellationRequested();
            // Options are adjusted before the tag check, so an empty tag still throws after this
            // step runs.
            var selectedTransmissionOption = AdjustTransmissionOptions(platinumConfiguration, transmissionOption);

            // Every event type except Ping and Heartbeat needs a non-empty ET; an empty tag on
            // Generic or EventColl throws ArgumentException naming eventData.
            if (eventData.ETT != PlatinumEvent.Types.PlatinumEventType.Ping &&
                eventData.ETT != PlatinumEvent.Types.PlatinumEventType.Heartbeat &&
                string.IsNullOrEmpty(eventData.ET))
            {
                throw new ArgumentException("Event tag cannot be empty", nameof(eventData));
            }

            // The item holds the protobuf bytes of the whole event; PluginVersion must parse as a
            // Version string or the Version constructor throws, and the timestamp is taken when
            // the item is built.
            var coll = new CollectionDatatypeItem
            {
                SerializedBlob = eventData.ToByteArray(), //Send serialized Platinum event data
                PluginId = platinumConfiguration.PluginId,
                PluginVersion = new Version(platinumConfiguration.PluginVersion),
                Timestamp = DateTimeOffset.UtcNow,
                ItemId = PlatinumEvent.ItemId,
                CollectionId = PlatinumEvent.CollectionId,
                Interval = TimeSpan.Zero 
            };

            // The DatatypeId comes from the event's own Metadata and is assumed non-null by the !
            // operator; the unit is marked Success and holds just the one item.
            var payloadUnit = new PayloadUnit(eventData.Metadata.DatatypeId!, [coll])
            {
                Status = new PayloadUnit.Success(),
            };

            // Caller's ClientAppId differing from _sampleAppId selects ClientEventDomainId (2000);
            // equal selects SampleClientEventDomainId (21000).
            var transmissionConfiguration = new TransmissionConfiguration(platinumConfiguration.ClientInfo.ClientAppId != _sampleAppId
                    ? ClientEventDomainId 
                    : SampleClientEventDomainId,
                (int)TransmissionType.SimpleNetworkQueue,
                dataClassificationId,
                Priority.High,
                Array.Empty<byte>(), selectedTransmissionOption);

            // The payload is sent with no custom payload metadata, and the resulting
            // TransmissionId travels back unchanged to the public method.
            var transmissionId = await TransmitInternalAsync([payloadUnit], platinumConfiguration,
                transmissionConfiguration, null, selectedTransmissionOption, ct).ConfigureAwait(false);

            return transmissionId;
        }

        /// <summary>
        /// Wraps the payload units with the client info and configuration into one TransmissionData
        /// and passes it to the transmission manager.
        /// </summary>
        private async Task<TransmissionId> TransmitInternalAsync(IEnumerable<PayloadUnit> payloadUnits,
            PlatinumConfiguration platinumConfiguration, TransmissionConfiguration configuration,
            Dictionary<string, string>? customPayloadMetadata, TransmissionOptions selectedTransmissionOption,
            CancellationToken ct)
        {
            // customPayloadMetadata may be null; the only caller here passes null.
            var data = new TechHub.Common.TransmissionData(platinumConfiguration.ClientInfo, configuration,
                payloadUnits, customPayloadMetadata);
            // The manager's TransmissionId is returned as is, and cancellation is left to the
            // manager through ct.
            return await _transmissionManager.TransmitDataAsync(data, ct).ConfigureAwait(false);
        }
    }
}
