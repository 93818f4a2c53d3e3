using System;
using System.Runtime.CompilerServices;
using Torritix.Client.Framework.Common;

namespace Torritix.ModelManagement.Framework.Utilities
{
    /// <summary>
    /// Traces the entry and the exit of a block to a plugin's log.
    /// </summary>
    public sealed class DebugEx
    {
        private readonly ILog _log;

        public DebugEx(ILog log) => _log = log;

        /// <summary>
        /// Traces "Entering method." now and "Exiting method." when the returned handle is disposed.
        /// </summary>
        public IDisposable TraceEntryAndExit([CallerMemberName] string method = null)
        {
            _log?.Trace($"Entering {method}.");
            return new Exit(() => _log?.Trace($"Exiting {method}."));
        }

        private sealed class Exit : IDisposable
        {
            private Action _onExit;

            public Exit(Action onExit) => _onExit = onExit;

            public void Dispose() => System.Threading.Interlocked.Exchange(ref _onExit, null)?.Invoke();
        }
    }
}
