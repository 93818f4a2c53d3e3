 /*
  * Routes commodity requests from client apps to commodity support plugins. The constructor starts
  * a background task that finds those plugins, signals initialization, and then asks each plugin
  * for its interfaces, recording it as an extension in a concurrent map keyed by interface with
  * one shared null basic support. Property and subscription requests resolve a plugin by asking
  * the extensions in registration order whether they support the operation. The first one that
  * claims it wins, and the basic support is the fallback. Subscription ids are remembered so that
  * each unsubscribe reaches the plugin that issued the id. One cancellation source, cancelled on
  * stop, is linked into every request, and most calls log their elapsed time when a disposable
  * ends.
  */
 using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces.Commodity;
using Torritix.TechHub.Common.Utilities;
using System.Collections.Concurrent;
using CommodityManagerInfo = Torritix.TechHub.Common.PluginInformation.Commodity.CommodityManager;

namespace Torritix.TechHub.Commodity
{
    /// <summary>
    /// Commodity Manager Plugin
    /// </summary>
    [DtpPlugin("{f76b9737-7e3a-482d-9b95-4c6d517bb8b7}", Name, Description)]
    [DtpPublisher]
    [PublishedInterface(typeof(ICommodityManager))]
    public sealed partial class CommodityManager : IAgentPlugin, IFrameworkPlugin, ICommodityManager, IInitializationNotificationSupport
    {
        private const string Name = "Commodity Manager Plugin";
        private const string LogId = nameof(CommodityManager);
        private const string Description = "Manages Commodities";
        private readonly IDtpLog _log = DtpLog.Create(LogId);
        private readonly DebugEx _debugEx;
        private readonly InitializationNotificationSupport _notificationSupport;

        /// <summary>
        /// Plugin-wide cancellation source: OnStopPlugin cancels it, and each request links its own
        /// token to it, so stopping the plugin also cancels in-flight plugin calls.
        /// </summary>
        private CancellationTokenSource _tokenSource = new CancellationTokenSource();

        /// <summary>
        /// Interface id to its basic plugin and ordered extension plugins; only the background
        /// registration writes it, replacing whole entries rather than mutating their lists.
        /// </summary>
        private readonly ConcurrentDictionary<CommodityInterfaceId, SupportingPlugins> _commodities = new();
        /// <summary>
        /// One instance is shared as the basic plugin of every registered interface;
        /// IsOperationSupportedAsync recognises it by its type to answer false.
        /// </summary>
        private readonly NullBasicCommoditySupport _nullBasicCommoditySupport = new NullBasicCommoditySupport();
        /// <summary>
        /// Records which plugin issued each subscription id so that UnsubscribeAsync calls that
        /// same plugin without resolving again.
        /// </summary>
        private readonly ConcurrentDictionary<CommodityEventSubscriptionId, ICommoditySupport> _subscriptionToPlugin = new();

        /// <summary>
        /// Constructor of the CommodityManagerPlugin.
        /// </summary>
        public CommodityManager(IAgent agent)
        {
            _debugEx = new DebugEx(_log);
            _notificationSupport = new InitializationNotificationSupport(this, _log);

            // Re-raises the helper's initialization events from this plugin's own public event,
            // keeping the original sender and arguments.
            _notificationSupport.InitializationStateNotification += (s, e) => InitializationStateNotification.SafeInvoke(s, e);

            // Registration runs on the thread pool, so the constructor returns at once and
            // requests can arrive before any interface is registered.
            Task.Run(async()=> await InitializeCommodityPluginsAsync(_tokenSource.Token), _tokenSource.Token);
        }

        /// <inheritdoc/>>
        public AgentPluginInfo GetAgentPluginInfo()
        {
            return new AgentPluginInfo
            {
                PluginName = Name,
                PluginGuid = CommodityManagerInfo.Guid,
                PluginVersion = "3.5.13.8973",
                PluginDescription = Description,
                PluginEnabled = true,
                PluginApiVersion = "3.5.13.8973"
            };
        }

