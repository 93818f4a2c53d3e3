using Torritix.Client.Framework.Common.PluginConditions;
using Torritix.Client.Framework.Common;
using Torritix.Policy.Manager.Common;
using Torritix.Policy.Manager.Interfaces;
using Torritix.Policy.Persistence.File;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Primitives;
using Microsoft;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System;

namespace Torritix.Policy.Adapter.RemotePolicy
{
    #region Interfaces

    /// <summary>
    /// Remote configuration provider for the <see cref="RemoteConfigurationSource"/>.
    /// It is going to use a policy capability plugin to get and set policy values.
    /// </summary>
    public class RemoteConfigurationProvider : IConfigurationProvider, IDisposableObservable
    {
        #region Variables

        private IConfigurationCache _configurationCache;

        // Reload token to notify the config changes
        private ConfigurationReloadToken _changeToken = new();

        // Common capability related
        private IPolicyCapability? _policyCapabilityPlugin;
        private IPolicyAdapterManager? _clientPolicyAdapterManagerPlugin;

        // Framework related
        private readonly IPluginManager _PluginManager;
        private PluginCondition? _policyCapabilityPluginCondition;

        /// <summary>
        /// Every log call is null-conditional, so a null log disables logging without affecting
        /// behavior.
        /// </summary>
        private readonly ILog? _Log; // No logging when not provided

        private readonly Guid _AdapterId;

        // Used to ensure one task at a time for initialization.
        private readonly ITaskSemaphore _TaskSemaphore;

        private readonly object _ConfigInfoWriteLock = new();

        /// <summary>
        /// This starts unsignaled, so refreshes wait until the plugin first reports a running
        /// condition.
        /// </summary>
        private readonly AutoResetEvent _RunningEvent = new (false);

        // Every wait to acquire a write lock will have this max wait time
        private readonly int _WriteTimeout = 5000;

        // Every read operation from policy capability plugin will have this max wait time.
        private readonly int _ReadTimeout = 5000;

        #endregion Variables

        #region Constructors

        /// <summary>
        /// Creates and instance that is used by the <see cref="RemoteConfigurationSource"/>.
        /// </summary>
        public RemoteConfigurationProvider(
            IPluginManager pluginManager,
            IConfigurationCache configurationCache,
            Guid adapterId,
            ILog log = null)
            : this(pluginManager, configurationCache, adapterId, null, log)
        { }

        /// <summary>
        /// Creates and instance that is used by the <see cref="RemoteConfigurationSource"/>.
        /// </summary>
        public RemoteConfigurationProvider(
            IPluginManager pluginManager,
            IConfigurationCache configurationCache,
            Guid adapterId,
            IPolicyCapability policyCapabilityPlugin,
            ILog log = null)
        {
            _PluginManager = pluginManager ?? throw new ArgumentNullException(nameof(pluginManager));
            _Log = log;
            _AdapterId = adapterId;
            // A count of 1 serializes refreshes, whether they come from condition changes or
            // policy updates.
            _TaskSemaphore = new TaskSemaphore(1);
            _policyCapabilityPlugin = policyCapabilityPlugin;

            _Log?.Debug($"{nameof(RemoteConfigurationProvider)} - Creating object.");

            // These subscriptions are made before the background initialization, so a capability
            // plugin that starts later still triggers InitializePolicyCapabilityPlugin.
            _PluginManager.PluginsStarted += PluginManager_PluginsStarted;
            _PluginManager.PluginsStopped += PluginManager_PluginsStopped;

            _configurationCache = configurationCache ?? throw new ArgumentNullException(nameof(configurationCache));
            // Spawn it to be in parallel to the load and not to block it
            var initTask = Task.Run(async () =>
            {
                // Load the cache before initialize the plugin
                await LoadCache(CancellationToken.None);
                // The cache has finished loading before the plugin is looked up, so a refresh
                // started by a running condition compares against persisted entries rather than an
                // empty cache.
                InitializePolicyCapabilityPlugin();
            });
        }

        #endregion Constructors

        #region IConfigurationProvider

