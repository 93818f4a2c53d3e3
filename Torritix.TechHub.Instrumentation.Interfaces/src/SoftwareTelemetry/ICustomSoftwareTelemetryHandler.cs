using Torritix.TechHub.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Instrumentation.SoftwareTelemetry;

/// <summary>
/// Lets a client software telemetry plugin emit custom events to the TechHub remote services,
/// either on their own or together with an associated file. The eventTimestamp parameter is taken
/// separately from the event value, so the caller decides which time is recorded for the event.
/// </summary>
public interface ICustomSoftwareTelemetryHandler
{
    /// <summary>
    ///     To be called by an client software telemetry plugin to emit a custom
    ///     software telemetry
    /// </summary>
    /// <param name="clientAppId">
    ///     The client application ID of the software that is emitting software
    ///     telemetry
    /// </param>
    /// <param name="eventValue">
    ///     The custom software telemetry value that is to be emitted to the
    ///     TechHub remote services.
    /// </param>
    /// <param name="ct">
    ///     Cancellation token that can be used for canceling execution.
    /// </param>
    public Task EmitCustomSoftwareTelemetryEventAsync(
        ClientAppId clientAppId,
        DateTimeOffset eventTimestamp,
        CustomSoftwareTelemetryEvent eventValue,
        CancellationToken ct = default
    );

    /// <summary>
    ///     To be called by an client software telemetry plugin to emit a custom
    ///     software telemetry
    /// </summary>
    /// <param name="clientAppId">
    ///     The client application ID of the software that is emitting software
    ///     telemetry
    /// </param>
    /// <param name="eventValue">
    ///     The custom software telemetry value that is to be emitted to the
    ///     TechHub remote services.
    /// </param>
    /// <param name="associatedFile">
    ///     An optional associated file that is to be sent along with the
    ///     telemetry.
    /// </param>
    /// <param name="ct">
    ///     Cancellation token that can be used for canceling execution.
    /// </param>
    public Task EmitCustomSoftwareTelemetryEventAsync(
        ClientAppId clientAppId,
        DateTimeOffset eventTimestamp,
        CustomSoftwareTelemetryEvent eventValue,
        AssociatedFile associatedFile,
        CancellationToken ct = default
    );
}
