namespace Torritix.RPC.Transport.Interfaces
{
    /// <summary>
    /// A server that, once started, raises an event with each client connection it accepts.
    /// </summary>
    public interface IServerTransportStreamController : IDisposable
    {
        event EventHandler<ConnectionInfo> NewConnectionEvent;

        bool IsDisposed { get; }

        void Start();
    }
}
