namespace Torritix.RPC.Transport.Interfaces
{
    /// <summary>
    /// The stream of one transport connection.
    /// </summary>
    public interface ITransportStream
    {
        bool IsDuplex { get; }
    }
}