        /// <summary>
        /// Finds the immediate child keys using the key provided and/or the current configuration.
        /// </summary>
        /// <param name="earlierKeys">The earlier keys.</param>
        /// <param name="parentPath">The parent path.</param>
        /// <returns>IEnumerable&lt;System.String&gt;.</returns>
        /// <exception cref="System.TimeoutException">Timeout while reading child keys from remote.</exception>
        public IEnumerable<string> GetChildKeys(IEnumerable<string> earlierKeys, string? parentPath)
        {
            var childKeys = new List<string>();

            CancellationTokenSource cts;

            bool getFromCapability = false;

            if (_configurationCache.DoesPathExist(parentPath))
            {
                _Log?.Debug($"{nameof(RemoteConfigurationProvider)}.{nameof(GetChildKeys)} - Retrieving child keys from cache path: {parentPath}.");
                var childKeysFromCache = _configurationCache.GetChildren(parentPath);
                _Log?.Debug($"{nameof(RemoteConfigurationProvider)}.{nameof(GetChildKeys)} - Processing child keys retrieved from cache path: {parentPath}.");
                // A cached path whose children are null, such as a placeholder added below, is
                // treated as unknown and fetched from the plugin.
                if (childKeysFromCache != null)
                {
                    AddChildSegments(childKeysFromCache, parentPath, childKeys);
                }
                else
                {
                    var logMessage = "Even when parentPath (" + parentPath + ") was found in cache, the childKeyValues was null. this could be because key was not available before.";
                    _Log?.Debug($"{nameof(RemoteConfigurationProvider)}.{nameof(GetChildKeys)} - {logMessage}");
                    logMessage = "We need to check if capability has this path: " + parentPath;
                    _Log?.Debug($"{nameof(RemoteConfigurationProvider)}.{nameof(GetChildKeys)} - {logMessage}");
                    getFromCapability = true;
                }
            }
            else
            {
                    getFromCapability = true;
                
            }

            if (getFromCapability)
            {
                //before calling Refresh, make sure the path is marked as requested.
                if (!_configurationCache.DoesPathExist(parentPath))
                {
                    // The placeholder has null children, so the path is listed for
                    // ChildInfoRefreshPolicyAsync and MarkChildInfoAsRequested has an entry to
                    // flag. A null child list never matches the remote count there, so the next
                    // refresh fills it in, even when the plugin is unavailable now.
                    _configurationCache.AddChildInfo(parentPath, new ChildInfo(false, null));
                }

                MarkChildInfoAsRequested(parentPath);

                if (_policyCapabilityPlugin == null)
                {
                    _Log?.Error($"{nameof(RemoteConfigurationProvider)}.{nameof(GetChildKeys)} - Common capability plugin is not yet available.");
                    // The path stays cached and marked requested, so a later refresh can fill its
                    // children once the plugin appears.
                    return childKeys;
                }

                _Log?.Debug($"{nameof(RemoteConfigurationProvider)}.{nameof(GetChildKeys)} - Loading child keys from common capability.");

                // Assuming the call is synchronous we wait for as long as the timeout and count as delivery failure.
                cts = new CancellationTokenSource();
                var taskGetChildKeyValues = Task.Run(async () =>
                {
                    return await _policyCapabilityPlugin.GetChildKeysAsync(parentPath, cts.Token);
                });

                // WaitAny returns the index of the first task to finish, so 0 means the fetch beat
                // the 5000 ms delay. If the fetch faulted, it still returns 0, and Result below
                // rethrows the fault as an AggregateException.
                if (Task.WaitAny(taskGetChildKeyValues, Task.Delay(_ReadTimeout)) != 0)
                {
                    try
                    {
                        // Cancellation only asks the plugin to stop. A plugin that ignores the
                        // token keeps running after the timeout.
                        cts.Cancel();  // Try to cancel the task if it's still running
                    }
                    catch
                    {
                        // Ignore any errors if the task is already completed
                    }

                    var message = $"{nameof(RemoteConfigurationProvider)}.{nameof(GetChildKeys)} - Timeout while reading child keys from remote: {parentPath}";

                    _Log?.Error(message);
                    throw new TimeoutException(message);
                }
                var childKeyValues = taskGetChildKeyValues.Result;
                // WaitAny returned 0 and Result has been read, so the task has completed and this
                // is always true at this point.
                var hasChildKeyBeingFetched = taskGetChildKeyValues.IsCompleted;
                _configurationCache.AddChildInfo(parentPath, new ChildInfo(hasChildKeyBeingFetched, childKeyValues));
                // AddChildInfo stores a new entry, so the requested flag must be set again on it.
                MarkChildInfoAsRequested(parentPath);

                //Force to save new cache
                _configurationCache.IsModified = true;

                foreach (var childKeyValue in childKeyValues)
                {
                    var logMessage = "Processing child key: " + (string.IsNullOrWhiteSpace(childKeyValue) ? "[NULL/EMPTY]" : childKeyValue) + ", from remote with parent: " + parentPath;
                    _Log?.Debug($"{nameof(RemoteConfigurationProvider)}.{nameof(GetChildKeys)} - {logMessage}");
                    // TryGet gets the full key.
                    // GetChildKeys returns & caches only next level keys.

                    // Add the next level keys to both child keys list and
                    // cache them in child info cache.

                    // For an entry Section:Choice for values Auto, Manual
                    // Requirement (Microsoft.Extn.Config reqmnt):
                    // GetChildKeys should return following keys (for the full key):
                    // Section:Choice:0, Section:Choice:1 (ie., the array index is to be returned)

                    // TryGet is called for Section:Choice:0 or Section:Choice:1
                    // Capability is called for parent path: Section:Choice and
                    // will receive Auto for "0", Manual for "1".

                    if (childKeyValue != null &&
                        childKeyValue.Length > parentPath.Length &&
                        childKeyValue.StartsWith(parentPath, StringComparison.OrdinalIgnoreCase) &&
                        childKeyValue[parentPath.Length] == ConfigurationPath.KeyDelimiter[0])
                    {
                        // Include the "Key" or its "Index" as the key segment to be returned.
                        var segment = Segment(childKeyValue, parentPath.Length + 1);
                        childKeys.Add(segment);
                        logMessage = "Segment added " + segment + ", while processing from remote with parent: " + parentPath;
                        _Log?.Debug($"{nameof(RemoteConfigurationProvider)}.{nameof(GetChildKeys)} - {logMessage}");
                    }
                    else
                    {
                        logMessage = "Segment was not added for child key: " + (string.IsNullOrWhiteSpace(childKeyValue) ? "[NULL/EMPTY]" : childKeyValue) + ", from remote with parent: " + parentPath;
                        _Log?.Debug($"{nameof(RemoteConfigurationProvider)}.{nameof(GetChildKeys)} - {logMessage}");
                    }
                }
            }

            // Keys from providers added earlier are appended after this provider's keys unchanged;
            // no duplicates are removed here.
            if (earlierKeys != null && earlierKeys.Any())
            {
                childKeys.AddRange(earlierKeys);
            }

            return childKeys;
        }

