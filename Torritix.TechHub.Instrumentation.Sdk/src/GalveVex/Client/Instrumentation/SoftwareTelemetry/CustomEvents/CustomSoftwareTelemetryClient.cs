/*
 * Turns a caller's custom telemetry event into the transmitted datatype and hands it to the
 * request handler. Each of the four overloads follows the same order: honour cancellation, reject
 * a null app id, validate the event, map it, and forward the mapped event with its timestamp. They
 * differ in whether a generic event carries typed data and whether a file travels with it. Only
 * the first overload logs failures before rethrowing; the others let exceptions propagate
 * unlogged.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Instrumentation.SoftwareTelemetry;

namespace Torritix.TechHub.Client.Instrumentation.SoftwareTelemetry.CustomEvents;

/// <summary>
/// Represents a client for emitting custom software telemetry events
/// </summary>
public class CustomSoftwareTelemetryClient : ICustomSoftwareTelemetryClient
{
    /// <summary>
    /// Log identifier
    /// </summary>
    public const string LogId = "CustSftTelCli";

    // Declared fields
    private readonly IDtpLog _logger;
    private readonly IEventValidator _eventValidator;
    private readonly IEventMapper _eventMapper;
    /// <summary>
    /// Performs the actual transmission once an event has been validated and mapped; it receives
    /// the app id, the timestamp and the mapped event.
    /// </summary>
    private readonly ICustomSoftwareTelemetryHandler _clientRequestHandler;

    /// <summary>
    /// Constructor for CustomSoftwareTelemetryClient
    /// </summary>
    /// <param name="logger">IDtpLog logger instance for logging purposes</param>
    /// <param name="eventValidator">The IEventValidator instance for validating events before emitting</param>
    /// <param name="eventMapper">The IEventMapper instance for mapping events to datatypes</param>
    /// <param name="clientRequestHandler">The ICustomSoftwareTelemetryHandler which contains the functionality necessary for transmitting an event</param>
    public CustomSoftwareTelemetryClient(IDtpLog logger, IEventValidator eventValidator, IEventMapper eventMapper, ICustomSoftwareTelemetryHandler clientRequestHandler)
    {
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        _eventValidator = eventValidator ?? throw new ArgumentNullException(nameof(eventValidator));
        _eventMapper = eventMapper ?? throw new ArgumentNullException(nameof(eventMapper));
        _clientRequestHandler = clientRequestHandler ?? throw new ArgumentNullException(nameof(clientRequestHandler));
    }

    /// <inheritdoc />
    public async Task EmitCustomSoftwareTelemetryEventAsync(ClientAppId clientAppId, CustomSoftwareTelemetryEvent eventValue, CancellationToken ct = default)
    {
        // Checked before any validation or mapping, so a cancelled call does no work and is not
        // logged by the catch below.
        ct.ThrowIfCancellationRequested();

        ArgumentNullException.ThrowIfNull(clientAppId, nameof(clientAppId));

        // The cancellation and app id checks sit outside this block, so only validation, mapping
        // and handler failures reach the logger.
        try
        {
            _eventValidator.Validate(eventValue);

            // A validation failure throws before this line, so mapping only ever sees events that
            // passed the validator.
            var operationalEvent =  _eventMapper.MapToDataType(eventValue);
            if (operationalEvent == null)
            {
                // A null mapping result is reported as InvalidCastException; the handler is never
                // called with a null event.
                throw new InvalidCastException($"Could not convert event to event data type");
            }

            // The timestamp travels as its own argument because the EventMapper shown does not
            // copy it into the mapped event. ConfigureAwait(false) means the rest of this method
            // does not resume on the caller's synchronization context.
            await _clientRequestHandler.EmitCustomSoftwareTelemetryEventAsync(clientAppId, eventValue.EventTimestamp, operationalEvent, ct).ConfigureAwait(continueOnCapturedContext: false);
        }
        catch (Exception ex)
        {
            _logger.Error(ex, "An exception has been encountered while trying to emit a custom software telemetry event.");
            // A bare throw rethrows the original exception with its stack trace intact, so callers
            // still see the real failure after it is logged.
            throw;
        }
    }

    /// <inheritdoc />
    public async Task EmitCustomSoftwareTelemetryEventAsync(ClientAppId clientAppId, CustomSoftwareTelemetryEvent eventValue, AssociatedFile associatedFile, CancellationToken ct = default)
    {
        // Unlike the overload above, this one has no try/catch, so any exception here reaches the
        // caller without being logged.
        ct.ThrowIfCancellationRequested();

        ArgumentNullException.ThrowIfNull(clientAppId, nameof(clientAppId));

        _eventValidator.Validate(eventValue);

        var operationalEvent = _eventMapper.MapToDataType(eventValue);
        if (operationalEvent == null)
        {
            throw new InvalidCastException($"Could not convert event to event data type");
        }

        // The associated file is forwarded unchecked; this method does not test it for null.
        await _clientRequestHandler.EmitCustomSoftwareTelemetryEventAsync(clientAppId, eventValue.EventTimestamp, operationalEvent, associatedFile, ct).ConfigureAwait(continueOnCapturedContext: false);
    }

    /// <inheritdoc />
    public async Task EmitCustomSoftwareTelemetryEventAsync<TEventDataType>(ClientAppId clientAppId, CustomSoftwareTelemetryEvent<TEventDataType> eventValue, CancellationToken ct = default) where TEventDataType : class
    {
        ct.ThrowIfCancellationRequested();
        ArgumentNullException.ThrowIfNull(clientAppId, nameof(clientAppId));

        // The generic event is a subclass of the non-generic one, so it passes the same validation
        // checks.
        _eventValidator.Validate(eventValue);

        // With the EventMapper shown, the generic mapping also serializes EventData to JSON and
        // leaves it null when there is no data.
        var operationalEvent = _eventMapper.MapToDataType(eventValue);
        if (operationalEvent == null)
        {
            throw new InvalidCastException($"Could not convert event to event data type");
        }

        await _clientRequestHandler.EmitCustomSoftwareTelemetryEventAsync(clientAppId, eventValue.EventTimestamp, operationalEvent, ct).ConfigureAwait(continueOnCapturedContext: false);
    }

    /// <inheritdoc />
    public async Task EmitCustomSoftwareTelemetryEventAsync<TEventDataType>(ClientAppId clientAppId, CustomSoftwareTelemetryEvent<TEventDataType> eventValue, AssociatedFile associatedFile,
        CancellationToken ct = default) where TEventDataType : class
    {
        ct.ThrowIfCancellationRequested();
        ArgumentNullException.ThrowIfNull(clientAppId, nameof(clientAppId));

        _eventValidator.Validate(eventValue);

        var operationalEvent = _eventMapper.MapToDataType(eventValue);
        if (operationalEvent == null)
        {
            throw new InvalidCastException($"Could not convert event to event data type");
        }

        // Same as the non-generic file overload, except that the mapped event may also carry
        // serialized event data.
        await _clientRequestHandler.EmitCustomSoftwareTelemetryEventAsync(clientAppId, eventValue.EventTimestamp, operationalEvent, associatedFile, ct).ConfigureAwait(continueOnCapturedContext: false);
    }
}
