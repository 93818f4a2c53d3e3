using System;
using System.Diagnostics;
using System.IO;

namespace Torritix.DCF.UA.Bradbury.API.Plugin
{
    /// <summary>
    /// The update framework's log for this plugin: its lines (the proxy's and the update client's) go to
    /// BradburySubAgent.log beside the program, once the default logger is made.
    /// </summary>
    internal sealed class BradburySubAgentLogger
    {
        private const string LogFileName = "BradburySubAgent.log";

        private static readonly Lazy<BradburySubAgentLogger> _Default = new Lazy<BradburySubAgentLogger>(() => new BradburySubAgentLogger(Path.Combine(AppContext.BaseDirectory, LogFileName)));

        private BradburySubAgentLogger(string path)
        {
            LogPath = path;
            Trace.Listeners.Add(new TextWriterTraceListener(path, nameof(BradburySubAgentLogger)));
            Trace.AutoFlush = true;
        }

        public string LogPath { get; }

        public static BradburySubAgentLogger Default() => _Default.Value;
    }
}
