/*
 * Links the running condition of notification-response plugins to draining the response cache.
 * When plugins start, it restores from storage if needed, then for each started
 * INotificationResponse drains the cache at once if the plugin already reports
 * PluginRunningCondition and subscribes to its later condition changes; stopping plugins
 * unsubscribes them. Responses recorded beforehand through AddAlreadyStartedResponses are
 * registered the same way, but only on the call where the restore reports it was the first, after
 * which that set is cleared.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.PluginConditions;
using NGA.Manager.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin;

internal class PluginsStartedStoppedEventHandler
{
    private ILog Log { get; }

    private IDrainResponseCache DrainResponseCache { get; }

    private IRestoreFromStorage RestoreFromStorage { get; }

    /// <summary>
    /// Plugins reported as started before the first restore; entries are dropped as those plugins
    /// start again, and the rest are registered and cleared by
    /// ProcessAndClearAlreadyStartedPluginsAsync.
    /// </summary>
    private HashSet<IFrameworkPlugin> AlreadyStartedResponses { get; } = new();

    public PluginsStartedStoppedEventHandler(ILog log, IDrainResponseCache drainResponseCache, IRestoreFromStorage restoreFromStorage)
    {
        Log = log;
        DrainResponseCache = drainResponseCache;
        RestoreFromStorage = restoreFromStorage;
    }

    public void AddAlreadyStartedResponses(List<IFrameworkPlugin> responses)
    {
        foreach (var response in responses)
        {
            AlreadyStartedResponses.Add(response);
        }
    }

    /// <summary>
    /// An async void event handler: every exception is caught and logged here, because nothing
    /// awaits this method to observe it.
    /// </summary>
    public async void OnPluginsStarted(object sender, PluginsStartedEventArgs e)
    {
        Log.Info($"{nameof(OnPluginsStarted)} started");
        try
        {
            bool isFirst = await RestoreFromStorage.RestoreFromStorageAsyncIfNeeded();
            var pluginRegistrationTasks = new List<Task>();
            foreach (INotificationResponse response in e.ChangedPlugins.OfType<INotificationResponse>())
            {
                // On the first restore a response starting now is dropped from the already-started
                // set, since it is registered below and registering it again would attach the same
                // handler twice.
                if (isFirst)
                {
                    RemoveFromAlreadyStartedPlugins(response);
                }

                pluginRegistrationTasks.Add(RegisterForPluginConditionChangeEvent(response));
            }

            // Registrations run concurrently and all finish before the remaining already-started
            // responses are processed.
            await Task.WhenAll(pluginRegistrationTasks);
            if (isFirst)
            {
                await ProcessAndClearAlreadyStartedPluginsAsync();
            }
        }
        catch (Exception ex)
        {
            var errorMessage = $"{nameof(OnPluginsStarted)} failed: " + ex.Message;
            Log.Error(ex, errorMessage);
        }
    }

    internal void OnPluginsStopped(object sender, PluginsStoppedEventArgs e)
    {
        Log.Info($"{nameof(OnPluginsStopped)} started");
        try
        {
            foreach (INotificationResponse response in e.ChangedPlugins.OfType<INotificationResponse>())
            {
                UnRegisterForPluginConditionChangeEvent(response);
            }
        }
        catch (Exception ex)
        {
            var errorMessage = $"{nameof(OnPluginsStopped)} failed: " + ex.Message;
            Log.Error(ex, errorMessage);
        }
    }

    public async Task RegisterForPluginConditionChangeEvent(IFrameworkPlugin plugin)
    {
        Log.Info($"{nameof(RegisterForPluginConditionChangeEvent)} started");
        // Plugins without condition notifications are neither drained nor subscribed.
        if (plugin is not IFrameworkPluginConditionNotification pluginConditionNotification)
        {
            return;
        }

        // Draining here covers a plugin that is already running when it is registered; the handler
        // subscribed below only reacts to later changes.
        if (await pluginConditionNotification.CurrentConditionAsync() is PluginRunningCondition)
        {
            Log.Debug("plugin is in running condition");
            await DrainResponseCache.DrainResponseCacheAsync();
        }

        pluginConditionNotification.PluginConditionChangeHandler += Plugin_PluginConditionChangeHandler;
    }

    private void UnRegisterForPluginConditionChangeEvent(IFrameworkPlugin plugin)
    {
        Log.Info($"{nameof(RegisterForPluginConditionChangeEvent)} started");
        if (plugin is not IFrameworkPluginConditionNotification pluginConditionNotification)
        {
            return;
        }

        pluginConditionNotification.PluginConditionChangeHandler -= Plugin_PluginConditionChangeHandler;
    }

    /// <summary>
    /// An async void handler like OnPluginsStarted, so failures are logged instead of thrown; the
    /// cache drains only when the sender now reports PluginRunningCondition.
    /// </summary>
    private async void Plugin_PluginConditionChangeHandler(object sender, EventArgs e)
    {
        Log.Info($"{nameof(Plugin_PluginConditionChangeHandler)} started");
        try
        {
            if (sender is not IFrameworkPluginConditionNotification pluginConditionNotification)
            {
                return;
            }

            if (await pluginConditionNotification.CurrentConditionAsync() is not PluginRunningCondition)
            {
                return;
            }

            await DrainResponseCache.DrainResponseCacheAsync();
        }
        catch (Exception ex)
        {
            var errorMessage = $"{nameof(Plugin_PluginConditionChangeHandler)} failed: " + ex.Message;
            Log.Error(ex, errorMessage);
        }
    }

    private async Task ProcessAndClearAlreadyStartedPluginsAsync()
    {
        Log.Info($"{nameof(ProcessAndClearAlreadyStartedPluginsAsync)} started");
        // Remaining responses are registered concurrently, and the set is cleared only after all
        // of them finish; a registration that throws makes the await throw, so the clear is
        // skipped.
        await Task.WhenAll(AlreadyStartedResponses.Select(RegisterForPluginConditionChangeEvent).ToList());
        AlreadyStartedResponses.Clear();
    }

    private void RemoveFromAlreadyStartedPlugins(INotificationResponse response)
    {
        Log.Info($"{nameof(RemoveFromAlreadyStartedPlugins)} started");
        if (AlreadyStartedResponses.Contains(response))
        {
            AlreadyStartedResponses.Remove(response);
        }
    }
}