        private void AddChildSegments(
            IEnumerable<string>? childKeysFromCache,
            string? parentPath,
            IList<string> childKeys)
        {
            if (childKeysFromCache == null)
            {
                return;
            }
            foreach (var key in childKeysFromCache.Where(k => k != null && k.StartsWith(parentPath, StringComparison.OrdinalIgnoreCase) && k.Length > parentPath.Length && k[parentPath.Length] == ConfigurationPath.KeyDelimiter[0]))
            {
                var segment = Segment(key, parentPath.Length + 1);
                childKeys.Add(segment);

                //fix for remote policy (TryGet with newly added key not getting an update). Mark the child key info as requested.
                MarkChildInfoAsRequested(segment);
            }
        }

        /// <summary>
        /// Returns the reload token corresponding to this <see cref="RemoteConfigurationProvider"/>
        /// </summary>
        /// <returns>The <see cref="ConfigurationReloadToken"/>.</returns>
        public IChangeToken GetReloadToken()
        {
            return _changeToken;
        }

        /// <summary>
        /// Loads configuration data required by this <see cref="RemoteConfigurationProvider"/>.
        /// This function doesn't need to do anything for our class.
        /// </summary>
        public void Load()
        {
            // Noop because we don't really have any logic to execute for the configuration
            // For us to load/set configuration data the host would invoke the providers'
            // TryGet and Set methods at appropriate times.
        }

        /// <summary>
        /// It sets the value for the given key.
        /// ConfigurationManager will call it every time a parameter has been changed.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void Set(string key, string? value)
        {
            // A write that waits more than 5000 ms for the lock throws instead of blocking the
            // configuration caller.
            if (!Monitor.TryEnter(_ConfigInfoWriteLock, _WriteTimeout))
            {
                var message = "Timeout waiting for write lock for key: " + key;
                _Log?.Error("Set - " + message);
                throw new TimeoutException(message);
            }
            try
            {
                var configInfo = _configurationCache.GetConfigInfo(key);
                if (configInfo != null)
                {
                    // If it is found in cache we are just overwriting it
                    configInfo.IsKeyAvailable = true;
                    configInfo.KeyValue = value;
                    _configurationCache.IsModified = true;

                    // We need to release the lock to avoid timeout waiting for response
                    Monitor.Exit(_ConfigInfoWriteLock);
                }
                else
                {
                    // If it is not in cache it needs to be writen and added to the existing ones
                    configInfo = new ConfigurationInfo(true, value)
                    {
                        IsRequested = true
                    };
                    // A new key is cached as available and requested, so TryGet returns it without
                    // a remote call, and the next refresh polls it.
                    _configurationCache.AddConfigurationInfo(key, configInfo);

                    // Force the cache to be saved so the Dispose function will save it to persistent media
                    _configurationCache.IsModified = true;
                }
            }
            catch (Exception e)
            {
                // Other failures are logged and swallowed, so Set throws only on the lock timeout.
                _Log?.Error("Set - Error setting configuration value for key: " + key + ".", e);
            }
            finally
            {
                // The found-in-cache branch has already released the lock, so this check keeps a
                // second Exit from throwing SynchronizationLockException; only the new-entry path
                // still holds the lock here.
                if (Monitor.IsEntered(_ConfigInfoWriteLock))
                {
                    Monitor.Exit(_ConfigInfoWriteLock);
                }
            }
        }

