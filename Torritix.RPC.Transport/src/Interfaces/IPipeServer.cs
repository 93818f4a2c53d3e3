namespace Torritix.RPC.Transport.Interfaces
{
    /// <summary>
    /// A server that listens on a named pipe.
    /// </summary>
    public interface IPipeServer
    {
        string PipeName { get; }
    }
}
