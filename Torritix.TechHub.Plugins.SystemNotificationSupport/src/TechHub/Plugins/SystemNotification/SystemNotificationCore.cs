/*
 * Finds every concrete provider class marked with DefaultProviderAttribute in the calling assembly
 * and creates one instance of each. Each instance is keyed by the event type it raises and then
 * started. Subscribers attach either as pushed callbacks (RegisterEvent) or as listener objects
 * (GetEventListener). Providers hand events back through EventReceived, which fans each event out
 * to the activated clients for the matching user. Whether the process runs in session zero or in a
 * user process decides how provider private messages are routed and which providers are enabled.
 * The constructor performs discovery and start-up, and CloseDown stops the providers again.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using UserSession = Torritix.TechHub.Common.Utilities.UserSession;
using Torritix.TechHub.Common.Utilities.UserSession;
using Torritix.TechHub.Plugins.SystemNotification.Providers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.SystemNotification;

internal class SystemNotificationCore : DebugExProperty
{
    /// <summary>
    /// Evaluated once per process; Windows session 0 is the session where services run, as opposed
    /// to an interactive user session.
    /// </summary>
    private static bool _inSessionZero = Process.GetCurrentProcess().SessionId == 0;

    /// <summary>
    /// Construction is also start-up: providers are discovered, registered and started before the
    /// constructor returns.
    /// </summary>
    internal SystemNotificationCore() : base(Shared.Log)
    {
        StartUp();
    }

    /// <summary>
    /// An unsupported event type makes GetAssociatedData throw ArgumentException instead of
    /// returning null here.
    /// </summary>
    internal IEventNotificationProvider? GetProvider(Type eventType)
    {
        EventTypeAssociatedData? data = GetAssociatedData(eventType);
        return data?.Provider;
    }

    private readonly IDtpLog _log = Shared.Log;
    /// <summary>
    /// One entry per event type, holding its provider and its clients; the dictionary itself is
    /// also the lock guarding it.
    /// </summary>
    private readonly Dictionary<Type, EventTypeAssociatedData> _eventTypeMap = new();
    private readonly Dictionary<string, Action<string>>        _messageCallbackMap = new();

    /// <summary>
    /// Only one of these two fields is assigned, depending on whether StartUp runs in session zero.
    /// </summary>
    private IUserProcessProxy? _userProcessProxy;  // in session zero
    private IUserProcess?      _userProcessPlugin; // in user process

    private IEnumerable<IEventNotificationProvider> _providers
    {
        get
        {
            lock (_eventTypeMap)
            {
                // Copies the providers into an array under the lock, so callers can iterate
                // without holding it while the map changes.
                return _eventTypeMap.Select(x => x.Value.Provider).ToArray();
            }
        }
    }

    /// <summary>
    /// Throws ArgumentException for a type with no registered provider. A null type makes
    /// Dictionary.TryGetValue throw ArgumentNullException, which is what happens when EventReceived
    /// gets a null event.
    /// </summary>
    private EventTypeAssociatedData? GetAssociatedData(Type? type)
    {
        lock (_eventTypeMap)
        {
            if (!_eventTypeMap.TryGetValue(type!, out EventTypeAssociatedData? data))
            {
                throw new ArgumentException($"Event type {type!.Name} is not supported");
            }
            return data;
        }
    }

    /// <summary>
    /// Creation failures and undefined operation modes are logged, and the provider is skipped. A
    /// non-BaseEvent event type or a second provider for the same event type throws instead, and
    /// StartUp does not catch that, so it escapes the constructor. When assert is true, the same
    /// two conditions also trip Debug.Assert in debug builds.
    /// </summary>
    private void ConstructEventProvider(Type providerType, bool assert)
    {
        var assertion = new Action<bool>((expr) =>
        {
            if (assert)
            {
                // ReSharper disable once RedundantArgumentDefaultValue
                Debug.Assert(expr, "unmatched provider/parameter pair");
            }
        });
        IEventNotificationProvider provider;
        try
        {
            // Activator.CreateInstance needs a parameterless constructor. If the instance does not
            // implement the interface, "as" yields null and the throw lands in the catch below.
            provider = (Activator.CreateInstance(providerType) as IEventNotificationProvider)
                       ?? throw new Exception("failed to instantiate provider");
            _log.Info($"provider constructed: {providerType.Name}");
        }
        catch (Exception excp)
        {
            _log.Error($"failed to activate provider '{providerType.Name}'").Debug(excp);
            return;
        }
        OperationMode processMode = provider.UserProcessOperationMode;
        // Rejects a value outside the enum's declared members, such as an arbitrary integer cast
        // to OperationMode.
        if (!Enum.IsDefined(processMode))
        {
            _log.Error($"illegal mode value for {nameof(provider.UserProcessOperationMode)}: {processMode}");
            return;
        }
        Type eventType = provider.EventType;
        _log.Info($"event supported by {provider.GetType().Name}: {eventType.Name}");
        assertion(eventType.IsAssignableTo(typeof(BaseEvent)));
        // The assertion above only fires in debug builds; this check throws in every build.
        if (!eventType.IsAssignableTo(typeof(BaseEvent)))
        {
            throw new ArgumentException($"the event type {eventType.Name} is not derived from {nameof(BaseEvent)}");
        }
        lock (_eventTypeMap)
        {
            // ReSharper disable once InconsistentlySynchronizedField
            bool exists = _eventTypeMap.ContainsKey(eventType);
            // ReSharper disable once ConditionIsAlwaysTrueOrFalse
            assertion(!exists);
            if (exists)
            {
                throw new ArgumentException($"the provider for event type {eventType.Name} is duplicated");
            }
            // The delivery delegate is set before the mode checks, so a provider that is skipped
            // below has it set but never gets a map entry.
            provider.SetEventDeliveryDelegate(EventReceived);
            var eventTypeData = new EventTypeAssociatedData(_log, eventType, provider);

            // In session zero, an Exclusive provider gets no map entry, so its event type is
            // unsupported in this process. Every other provider gets a send delegate that loops
            // messages straight back to itself. Worker providers are also listed in
            // _messageCallbackMap so messages published by the user process reach them.
            if (_inSessionZero)
            {
                // this is the system process
                if (provider.UserProcessOperationMode == OperationMode.Exclusive)
                {
                    _log.Info($"{provider.GetType().Name} is DISABLED as this provider is exclusive for user process!");
                    return;
                }
                provider.SetSendMessageDelegate((message) => { provider.OnPrivateMessageReceived(message); });
                if (provider.UserProcessOperationMode == OperationMode.Worker)
                {
                    lock (_messageCallbackMap)
                    {
                        string providerName = provider.GetType().Name;
                        // This name must match the one built in the user-process branch, or
                        // published messages will find no callback.
                        string messageName = providerName + "@SNS";
                        _messageCallbackMap.Add(messageName, provider.OnPrivateMessageReceived);
                    }
                }
            }
            else
            {
                // this is the user process
                string providerName = provider.GetType().Name;
                string messageName = providerName + "@SNS";
                // _userProcessPlugin was resolved earlier in StartUp; null means this non-zero
                // session is not hosting the user-process plugin, so messages stay local.
                if (_userProcessPlugin == null)
                {
                    // we are not running as a user-process at the moment
                    provider.SetSendMessageDelegate((message) => { provider.OnPrivateMessageReceived(message); });
                }
                else
                {
                    // Standalone and Exclusive providers handle their own messages locally. A
                    // Worker provider publishes its messages under "<name>@SNS" to the
                    // session-zero side, is activated once right here, and then has its hooks
                    // replaced.
                    switch (provider.UserProcessOperationMode)
                    {
                        case OperationMode.Standalone:
                        case OperationMode.Exclusive:
                            provider.SetSendMessageDelegate((message) => { provider.OnPrivateMessageReceived(message); });
                            break;
                        case OperationMode.Worker:
                            provider.SetSendMessageDelegate((message) => { _userProcessPlugin.PublishMessage(messageName, message); });
                            _log.Info($"{providerName} is running in {provider.UserProcessOperationMode} mode and is activated on start-up");
                            try
                            {
                                // A failure to activate is logged but does not stop registration;
                                // the event type still gets its map entry below.
                                eventTypeData.Activate();
                            }
                            catch (Exception excp)
                            {
                                _log.Error($"failed to activate {providerName}: {excp.Message}").Debug(excp);
                            }
                            // Replacing these with no-ops means later client activity cannot
                            // activate or deactivate the provider a second time.
                            eventTypeData.Activate   = () => { };
                            eventTypeData.Deactivate = () => { };
                            var unsupportedExcp = new InvalidOperationException($"{providerName} is not supported in user process");
                            // Any attempt to subscribe throws. AddClient wraps this in a
                            // DtpException, so clients in the user process cannot register for
                            // Worker events. The same exception instance is reused for every
                            // attempt.
                            eventTypeData.OnUserHandlerRegistration = (_, _) => throw unsupportedExcp;
                            eventTypeData.OnUserHandlerDeregistration = (_, _) => throw unsupportedExcp;

                            break;
                    }

                }
            }
            // Reached for every provider except an Exclusive one in session zero, which returned
            // earlier.
            _eventTypeMap.Add(eventType, eventTypeData);
        }
    }

    /// <summary>
    /// Guid.Empty as userId means the event goes to every user; otherwise only clients with that
    /// UserId receive it. The client list is copied under the lock, and delivery runs outside it.
    /// </summary>
    private void EventReceived(BaseEvent? @event, Guid userId)
    {
        EventTypeAssociatedData? data = GetAssociatedData(@event?.GetType());
        List<BaseClient>? clients;
        lock (data!.Clients)
        {
            clients = data.Clients.Values.ToList();
        }
        // The count covers all clients, not just the matching ones. With two clients where only
        // one is activated for the user, that one still gets a copy; with a single client, the
        // original instance is passed.
        bool isMultiple = clients.Count > 1;
        bool isForAllUsers = userId == Guid.Empty;
        foreach (BaseClient client in clients)
        {
            if (client.IsActivated && (isForAllUsers || userId == client.UserId))
            {
                client.TakeEvent!(isMultiple ? @event?.Copy() : @event);
            }
        }
    }

    /// <summary>
    /// Messages whose name has no registered callback are dropped silently; the callback runs after
    /// the lock is released.
    /// </summary>
    private void OnUserProcessMessageReceived(string name, string message)
    {
        Action<string>? callback;
        lock (_messageCallbackMap)
        {
            if (!_messageCallbackMap.TryGetValue(name, out callback) || callback == null)
            {
                return;
            }
        }
        callback(message);
    }

    /// <summary>
    /// The proxy or plugin must be resolved before the providers are built, because
    /// ConstructEventProvider reads _userProcessPlugin to choose message routing.
    /// </summary>
    public void StartUp()
    {
        if (_inSessionZero)
        {
            _userProcessProxy = UserSession.Helper.GetProxyInstance(Shared.Agent);
            if (_userProcessProxy == null)
            {
                // Start-up continues without the proxy; no messages from the user process will
                // then be routed to Worker providers.
                _log.Error($"unable to find plugin instance of {nameof(IUserProcessProxy)}");
            }

            if (_userProcessProxy != null)
            {
                // ReSharper disable once UnusedParameter.Local
                // ReSharper disable once NotAccessedVariable
                _userProcessProxy.UserProcessMessageEvent += (_, e) => { OnUserProcessMessageReceived(e.Name, e.Message); };
            }
        }
        else
        {
            _userProcessPlugin = UserSession.Helper.GetPluginInstance(Shared.Agent);
            if (_userProcessPlugin != null)
            {
                _log.Info($"running in user process is detected");
            }
        }
        // Only non-abstract classes that implement IEventNotificationProvider and carry
        // DefaultProviderAttribute qualify. They are searched for in the assembly of StartUp's
        // caller.
        IEnumerable<Type> possibleProviders = Assembly
            .GetCallingAssembly()
            .GetTypes()
            .Where(t => t is { IsClass: true, IsAbstract: false } && t.IsAssignableTo(typeof(IEventNotificationProvider)))
            .Where(t => t.GetCustomAttributes<DefaultProviderAttribute>().Any());
        foreach (Type providerType in possibleProviders)
        {
            ConstructEventProvider(providerType!, true);
        }
        foreach (IEventNotificationProvider provider in _providers)
        {
            try
            {
                // Each provider's OnStart is guarded separately, so one failure is logged and the
                // rest still start.
                provider.OnStart();
            }
            catch (Exception excp)
            {
                _log.Error($"failed to start provider for {provider.EventType.Name}").Debug(excp);
            }
        }
    }

    /// <summary>
    /// Stops every registered provider, logging each failure separately. The maps and registered
    /// clients are left as they are.
    /// </summary>
    public void CloseDown()
    {
        foreach (IEventNotificationProvider provider in _providers)
        {
            try
            {
                provider.OnStop();
            }
            catch (Exception excp)
            {
                _log.Error($"failed to stop provider for {provider.EventType.Name}").Debug(excp);
            }
        }
    }

    /// <summary>
    /// Client for RegisterEvent subscribers; it stores the callback that EventReceived invokes
    /// through TakeEvent.
    /// </summary>
    class RegisteredUser : BaseClient
    {
        public RegisteredUser(Action<object?> takeEvent, object[] args, string key, IDtpLog log) : base(key, args, log)
        {
            TakeEvent = takeEvent;
        }
    }

    private string GetCallbackName<TEvent>(ISystemNotificationSupport.EventReceiveCallback<TEvent> callback) where TEvent : BaseEvent
    {
        // The key is the callback target's full type name, a dot and the method name, for example
        // "A.B.OnEvent"; a static method has no target and gives "None.OnEvent". Two instances of
        // one class subscribing with the same method produce the same key and so collide.
        return (callback.Target?.GetType().FullName ?? "None") + "." + callback.Method.Name;
    }

    /// <summary>
    /// A duplicate key throws ArgumentException. The provider's registration hook runs before the
    /// client is added; if it fails, the client is not added and a DtpException is thrown. On
    /// success the client is linked back to its event data, which RemoveClient relies on.
    /// </summary>
    private void AddClient(Type eventType, BaseClient client)
    {
        EventTypeAssociatedData? eventTypeData = GetAssociatedData(eventType);
        lock (eventTypeData!.Clients)
        {
            if (eventTypeData.Clients.ContainsKey(client.Key))
            {
                throw new ArgumentException($"the callback {client.Key} is already registered");
            }
            try
            {
                eventTypeData.OnUserHandlerRegistration(client.UserId, client.UserArguments);
            }
            catch (Exception excp)
            {
                throw new DtpException($"failed to register event '{eventType.Name}'", excp);
            }
            eventTypeData.Clients.Add(client.Key, client);
            client.EventTypeData = eventTypeData;
        }
    }

    /// <summary>
    /// Finds a client by the same key GetCallbackName produced at registration, so a different
    /// delegate to the same target type and method matches too.
    /// </summary>
    private BaseClient? GetClient<TEvent>(ISystemNotificationSupport.EventReceiveCallback<TEvent> callback)
        where TEvent : BaseEvent
    {
        Type eventType = typeof(TEvent);
        EventTypeAssociatedData? eventTypeData = GetAssociatedData(eventType);
        lock (eventTypeData!.Clients)
        {
            string eventKey = GetCallbackName(callback);
            if (!eventTypeData.Clients.TryGetValue(eventKey, out BaseClient? client))
            {
                throw new DtpException($"the callback {eventKey} is not registered");
            }
            return client;
        }
    }

    /// <summary>
    /// Uses the event data linked in AddClient. If the provider's deregistration hook fails, the
    /// client is still removed by the finally block, and the failure is rethrown as a DtpException.
    /// </summary>
    private void RemoveClient(BaseClient client)
    {
        EventTypeAssociatedData? eventTypeData = client.EventTypeData;
        Debug.Assert(eventTypeData != null);
        lock (eventTypeData.Clients)
        {
            if (!eventTypeData.Clients.ContainsKey(client.Key))
            {
                throw new DtpException($"the callback {client.Key} in not registered");
            }
            try
            {
                eventTypeData.OnUserHandlerDeregistration(client.UserId, client.UserArguments);
            }
            catch (Exception excp)
            {
                throw new DtpException($"failed to deregister event '{eventTypeData.EventType!.Name}'", excp);
            }
            finally
            {
                // regardless of whether user has successfully removed this client from the map
                // the client is no longer usable anyways, it has to be removed from the eventTypeMap
                eventTypeData.Clients.Remove(client.Key);
            }
        }
    }

    /// <summary>
    /// Unlike RegisterEvent, this does not activate the listener here. Its cache limit comes from
    /// the provider's default once AddClient has linked the event data, and disposing the listener
    /// removes it as a client.
    /// </summary>
    public IEventListener? GetEventListener<TEvent>(ISystemNotificationSupport.EventReceiveCallback<TEvent> callback, params object[] userArguments) where TEvent : BaseEvent
    {
        var listener = new EventListener(GetCallbackName(callback), userArguments,
                                         (e) => { callback((TEvent)e!); }, _log);
        AddClient(typeof(TEvent), listener);
        listener.SetMaximumNumberOfCachedEvent(listener.EventTypeData!.Provider!.DefaultMaximumCachedEventNumber);
        listener.OnDispose = () => RemoveClient(listener);
        return listener;
    }

    /// <summary>
    /// The wrapper stamps DeliveryTime in UTC and catches exceptions thrown by the callback,
    /// logging them. A failing subscriber therefore does not break the delivery loop in
    /// EventReceived.
    /// </summary>
    public void RegisterEvent<TEvent>(ISystemNotificationSupport.EventReceiveCallback<TEvent> callback, params object[] userArguments) where TEvent : BaseEvent
    {
        string callbackName = GetCallbackName(callback);
        void SubscriberCallback(object? obj)
        {
            try
            {
                var e = (TEvent)obj!;
                e.DeliveryTime = DateTime.UtcNow;
                callback(e);
            }
            catch (Exception excp)
            {
                Shared.Log.Error($"failed to call {callbackName}: {excp.Message}");
            }
        }
        var subscriber = new RegisteredUser(SubscriberCallback, userArguments, callbackName, _log);
        AddClient(typeof(TEvent), subscriber);
        // Activation comes after AddClient succeeds; until then EventReceived would skip this
        // client.
        subscriber.Activate();
    }

    /// <summary>
    /// Only clients created by RegisterEvent can be removed here; a listener from GetEventListener
    /// is rejected and must be disposed instead. The client is deactivated before removal, so it
    /// stops receiving events even if deregistration then throws.
    /// </summary>
    public void DeregisterEvent<TEvent>(ISystemNotificationSupport.EventReceiveCallback<TEvent> callback) where TEvent : BaseEvent
    {
        BaseClient? client = GetClient(callback);
        if (client is not RegisteredUser)
        {
            throw new DtpException($"the callback provided to {nameof(GetEventListener)}() could not be unregistered using {nameof(DeregisterEvent)}()");
        }
        client.Deactivate();
        RemoveClient(client);
    }
}
