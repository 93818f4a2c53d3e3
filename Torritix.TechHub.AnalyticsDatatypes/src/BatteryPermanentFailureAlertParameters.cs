using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.TechHub.AnalyticsDatatypes
{
    /// <summary>
    /// Contains the parameters supplied to the BatteryPermanentFailureAlert class constructor
    /// </summary>
    public record struct BatteryPermanentFailureAlertParameters() : IAlertParameters
    {
    }
}
