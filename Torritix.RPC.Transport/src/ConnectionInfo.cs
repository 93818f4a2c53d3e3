using Torritix.RPC.Transport.Interfaces;

namespace Torritix.RPC.Transport
{
    /// <summary>
    /// One accepted connection: its stream and what the transport knows of the client.
    /// </summary>
    public class ConnectionInfo
    {
        public ConnectionInfo(ITransportStream stream, ITransportContext transportContext)
        {
            Stream = stream;
            TransportContext = transportContext;
        }

        public ITransportStream Stream { get; }

        public ITransportContext TransportContext { get; }
    }
}
