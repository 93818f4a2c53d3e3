/*
 * Exposes commodity operations to client applications by forwarding each request to a commodity
 * manager plug-in that is resolved at run time. Before forwarding, every request waits for startup
 * and then checks that the calling client is registered. Readiness rests on three conditions: the
 * base class reports Initialized, the dependency helper reports the manager type initialized, and
 * the manager resolves to a non-null instance. Both the base-state callback and the helper
 * callback re-check all conditions, so whichever arrives last signals initialization. Stopping the
 * plug-in cancels and releases the shared token source.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces.Commodity;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;

namespace Torritix.TechHub.Commodity
{
    /// <summary>
    /// Client request handler plug-in for handling requests from client applications for Commodity interactions.
    /// </summary>
    [DtpPublisher]
    [DtpPlugin("{b958ae4e-12bd-4135-afe3-6c4843a093c7}", Name, Description)]
    [PluginRequires(Id = "{f76b9737-7e3a-482d-9b95-4c6d517bb8b7}", Version = "3.5.13.8973", AllowDynamicResolving = true)]
    [PluginRequires(Id = "{a9071903-ac2d-4051-9a8f-9e213a3dce96}", Version = "3.5.13.8973", AllowDynamicResolving = true)]
    [PluginRequires(Id = "{c073f24f-5935-4be4-a5ad-ae7233b8e554}", Version = "3.5.13.8973", AllowDynamicResolving = true)]
    [DependencyKnownTypes(typeof(ICommodityManager), typeof(IDataManager))]
    [PublishedUnelevatedInterface(typeof(IClientRequestHandler))]
    public class ClientRequestHandler :
        BaseClientRequestHandler<IDataManager>,
        IClientRequestHandler,
        IAppRegistration,
        ISecureFileStoreClient,
        IDataStreaming,
        IInitializationNotificationSupport
    {
        /// <summary>
        /// Name and Description feed both the plug-in attribute and GetAgentPluginInfo, so editing
        /// either changes both places.
        /// </summary>
        private const string Name = "Commodity Client Request Handler Plugin";
        private const string LogId = "CdtyCrh";
        private const string Description = "Server side client SDK for Commodity interactions.";

        /// <inheritdoc/>
        public event EventHandler<InitializationStateEventArgs>? InitializationStateNotification;

        /// <summary>
        /// Set from the base-initialization path and from the dependency helper callback; the
        /// readiness conditions read both flags each time they are checked.
        /// </summary>
        private bool _baseInitialized = false;
        private bool _commodityManagerInitialized = false;
        private readonly InitializationNotificationSupport _notificationSupport;
        private readonly PluginDependencyHelper _pluginHelper;
        /// <summary>
        /// Resolved through the helper on every access rather than cached, so each request uses
        /// whatever instance the helper holds at that moment; a null result keeps the third
        /// readiness condition unmet.
        /// </summary>
        private ICommodityManager _commodityManager => _pluginHelper.GetPlugin<ICommodityManager>();

        /// <summary>
        /// Constructor for ClientRequestHandler
        /// </summary>
        /// <param name="agent">DCF agent</param>
        public ClientRequestHandler(IAgent agent) : base(LogId)
        {
            // The condition lambdas read fields only when evaluated, which is why the third one
            // can refer to _pluginHelper even though it is assigned further down.
            _notificationSupport = new InitializationNotificationSupport(this, _log, new[]
            {
                new InitializationNotificationCondition("Base Class initialized", () => _baseInitialized),
                new InitializationNotificationCondition("Commodity Manager initialized", () => _commodityManagerInitialized),
                new InitializationNotificationCondition("Commodity Manager ready", () => _commodityManager is not null),
            });
            // Re-raises the combined state changes through this plug-in's own event, so
            // subscribers see readiness across all three conditions rather than only the base
            // class state.
            _notificationSupport.InitializationStateNotification += (s, e) => InitializationStateNotification.SafeInvoke(s, e);

            // Only ICommodityManager is listed, so this callback marks that single dependency
            // initialized.
            _pluginHelper = new PluginDependencyHelper(agent, _log, new[] { typeof(ICommodityManager) }, typeInitialized: (e) =>
            {
                _commodityManagerInitialized = true;
                // The base class may not be ready yet, so initialization is signalled here only if
                // every condition already holds; otherwise OnBaseInitialized will signal later.
                if (_notificationSupport.InitializationConditionsMet())
                {
                    _notificationSupport.SignalInitialization();
                }
            });

            // Runs in the background so the constructor does not block. Subscribing before reading
            // the current state covers both orders: a transition that happens after the
            // subscription raises the event, and an already-initialized base is caught by the
            // explicit check. In the overlap case OnBaseInitialized can run twice, and both runs
            // set the flag to true.
            Task.Run(async () =>
            {
                base.InitializationStateNotification += (s, e) => OnBaseInitialized(e.CurrentState);
                var state = await base.GetCurrentInitializationStateAsync();
                if (state == InitializationState.Initialized)
                {
                    OnBaseInitialized(InitializationState.Initialized);
                }
            }, _tokenSource.Token);
        }

        private void OnBaseInitialized(InitializationState state)
        {
            // A later state other than Initialized clears the flag again, and no signal is sent in
            // that case.
            _baseInitialized = state == InitializationState.Initialized;
            if (_notificationSupport.InitializationConditionsMet())
            {
                _notificationSupport.SignalInitialization();
            }
        }

        /// <inheritdoc/>
        public async ValueTask<InitializationState> GetCurrentInitializationStateAsync() => await _notificationSupport.GetCurrentInitializationStateAsync();

        /// <inheritdoc/>
        AgentPluginInfo IAgentPlugin.GetAgentPluginInfo() => new()
        {
            PluginName = Name,
            PluginGuid = PluginInformation.Commodity.ClientRequestHandler.Guid,
            PluginVersion = "3.5.13.8973",
            PluginDescription = Description,
            PluginEnabled = true,
            PluginApiVersion = "3.5.13.8973",
        };

        /// <inheritdoc/>
        void IAgentPlugin.OnStartPlugin()
        {
            // The Disposable logs the "Started" message when the using scope ends at method exit,
            // which brackets the start sequence in the trace.
            _log.Trace("Starting ClientRequestHandler...");
            using Disposable _ = new(
                onExit: () => _log.Trace($"Started ClientRequestHandler."),
                _log
                );
        }


        /// <inheritdoc/>
        void IAgentPlugin.OnStopPlugin()
        {
            _log.Trace("Stopping ClientRequestHandler...");
            using Disposable _ = new(
                onExit: () => _log.Trace("Stopped ClientRequestHandler."),
                _log
                );

            // Cancels the token given to the constructor's background task, then disposes it and
            // drops the reference; the null-conditional calls make a repeated stop do nothing.
            _tokenSource?.Cancel();
            _tokenSource?.Dispose();
            _tokenSource = null;
        }

        /// <inheritdoc/>
        public async ValueTask<IEnumerable<CommodityInterfaceId>> GetCommodityInterfacesAsync(ClientAppId clientApp, CancellationToken ct)
        {
            // Every request follows the same order: wait for startup, validate the client, then
            // call the manager. The manager is reached only after both awaits complete.
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientApp, ct).ConfigureAwait(false);
            return await _commodityManager.GetCommodityInterfacesAsync(clientApp, ct);
        }
        /// <inheritdoc/>
        public async Task<IEnumerable<ItemId>> GetItemsAsync(ClientAppId clientApp, CommodityInterfaceId @interface, CancellationToken ct)
        {
            // Same start-then-validate sequence, forwarding the chosen interface so the manager
            // can list its items.
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientApp, ct).ConfigureAwait(false);
            return await _commodityManager.GetItemsAsync(clientApp, @interface, ct);
        }

        /// <inheritdoc/>
        public async ValueTask<bool> IsOperationSupportedAsync(ClientAppId clientApp, CommodityInterfaceId @interface, ItemId item, CommodityOperation operation, string member, CancellationToken ct)
        {
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientApp, ct).ConfigureAwait(false);
            // The manager's signature takes member before operation, so the arguments are passed
            // in a different order from this method's parameters.
            return await _commodityManager.IsOperationSupportedAsync(clientApp, @interface, item, member, operation, ct);
        }

        /// <inheritdoc/>
        public async Task<object?> GetPropertyAsync(ClientAppId clientApp, CommodityInterfaceId @interface, ItemId item, string property, CancellationToken ct)
        {
            // The value is returned to the caller exactly as the manager produced it, possibly
            // null.
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientApp, ct).ConfigureAwait(false);
            return await _commodityManager.GetPropertyAsync(clientApp, @interface, item, property, ct);
        }

        /// <inheritdoc/>
        public async Task SetPropertyAsync(ClientAppId clientApp, CommodityInterfaceId @interface, ItemId item, string property, object? value, CancellationToken ct)
        {
            // Startup and registration are checked before any write reaches the manager.
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientApp, ct).ConfigureAwait(false);
            await _commodityManager.SetPropertyAsync(clientApp, @interface, item, property, value, ct);
        }

        /// <inheritdoc/>
        public async Task<CommodityEventSubscriptionId> SubscribeAsync(ClientAppId clientApp, CommodityInterfaceId @interface, ItemId item, string eventName, IObserver<SerializedEventArgs> observer, CancellationToken ct)
        {
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientApp, ct).ConfigureAwait(false);
            // The returned subscription id is what the caller must later pass to UnsubscribeAsync,
            // together with the same interface and item.
            return await _commodityManager.SubscribeAsync(clientApp, @interface, item, eventName, observer, ct);
        }

        /// <inheritdoc/>
        public async Task UnsubscribeAsync(ClientAppId clientApp, CommodityInterfaceId @interface, ItemId item, CommodityEventSubscriptionId subscription, CancellationToken ct)
        {
            await _notificationSupport.WaitForStartAsync(ct).ConfigureAwait(false);
            await ValidateClientRegisteredAsync(clientApp, ct).ConfigureAwait(false);
            // Unsubscription goes through the same startup and registration checks as
            // subscription.
            await _commodityManager.UnsubscribeAsync(clientApp, @interface, item, subscription, ct);
        }
    }
}
