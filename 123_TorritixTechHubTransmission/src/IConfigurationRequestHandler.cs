using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Transmission
{
    public interface IConfigurationRequestHandler
    {
        /// <summary>
        /// Resets the service's proxy settings; callers pass a token to cancel the reset.
        /// </summary>
        Task ResetProxySettingsAsync(CancellationToken cancellationToken);
    }
}
