using Torritix.RPC.Transport.Interfaces;

namespace Torritix.RPC.Transport
{
    /// <summary>
    /// Creates the servers of the remote plugin manager, one for elevated and one for unelevated clients.
    /// </summary>
    public interface IServerTransportFactory
    {
        IServerTransportStreamController CreateRPMMServerStreamProvider(bool elevated);
    }
}
