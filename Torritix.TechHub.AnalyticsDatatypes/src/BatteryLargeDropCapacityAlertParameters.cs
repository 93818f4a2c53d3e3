using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.TechHub.AnalyticsDatatypes
{
    /// <summary>
    /// Contains the parameters supplied to the BatteryLargeDropCapacityAlert class constructor
    /// </summary>
    /// <param name="LargeDropInmAh">Drop of full charge capacity, in mAh, from which the alert is raised</param>
    public record struct BatteryLargeDropCapacityAlertParameters(int LargeDropInmAh) : IAlertParameters
    {
    }
}