        /// <inheritdoc/>>
        public void OnStartPlugin()
        {
            using (_debugEx.TraceEntryAndExit())
            {
            }
        }

        /// <inheritdoc/>>
        public void OnStopPlugin()
        {
            using (_debugEx.TraceEntryAndExit())
            {
                // Cancelling before disposing lets the registration task and linked request tokens
                // observe the cancellation.
                _tokenSource.Cancel();
                _tokenSource.Dispose();
            }
        }

        /// <inheritdoc/>
        public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

        /// <inheritdoc/>
        public async ValueTask<InitializationState> GetCurrentInitializationStateAsync()
        {
            return await _notificationSupport.GetCurrentInitializationStateAsync();
        }

        /// <summary>
        /// The escaped colons make the time span print literally, e.g. 1.5 seconds becomes
        /// "00:00:01.500".
        /// </summary>
        private void Log(Performance p, string timedData) => _log.Trace($"{timedData} took : {p.ExecutionTimeSpan:hh\\:mm\\:ss\\.fff}");

        private async Task InitializeCommodityPluginsAsync(CancellationToken cancellationToken)
        {
            using var cts = _tokenSource.LinkToken(cancellationToken);
            var ct = cts.Token;
            
            // Cast is lazy: the plugins are converted one by one only while the registration loop
            // enumerates them.
            var plugins = LoadAndStartCommodityPlugins([]).Cast<ICommoditySupport>();
            // Initialization is signalled before registration, so listeners are told the plugin is
            // ready while the interface map may still be empty.
            _notificationSupport.SignalInitialization();
            await RegisterOperationsHandledByExtensionPluginsAsync(plugins, ct);
        }

        async ValueTask<IEnumerable<CommodityInterfaceId>> ICommodityManager.GetCommodityInterfacesAsync(ClientAppId clientApp, CancellationToken cancellationToken)
        {
            // This returns a copy of the interfaces registered so far; the background registration
            // may still add more.
            var interfaceIds = _commodities.Keys;
            return await ValueTask.FromResult(interfaceIds);
        }

        /// <summary>
        /// Picks the plugin that serves one operation, such as Get, Set or Subscribe, on a member
        /// of an interface for an item; all property and subscription calls route through it.
        /// </summary>
        private async Task<ICommoditySupport> GetCommoditySupportAsync(CommodityInterfaceId interfaceId, ItemId item, string member, CommodityOperation operation, CancellationToken cancellationToken)
        {
            if (!_commodities.TryGetValue(interfaceId, out var supportingPlugins))
            {
                throw new DtpException($"No support for the Commodity Interface identified by {interfaceId}");
            }

            var (basicPlugin, extensionPlugins) = supportingPlugins;

            // A null or empty extension list skips all queries and timing and returns the basic
            // plugin directly.
            if (extensionPlugins?.Count is not > 0) return basicPlugin;

            var performance = new Performance();
            // The disposable writes the accumulated query time to the log when the method leaves,
            // on every return path and on exceptions.
            using var _ = new Disposable(() => Log(performance, "Commodity Support"));

            using var cts = _tokenSource.LinkToken(cancellationToken);
            var ct = cts.Token;

            /**
             * If it comes to at least two extension plugins confirm that they support an operation on a member of an interface for an item, then
             * we need select one and since no assumption can be made as to which one is the best, we just select the on that was registered
             * first whilst issuing a warning.
             */
            ICommoditySupport? firstExtensionPlugin = null;
            foreach (var extensionPlugin in extensionPlugins)
            {
                // Extensions are asked one after another in registration order, and the measured
                // call passes through the plugin's boolean answer.
                if (await performance.MeasureExecutionAsync(async () => await extensionPlugin.IsOperationSupportedAsync(interfaceId, item, member, operation, ct)))
                {
                    if (firstExtensionPlugin is not null)
                    {
                        _log.Warning
                        (
                            $"Both the \"{GetPluginName(firstExtensionPlugin)}\" and \"{GetPluginName(extensionPlugin)}\"" +
                            $" plugins claim to support the {operation} operation on the {member} member of the {interfaceId} interface for the item {item}." +
                            " The former will be selected."
                        );
                        // The search stops at the second claimer, so later plugins are not asked.
                        // With extensions A, B and C, where A answers false and B and C answer
                        // true, a warning is logged and B is returned. If only B answers true, all
                        // three are asked and B is returned.
                        return firstExtensionPlugin;
                    }

                    firstExtensionPlugin = extensionPlugin;
                }
            }

            // When no extension claims the operation, the basic plugin is used, which for
            // registered interfaces is the shared null support.
            return firstExtensionPlugin ?? basicPlugin;
        }

