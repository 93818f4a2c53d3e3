using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.TechHub.AnalyticsDatatypes
{
    /// <summary>
    /// Contains the parameters supplied to the BiosLedBiosLogAlert class constructor
    /// </summary>
    public record struct BiosLedBiosLogAlertParameters() : IAlertParameters
    {
    }
}
