using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Transmission
{
    /// <summary>
    /// Provides some File Management Utilities.
    /// </summary>
    internal class FileSystemUtility
    {
        /// <summary>
        /// Attempts to delete a file. If it fails, it waits for a moment and then retries.
        /// </summary>
        /// <param name="path">Full path to the file to delete</param>
        /// <param name="ct">Cancellation Token</param>
        /// <returns><see cref="Task"/></returns>
        /// <exception cref="IOException"></exception>
        /// <exception cref="OperationCanceledException"></exception>
        /// <exception cref="TaskCanceledException"></exception>
        internal virtual async Task FileDeleteAsync(string path, CancellationToken ct)
        {
            // Cancellation is checked before any file access, so an already-cancelled token throws
            // even when the file is missing.
            ct.ThrowIfCancellationRequested();
            int retryCount = 0;

            // A file that is missing at the start, or removed by another process between attempts,
            // ends the loop without an error.
            while (File.Exists(path))
            {
                try
                {
                    await Task.Run(() => File.Delete(path), ct).ConfigureAwait(false);

                    break; // No error deleting, all done.
                }
                catch (IOException)
                {
                    // Found in practice to occasionally throw an exception that file is in use.
                    // Adding a retry in an attempt to mitigate this.
                    ++retryCount;
                    // The first try plus 20 retries gives 21 attempts, with about 10 seconds of
                    // delay in total (20 × 500 ms), before the IOException is rethrown.
                    if (retryCount > 20)
                    {
                        throw;
                    }

                    // Delay briefly before trying again to allow whatever process is holding
                    // the file open to close it.
                    await Task.Delay(500, ct).ConfigureAwait(false);
                }
            }
        }
    }
}
