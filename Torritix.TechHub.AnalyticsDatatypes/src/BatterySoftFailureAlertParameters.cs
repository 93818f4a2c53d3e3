using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.TechHub.AnalyticsDatatypes
{
    /// <summary>
    /// Contains the parameters supplied to the BatterySoftFailureAlert class constructor
    /// </summary>
    public record struct BatterySoftFailureAlertParameters() : IAlertParameters
    {
    }
}
