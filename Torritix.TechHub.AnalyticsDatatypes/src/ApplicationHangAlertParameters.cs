using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.TechHub.AnalyticsDatatypes
{
    /// <summary>
    /// Contains the parameters supplied to the ApplicationHangAlert class constructor
    /// </summary>
    public record struct ApplicationHangAlertParameters() : IAlertParameters
    {
    }
}
