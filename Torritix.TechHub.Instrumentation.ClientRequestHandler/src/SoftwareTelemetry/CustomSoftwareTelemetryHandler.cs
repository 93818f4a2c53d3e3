/*
 * Turns a custom software telemetry event into an ad hoc collection record and hands it to the
 * collection manager under the calling client's id. Both overloads follow the same order: check
 * for cancellation, validate, build the record from the timestamp and event, then await the
 * recording. The second overload also carries an associated file through validation and into the
 * record. An exception from any step ends the call before later steps run, so an event whose
 * validation throws is never recorded.
 */
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Common.SoftwareTelemetry.CustomEvents;
using Torritix.TechHub.Common.AdHocCollection;
using Torritix.TechHub.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System.Threading;
using System.Threading.Tasks;
using System;

namespace Torritix.TechHub.Instrumentation.SoftwareTelemetry
{
    /// <summary>
    /// Handles the emission of custom events.
    /// </summary>
    public class CustomSoftwareTelemetryHandler : ICustomSoftwareTelemetryHandler
    {
        public const string LogId = "CustomSoftwareTelemetryHandler";

        /// <summary>
        /// The application logger.
        /// </summary>
        private readonly IDtpLog _logger;

        /// <summary>
        /// The event schema validator.
        /// </summary>
        private readonly IEventValidator _eventValidator;

        /// <summary>
        /// The ad hoc collection manager.
        /// </summary>
        private readonly ICollectionManager _collectionManager;
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public CustomSoftwareTelemetryHandler(
            IDtpLog logger,
            IEventValidator eventValidator,
            ICollectionManager collectionManager)
        {
            // Each dependency is checked once here, so the emit methods use the fields without
            // null checks. A null argument fails construction with ArgumentNullException naming
            // that parameter.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _eventValidator = eventValidator ?? throw new ArgumentNullException(nameof(eventValidator));
            _collectionManager = collectionManager ?? throw new ArgumentNullException(nameof(collectionManager));

            _logger.Trace("Initialized.");
        }

        /// <summary>
        /// <inheritdoc cref="ICustomSoftwareTelemetryHandler.EmitCustomSoftwareTelemetryEventAsync"/>
        /// </summary>
        public async Task EmitCustomSoftwareTelemetryEventAsync(
            ClientAppId clientAppId,
            DateTimeOffset eventTimestamp,
            CustomSoftwareTelemetryEvent eventValue,
            CancellationToken ct = default)
        {
            // Reading eventValue's type here means a null event throws NullReferenceException
            // before the cancellation check or validation.
            _logger.Trace($"Emitting event: {eventValue.GetType().Name} at {eventTimestamp}.");

            // throw an exception immediately if the operation has been requested to cancel.
            ct.ThrowIfCancellationRequested();

            // Cancellation is only polled before this point. From here on the token reaches only
            // the collection manager, so it does not interrupt validation.
            _eventValidator.Validate(eventValue);
            _logger.Trace("Event validated successfully.");
         
            var eventRecord = new AdHocCollectionDatatypeRecord(eventTimestamp, eventValue);

            _logger.Trace($"Recording event for client {clientAppId}.");
            // ConfigureAwait(false) lets the continuation run without the captured synchronization
            // context. The Debug message below is written only if recording completes without
            // throwing.
            await _collectionManager.RecordAdHocCollectionDatatypeAsync(clientAppId, eventRecord, ct).ConfigureAwait(false);
            _logger.Debug("Event recorded successfully.");
        }

        /// <summary>
        /// <inheritdoc cref="ICustomSoftwareTelemetryHandler.EmitCustomSoftwareTelemetryEventAsync"/>
        /// </summary>
        public async Task EmitCustomSoftwareTelemetryEventAsync(
            ClientAppId clientAppId,
            DateTimeOffset eventTimestamp,
            CustomSoftwareTelemetryEvent eventValue,
            AssociatedFile associatedFile,
            CancellationToken ct = default)
        {
            _logger.Trace($"Emitting event with associated file: {eventValue.GetType().Name} at {eventTimestamp}.");

            // throw an exception immediately if the operation has been requested to cancel.
            ct.ThrowIfCancellationRequested();

            // The validator receives the event and file together, so both are checked before the
            // record that bundles them is created.
            _eventValidator.Validate(eventValue, associatedFile);
            _logger.Trace("Event and associated file validated successfully.");
         
            // Same record type as the single-event overload, with the file as a third argument so
            // it is stored alongside the timestamp and event.
            var eventRecord = new AdHocCollectionDatatypeRecord(eventTimestamp, eventValue, associatedFile);

            _logger.Trace($"Recording event with associated file for client {clientAppId}.");
            await _collectionManager.RecordAdHocCollectionDatatypeAsync(clientAppId, eventRecord, ct).ConfigureAwait(false);
            _logger.Debug("Event with associated file recorded successfully.");
        }
    }
}
