/*
 * Makes an async caller wait until a plugin reports PluginRunningCondition, or returns at once
 * when the bypass flag is set. The handler is attached before the first check, so a change that
 * arrives between that check and the wait still signals the event. The event stays set until the
 * waiter consumes it. There is no timeout, so the wait lasts until a running condition is seen.
 */
using System;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.PluginConditions;
using DotNext.Threading;

namespace Torritix.MMF.BraveLix.Server.Helpers
{
    public static class PluginHelper
    {
        public static async Task WaitForPluginToBeRunningAsync(IFrameworkPluginConditionNotification conditionNotification, bool bypassCheck = false)
        {
            if (bypassCheck)
            {
                Console.WriteLine("Bypassing plugin readiness check ..");
                return;

            }

            var autoResetEvent = new AsyncAutoResetEvent(false);

            // Each condition change queries the current condition again, and the event is set only
            // when that query completes and reports running.
            conditionNotification.PluginConditionChangeHandler += (s, e) =>
            {
                IsPluginRunningAsync(conditionNotification).ContinueWith(t =>
                {
                    if (t.Result)
                    {
                        Console.WriteLine("Plugin is now running.");
                        autoResetEvent.Set();
                    }
                }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);
            };

            if (!await IsPluginRunningAsync(conditionNotification).ConfigureAwait(false))
            {
                Console.WriteLine("Waiting for plugin to be running...");
                await autoResetEvent.WaitAsync().ConfigureAwait(false); // Wait for the PluginRunningCondition event
            }
        }


        private static async Task<bool> IsPluginRunningAsync(IFrameworkPluginConditionNotification conditionNotification)
        {
            var currentCondition = await conditionNotification.CurrentConditionAsync().ConfigureAwait(false);
            Console.WriteLine("Plugin condition: " + currentCondition.GetType().Name);
            // `is` also matches any type derived from PluginRunningCondition.
            return currentCondition is PluginRunningCondition;
        }

    }
}
