namespace Torritix.RPC.Transport.Interfaces
{
    /// <summary>
    /// What a pipe server knows of its client process; a value the platform does not report is null.
    /// </summary>
    public interface IPipeTransportContext : ITransportContext
    {
        string ExecutablePath { get; }

        int? ProcessId { get; }

        int? SessionId { get; }
    }
}
