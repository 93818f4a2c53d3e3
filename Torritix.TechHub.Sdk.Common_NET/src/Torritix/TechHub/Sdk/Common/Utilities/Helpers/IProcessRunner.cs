/*
 * Checks readiness through IsValid or Validate and starts a program with arguments, routing output
 * lines and exit to the given handlers and returning an IAsyncProcess.
 */
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers
{
    public interface IProcessRunner
    {
        bool IsValid();
        void Validate();
        Task<IAsyncProcess> RunProcess(
            string fileName,
            string args,
            DataReceivedEventHandler OutputHandler,
            RunTestProcessExitedHandler ProcessExitedHandler,
            CancellationToken cancellationToken);
    }
}
