using System;

namespace Torritix.Obviria.UpdateTelemetry.Telemetry
{
    /// <summary>
    /// Sends events to an external telemetry service.
    /// </summary>
    public interface ITelemetryProvider : IDisposable
    {
        void Send(TelemetryEvent telemetryEvent);
    }
}
