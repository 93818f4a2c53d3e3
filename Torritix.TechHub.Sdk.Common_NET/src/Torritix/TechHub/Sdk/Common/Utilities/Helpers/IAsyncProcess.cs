/*
 * Async child-process handle: start it, stream output lines, await exit with cancellation, read
 * stderr and exit code, or kill it.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers
{
    public interface IAsyncProcess
    {
        void Start();

        void BeginOutputReadLine();

        Task WaitForExitAsync(CancellationToken cancellationToken);

        Task<string> GetStdErrAsync();

        Task<int> GetExitCode();

        Task Kill();
    }
}
