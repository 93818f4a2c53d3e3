using Torritix.TechHub.Metadata.Interfaces;

namespace Torritix.TechHub.AnalyticsDatatypes
{
    /// <summary>
    /// Contains the parameters supplied to the ApplicationCrashAlert class constructor
    /// </summary>
    public record struct ApplicationCrashAlertParameters() : IAlertParameters
    {
    }
}
