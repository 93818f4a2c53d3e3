/*
 * Each telemetry record reports its Type, and GetData<T> returns its payload as a T that must
 * derive from BaseControlVaultTelemetryData.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using System;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces
{
    public interface IControlVaultTelemetryData
    {
        ControlVaultTelemetryRecordType Type { get; }
        T GetData<T>() where T : BaseControlVaultTelemetryData;
    }

}
