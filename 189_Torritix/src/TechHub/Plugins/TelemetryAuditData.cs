using Torritix.TechHub.Telemetry.DataProcessing.Common;
using Torritix.TechHub.Telemetry.TransmittedData.Common;
using TorritixTechHub.Common;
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
