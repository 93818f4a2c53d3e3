using System.Threading;
using System.Threading.Tasks;

namespace Torritix.Obviria.FrameworkCore.Threading
{
    /// <summary>
    /// An event that callers await until it is set; once set, it stays set.
    /// </summary>
    public class ManualResetEventAsync
    {
        private readonly TaskCompletionSource<bool> _Set = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        public ManualResetEventAsync(bool initialState)
        {
            if (initialState)
            {
                Set();
            }
        }

        public void Set() => _Set.TrySetResult(true);

        /// <summary>
        /// Waits until the event is set (true) or the token is cancelled (false).
        /// </summary>
        public async Task<bool> EventAsync(CancellationToken cancellationToken)
        {
            var cancelled = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            using (cancellationToken.Register(() => cancelled.TrySetResult(false)))
            {
                return await (await Task.WhenAny(_Set.Task, cancelled.Task).ConfigureAwait(false)).ConfigureAwait(false);
            }
        }
    }
}
