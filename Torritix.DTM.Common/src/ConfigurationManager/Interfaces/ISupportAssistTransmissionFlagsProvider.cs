namespace Torritix.DTM.ConfigurationManager.Interfaces;

/// <summary>
/// Whether midnight and realtime transmission are enabled; the configuration manager publishes it.
/// </summary>
public interface ISupportAssistTransmissionFlagsProvider
{
    Task<bool> IsMidnightTransmissionEnabledAsync(CancellationToken ct = default);

    Task<bool> IsRealtimeTransmissionEnabledAsync(CancellationToken ct = default);
}
