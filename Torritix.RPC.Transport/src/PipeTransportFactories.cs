using System.IO.Pipes;
using Torritix.Client.Framework.Common;
using Torritix.RPC.Transport.Interfaces;

namespace Torritix.RPC.Transport
{
    /// <summary>
    /// Creates the pipe servers of an agent, on its elevated and unelevated pipe names, and the client
    /// pipes that it opens to other agents.
    /// </summary>
    public class PipeTransportFactories : IServerTransportFactory, IClientTransportFactory
    {
        private readonly ILog _log;
        private readonly PipeSecuritySettings _elevatedSettings;
        private readonly string _elevatedPipeName;
        private readonly PipeSecuritySettings _unelevatedSettings;
        private readonly string _unelevatedPipeName;

        public PipeTransportFactories(ILog log, PipeSecuritySettings elevatedSettings, string elevatedPipeName,
            PipeSecuritySettings unelevatedSettings, string unelevatedPipeName, bool enableRpcLogs)
        {
            _log = log;
            _elevatedSettings = elevatedSettings;
            _elevatedPipeName = elevatedPipeName;
            _unelevatedSettings = unelevatedSettings;
            _unelevatedPipeName = unelevatedPipeName;
            EnableRpcLogs = enableRpcLogs;
        }

        /// <summary>
        /// Whether the RPC connections over these pipes log each message.
        /// </summary>
        public bool EnableRpcLogs { get; }

        public IServerTransportStreamController CreateRPMMServerStreamProvider(bool elevated) =>
            elevated
                ? new PipeServer(_elevatedPipeName, _elevatedSettings, _log)
                : new PipeServer(_unelevatedPipeName, _unelevatedSettings, _log);

        public async Task<IFullDuplex> ConnectAsync(string pipeName, TimeSpan timeout, CancellationToken cancellationToken)
        {
            var pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
            try
            {
                await pipe.ConnectAsync(timeout, cancellationToken).ConfigureAwait(false);
                return new PipeTransportStream(pipe);
            }
            catch
            {
                pipe.Dispose();
                throw;
            }
        }
    }
}
