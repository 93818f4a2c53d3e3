using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Security.Interfaces;

namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// Wraps a <see cref="Process"/>. A process meant for the active user's session is started there with
    /// that user's token (WTS and CreateProcessAsUser); any other is started as the caller.
    /// </summary>
    public sealed class ProcessWrapper : IProcessWrapper, IDisposable
    {
        private const uint CreateUnicodeEnvironment = 0x00000400;

        private readonly Process _process;
        private readonly ProcessModuleWrapperFactory _moduleFactory;
        private readonly bool _startInActiveUserSession;
        private readonly ILog _log;
        private Process _started;
        private EventHandler _exited;

        public ProcessWrapper(Process process, ProcessModuleWrapperFactory moduleFactory, bool startInActiveUserSession, ILog log)
        {
            _process = process ?? throw new ArgumentNullException(nameof(process));
            _moduleFactory = moduleFactory ?? new ProcessModuleWrapperFactory();
            _startInActiveUserSession = startInActiveUserSession;
            _log = log;
            _process.Exited += OnExited;
        }

        private Process Current => _started ?? _process;

        public int Id => Current.Id;

        public int SessionId => Current.SessionId;

        public bool HasExited => Current.HasExited;

        public int ExitCode => Current.ExitCode;

        /// <summary>
        /// Raised when the process exits; subscribing makes the process raise it.
        /// </summary>
        public event EventHandler Exited
        {
            add
            {
                _exited += value;
                Current.EnableRaisingEvents = true;
            }

            remove => _exited -= value;
        }

        public bool Start()
        {
            if (!_startInActiveUserSession)
            {
                return _process.Start();
            }

            var sessionId = WTSGetActiveConsoleSessionId();
            if (!WTSQueryUserToken(sessionId, out var token))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error(), $"No user token for session {sessionId}");
            }

            try
            {
                var startup = new StartupInfo { cb = Marshal.SizeOf<StartupInfo>(), lpDesktop = @"winsta0\default" };
                var fileName = _process.StartInfo.FileName;
                if (!CreateProcessAsUser(token, fileName, $"\"{fileName}\" {_process.StartInfo.Arguments}".TrimEnd(), IntPtr.Zero, IntPtr.Zero, false,
                        CreateUnicodeEnvironment, IntPtr.Zero, Path.GetDirectoryName(fileName), ref startup, out var info))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error(), $"Could not start {fileName} in session {sessionId}");
                }

                CloseHandle(info.hThread);
                CloseHandle(info.hProcess);
                _started = Process.GetProcessById(info.dwProcessId);
                _started.EnableRaisingEvents = true;
                _started.Exited += OnExited;
                _log?.Trace($"Started {fileName} as process {info.dwProcessId} in session {sessionId}");
                return true;
            }
            finally
            {
                CloseHandle(token);
            }
        }

        public void Kill() => Current.Kill();

        public bool WaitForExit(int milliseconds) => Current.WaitForExit(milliseconds);

        public string GetProcessName(CancellationToken cancellationToken, ILog log)
        {
            cancellationToken.ThrowIfCancellationRequested();
            try
            {
                return _moduleFactory.GetMainModuleFileName(Current);
            }
            catch (Exception e) when (e is Win32Exception or InvalidOperationException or NotSupportedException)
            {
                log?.Trace($"Cannot read the executable of process {Current.Id}: {e.Message}");
                return null;
            }
        }

        public void Dispose()
        {
            _started?.Dispose();
            _process.Dispose();
        }

        private void OnExited(object sender, EventArgs e) => _exited?.Invoke(this, e);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct StartupInfo
        {
            public int cb;
            public string lpReserved;
            public string lpDesktop;
            public string lpTitle;
            public int dwX, dwY, dwXSize, dwYSize, dwXCountChars, dwYCountChars, dwFillAttribute, dwFlags;
            public short wShowWindow, cbReserved2;
            public IntPtr lpReserved2, hStdInput, hStdOutput, hStdError;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct ProcessInformation
        {
            public IntPtr hProcess;
            public IntPtr hThread;
            public int dwProcessId;
            public int dwThreadId;
        }

        [DllImport("kernel32.dll")]
        private static extern uint WTSGetActiveConsoleSessionId();

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern bool WTSQueryUserToken(uint sessionId, out IntPtr token);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CreateProcessAsUser(IntPtr token, string applicationName, string commandLine, IntPtr processAttributes,
            IntPtr threadAttributes, bool inheritHandles, uint creationFlags, IntPtr environment, string currentDirectory,
            ref StartupInfo startupInfo, out ProcessInformation processInformation);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);
    }
}
