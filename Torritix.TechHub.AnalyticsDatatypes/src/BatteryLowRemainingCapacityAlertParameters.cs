using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.TechHub.AnalyticsDatatypes
{
    /// <summary>
    /// Contains the parameters supplied to the BatteryLowRemainingCapacityAlert class constructor
    /// </summary>
    /// <param name="DesignCapabilityMinimumPercentage">Share of the design capacity, in percent, under which the full charge capacity raises the alert</param>
    public record struct BatteryLowRemainingCapacityAlertParameters(int DesignCapabilityMinimumPercentage) : IAlertParameters
    {
    }
}
