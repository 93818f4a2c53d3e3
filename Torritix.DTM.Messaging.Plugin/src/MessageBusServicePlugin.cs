using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.Attributes;
using Torritix.DTM.Messaging.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.DTM.Messaging;

/// <summary>
/// Bootstraps the message bus service plugin.
/// Provides a message bus that supports publish-subscribe messaging with filtering.
/// </summary>
[DtpPlugin(
    Id, Name, Description)]
[DtpPublisher]
[PublishedInterface(typeof(IMessageBusService))]
public class MessageBusServicePlugin : IMessageBusService, IAgentPlugin, IFrameworkPlugin, IDisposable
{
    /// <summary>
    /// Parsed into the plug-in GUID in the constructor, so it must stay a valid GUID string or
    /// construction throws.
    /// </summary>
    private const string Id = "{d3904286-4d4e-4d89-b046-225d9674e5f0}";
    private const string Name = "Message Bus";
    private const string Description = "Provides a message bus that supports publish-subscribe messaging with filtering.";

    /// <summary>
    /// Shared by every method; disposed along with this plug-in when it implements IDisposable, so
    /// this plug-in owns it.
    /// </summary>
    private readonly IMessageBusService _messageBus;
    /// <summary>
    /// One source for the lifetime of the plug-in; all per-call tokens are linked to it, so a
    /// single Cancel reaches every call in flight.
    /// </summary>
    private readonly CancellationTokenSource _cancellationTokenSource;
    private readonly AgentPluginInfo _agentPluginInfo;
    private bool _disposed = false;

    /// <summary>
    /// used by the agent core
    /// </summary>
    /// <param name="agent">agent thats acquiring this plugin</param>
    public MessageBusServicePlugin(IAgent agent)
        : this(
              agent,
              agent.CreateLogger("MessageBus", typeof(MessageBusServicePlugin)))
    {
    }

    /// <summary>
    /// production constructor: gets plugin dependencies from CORE and delegates to the other production constructor
    /// </summary>
    /// <param name="agent">agent interface</param>
    /// <param name="logger">logger</param>
    public MessageBusServicePlugin(IAgent agent, ILog logger)
        : this(new MessageBusService(logger, new MessageBusDataManager(PluginProxy.Create<Torritix.TechHub.Common.PluginInterfaces.DataManager.IDataStoreProvider>(agent, logger),
                                                                       PluginProxy.Create<Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager.ISecureFileStorePlugin>(agent, logger)),
                                             PluginProxy.Create<Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager.ISecureFileStorePlugin>(agent, logger)))
    {
    }

    /// <summary>
    /// really the only constructor that does all the work. 
    /// All other constructors delegate their calls to here
    /// </summary>
    /// <param name="messageBus">the message bus core</param>
    public MessageBusServicePlugin(IMessageBusService messageBus)
    {
        // Created before anything else so every method can link to it; it is never replaced, so
        // the plug-in cannot be restarted after Dispose.
        _cancellationTokenSource = new CancellationTokenSource();
        _messageBus = messageBus;
        // Built once and returned by GetAgentPluginInfo as the same instance each time, so any
        // change a caller makes to it is visible to later callers.
        _agentPluginInfo = new AgentPluginInfo()
        {
            PluginGuid = Guid.Parse(Id),
            PluginName = Name,
            PluginDescription = Description,
            PluginVersion = "1.0.0",
            PluginApiVersion = "1.0.0",
            PluginEnabled = true
        };
    }

    /// <summary>
    /// IAgentPlugin implementation
    /// </summary>
    /// <returns></returns>
    public AgentPluginInfo GetAgentPluginInfo() => _agentPluginInfo;

    /// <summary>
    /// IAgentPlugin implementation
    /// </summary>
    public void OnStartPlugin()
    {
    }

    /// <summary>
    /// IAgentPlugin implementation
    /// </summary>
    public void OnStopPlugin() => Dispose();

    /// <summary>
    /// IMessageBusService
    /// </summary>
    /// <param name="clientId"></param>
    /// <param name="messageType"></param>
    /// <param name="filterExpressionJson"></param>
    /// <param name="requestId"></param>
    /// <param name="userState"></param>
    /// <param name="isLive"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    public async IAsyncEnumerable<IReadOnlyList<MessageContext>> ConsumeAsync(ClientAppId clientId,
                                                                              Type messageType,
                                                                              string filterExpressionJson,
                                                                              string requestId,
                                                                              string userState,
                                                                              bool isLive,
                                                                              [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        // Linking makes the call stop when either the caller's token or this plug-in's own source
        // is cancelled, so stopping or disposing the plug-in ends work that is still pending. The
        // check right after fails fast when either side was already cancelled, before anything
        // reaches the underlying bus. The link is released when the enumeration ends.
        using var linkedSource = _cancellationTokenSource.LinkToken(cancellationToken);
        cancellationToken = linkedSource.Token;
        cancellationToken.ThrowIfCancellationRequested();

        await foreach (var batch in _messageBus.ConsumeAsync(
                                    clientId,
                                    messageType,
                                    filterExpressionJson,
                                    requestId,
                                    userState,
                                    isLive,
                                    cancellationToken).ConfigureAwait(false))
        {
            yield return batch;
        }
    }

