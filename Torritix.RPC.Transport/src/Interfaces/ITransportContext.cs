namespace Torritix.RPC.Transport.Interfaces
{
    /// <summary>
    /// What a transport knows of the client at the other end of a connection.
    /// </summary>
    public interface ITransportContext
    {
        string ClientIdentifier { get; }
    }
}
