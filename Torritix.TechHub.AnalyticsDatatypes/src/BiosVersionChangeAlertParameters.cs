using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.TechHub.AnalyticsDatatypes
{
    /// <summary>
    /// Contains the parameters supplied to the BiosVersionChangeAlert class constructor
    /// </summary>
    public record struct BiosVersionChangeAlertParameters() : IAlertParameters
    {
    }
}