    /// <summary>
    /// IMessageBusService
    /// </summary>
    /// <param name="clientId"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    public async Task<IReadOnlyList<MessageSubscription>> GetSubscriptionsAsync(ClientAppId clientId, CancellationToken cancellationToken = default)
    {
        // Same pattern as ConsumeAsync: the linked token ties this call to the plug-in's lifetime,
        // and an already cancelled token throws here instead of starting the call.
        using var linkedSource = _cancellationTokenSource.LinkToken(cancellationToken);
        cancellationToken = linkedSource.Token;
        cancellationToken.ThrowIfCancellationRequested();

        return await _messageBus.GetSubscriptionsAsync(clientId, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// IMessageBusService
    /// </summary>
    /// <param name="message"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    public async Task PublishAsync(object message, CancellationToken cancellationToken = default)
    {
        // Linked and checked like the other calls, so a publish after stop or dispose fails at
        // once.
        using var linkedSource = _cancellationTokenSource.LinkToken(cancellationToken);
        cancellationToken = linkedSource.Token;
        cancellationToken.ThrowIfCancellationRequested();

        await _messageBus.PublishAsync(message, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// IMessageBusService
    /// </summary>
    /// <param name="subscriptionIds"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    public async Task UnsubscribeAsync(IEnumerable<Guid> subscriptionIds, CancellationToken cancellationToken = default)
    {
        // Linked and checked like the other calls, so an unsubscribe after stop or dispose fails
        // at once.
        using var linkedSource = _cancellationTokenSource.LinkToken(cancellationToken);
        cancellationToken = linkedSource.Token;
        cancellationToken.ThrowIfCancellationRequested();

        await _messageBus.UnsubscribeAsync(subscriptionIds, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// IMessageBusService
    /// </summary>
    /// <param name="clientId"></param>
    /// <param name="messageType"></param>
    /// <param name="filterExpressionJson"></param>
    /// <param name="requestId"></param>
    /// <param name="userState"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    public async Task<MessageSubscription> SubscribeAsync(ClientAppId clientId,
                                                          Type messageType,
                                                          string filterExpressionJson,
                                                          string requestId,
                                                          string userState,
                                                          CancellationToken cancellationToken = default)
    {
        // Linked and checked like the other calls, so no new subscription is created after stop or
        // dispose.
        using var linkedSource = _cancellationTokenSource.LinkToken(cancellationToken);
        cancellationToken = linkedSource.Token;
        cancellationToken.ThrowIfCancellationRequested();

        return await _messageBus.SubscribeAsync(clientId,
                                                messageType,
                                                filterExpressionJson,
                                                requestId,
                                                userState,
                                                cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// IMessageBusService
    /// </summary>
    /// <param name="subscriptionId"></param>
    /// <param name="message"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    public async Task RequeueMessageAsync(Guid subscriptionId,
                                          MessageContext message,
                                          CancellationToken cancellationToken = default)
    {
        // Linked and checked like the other calls, so a requeue after stop or dispose fails at
        // once.
        using var linkedSource = _cancellationTokenSource.LinkToken(cancellationToken);
        cancellationToken = linkedSource.Token;
        cancellationToken.ThrowIfCancellationRequested();

        await _messageBus.RequeueMessageAsync(subscriptionId, message, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// IDisposible.Dispose
    /// </summary>
    public void Dispose()
    {
        // Dispose can run twice, once from OnStopPlugin and again from the agent or a using block;
        // the flag makes the second call a no-op so the token source is not cancelled or disposed
        // again and the bus is not disposed twice.
        if (_disposed == true)
        {
            return;
        }

        // Cancel before Dispose so every linked token handed out by the bus methods sees
        // cancellation and pending consume, publish or subscribe work stops; cancelling after
        // Dispose would throw ObjectDisposedException.
        _cancellationTokenSource.Cancel();
        _cancellationTokenSource.Dispose();

        (_messageBus as IDisposable)?.Dispose();

        // Set only after every step above has run, so if Cancel, a cancellation callback or the
        // bus Dispose throws, the flag stays false and a later call repeats the whole sequence.
        _disposed = true;
    }
}
