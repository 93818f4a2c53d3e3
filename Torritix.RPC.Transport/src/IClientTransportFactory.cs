using Torritix.RPC.Transport.Interfaces;

namespace Torritix.RPC.Transport
{
    /// <summary>
    /// Opens a client connection to another agent's pipe.
    /// </summary>
    public interface IClientTransportFactory
    {
        Task<IFullDuplex> ConnectAsync(string pipeName, TimeSpan timeout, CancellationToken cancellationToken);
    }
}
