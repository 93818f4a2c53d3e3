using Torritix.RPC.Transport.Interfaces;

namespace Torritix.RPC.Transport
{
    /// <summary>
    /// What a pipe server learnt of a client process.
    /// </summary>
    public class PipeTransportContext : IPipeTransportContext
    {
        public string ClientIdentifier { get; init; }

        public string ExecutablePath { get; init; }

        public int? ProcessId { get; init; }

        public int? SessionId { get; init; }
    }
}
