/*
 * Exposes NPU power and performance readers that all share one IPF client and log.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    public class IpfNpu : INpu
    {
        private IDtpLog _log;
        private IIntelIpfClient _ipfClient;
        public IpfNpu(IIntelIpfClient ipfClient, IDtpLog log)
        {
            _log = log;
            _ipfClient = ipfClient;
        }

        /// <summary>
        /// Each read of Power or Performance builds a new object; no instance is cached.
        /// </summary>
        public INpuPower Power => new NpuPower(_ipfClient, _log);

        public INpuPerformance Performance => new NpuPerformance(_ipfClient, _log);
    }
}