        /// <summary>
        /// Tries to get a configuration value for the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <returns><see langword="true"/> if a value for the key was found.</returns>
        public bool TryGet(string key, out string? value)
        {
            _Log?.Trace(nameof(RemoteConfigurationProvider) + "." + nameof(TryGet) + " - Starts ");

            var configInfo = _configurationCache.GetConfigInfo(key);

            if (configInfo != null && configInfo.IsKeyAvailable)
            {
                _Log?.Trace($"{nameof(RemoteConfigurationProvider)}.{nameof(TryGet)} - found cached value for key: {key}");
                configInfo.IsRequested = true;
                value = configInfo.KeyValue;
                return true;
            }

            _Log?.Trace(nameof(RemoteConfigurationProvider) + "." + nameof(TryGet) + " - attempting to find value in common capability plugin.");

            // The placeholder is cached and marked requested before the remote call. Later
            // refreshes then poll this key, and the null-result fallback below has an entry to
            // read back.
            configInfo = new ConfigurationInfo(false, null)
            {
                IsRequested = true
            };
            _configurationCache.AddConfigurationInfo(key, configInfo);

            // A null condition, before the plugin has reported one, counts as not running. In that
            // case the placeholder stays cached and false is returned without a remote call.
            if (_policyCapabilityPluginCondition is not PluginRunningCondition)
            {
                _Log?.Trace(nameof(RemoteConfigurationProvider) + "." + nameof(TryGet) + " - Not connected to common capability.");
                value = null;
                return false;
            }

            // Assuming the call is synchronous we wait for as long as the timeout and count as delivery failure.
            var taskGetValue = Task.Run(async () =>
            {
                // This assignment replaces the placeholder reference. Once WaitAny returns 0,
                // configInfo holds the plugin's result, which may be null.
                configInfo = await _policyCapabilityPlugin.GetConfigValueAsync(key, CancellationToken.None);
            });

            // A timeout reaches the configuration caller as a TimeoutException. The placeholder
            // added above stays cached.
            if (Task.WaitAny(taskGetValue, Task.Delay(_ReadTimeout)) != 0)
            {
                var message = "Timeout while reading configuration information from remote: " + key;
                _Log?.Error("TryGet - " + message);
                throw new TimeoutException(message);
            }

            if (configInfo == null)
            {
                // This should never happen. But some third party can do bad implementations
                _Log?.Trace($"{nameof(RemoteConfigurationProvider)}.{nameof(TryGet)} - ConfigValue was null. Returning what was added before.");
                // This falls back to the placeholder added above, so an unavailable key yields a
                // null value and false.
                configInfo = _configurationCache.GetConfigInfo(key); // Configuration info has to be here.
            }
            else
            {
                _Log?.Trace(nameof(RemoteConfigurationProvider) + "." + nameof(TryGet) + " - ConfigValue read from common capability, Adding it to cache.");
                configInfo.IsRequested = true;
                _configurationCache.AddConfigurationInfo(key, configInfo);
            }

            // Every remote lookup marks the cache, so the next refresh saves it even if the value
            // did not change.
            _configurationCache.IsModified = true;
            value = configInfo.KeyValue;

            // The result follows IsKeyAvailable, so value may be set while the method still
            // returns false.
            return configInfo.IsKeyAvailable;
        }

        /// <summary>
        /// Segments the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="prefixLength">Length of the prefix.</param>
        /// <returns>System.String.</returns>
        private static string Segment(string key, int prefixLength)
        {
            var indexOf = key.IndexOf(ConfigurationPath.KeyDelimiter[0], prefixLength);
            // For key "Section:Choice:0:Name" with prefixLength 15 (the length of "Section:Choice"
            // plus the delimiter), the next ':' is at 16, so the result is "0". With no further
            // delimiter, the rest of the key is returned.
            return indexOf < 0 ? key.Substring(prefixLength) : key.Substring(prefixLength, indexOf - prefixLength);
        }

        private void MarkChildInfoAsRequested(string? key)
        {
            // An unknown key is ignored.
            var childInfo = _configurationCache.GetChildInfo(key);
            if (childInfo != null)
            {
                childInfo.IsRequested = true;
            }
        }

        #endregion IConfigurationProvider

        #region IRemoteConfigurationProvider

        /// <summary>
        /// Loads the cache from persistent media.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        private async Task LoadCache(CancellationToken cancellationToken)
        {
            _Log?.Debug($"{nameof(RemoteConfigurationProvider)} - Loading cache.");
            // The constructor passes CancellationToken.None, so the load is never cancelled from
            // here.
            await _configurationCache.LoadFromPersistentMediaAsync(cancellationToken);
        }