        /// <summary>
        /// Collects item ids for an interface from the basic plugin and then from all extension
        /// plugins at once, after the same unknown-interface check as the resolver.
        /// </summary>
        async Task<IEnumerable<ItemId>> ICommodityManager.GetItemsAsync(ClientAppId clientApp, CommodityInterfaceId interfaceId, CancellationToken cancellationToken)
        {
            if (!_commodities.TryGetValue(interfaceId, out var plugins))
            {
                throw new DtpException($"No support for the Commodity Interface identified by {interfaceId}");
            }
            var performance = new Performance();
            var basicPlugin = plugins.BasicPlugin;

            using var _ = new Disposable(() => Log(performance, $"{nameof(ICommodityManager.GetItemsAsync)} on {interfaceId}"));

            using var cts = _tokenSource.LinkToken(cancellationToken);
            var ct = cts.Token;

            // The HashSet removes duplicates only among the basic plugin's items.
            var items = new HashSet<ItemId>(await performance.MeasureExecutionAsync(async () => await basicPlugin.GetItemsAsync(interfaceId, ct)));

            // Extension plugins are queried concurrently; if any of them throws, Task.WhenAll
            // rethrows and no items are returned.
            var results = await Task.WhenAll(plugins.ExtensionPlugins.Select(async p =>
            {
                var extensionPluginPerformance = new Performance();
                try
                {
                    return await extensionPluginPerformance.MeasureExecutionAsync(async () => await p.GetItemsAsync(interfaceId, ct));
                }
                finally
                {
                    // Runs in finally, so the time is logged even when that plugin's call fails.
                    Log(extensionPluginPerformance, $"Retrieving items identifiers from extension plugin {GetPluginName(p)}");
                }
                }));
            // Extension items are appended without further de-duplication. For example, basic
            // items {a, a, b} become {a, b}, and extension results [b] and [c] then yield a, b, b,
            // c.
            return items.Concat(results.SelectMany(i => i));
        }

        async ValueTask<bool> ICommodityManager.IsOperationSupportedAsync(ClientAppId clientApp, CommodityInterfaceId interfaceId, ItemId item, string member, CommodityOperation operation, CancellationToken cancellationToken)
        {
            using var cts = _tokenSource.LinkToken(cancellationToken);
            // GetCommoditySupportAsync either throws for an unknown interface or returns a plugin,
            // so an unknown interface gives an exception here and never false. The null basic
            // support that it falls back to supports nothing, so that answer is false.
            return await GetCommoditySupportAsync(interfaceId, item, member, operation, cts.Token) is not (null or NullBasicCommoditySupport); 
        }

        async Task<object?> ICommodityManager.GetPropertyAsync(ClientAppId clientApp, CommodityInterfaceId interfaceId, ItemId item, string property, CancellationToken cancellationToken)
        {
            using var cts = _tokenSource.LinkToken(cancellationToken);
            var ct = cts.Token;
            ICommoditySupport? plugin = null;

            var performance = new Performance();
            // The lambda reads plugin when it is disposed, so if resolution throws, the entry is
            // labelled "Unresolved plugin" instead of calling GetPluginName on null.
            using var _ = new Disposable(() => Log(performance, $"{(plugin is null ? "Unresolved plugin" : GetPluginName(plugin))}.{nameof(ICommodityManager.GetPropertyAsync)} on {interfaceId}"));

            plugin = await GetCommoditySupportAsync(interfaceId, item, property, CommodityOperation.Get, ct);
            // The time measured here covers only the plugin's Get call; resolution time is logged
            // separately by GetCommoditySupportAsync.
            return await performance.MeasureExecutionAsync(async () => await plugin.GetPropertyAsync(interfaceId, item, property, ct));
        }

