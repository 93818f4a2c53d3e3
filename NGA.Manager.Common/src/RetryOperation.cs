using System;
using System.Threading.Tasks;

namespace NGA.Manager.Common
{
    /// <summary>
    /// Provides helpers to invoke a function with retries.
    /// </summary>
    public static class RetryOperation
    {        
        /// <summary>
        /// Executes request with retry.
        /// </summary>
        /// <typeparam name="T">Specifies the parameter class type to be passed to the function.</typeparam>
        /// <typeparam name="TResult">Specifies the return class type for the external function.</typeparam>
        /// <param name="arg">Specifies the input parameter to be passed to the function.</param>
        /// <param name="func">Specifies the delegate function to be invoked at this time, which should return the value of the task.</param>
        /// <param name="retryInterval">Specifies amount of time the task is required to wait between sequential retries.</param>
        /// <param name="retryCount">Specifies the number of times to retry the task.</param>
        /// <returns>The <typeparamref name="TResult"/> representing the value of the task.</returns>
        public static async Task<TResult> Retry<T, TResult>(T arg, Func<T, TResult> func, TimeSpan retryInterval, int retryCount = 3)
        {
            // Runs the call up to retryCount + 1 times; the default of 3 gives four calls with
            // three delays between them.
            try
            {
                TResult result = func.Invoke(arg);
                // A null result counts as a failure and is retried like an exception.
                if (result != null)
                {
                    return result;
                }
            }
            catch
            {
                // Only the last attempt rethrows; earlier exceptions are swallowed.
                if (retryCount == 0)
                {
                    throw;
                }
            }

            if (retryCount > 0)
            {
                await Task.Delay(retryInterval).ConfigureAwait(false);
                return await Retry(arg, func, retryInterval, retryCount - 1);
            }

            // Reached when the last attempt returns null, or when retryCount starts negative.
            throw new InvalidOperationException("Invalid RetryCount.");
        }
    }
}