        /// <summary>
        /// Event handler to let the provider that the framework has started plugins.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The <see cref="PluginsStartedEventArgs"/> instance containing the event data.</param>
        private void PluginManager_PluginsStarted(object sender, PluginsStartedEventArgs e)
        {
            // Any plugin starting in the system could be from the Common or the Remote Capabilitys
            if (e?.ChangedPlugins?.Any() != true) return;

            // Check if one of those plugin is a Common or Remote capability plugin
            if (e?.ChangedPlugins?.OfType<IPolicyCapability>()?.Any() == true)
            {
                // Initialization runs only when one of the started plugins is a policy capability.
                InitializePolicyCapabilityPlugin();
            }
        }

        /// <summary>
        /// Event handler to let the provider that the framework has stopped plugins.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The <see cref="PluginsStoppedEventArgs" /> instance containing the event data.</param>
        private void PluginManager_PluginsStopped(object sender, PluginsStoppedEventArgs e)
        {
            // Any plugin stopping in the system could be from the Common or the Remote Capabilitys
            if (e?.ChangedPlugins?.Any() != true) return;

            // Check if one of those plugin is a Common or Remote capability plugin
            if (e?.ChangedPlugins?.OfType<IPolicyCapability>()?.Any() == true)
            {
                if (_policyCapabilityPlugin != null)
                {
                    _policyCapabilityPlugin.PolicyUpdated -= PolicyCapability_PolicyUpdated;
                }

                // The condition is read again so that TryGet and refreshes stop treating the
                // plugin as running when it reports a different condition. That also resets the
                // running event.
                CheckPolicyCapabilityPluginCurrentCondition();

                return;
            }
        }

        /// <summary>
        /// Initializes the Policy Capability Plugins.
        /// </summary>
        private void InitializePolicyCapabilityPlugin()
        {
            // Both the constructor task and PluginsStarted call this. A plugin already held is
            // kept, and its handlers are attached again.
            if (_policyCapabilityPlugin == null)
            {
                // Get the first Common Capability Plugin
                _Log?.Info($"{nameof(InitializePolicyCapabilityPlugin)} - Initializing Policy Capability Plugin.");
                // The first registered capability plugin is used, unlike the adapter manager, which
                // takes the last registered one.
                _policyCapabilityPlugin = _PluginManager.FindPluginByType<IPolicyCapability>(PluginResolution.FirstRegistered);
            }

            if (_policyCapabilityPlugin != null)
            {
                _Log?.Debug($"{nameof(RemoteConfigurationProvider)} - Policy Capability Plugin was found.");
                // Removing before adding keeps the handler attached at most once, even if this
                // runs again for the same plugin.
                _policyCapabilityPlugin.PolicyUpdated -= PolicyCapability_PolicyUpdated;
                _policyCapabilityPlugin.PolicyUpdated += PolicyCapability_PolicyUpdated;
                _Log?.Info($"{nameof(RemoteConfigurationProvider)} - Waiting for policy updates.");
            }
            else
            {
                _Log?.Debug($"{nameof(RemoteConfigurationProvider)} - Policy Capability Plugin was not found.");
            }

            // A plugin that does not report conditions, or no plugin at all, leaves
            // _policyCapabilityPluginCondition null, so TryGet keeps answering from the cache
            // only.
            var pluginWithConditionNotification = _policyCapabilityPlugin as IFrameworkPluginConditionNotification;
            if (pluginWithConditionNotification != null)
            {
                pluginWithConditionNotification.PluginConditionChangeHandler -= OnPluginConditionChangeHandler;
                pluginWithConditionNotification.PluginConditionChangeHandler += OnPluginConditionChangeHandler;
                CheckPolicyCapabilityPluginCurrentCondition();
            }
        }

        /// <summary>
        /// Checks the policy capability plugin's current condition.
        /// It was put out of the independent functions due to a deadlock
        /// calling within the event handlers.
        /// </summary>
        private void CheckPolicyCapabilityPluginCurrentCondition()
        {
            // To make sure it is parallel and not blocked
            var initTask = Task.Run(async () =>
            {
                var pluginWithConditionNotification = _policyCapabilityPlugin as IFrameworkPluginConditionNotification;
                var condition = await pluginWithConditionNotification?.CurrentConditionAsync();
                _Log?.Info($"{nameof(CheckPolicyCapabilityPluginCurrentCondition)} - Policy Capability Plugin has changed condition to: " + condition.Message + ".");
                _policyCapabilityPluginCondition = condition;

                // PluginRunningCondition means the plugin is able to provide Update Notifications if Policy Values have changed
                if (condition is PluginRunningCondition)
                {
                    // AutoResetEvent releases a single waiter and then resets itself, so each Set
                    // lets only one RefreshPolicyAsync pass its WaitOne.
                    _RunningEvent.Set();
                    var cts = new CancellationTokenSource();
                    // The 5000 ms budget starts before the semaphore is entered, so time spent
                    // queued behind another refresh counts against it.
                    cts.CancelAfter(_ReadTimeout);
                    try
                    {
                        _Log?.Debug($"{nameof(CheckPolicyCapabilityPluginCurrentCondition)} - Policy Capability became available. Checking if there are changes.");

                        await _TaskSemaphore.Enter(async () => { await RefreshPolicyAsync(cts.Token); });
                    }
                    catch (OperationCanceledException)
                    {
                        _Log?.Error($"{nameof(CheckPolicyCapabilityPluginCurrentCondition)} - Timeout wile loading cache.");
                    }
                }
                else
                {
                    _RunningEvent.Reset();
                }
            });
        }

