using Torritix.DTM.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.DTM.Platinum.ClientRequestHandler.Interfaces;

/// <summary>
/// Turns a client's telemetry events, pings, heartbeats and log files into queued transmissions;
/// each returns the transmission's id.
/// </summary>
public interface IPlatinum
{
    Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration, string eventTag, DataClassificationId dataClassificationId, CancellationToken ct = default);

    Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration, string eventTag, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct = default);

    Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration, string eventTag, bool eventState, DataClassificationId dataClassificationId, CancellationToken ct = default);

    Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration, string eventTag, bool eventState, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct = default);

    Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration, string eventTag, double eventValue, DataClassificationId dataClassificationId, CancellationToken ct = default);

    Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration, string eventTag, double eventValue, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct = default);

    Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration, string eventTag, string eventValue, DataClassificationId dataClassificationId, CancellationToken ct = default);

    Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration, string eventTag, string eventValue, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct = default);

    Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration, string eventTag, IEnumerable<KeyValuePair<string, string>> eventValue, DataClassificationId dataClassificationId, CancellationToken ct = default);

    Task<TransmissionId> LogEventAsync(PlatinumConfiguration platinumConfiguration, string eventTag, IEnumerable<KeyValuePair<string, string>> eventValue, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct = default);

    Task<TransmissionId> OneTimePingAsync(PlatinumConfiguration platinumConfiguration, DataClassificationId dataClassificationId, CancellationToken ct = default);

    Task<TransmissionId> OneTimePingAsync(PlatinumConfiguration platinumConfiguration, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct = default);

    Task<TransmissionId> HeartbeatAsync(PlatinumConfiguration platinumConfiguration, DataClassificationId dataClassificationId, CancellationToken ct = default);

    Task<TransmissionId> HeartbeatAsync(PlatinumConfiguration platinumConfiguration, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct = default);

    Task<TransmissionId> UploadTextLogFileAsync(PlatinumConfiguration platinumConfiguration, string logFilePath, IEnumerable<KeyValuePair<string, string>> customMetadata, DataClassificationId dataClassificationId, CancellationToken ct = default);

    Task<TransmissionId> UploadTextLogFileAsync(PlatinumConfiguration platinumConfiguration, string logFilePath, IEnumerable<KeyValuePair<string, string>> customMetadata, DataClassificationId dataClassificationId, TransmissionOptions transmissionOption, CancellationToken ct = default);
}
