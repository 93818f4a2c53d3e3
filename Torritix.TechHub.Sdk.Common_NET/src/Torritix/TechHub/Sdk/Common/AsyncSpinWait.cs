/*
 * Polls an asynchronous boolean condition until it returns true, pausing delayTime (one second by
 * default) between polls. It throws TimeoutException once the time elapsed since the start exceeds
 * timeout. The two shorter overloads supply the default delay, and the first also supplies an
 * infinite timeout.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Sdk.Common;

public struct AsyncSpinWait
{
    public static Task SpinWaitAsync(Func<Task<bool>> condition, CancellationToken ct)
    {
        return SpinWaitAsync(condition, TimeSpan.FromSeconds(1), Timeout.InfiniteTimeSpan, ct);
    }

    public static Task SpinWaitAsync(Func<Task<bool>> condition, TimeSpan timeout, CancellationToken ct)
    {
        return SpinWaitAsync(condition, TimeSpan.FromSeconds(1), timeout, ct);
    }

    public static async Task SpinWaitAsync(Func<Task<bool>> condition, TimeSpan delayTime, TimeSpan timeout, CancellationToken ct)
    {
        var startTime = DateTime.Now;

        while (true)
        {
            ct.ThrowIfCancellationRequested();
            var currentCondition = condition();

            bool skipLastDelay = false;

            // While a poll is still running, the loop waits in delayTime steps and checks the
            // timeout after each step. If it times out, the pending condition task keeps running.
            // skipLastDelay records that time has already passed, so no extra delay follows a
            // false result.
            while (!currentCondition.IsCompleted)
            {
                ct.ThrowIfCancellationRequested();
                // Task.Delay receives no token, so cancellation is noticed only at the
                // ThrowIfCancellationRequested calls between delays.
                await Task.Delay(delayTime);

                if (currentCondition.IsCompleted)
                {
                    break;
                }

                CheckTimeout();
                skipLastDelay = true;
            }

            if (await currentCondition)
            {
                break;
            }

            if (!skipLastDelay)
            {
                await Task.Delay(delayTime);
            }
           
            CheckTimeout();
        }

        return;

        void CheckTimeout()
        {
            // TimeSpan.MaxValue and InfiniteTimeSpan both disable the timeout. Otherwise the check
            // runs only between polls, so the wait can run past timeout by up to one delay plus
            // one poll.
            if (timeout == TimeSpan.MaxValue || timeout == Timeout.InfiniteTimeSpan)
            {
                return;
            }

            if (DateTime.Now - startTime > timeout)
            {
                // Timeout
                throw new TimeoutException($"Failed to satisfy the condition in {timeout}");
            }
        }
    }
}