        /// <summary>
        /// Event handler to let us know when the remote policy capability's condition changes.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void OnPluginConditionChangeHandler(object? sender, EventArgs e)
        {
            CheckPolicyCapabilityPluginCurrentCondition();
        }

        /// <summary>
        /// Event handler to let us know when the remote policy capability's policy has been updated.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void PolicyCapability_PolicyUpdated(object sender, EventArgs e)
        {
            // queue up task to refresh policy
            _TaskSemaphore.Enter(async () =>
            {
                var cts = new CancellationTokenSource();
                // Here the token is created inside the semaphore callback, so the 5000 ms budget
                // starts only when this refresh actually runs.
                cts.CancelAfter(_ReadTimeout);
                await RefreshPolicyAsync(cts.Token);
            });
        }

        /// <summary>
        /// Refreshes the policy.
        /// </summary>
        /// <param name="token">The cancellation token.</param>
        /// <returns>Task</returns>
        /// <exception cref="System.TimeoutException">Timeout while trying to refresh the policy.</exception>
        private async Task RefreshPolicyAsync(CancellationToken token)
        {
            _Log?.Info($"{nameof(RefreshPolicyAsync)} - Policy update received.");

            try
            {
                // Without a running condition, the refresh blocks this thread for up to 5000 ms
                // waiting for the event set in CheckPolicyCapabilityPluginCurrentCondition.
                if (_policyCapabilityPluginCondition is not PluginRunningCondition)
                {
                    if (!_RunningEvent.WaitOne(_ReadTimeout))
                    {
                        var message = $"Timeout while refreshing the policy.";
                        _Log?.Error($"{nameof(RefreshPolicyAsync)} - {message}");
                        throw new TimeoutException(message);
                    }
                }

                // The write lock obtained below is shared with other providers, so if no adapter
                // manager is found, the refresh ends without touching the cache.
                var clientPolicyAdapterManager = getClientPolicyAdapterManager();

                if (clientPolicyAdapterManager == null)
                {
                    _Log?.Error($"{nameof(RefreshPolicyAsync)} - Client's plugin using {nameof(IPolicyAdapterManager)} was not found");
                    return;
                }

                /*
                    This is to enforce exclusivity between all providers accessing the local cache till it is written in the disk.
                    The current framework's ConfigurationManager doesn't support this on their Load and Reload functions, so we
                    are doing here using the IPolicyAdapterManager plugin. This is not required in other providers because they
                    are not saving any info in the local cache like Remote Policy provider.
                */
                if (!await clientPolicyAdapterManager.TryGetWriteLockAsync(_AdapterId, token))
                {
                    _Log?.Error(nameof(RefreshPolicyAsync) + " - Unable to get write lock for the client plugin.");
                    return;
                }

                try
                {
                    _Log?.Info(nameof(RefreshPolicyAsync) + " - Write lock obtained for the client plugin.");

                    // Both refreshes are started before either is awaited, so child paths and
                    // values are fetched concurrently. Both can set IsModified on the shared
                    // cache.
                    var childInfoRefreshPolicyTask = ChildInfoRefreshPolicyAsync(token);
                    var configInfoRefreshPolicyTask = ConfigInfoRefreshPolicyAsync(token);

                    Task[] refreshTasks = { childInfoRefreshPolicyTask, configInfoRefreshPolicyTask };
                    await Task.WhenAll(refreshTasks);

                    _Log?.Info($"{nameof(RefreshPolicyAsync)} - Releasing write lock for the client plugin ...");
                }
                finally
                {
                    // exit critical section
                    clientPolicyAdapterManager.ReleaseWriteLock(_AdapterId);
                }

                _Log?.Info(nameof(RefreshPolicyAsync) + " - Write lock released for the client plugin.");

                // IsModified can also have been set earlier by TryGet, Set or GetChildKeys, so a
                // refresh persists those entries too. Subscribers are notified only when something
                // was marked.
                if (_configurationCache.IsModified)
                {
                    // Update the cache and raise changed event outside the write lock region
                    await _configurationCache.SaveToPersistentMediaAsync(token);
                    RaiseChanged();
                }

            }
            catch (Exception ex)
            {
                var message = "Exception thrown: " + ex.Message;
                _Log?.Error(ex, $"{nameof(RefreshPolicyAsync)} - {message}");
                // After logging, the exception is rethrown, so the semaphore callback or
                // CheckPolicyCapabilityPluginCurrentCondition sees the failure.
                throw;
            }
        }

