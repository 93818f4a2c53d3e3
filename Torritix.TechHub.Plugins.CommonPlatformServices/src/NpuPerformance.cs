using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

/// <summary>
/// Represents an NPU Performance implementation.
/// </summary>
public class NpuPerformance : INpuPerformance
{
    /// <summary>
    /// May be null; each getter then returns null instead of throwing.
    /// </summary>
    private readonly IIntelIpfClient _ipfClient;
    private readonly IDtpLog _log;

    // IPF tree node path - NpuPerformance Platform Agent
    private const string IpfNpuPerformanceDomain = "Platform.NPU.Performance";

    /// <summary>
    /// Initializes a new instance of the <see cref="NpuPerformance"/> class.
    /// </summary>
    /// <param name="ipfClient">The IPF client to use.</param>
    /// <param name="log">The logger to use.</param>
    public NpuPerformance(IIntelIpfClient ipfClient, IDtpLog log)
    {
        // No null check here, because the getter handles a null client.
        _ipfClient = ipfClient;
        _log = log;
    }

    /// <summary>
    /// Helper method to construct an IPF Tree node path.
    /// </summary>
    /// <param name="name">The path to append to the generic path.</param>
    /// <returns>A string containing the complete IPF tree node path.</returns>
    private static string Path(string name)
        => $"{IpfNpuPerformanceDomain}.{name}";

    /// <summary>
    /// Gets the Actual Frequency.
    /// </summary>
    /// <returns>Current Actual Frequency value or null.</returns>
    public double? GetActualFrequency() => _ipfClient?.GetValue<double>(Path("Frequency.ActualFrequency"), true, _log);
}
