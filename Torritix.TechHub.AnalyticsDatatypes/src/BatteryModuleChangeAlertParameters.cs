using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.TechHub.AnalyticsDatatypes
{
    /// <summary>
    /// Contains the parameters supplied to the BatteryModuleChangeAlert class constructor
    /// </summary>
    public record struct BatteryModuleChangeAlertParameters() : IAlertParameters
    {
    }
}