        async Task ICommodityManager.SetPropertyAsync(ClientAppId clientApp, CommodityInterfaceId interfaceId, ItemId item, string property, object value, CancellationToken cancellationToken)
        {
            using var cts = _tokenSource.LinkToken(cancellationToken);
            var ct = cts.Token;
            // Resolution happens before the Performance object exists, so this method's log entry
            // includes only the Set call.
            var plugin = await GetCommoditySupportAsync(interfaceId, item, property, CommodityOperation.Set, ct);

            var performance = new Performance();
            using var _ = new Disposable(() => Log(performance, $"{GetPluginName(plugin)}'s {nameof(ICommodityManager.SetPropertyAsync)} on {interfaceId}"));

            await performance.MeasureExecutionAsync(async () => await plugin.SetPropertyAsync(interfaceId, item, property, value, ct));
        }

        async Task<CommodityEventSubscriptionId> ICommodityManager.SubscribeAsync(ClientAppId clientApp, CommodityInterfaceId interfaceId, ItemId item, string @event, IObserver<SerializedEventArgs> observer, CancellationToken cancellationToken)
        {
            using var cts = _tokenSource.LinkToken(cancellationToken);
            var ct = cts.Token;
            var plugin = await GetCommoditySupportAsync(interfaceId, item, @event, CommodityOperation.Subscribe, ct);

            var performance = new Performance();
            using var _ = new Disposable(() => Log(performance, $"{GetPluginName(plugin)}'s {nameof(ICommodityManager.SubscribeAsync)} on {interfaceId}"));

            var assignedSubscriptionId = await performance.MeasureExecutionAsync(async () => await plugin.SubscribeAsync(interfaceId, item, @event, observer, ct));
            // TryAdd fails when another subscription already holds the id the plugin returned, and
            // the method then throws after the plugin has subscribed.
            if (_subscriptionToPlugin.TryAdd(assignedSubscriptionId, plugin))
            {
                return assignedSubscriptionId;
            }

            throw new DtpException($"Subscription Identifier {assignedSubscriptionId} is already being used by another basicPlugin!");
        }

        async Task ICommodityManager.UnsubscribeAsync(ClientAppId clientApp, CommodityInterfaceId interfaceId, ItemId item, CommodityEventSubscriptionId subscription, CancellationToken cancellationToken)
        {

            // The mapping is removed before the plugin is called, so a repeated unsubscribe with
            // the same id throws even if the plugin's call failed.
            if (!_subscriptionToPlugin.TryRemove(subscription, out var plugin))
            {
                throw new DtpException($"Invalid Commodity Even subscription {subscription}.");
            }

            var performance = new Performance();
            using var _ = new Disposable(() => Log(performance, $"{GetPluginName(plugin)}'s {nameof(ICommodityManager.UnsubscribeAsync)} on {interfaceId}"));

            using var cts = _tokenSource.LinkToken(cancellationToken);
            // The id goes back to the plugin that issued it, not to a newly resolved one, so a
            // change in which extension claims the event does not matter.
            await performance.MeasureExecutionAsync(async () => await plugin.UnsubscribeAsync(interfaceId, item, subscription, cts.Token));
        }

        /// <summary>
        /// The names of support objects are read through their IAgentPlugin information; the
        /// null-forgiving cast means any support object passed here must also implement
        /// IAgentPlugin.
        /// </summary>
        private string GetPluginName(ICommoditySupport p) => (p as IAgentPlugin)!.GetAgentPluginInfo().PluginName;

