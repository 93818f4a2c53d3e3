using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.TechHub.AnalyticsDatatypes
{
    /// <summary>
    /// Contains the parameters supplied to the BsodAlert class constructor
    /// </summary>
    public record struct BsodAlertParameters() : IAlertParameters
    {
    }

    /// <summary>
    /// Contains the parameters supplied to the CableStatusChangeAlert class constructor
    /// </summary>
    public record struct CableStatusChangeAlertParameters() : IAlertParameters
    {
    }

    /// <summary>
    /// Parameters for the cpu high activity alert
    /// </summary>
    /// <param name="HoursOnThreshold">upper limit for HoursOnLastMonth</param>
    /// <param name="Usage81To100InPctThreshold">upper limit for Usage81to100Pct</param>
    public record struct CpuHighActivityAlertParameters(float HoursOnThreshold,
                                                                      float Usage81To100InPctThreshold) : IAlertParameters
    { }

    /// <summary>
    /// Parameters for the cpu high temperature alert
    /// </summary>
    /// <param name="HoursOnThreshold">upper limit for HoursOnLastMonth</param>
    /// <param name="TemperatureAbove90CelsiusDegreesPctThreshold">upper limit for TemperatureAbove90CelsiusDegreesPct</param>
    public record struct CpuHighTemperatureAlertParameters(float HoursOnThreshold,
                                                                    float TemperatureAbove90CelsiusDegreesPctThreshold) : IAlertParameters
    { }
    /// <summary>
    /// Contains the parameters supplied to the DesktopFanFailureAlert class constructor
    /// </summary>
    public record struct DesktopFanFailureAlertParameters() : IAlertParameters
    {
    }

    /// <summary>
    /// Contains the parameters supplied to the EpsaScanFailureAlert class constructor
    /// </summary>
    public record struct EpsaScanFailureAlertParameters() : IAlertParameters
    {
    }

    /// <summary>
    /// Contains the parameters supplied to the FreefallEventAlert class constructor
    /// </summary>
    public record struct FreefallEventAlertParameters() : IAlertParameters
    {
    }

    /// <summary>
    /// Contains the parameters supplied to the FreefallIncidentAlert class constructor
    /// </summary>
    public record struct FreefallIncidentAlertParameters() : IAlertParameters
    {
    }

    /// <summary>
    /// Parameters for the high forced shut down alert
    /// </summary>
    /// <param name="ForcedShutDownThreshold">upper limit for ForcedShutDownCount</param>
    public record struct HighForcedShutDownAlertParameters(uint ForcedShutDownThreshold) : IAlertParameters
    { }

    /// <summary>
    /// Parameters for the high SMI duration alert
    /// </summary>
    /// <param name="OutlierFactor">upper limit for ratio SmiTimeAvg / SmiTimeMin</param>
    public record struct HighSmiDurationAlertParameters(double OutlierFactor) : IAlertParameters
    { }

    /// <summary>
    /// Contains the parameters supplied to the LanMacChangeAlert class constructor
    /// </summary>
    public record struct LanMacChangeAlertParameters() : IAlertParameters
    {
    }

    /// <summary>
    /// Contains the parameters supplied to the MemoryDimmChangeAlert class constructor
    /// </summary>
    public record struct MemoryDimmChangeAlertParameters() : IAlertParameters
    {
    }

    /// <summary>
    /// Contains the parameters supplied to the MemorySizeChangeAlert class constructor
    /// </summary>
    public record struct MemorySizeChangeAlertParameters() : IAlertParameters
    {
    }

    /// <summary>
    /// Contains the parameters supplied to the ModernStandbyAlert class constructor
    /// </summary>
    public record struct ModernStandbyAlertParameters() : IAlertParameters
    {
    }

    /// <summary>
    /// Contains the parameters supplied to the MotherboardChangeAlert class constructor
    /// </summary>
    public record struct MotherboardChangeAlertParameters() : IAlertParameters
    {
    }

    /// <summary>
    /// Contains the parameters supplied to the OperatingSystemChangeAlert class constructor
    /// </summary>
    public record struct OperatingSystemChangeAlertParameters() : IAlertParameters
    {
    }
}
