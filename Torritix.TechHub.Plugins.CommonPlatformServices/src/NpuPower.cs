using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

/// <summary>
/// Reads NPU energy from the IPF tree under the Platform.NPU.Power domain.
/// </summary>
public class NpuPower : INpuPower
{
    private readonly IIntelIpfClient _ipfClient;
    private readonly IDtpLog _log;

    // IPF tree node path - NpuPower Platform Agent
    private const string IpfNpuPowerDomain = "Platform.NPU.Power";

    /// <summary>
    /// Initializes a new instance of the <see cref="NpuPower"/> class.
    /// </summary>
    /// <param name="ipfClient">The IPF client to use.</param>
    /// <param name="log">The logger to use.</param>
    public NpuPower(IIntelIpfClient ipfClient, IDtpLog log)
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
        => $"{IpfNpuPowerDomain}.{name}";

    /// <summary>
    /// Gets the Energy.
    /// </summary>
    /// <returns>Current Energy value or null.</returns>
    public double? GetEnergy() => _ipfClient?.GetValue<double>(Path("Energy"), true, _log);
}
