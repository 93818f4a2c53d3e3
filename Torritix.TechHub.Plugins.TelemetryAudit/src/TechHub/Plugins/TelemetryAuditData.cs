using System;
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Structured telemetry audit data object as handled by this plugin.
    /// </summary>
    [Serializable]
    internal record TelemetryAuditData(DateTimeOffset TransmissionTimeStamp,IEnumerable<TelemetryPayloadUnit> PayloadUnits);
}
