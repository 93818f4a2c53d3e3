using System.Diagnostics;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using Torritix.Client.Framework.Common;
using Torritix.RPC.Transport.Interfaces;

namespace Torritix.RPC.Transport
{
    /// <summary>
    /// Listens on a named pipe (a Unix domain socket off Windows) and raises
    /// <see cref="NewConnectionEvent"/> with each client that connects, until it is disposed.
    /// </summary>
    public class PipeServer : IServerTransportStreamController, IPipeServer
    {
        private readonly PipeSecuritySettings _securitySettings;
        private readonly ILog _log;
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        private int _connections;

        public PipeServer(string pipeName, PipeSecuritySettings securitySettings, ILog log)
        {
            PipeName = pipeName;
            _securitySettings = securitySettings;
            _log = log;
        }

        public event EventHandler<ConnectionInfo> NewConnectionEvent;

        public string PipeName { get; }

        public bool IsDisposed { get; private set; }

        public void Start()
        {
            _ = Task.Run(ListenAsync);
        }

        private async Task ListenAsync()
        {
            while (!_stop.IsCancellationRequested)
            {
                NamedPipeServerStream pipe = null;
                try
                {
                    pipe = CreatePipe();
                    await pipe.WaitForConnectionAsync(_stop.Token).ConfigureAwait(false);
                    var context = new PipeTransportContext
                    {
                        ClientIdentifier = $"{PipeName}#{Interlocked.Increment(ref _connections)}",
                        ProcessId = ClientProcessId(pipe),
                    };
                    _log?.Trace($"{nameof(PipeServer)} {PipeName}: client {context.ClientIdentifier} connected");
                    NewConnectionEvent?.Invoke(this, new ConnectionInfo(new PipeTransportStream(pipe), context));
                }
                catch (OperationCanceledException)
                {
                    pipe?.Dispose();
                    return;
                }
                catch (Exception e)
                {
                    pipe?.Dispose();
                    _log?.Error(e, $"{nameof(PipeServer)} {PipeName}: accepting a client failed");
                    await Task.Delay(TimeSpan.FromSeconds(1)).ConfigureAwait(false);
                }
            }
        }

        private NamedPipeServerStream CreatePipe()
        {
            if (OperatingSystem.IsWindows() && _securitySettings?.PipeSecurity != null)
            {
                return NamedPipeServerStreamAcl.Create(PipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances,
                    PipeTransmissionMode.Byte, PipeOptions.Asynchronous, 0, 0, _securitySettings.PipeSecurity);
            }

            return new NamedPipeServerStream(PipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances,
                PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
        }

        private static int? ClientProcessId(NamedPipeServerStream pipe)
        {
            if (OperatingSystem.IsWindows() && GetNamedPipeClientProcessId(pipe.SafePipeHandle.DangerousGetHandle(), out var processId))
            {
                return (int)processId;
            }

            return null;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetNamedPipeClientProcessId(IntPtr pipe, out uint clientProcessId);

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            IsDisposed = true;
            _stop.Cancel();
            _stop.Dispose();
        }
    }
}
