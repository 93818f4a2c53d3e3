using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.TechHub.AnalyticsDatatypes
{
    /// <summary>
    /// Contains the parameters supplied to the BatterySerialNumberChangeAlert class constructor
    /// </summary>
    public record struct BatterySerialNumberChangeAlertParameters() : IAlertParameters
    {
    }
}
