using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;

namespace Torritix.TechHub.Transmission
{
    public interface IConfigurationRequestHandler
    {
        /// <summary>
        /// Resets the service's proxy settings; callers pass a token to cancel the reset.
        /// </summary>
        Task ResetProxySettingsAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Applies the given proxy settings to the service's transmissions.
        /// </summary>
        Task ApplyProxySettingsAsync(NetworkProxySettings proxySettings, CancellationToken cancellationToken);

        /// <summary>
        /// The transmission privacy mode of the agent.
        /// </summary>
        Task<TransmissionPrivacyMode> GetTransmissionPrivacyModeAsync(CancellationToken ct);
    }
}
