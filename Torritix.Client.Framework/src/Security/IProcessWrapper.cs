using Torritix.Client.Framework.Common;

namespace Torritix.Client.Framework.Security
{
    /// <summary>
    /// A process that an agent starts or adopts, watches and stops.
    /// </summary>
    public interface IProcessWrapper
    {
        int Id { get; }

        int SessionId { get; }

        bool HasExited { get; }

        int ExitCode { get; }

        event EventHandler Exited;

        /// <summary>
        /// Starts the process; false where no new process was started.
        /// </summary>
        bool Start();

        void Kill();

        bool WaitForExit(int milliseconds);

        /// <summary>
        /// The full path of the process's executable, or null where it cannot be read.
        /// </summary>
        string GetProcessName(CancellationToken cancellationToken, ILog log);
    }
}
