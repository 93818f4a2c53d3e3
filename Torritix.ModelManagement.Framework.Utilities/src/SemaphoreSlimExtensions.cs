using System;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.ModelManagement.Framework.Utilities
{
    /// <summary>
    /// Enters a semaphore for the span of a using block.
    /// </summary>
    public static class SemaphoreSlimExtensions
    {
        /// <summary>
        /// Waits for the semaphore and returns a handle that releases it once when disposed.
        /// </summary>
        public static async Task<IDisposable> EnterAsync(this SemaphoreSlim semaphore, CancellationToken ct)
        {
            await semaphore.WaitAsync(ct).ConfigureAwait(false);
            return new Releaser(semaphore);
        }

        private sealed class Releaser : IDisposable
        {
            private SemaphoreSlim _semaphore;

            public Releaser(SemaphoreSlim semaphore)
            {
                _semaphore = semaphore;
            }

            public void Dispose()
            {
                Interlocked.Exchange(ref _semaphore, null)?.Release();
            }
        }
    }
}