        /// <summary>
        /// Gets the client policy adapter manager plugin and instantiates it if it is necessary.
        /// </summary>
        /// <returns>IPolicyAdapterManager</returns>
        private IPolicyAdapterManager getClientPolicyAdapterManager()
        {
            // Check if the plugin has been instantiated already
            if (_clientPolicyAdapterManagerPlugin != null)
            {
                return _clientPolicyAdapterManagerPlugin;
            }

            // This lazily resolves the last registered adapter manager and keeps it for the
            // provider's lifetime. A null result is looked up again on the next call.
            _clientPolicyAdapterManagerPlugin = _PluginManager.FindPluginByType<IPolicyAdapterManager>(PluginResolution.LastRegistered);
            _Log?.Debug($"{nameof(getClientPolicyAdapterManager)} - Client's {nameof(IPolicyAdapterManager)} plugin found: {_clientPolicyAdapterManagerPlugin != null}.");
            return _clientPolicyAdapterManagerPlugin;
        }

        /// <summary>
        /// Refreshes Policy asynchronous for known child infos.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        private async Task ChildInfoRefreshPolicyAsync(CancellationToken cancellationToken)
        {
            _Log?.Info($"{nameof(ChildInfoRefreshPolicyAsync)} - Updating child infos.");

            try
            {
                if (_policyCapabilityPlugin == null)
                {
                    _Log?.Error($"{nameof(ChildInfoRefreshPolicyAsync)} - Common capability plugin is not yet available.");
                    return;
                }

                var allChildInfoKeys = _configurationCache.GetAllChildInfoKeys();

                if (allChildInfoKeys == null)
                {
                    _Log?.Debug($"{nameof(ChildInfoRefreshPolicyAsync)} - Cache does not contains child info keys.");
                    return;
                }

                _Log?.Debug($"{nameof(ChildInfoRefreshPolicyAsync)} - Found {allChildInfoKeys.Count()} keys in cache.");
                foreach (var parentPath in allChildInfoKeys)
                {
                    _Log?.Debug($"{nameof(ChildInfoRefreshPolicyAsync)} - checking key: " + parentPath + " STARTS.");
                    var childKeyValues = await _policyCapabilityPlugin.GetChildKeysAsync(parentPath, cancellationToken);

                    // A null answer from the plugin leaves the cached children as they are.
                    if (childKeyValues == null)
                    {
                        _Log?.Debug($"{nameof(ChildInfoRefreshPolicyAsync)} - checking key " + parentPath + " from capability returned null.");
                        continue;
                    }

                    var childInfoFromCache = _configurationCache.GetChildInfo(parentPath);
                    if (childInfoFromCache == null)
                    {
                        _Log?.Debug($"{nameof(ChildInfoRefreshPolicyAsync)} - checking key " + parentPath + " from cache returned null.");
                        continue;
                    }

                    // Compare for changes
                    _Log?.Debug($"{nameof(ChildInfoRefreshPolicyAsync)} - checking if child info from cache and capability are equals..");
                    // Order is ignored. The cache is replaced when the counts differ or a remote
                    // key is missing from the cached list, and a null cached list always triggers
                    // replacement.
                    if ((childKeyValues.Count != childInfoFromCache.ChildKeyValues?.Count)
                        || (!childKeyValues.All(x => childInfoFromCache.ChildKeyValues.Exists(c => c == x))))
                    {
                        _Log?.Debug($"{nameof(ChildInfoRefreshPolicyAsync)} - Updating children in " + parentPath + " path.");
                        // Update cache
                        _configurationCache.AddChildInfo(parentPath, new ChildInfo(true, childKeyValues));
                        // Force to serialize the local cache info
                        _configurationCache.IsModified = true;
                    }
                    else
                    {
                        _Log?.Debug($"{nameof(ChildInfoRefreshPolicyAsync)} - Config info from cache and capability are equals for path: " + parentPath + ".");
                    }
                    _Log?.Debug($"{nameof(ChildInfoRefreshPolicyAsync)} - checking key: " + parentPath + " DONE.");
                }
                _Log?.Debug($"{nameof(ChildInfoRefreshPolicyAsync)} - All child info keys in cache have been processed.");
            }
            catch (Exception ex)
            {
                _Log?.Error(ex, $"{nameof(ChildInfoRefreshPolicyAsync)} - Error updating child infos.");
                throw;
            }
        }

