using Torritix.RPC.Transport.Interfaces;

namespace Torritix.RPC.Transport
{
    /// <summary>
    /// A connected pipe: one stream that both reads and writes.
    /// </summary>
    public class PipeTransportStream : IFullDuplex
    {
        public PipeTransportStream(Stream stream)
        {
            FullDuplexStream = stream;
        }

        public bool IsDuplex => true;

        public Stream FullDuplexStream { get; }
    }
}
