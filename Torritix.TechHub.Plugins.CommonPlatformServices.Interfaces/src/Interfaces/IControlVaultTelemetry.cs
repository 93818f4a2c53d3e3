/*
 * Declares control-vault telemetry: a support check, the vendor name and firmware version, calls
 * to start and stop logs, and a read that returns the records paired with a bool.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using System.Collections.Generic;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
   public interface IControlVaultTelemetry
    {
        // CV Telemetry Interface
        bool IsSupported();
        ControlVaultVendorName GetControlVaultVendorName();
        string GetControlVaultFirmwareVersion();

        void  StartTelemetryLogs();
        void StopTelemetryLogs();
        (List<ControlVaultTelemetryData>, bool) ReadTelemetryData();
    }

}
