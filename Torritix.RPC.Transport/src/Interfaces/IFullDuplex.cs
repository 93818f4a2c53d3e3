namespace Torritix.RPC.Transport.Interfaces
{
    /// <summary>
    /// A transport stream that reads and writes over one underlying stream.
    /// </summary>
    public interface IFullDuplex : ITransportStream
    {
        Stream FullDuplexStream { get; }
    }
}
