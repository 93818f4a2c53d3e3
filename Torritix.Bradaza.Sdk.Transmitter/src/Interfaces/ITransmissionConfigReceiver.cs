using Torritix.Bradaza.Sdk.Transmitter.Common.Entities;
using Torritix.Bradaza.Sdk.Transmitter.Common.Metadata;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.Bradaza.Sdk.Transmitter.Interfaces
{
    /// <summary>
    /// The transmission configuration receiver interface.
    /// </summary>
    public interface ITransmissionConfigReceiver
    {
        /// <summary>
        /// Retrieve the transmission config from the server asynchronous.
        /// </summary>
        /// <param name="clientConfiguration">The client configuration.</param>
        /// <param name="token">The client access token.</param>
        /// <param name="appProfile">The client info to register if not already done.</param>
        /// <param name="eventProfile">The client L3 librray profile</param>
        /// <param name="cancellationToken">Cancellation token to cancel a request.</param>
        /// <param name="forceRefresh">Optioal incauldCache Set to true if Force Refresh Is Required</param>
        /// <returns><see cref="TransmissionConfigInfoResult"/> depending upon the sucess of http request result.</returns>
        Task<TransmissionConfigInfoResult> LoadTransmissionConfigAsync(ClientConfiguration clientConfiguration,
                                                                       string token,
                                                                       ApplicationProfile appProfile,
                                                                       EventProfile eventProfile,
                                                                       CancellationToken cancellationToken, ProxySettings clientProxy = null, bool forceRefresh = false);
    }
}
