using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices
{
    /// <summary>
    /// Generic implementation of ISoc interface using IPF domains for Intel CPUs
    /// </summary>
    /// <remarks>
    /// Initializes a new instance of the IpfSoc class with the specified IPF client and logger.
    /// </remarks>
    /// <param name="ipfClient">The IPF client interface</param>
    /// <param name="log">Log handler</param>
    public class IpfSoc(IIntelIpfClient ipfClient, IDtpLog log) : ISoc
    {
        /// <summary>
        /// Stored once from the primary constructor and shared by every reader handed out below.
        /// </summary>
        private IIntelIpfClient _client = ipfClient;
        private IDtpLog _log = log;

        /// <inheritdoc/>
        public ISocPower SocPower => new IpfSocPower(0u, _client, _log, false);

        /// <inheritdoc/>
        public ISocStates SocStates => new SocStates(_client, _log);

        /// <inheritdoc/>
        public ISocThermal SocThermal => new IpfSocThermal(0u, _client, _log, false);
    }
}
