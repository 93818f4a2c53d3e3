using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;

namespace Torritix.TechHub.Sdk.BaseClientSdk
{
    /// <summary>
    /// Unknown is first and so is the default value of an uninitialized status.
    /// </summary>
    public enum DtpStatus
    {
        Unknown,
        /// <summary>
        /// Torritix TechHub is available
        /// </summary>
        Available,
        /// <summary>
        /// Torritix TechHub is unavailable
        /// </summary>
        Unavailable,
        /// <summary>
        /// Torritix TechHub is now initialized after a being unavailable.
        /// </summary>
        Initialized,
        /// <summary>
        /// The request handler is running but not initialized, so the client cannot register yet.
        /// </summary>
        UnableToRegister
    }
    /// <summary>
    /// Receives a batch per call; the subscription argument lets a callback cancel itself.
    /// </summary>
    public delegate void SubscriptionCallback<TStamped>(Subscription subscription, IEnumerable<TStamped> data)
        where TStamped : StampedDatatypeItem;

    /// <summary>
    /// T must be a parameterless protobuf message that carries datatype metadata, letting the
    /// stream build typed items.
    /// </summary>
    public delegate void SubscriptionCallback<T, TStamped>(Subscription subscription, IEnumerable<TStamped> data)
        where T : class, Google.Protobuf.IMessage<T>, Metadata.IMetadataProvider<Metadata.IDatatypeMetadata>, new()
        where TStamped : StampedDatatypeItem<T>;

    /// <summary>
    /// Returns whether cancellation succeeded, matching Subscription.CancelAsync.
    /// </summary>
    public delegate Task<bool> CancelSubscription();

    /// <summary>
    /// Base implementation that implements the public API
    /// </summary>
    public interface IBaseClientSdk<TRequestHandler> :
        IAgentPlugin, // This has to be inherited here because we don"t have access to the connector that supports the intent
        IFrameworkPlugin // This has to be inherited here because we don"t have access to the connector that supports the intent
        where TRequestHandler : IAppRegistration,
        IStreamingSupport,
        IDataStreaming,
        IInitializationNotificationSupport,
        ISecureFileStoreClient
    {
        /// <summary>
        /// Raised with the new status, so handlers need not call GetDtpStatusAsync again;
        /// Initialized signals recovery after Unavailable.
        /// </summary>
        event EventHandler<DtpAvailabilityEventArgs>? DtpAvailabilityChanged;

        /// <summary>
        /// Initializes the base client object. This must be called once at the very beginning of the session and be allowed to return successfully without
        /// canceling.
        /// </summary>
        /// <param name="appId">The application identifier.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <returns>A task that represents the asynchronous connection initialization.</returns>
        Task InitializeAsync(ClientAppId appId, CancellationToken ct);

        /// <summary>
        /// Initializes the base client object. This must be called once at the very beginning of the session and be allowed to return successfully without
        /// canceling.
        /// </summary>
        /// <param name="appId">The application identifier.</param>
        /// <param name="timeout">The initialization timeout.</param>
        /// <param name="ct">The cancellation token.</param>
        /// <returns>A task that represents the asynchronous connection initialization.</returns>
        Task InitializeAsync(ClientAppId appId, TimeSpan timeout, CancellationToken ct);

        /// <summary>
        /// This method causes the BaseClientSdk to kill all connections, make attempts to reestablish connections, and unregister
        /// any subscriptions and observers. Any previous Subscriptions and observables are invalid after this operation and the
        /// handler will need to re-subscribe.
        /// </summary>
        /// <param name="cancellationToken">Token can be used to cancel the request at anytime.</param>
        /// <returns>True if the call succeeds.</returns>
        Task<bool> UnregisterAsync(CancellationToken cancellationToken);

        /// <summary>
        /// Returns if the local instance of Torritix TechHub is available to connect to
        /// </summary>
        /// <returns>True Torritix TechHub is available to connect to</returns>
        Task<DtpStatus> GetDtpStatusAsync();
    }
}
