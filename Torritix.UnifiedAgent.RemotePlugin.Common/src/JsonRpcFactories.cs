using System.Diagnostics;
using StreamJsonRpc;
using Torritix.Client.Framework.Common;

namespace Torritix.UnifiedAgent.RemotePlugin.Common
{
    public static class JsonRpcFactories
    {
        /// <summary>
        /// A JSON-RPC connection over the stream, not yet listening; with traces on, each message is
        /// written to the log.
        /// </summary>
        public static JsonRpc CreateManagementRpc(Stream stream, ILog log, bool traceMessages)
        {
            var rpc = new JsonRpc(new HeaderDelimitedMessageHandler(stream, stream, new JsonMessageFormatter()));
            if (traceMessages && log != null)
            {
                rpc.TraceSource = new TraceSource(nameof(JsonRpc), SourceLevels.Verbose);
                rpc.TraceSource.Listeners.Add(new LogTraceListener(log));
            }

            return rpc;
        }

        private sealed class LogTraceListener : TraceListener
        {
            private readonly ILog _log;

            public LogTraceListener(ILog log)
            {
                _log = log;
            }

            public override void Write(string message) => _log.Trace(message);

            public override void WriteLine(string message) => _log.Trace(message);
        }
    }
}