        private void DebugPluginNames(string label, IEnumerable<IFrameworkPlugin> plugins)
        {
            foreach (IAgentPlugin plugin in plugins.Cast<IAgentPlugin>())
            {
                _log.Debug($"{label}: {plugin.GetAgentPluginInfo().PluginName}");
            }
        }

        /// <summary>
        /// Combines the given plugins with the commodity support plugins that the agent's plugin
        /// manager finds, then removes duplicates by plugin id. Every entry must implement
        /// IAgentPlugin, or the Cast throws.
        /// </summary>
        internal static List<IFrameworkPlugin> LoadAndStartCommodityPlugins(IEnumerable<IFrameworkPlugin> newlyStarted)
        {
#pragma warning disable CS0612 // Type or member is obsolete
            var commoditySupportPlugins = AgentInstance.Current.PluginManager.FindPluginsByType(typeof(ICommoditySupport), PluginResolution.LoadFilteredPluginsOnly);
#pragma warning restore CS0612 // Type or member is obsolete
            // The given plugins come first, and Distinct keeps the first occurrence, so a given
            // instance wins over a found one with the same id.
            return DistinctPlugins(newlyStarted.Concat(commoditySupportPlugins).Cast<IAgentPlugin>()).Cast<IFrameworkPlugin>().ToList();
        }

        /// <summary>
        /// Equality here depends on PluginIdComparer, so two instances with the same plugin id
        /// count as one.
        /// </summary>
        internal static IEnumerable<IAgentPlugin> DistinctPlugins(IEnumerable<IAgentPlugin> allPlugins) => allPlugins.Distinct(new PluginIdComparer());

        /// <summary>
        /// Registers every commodity support plugin as an extension plugin of each Commodity Interface it reports.
        /// An interface seen for the first time gets the null basic commodity support as its basic plugin.
        /// This method is called after the commodity plugins are loaded and started, when the Commodity manager itself starts.
        /// </summary>
        private async Task RegisterOperationsHandledByExtensionPluginsAsync(IEnumerable<ICommoditySupport> plugins, CancellationToken ct)
        {
            foreach (var plugin in plugins)
            {
                // Each plugin's interfaces are fetched in turn; a plugin whose query throws yields
                // no interfaces and is not registered anywhere, while the loop goes on.
                foreach (var interfaceId in await GetCommodityInterfacesAsync(plugin, _tokenSource.Token))
                {
                    // The lookup and the store are two separate steps, not one atomic update, so
                    // their correctness rests on this loop being the only writer.
                    if (!_commodities.TryGetValue(interfaceId, out var supportingPlugins))
                    {
                        // An interface first seen here gets the null basic support as its basic
                        // plugin, so the reporting plugin is only ever stored as an extension
                        // plugin. Later plugins for the same interface are appended to a new copy
                        // of the list, so a request already going through the old one is not
                        // disturbed, and that append order decides which one
                        // GetCommoditySupportAsync picks when two claim the same operation.
                        _commodities[interfaceId] = new SupportingPlugins(_nullBasicCommoditySupport, new(1) { plugin });
                    }
                    else _commodities[interfaceId] = supportingPlugins with { ExtensionPlugins = [.. supportingPlugins.ExtensionPlugins, plugin] };
                }
            }
        }

        private async Task<IEnumerable<CommodityInterfaceId>> GetCommodityInterfacesAsync(ICommoditySupport commoditySupport, CancellationToken ct)
        {
            try
            {
                return await commoditySupport.GetCommodityInterfacesAsync(ct);
            }
            catch (Exception e)
            {
                // The plugin's name goes into the message, so the log shows which plugin failed to
                // report its interfaces.
                var message = "Error in the " + GetPluginName(commoditySupport) + " Commodity Plugin when calling GetCommodityInterfacesAsync";
                _log.Error(message).Debug(e, message);
                // Returning an empty sequence instead of rethrowing keeps one faulty plugin from
                // stopping registration of the rest.
                return await Task.FromResult(Enumerable.Empty<CommodityInterfaceId>());
            }
        }
    }
}