        /// <summary>
        /// Refreshes Policy asynchronous for known config infos.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        private Task ConfigInfoRefreshPolicyAsync(CancellationToken cancellationToken)
        {
            _Log?.Info($"{nameof(ConfigInfoRefreshPolicyAsync)} - Updating config infos.");
            // To make sure it is parallel and not blocked
            return Task.Run(async () =>
            {
                try
                {

                    if (_policyCapabilityPlugin == null)
                    {
                        _Log?.Error($"{nameof(ConfigInfoRefreshPolicyAsync)} - Common capability plugin is not yet available.");
                        return;
                    }

                    var allConfigurationInfoKeys = _configurationCache.GetConfigurationInfoKeys();
                    if (allConfigurationInfoKeys == null)
                    {
                        _Log?.Debug($"{nameof(ConfigInfoRefreshPolicyAsync)} - Cache does not contains config info keys.");
                        return;
                    }
                    foreach (var key in allConfigurationInfoKeys)
                    {
                        // Get new data from policy source

                        var configInfoRemote = await _policyCapabilityPlugin.GetConfigValueAsync(key, cancellationToken);

                        if (configInfoRemote == null)
                        {
                            _Log?.Debug($"{nameof(ConfigInfoRefreshPolicyAsync)} - checking key " + key + " from capability returned null.");
                            continue;
                        }

                        var configInfoFromCache = _configurationCache.GetConfigInfo(key);
                        if (configInfoFromCache == null)
                        {
                            _Log?.Debug($"{nameof(ConfigInfoRefreshPolicyAsync)} - checking key " + key + " from cache returned null.");
                            continue;
                        }

                        // Compare for changes
                        _Log?.Debug($"{nameof(ConfigInfoRefreshPolicyAsync)} - checking if config info from cache and capability are equals for key: " + key + ".");
                        // Only KeyValue is compared and copied, and the cached object is updated
                        // in place rather than replaced.
                        if (configInfoRemote?.KeyValue != configInfoFromCache?.KeyValue)
                        {
                            _Log?.Debug($"{nameof(ConfigInfoRefreshPolicyAsync)} - Updating config info in " + key + " key.");
                            // Update cache
                            configInfoFromCache.KeyValue = configInfoRemote.KeyValue;
                        }
                        else
                        {
                            _Log?.Debug($"{nameof(ConfigInfoRefreshPolicyAsync)} - Config info from cache and capability are equals for key: " + key + ".");
                            // An unchanged value skips the IsModified flag below, so a refresh
                            // with no differences writes nothing to disk.
                            continue;
                        }

                        // Force to serialize the local cache info
                        _configurationCache.IsModified = true;
                    }
                    _Log?.Debug($"{nameof(ConfigInfoRefreshPolicyAsync)} - All config info keys in cache have been processed.");
                }
                catch (Exception ex)
                {
                    _Log?.Error(ex, $"{nameof(ConfigInfoRefreshPolicyAsync)} - Error updating child infos.");
                    throw;
                }
            });
        }

        /// <summary>
        /// Tells the config framework something has changed and it needs to reload configurations
        /// </summary>
        private void RaiseChanged()
        {
            // The token is swapped before the old one fires, so listeners that re-register inside
            // their reload callback get the fresh token from GetReloadToken instead of the one
            // that has already fired.
            Interlocked.Exchange(ref _changeToken, new ConfigurationReloadToken()).OnReload();
        }

        #endregion IRemoteConfigurationProvider

        #region IDisposableObservable

        /// <summary>
        /// Gets a value indicating whether the object has been disposed.
        /// </summary>
        public bool IsDisposed { get; private set; }

        #endregion IDisposableObservable

        #region Overrides / IDisposable Implementation
        /// <summary>
        /// Releases all resources used by this <see cref="RemoteConfigurationProvider" />.
        /// </summary>
        /// <param name='disposing'>If <see langword="True"/> is being called from Dispose method.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls return here and do nothing.
            if (IsDisposed)
                return;
            if (disposing)
            {
                _PluginManager.PluginsStarted -= PluginManager_PluginsStarted;
                _PluginManager.PluginsStopped -= PluginManager_PluginsStopped;

                if (_policyCapabilityPlugin != null)
                {
                    _policyCapabilityPlugin.PolicyUpdated -= PolicyCapability_PolicyUpdated;
                    _policyCapabilityPlugin = null;
                }

                _policyCapabilityPluginCondition = null;
                if (_configurationCache != null)
                {
                    (_configurationCache as IDisposableObservable)?.Dispose();
                    _configurationCache = null;
                }
            }
            IsDisposed = true;
        }

        /// <summary>
        /// Releases this all resources used by this <see cref="RemoteConfigurationProvider" />.
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion Overrides / IDisposable Implementation
    }
    #endregion
}
