using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Reflection;
using Torritix.TechHub.Commodity;
using Torritix.TechHub.Common.PluginInterfaces.Commodity;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Exceptions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using DotNext.Reflection;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Torritix.TechHub.Common.Utilities.BaseClasses;

/// <summary>
/// A base class that can be used to implement <see cref="ICommoditySupport" />.
/// </summary>
/// <example><para>
/// The methods that expose commodity interface properties are expected to have a signature with the same return type as the property with
/// a single parameter of type <see cref="ItemId" />. An extra optional parameter of type <see cref="CancellationToken" /> may be appended
/// for cooperative cancellation.
/// </para>
/// <para>
/// Prior to using the defined method for the commodity interface being requested to a client, it's decorated with the
/// <see cref="CommoditySupportAttribute" /> attribute. The attribute takes the commodity interface type to which it supports, specify
/// which member(s) it supports and the actual operation being supported on it, a member and operation are required.
/// The supported operations are: <see cref="CommodityOperation.GetProperty" />, <see cref="CommodityOperation.SetProperty" /> (for read/write properties),
/// <see cref="CommodityOperation.AddEvent" /> and <see cref="CommodityOperation.RemoveEvent" /> (for events).
/// </para>
/// <para>
/// The method being decorated must return <see cref="Task" />, non-generic in the case of a set operation and generic with a value of the actual 
/// type of the property on the commodity interface otherwise. In the case of non-generic <see cref="Task" /> the <see cref="CommoditySupportAttribute" />
/// must also have the method name set to that of the actual method for support checking.
/// </para>
/// <para>
/// On finding these methods the processing will automatically add support for the commodity interface the specified method, or methods
/// support and it will invoke the specified method if the supported operation member is requested.
/// </para>
/// <para>
/// Members that have no backing implementation method will automatically throw an <see cref="MemberNotSupportedException"/> exception
/// if called upon by a client.
/// </para>
/// <para>
/// Optionally, an implementation class may add methods with the <see cref="ItemEnumeratorAttribute" /> attribute to support the
/// <see cref="ICommodityEnumerator.GetItemsAsync" /> method.
/// </para>
/// <para>
/// Optionally, an implementation class may add methods with the <see cref="OperationSupportCheckerAttribute" /> attribute to support the
/// <see cref="ICommoditySupport.IsOperationSupportedAsync" /> method.
/// </para>
/// </example>
public abstract class BaseCommoditySupport : ICommoditySupport
{
    /// <summary>
    /// The logger for this class.
    /// </summary>
    protected readonly IDtpLog _log;

    /// <summary>
    /// The debug helper for this class.
    /// </summary>
    [UsedImplicitly]
    protected readonly DebugEx DebugEx;

    private readonly Type _actualType;

    /// <summary>
    /// A Dictionary with the defined Commodity Support interfaces.
    /// </summary>
    /// <remarks>Having it as protected field instead of overriding a virtual property means we avoid an extra indirection.</remarks>
    // ReSharper disable once InconsistentNaming
    protected readonly Dictionary<CommodityInterfaceId, Type> SupportedInterfaces = new();

    /// <summary>
    /// This dictionary is used to store the methods that support the different attributes per <see cref="ICommodity"/> member. The key is
    /// the Interface ID and the name of the MethodInfo, and the name is defined as
    /// CommoditySupportAttribute.MemberName which is effectively the name of the get or set method name in the interface. Attached to this
    /// we have the MethodWrapper that hold an overview of the actual call info and if the request is multithreaded, or not, which contain the
    /// public MethodInfo for the method. This way we have all the info needed to handle <see cref="GetPropertyAsync" />/
    /// <see cref="SetPropertyAsync" />/<see cref="SubscribeAsync" />/<see cref="UnsubscribeAsync" /> calls from a client.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    private readonly Dictionary<(CommodityInterfaceId, string), MethodWrapper> _methodMap = new();

    /// <summary>
    /// Holds the mapping for the Commodity Interface and the MethodWrapper that will handle GetItemsAsync calls.
    /// </summary>
    private readonly Dictionary<CommodityInterfaceId, MethodWrapper> _enumeratorMap = new();

    /// <summary>
    /// Holds the mapping for the Commodity Interface and the MethodWrapper that will handle IsOperationSupported calls.
    /// </summary>
    private readonly Dictionary<CommodityInterfaceId, MethodWrapper> _itemSupportMap = new();

    /// <summary>
    /// Holds the Subscription ID to Commodity Interface mapping to identify commodity interfaces that are being subscribed to.
    /// </summary>
    private readonly Dictionary<CommodityEventSubscriptionId, (CommodityInterfaceId, string)> _currentSubscriptions = new();

    /// <summary>
    /// The <see cref="CancellationTokenSource"/> that internal references to external resources will use to determine if plugin is being stopped.
    /// </summary>
    protected readonly CancellationTokenSource CancellationTokenSource = new();

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseCommoditySupport" /> class.
    /// </summary>
    /// <param name="logId">The log id to use for this commodity. It'll be converted to how DTP handles log ids, example: "ExternalMetrics" will be converted to "ext-metrics".</param>
    /// <exception cref="MissingMemberException">Raised when a member is missing for a commodity interface support.</exception>
    protected BaseCommoditySupport(string logId)
    {
        // GetType() returns the most derived type, so the attribute scans below see the handler
        // methods declared on the plugin subclass. These scans run inside the base constructor,
        // before any derived constructor body has run.
        _actualType = GetType();
        // The log is created before the scans because every scan logs its registration errors
        // through it.
        _log = DtpLog.Create(logId);
        DebugEx = new DebugEx(_log);
        // This scan must run first. It fills SupportedInterfaces, and GetInterfaceId skips its
        // ICommodity check for an interface that is already registered there.
        FindAndRegisterInterfaceMethods();
        FindAndRegisterCommodityEnumeratorMethods();
        FindAndRegisterItemCheckerMethods();
    }

    /// <inheritdoc />
    async ValueTask<IEnumerable<CommodityInterfaceId>> ICommoditySupport.GetCommodityInterfacesAsync(CancellationToken c)
    {
        if (SupportedInterfaces.Any())
        {
            // This returns the live Keys collection of SupportedInterfaces, not a copy.
            return await ValueTask.FromResult<IEnumerable<CommodityInterfaceId>>(SupportedInterfaces.Keys);
        }

        throw new InvalidOperationException(GetType().Name + " does not support any commodities");
    }

    /// <inheritdoc />
    async ValueTask<bool> ICommoditySupport.IsOperationSupportedAsync(
        CommodityInterfaceId interfaceId,
        ItemId item,
        string member,
        CommodityOperation operation,
        CancellationToken cancellationToken)
    {
        if (!_itemSupportMap.TryGetValue(interfaceId, out var methodWrapper))
        {
            throw new DtpException($"No method available for provided Commodity Interface Id '{interfaceId}' in {_actualType}.");
        }

        try
        {
            // The linked token cancels when either the caller cancels or the plugin stops. The
            // using disposes the link when the call ends.
            using var cts = CancellationTokenSource.LinkToken(cancellationToken);
            var linkedToken = cts.Token;

            // The arguments are passed by position and must match the item checker signature
            // checked in ValidateItemCheckerMethod: ItemId, string, CommodityOperation,
            // CancellationToken.
            return await methodWrapper.InvokeValueTaskAsync<bool>([item, member, operation, linkedToken], linkedToken);
        }
        catch (Exception e)
        {
            // The message is logged at error level and the exception at debug level. The bare
            // throw keeps the original stack for the caller.
            _log.Error($"Handling call to {nameof(ICommoditySupport.IsOperationSupportedAsync)}").Debug(e);
            throw;
        }
    }

    /// <inheritdoc />
    async Task<IEnumerable<ItemId>> ICommoditySupport.GetItemsAsync(CommodityInterfaceId interfaceId, CancellationToken cancellationToken)
    {
        if (!_enumeratorMap.TryGetValue(interfaceId, out var methodWrapper))
        {
            throw new DtpException($"No items enumerator method available for provided Commodity Interface Id '{interfaceId}' in {_actualType}.");
        }

        try
        {
            using var cts = CancellationTokenSource.LinkToken(cancellationToken);
            var linkedToken = cts.Token;

            return await methodWrapper.InvokeDynamicTaskAsync<IEnumerable<ItemId>>([linkedToken], linkedToken);
        }
        catch (Exception e)
        {
            _log.Error($"Handling call to {nameof(ICommoditySupport.GetItemsAsync)}").Debug(e);
            throw;
        }
    }

    /// <inheritdoc />
    async Task<object> ICommoditySupport.GetPropertyAsync(CommodityInterfaceId interfaceId, ItemId item, string property, CancellationToken cancellationToken)
    {
        if (!_methodMap.TryGetValue((interfaceId, GetNameFromOperation(property, CommodityOperation.GetProperty)), out var methodWrapper))
        {
            throw new MemberNotSupportedException(property);
        }

        try
        {
            using var cts = CancellationTokenSource.LinkToken(cancellationToken);
            var linkedToken = cts.Token;

            return await methodWrapper.InvokeDynamicTaskAsync<object>([item, linkedToken], linkedToken);
        }
        catch (Exception e)
        {
            _log.Error($"Handling call to {nameof(ICommoditySupport.GetPropertyAsync)}").Debug(e);
            throw;
        }
    }

    /// <inheritdoc />
    async Task ICommoditySupport.SetPropertyAsync(
        CommodityInterfaceId interfaceId,
        ItemId item,
        string property,
        object value,
        CancellationToken cancellationToken)
    {
        if (!_methodMap.TryGetValue((interfaceId, GetNameFromOperation(property, CommodityOperation.SetProperty)), out var methodWrapper))
        {
            throw new MemberNotSupportedException(property);
        }

        try
        {
            using var cts = CancellationTokenSource.LinkToken(cancellationToken);
            var linkedToken = cts.Token;

            // The client value arrives in JSON-deserialized form. It is converted to the handler's
            // second parameter type before the call, because reflection invocation does no
            // conversion of its own.
            value = ConvertValue(methodWrapper.MethodInfo.GetParameters()[1].ParameterType, value);

            await methodWrapper.InvokeTaskAsync(new [] {item, value, linkedToken}, linkedToken);
        }
        catch (Exception e)
        {
            _log.Error($"Handling call to {nameof(ICommoditySupport.SetPropertyAsync)}").Debug(e);
            throw;
        }
    }

    /// <summary>
    /// Converts a loosely typed client value into the parameter type. Null passes through unchanged
    /// for every target type.
    /// </summary>
    internal static object? ConvertValue(Type parameterType, object? value)
    {
        if (value is null)
            return value;

        // Nullable<T> is unwrapped and converted as T. For example, int? with the value 5L becomes
        // a boxed int 5.
        var nullableType = Nullable.GetUnderlyingType(parameterType);
        if (nullableType is not null)
            return ConvertValue(nullableType, value);

        // Enums and TimeSpan must arrive as strings, and any other value fails the cast. For
        // example, "00:01:30" parses to a TimeSpan of 90 seconds.
        if (parameterType.IsEnum)
            return Enum.Parse(parameterType, (string)value);

        if (parameterType == typeof(TimeSpan))
            return TimeSpan.Parse((string)value);

        if (parameterType == typeof(string))
            return (string)value;

        // A JSON array is turned into the parameter type through the generic ToObject<T>() on the
        // value's own type.
        if (value.GetType() == typeof(JArray))
            return value.GetType().GetMethod("ToObject", Type.EmptyTypes)!.MakeGenericMethod(parameterType)!.Invoke(value, null);

        if (value is JObject jObj)
            return jObj.ToObject(parameterType);

        // byte arrays travel as base64 text. For example, "AQID" becomes the bytes 1, 2, 3.
        if (parameterType == typeof(byte[]) && value is string base64Str)
            return Convert.FromBase64String(base64Str);

        // Everything else goes through Convert.ChangeType, which needs an IConvertible value. For
        // example, a long 3 becomes an int 3.
        return Convert.ChangeType(value, parameterType);
    }

    /// <inheritdoc />
    async Task<CommodityEventSubscriptionId> ICommoditySupport.SubscribeAsync(
        CommodityInterfaceId interfaceId,
        ItemId item,
        string eventName,
        IObserver<SerializedEventArgs> observer,
        CancellationToken cancellationToken)
    {
        if (!_methodMap.TryGetValue((interfaceId, GetNameFromOperation(eventName, CommodityOperation.AddEvent)), out var methodWrapper))
        {
            throw new MemberNotSupportedException(eventName);
        }

        try
        {
            using var cts = CancellationTokenSource.LinkToken(cancellationToken);
            var linkedToken = cts.Token;

            // The client observer is wrapped so the handler can emit plain EventArgs, which
            // matches the IObserver<EventArgs> parameter checked at registration.
            var subscriptionId =
                await methodWrapper.InvokeTaskAsync<CommodityEventSubscriptionId>([item, new IObserverProxy(observer), linkedToken], linkedToken)
                    .ConfigureAwait(false);

            // The subscription is recorded only after the handler succeeds. Add throws if a
            // handler returns an id that is already tracked.
            lock (_currentSubscriptions)
                _currentSubscriptions.Add(subscriptionId, new(interfaceId, eventName));

            return subscriptionId;
        }
        catch (Exception e)
        {
            _log.Error($"Handling call to {nameof(ICommoditySupport.SubscribeAsync)}").Debug(e);
            throw;
        }
    }

    /// <summary>
    /// Adapts the client's IObserver&lt;SerializedEventArgs&gt; to the IObserver&lt;EventArgs&gt;
    /// that subscribe handlers receive.
    /// </summary>
    private class IObserverProxy : IObserver<EventArgs>
    {
        private IObserver<SerializedEventArgs> _observer;

        public IObserverProxy(IObserver<SerializedEventArgs> observer) => _observer = observer;

        public void OnCompleted() => _observer.OnCompleted();

        public void OnError(Exception error) => _observer.OnError(error);

        public void OnNext(EventArgs args)
        {
            // Each event is sent as its runtime type's full name plus a JSON body, so the client
            // can choose the type to deserialize into.
            _observer.OnNext(new SerializedEventArgs(args.GetType().FullName!, JsonConvert.SerializeObject(args)));
        }
    }

    /// <inheritdoc />
    async Task ICommoditySupport.UnsubscribeAsync(CommodityInterfaceId interfaceId, ItemId item, CommodityEventSubscriptionId subscriptionId, CancellationToken cancellationToken)
    {
        // The subscription is removed before the remove handler runs. If the handler fails, the id
        // is already forgotten and cannot be unsubscribed again.
        (CommodityInterfaceId, string) subscription;
        bool removed;
        lock (_currentSubscriptions)
            removed = _currentSubscriptions.Remove(subscriptionId, out subscription);
        if (!removed)
            throw new ArgumentException("subscriptionId");

        // The interface and event come from the stored subscription, not from the interfaceId
        // argument. The item argument is not passed to the handler.
        if (!_methodMap.TryGetValue((subscription.Item1, GetNameFromOperation(subscription.Item2, CommodityOperation.RemoveEvent)), out var methodWrapper))
        {
            throw new MemberNotSupportedException(subscription.Item2);
        }

        try
        {
            using var cts = CancellationTokenSource.LinkToken(cancellationToken);
            var linkedToken = cts.Token;

            // The remove handler gets only the subscription id and the token, matching
            // ValidateUnsubscribeMethod.
            await methodWrapper.InvokeTaskAsync([subscriptionId, linkedToken], linkedToken);

        }
        catch (Exception e)
        {
            _log.Error($"Handling call to {nameof(ICommoditySupport.UnsubscribeAsync)}").Debug(e);
            throw;
        }
    }

    /// <summary>
    /// Utility class that is set on decorated methods with the attribute to define that it supports a given Commodity Interface.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    protected class CommoditySupportAttribute : Attribute, IConcurrencyControl
    {
        /// <summary>
        /// The commodity interface that this method supports.
        /// </summary>
        public Type InterfaceType { get; init; }

        /// <summary>
        /// The operation that the method supports.
        /// </summary>
        public CommodityOperation Operation { get; init; }

        /// <summary>
        /// The name of the member, in case it is not a property or event.
        /// </summary>
        public string MemberName { get; init; }

        /// <summary>
        /// Whether the method can be invoked concurrently.
        /// </summary>
        public bool AllowConcurrentCalls { get; init; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommoditySupportAttribute" /> class.
        /// </summary>
        /// <param name="interfaceType">The type of the commodity interface that the method supports.</param>
        /// <param name="support">The operation(s) that the method supports from the CommodityOperation enum.</param>
        /// <param name="methodName">The name of the actual method, only mandatory when the operation is an awaitable method call.</param>
        public CommoditySupportAttribute(Type interfaceType, CommodityOperation support, string methodName)
        {
            // MemberName is the interface member name without an accessor prefix.
            // GetNameFromOperation adds the prefix.
            this.InterfaceType = interfaceType;
            this.Operation = support;
            this.MemberName = methodName;
        }
    }

    /// <summary>
    /// Utility class that is set on decorated methods with the attribute to define that it supports a given Commodity Interface.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    protected class ItemEnumeratorAttribute : Attribute, IConcurrencyControl
    {
        /// <summary>
        /// The commodity interface that this method supports.
        /// </summary>
        public Type InterfaceType { get; init; }

        /// <summary>
        /// Whether the method can be invoked concurrently.
        /// </summary>
        public bool AllowConcurrentCalls { get; init; }

        /// <summary>
        /// Marks the single enumerator method for interfaceType. Its signature is checked by
        /// ValidateEnumeratorMethod.
        /// </summary>
        public ItemEnumeratorAttribute(Type interfaceType)
        {
            this.InterfaceType = interfaceType;
        }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    protected class OperationSupportCheckerAttribute : Attribute, IConcurrencyControl
    {
        /// <summary>
        /// The commodity interface that this method supports.
        /// </summary>
        public Type InterfaceType { get; init; }

        /// <summary>
        /// Whether the method can be invoked concurrently.
        /// </summary>
        public bool AllowConcurrentCalls { get; init; }

        /// <summary>
        /// Marks the single operation support checker for interfaceType, used by
        /// IsOperationSupportedAsync.
        /// </summary>
        public OperationSupportCheckerAttribute(Type interfaceType)
        {
            this.InterfaceType = interfaceType;
        }
    }

    /// <summary>
    /// Hook that derived classes may override to run logic when the plugin starts.
    /// </summary>
    protected virtual void OnPluginStart()
    {
    }

    /// <summary>
    /// Method that subsystem hosting this plugin should call when stopping the plugin, as it will invoke the Dispose method.
    /// </summary>
    protected virtual void OnPluginStop()
    {
        // Cancelling first lets every call that linked to this source see the stop before the
        // source is disposed.
        CancellationTokenSource.Cancel();
        CancellationTokenSource.Dispose();

        // Each wrapper is disposed when the plugin stops, across all three maps.
        foreach (var (_,methodWrapper) in _methodMap)
            methodWrapper.Dispose();

        foreach ((var _, var methodWrapper) in _enumeratorMap)
            methodWrapper.Dispose();

        foreach ((var _, var methodWrapper) in _itemSupportMap)
            methodWrapper.Dispose();
    }

    /// <summary>
    /// Metod that scans for supported interfaces and methods that implements them by scanning for
    /// <see cref="CommoditySupportAttribute" /> decorated methods in the instance of a class overriding this class.
    /// </summary>
    /// <exception cref="MissingMemberException">Thrown in case we don't find the expected methods.</exception>
    private void FindAndRegisterInterfaceMethods()
    {
        void ValidateMethodForCommodityOperation(Type interfaceType, CommoditySupportAttribute attr, MethodInfo methodInfo)
        {
            var isInvalid = attr.Operation switch
            {
                CommodityOperation.GetProperty => !ValidateGetterMethod(methodInfo, interfaceType.GetProperty(attr.MemberName)),
                CommodityOperation.SetProperty => !ValidateSetterMethod(methodInfo, interfaceType.GetProperty(attr.MemberName)),
                CommodityOperation.AddEvent => !ValidateSubscribeMethod(methodInfo),
                CommodityOperation.RemoveEvent => !ValidateUnsubscribeMethod(methodInfo),
                _ => throw new InvalidOperationException($"The {attr.Operation} operation is not supported")
            };

            if (isInvalid)
            {
                throw new DtpException(
                    $"Incorrect {methodInfo.Name} signature proposed to support {attr.Operation} on Commodity Interface {interfaceType.Name} for attribute member {attr.MemberName}");
            }
        }

        bool ValidateGetterMethod(MethodInfo mi, PropertyInfo pi)
        {
            // For a getter the property type is an allowed parameter type as well as ItemId. The
            // return must be exactly Task<T> of the property type, for example Task<int> for an
            // int property.
            return AreTypesValid(mi, typeof(Task<>).MakeGenericType(pi.PropertyType), [typeof(ItemId), pi.PropertyType]);
        }

        bool ValidateSetterMethod(MethodInfo mi, PropertyInfo pi)
        {
            // The setter must return non-generic Task. SetPropertyAsync later reads parameter
            // index 1 as the value type, so the value has to follow the ItemId.
            return AreTypesValid(mi, typeof(Task), [typeof(ItemId), pi.PropertyType]);
        }

        bool ValidateSubscribeMethod(MethodInfo mi)
        {
            return AreTypesValid(mi, typeof(Task<CommodityEventSubscriptionId>), [typeof(ItemId), typeof(IObserver<EventArgs>)]);
        }

        bool ValidateUnsubscribeMethod(MethodInfo mi)
        {
            return AreTypesValid(mi, typeof(Task), [typeof(CommodityEventSubscriptionId)]);
        }

        bool AreTypesValid(MethodInfo mi, Type returnType, Type[] parameters)
        {
            // Parameter types are compared as a set. A method passes if every parameter type is in
            // the allowed list plus CancellationToken. Order and count are not checked here,
            // unlike the item checker, which checks each position.
            var isInvalid = mi.ReturnType != returnType || mi.GetParameterTypes().Except(parameters.Append(typeof(CancellationToken))).Any();
            return !isInvalid;
        }

        void RegisterMethod(CommodityInterfaceId interfaceId, Type interfaceType, CommoditySupportAttribute attr, MethodInfo methodInfo)
        {
            // Add the support
            this.SupportedInterfaces.TryAdd(interfaceId, interfaceType);
            // The key uses accessor-style names such as "set_Mode". That way
            // LogMissingInterfaceMembers can look up the same keys from the interface's properties
            // and events.
            var name = GetNameFromOperation(attr.MemberName, attr.Operation);
            var method = new MethodWrapper(this, methodInfo, attr);
            // Add throws on a second handler for the same interface and member. The outer catch
            // logs that, and the first handler stays registered.
            _methodMap.Add((interfaceId, name), method);
        }

        void LogMissingInterfaceMembers()
        {
            var missingMembers = new List<string>();

            foreach (var (id, type) in this.SupportedInterfaces)
            {
                foreach (var pi in type.GetProperties())
                {
                    if (pi.CanRead)
                    {
                        var name = GetNameFromOperation(pi.Name, CommodityOperation.GetProperty);
                        // A key with a null wrapper is counted as missing too. Such members
                        // produce MemberNotSupportedException when a client calls them.
                        if (!_methodMap.TryGetValue((id, name), out var method) || method is null)
                        {
                            missingMembers.Add(type.Name+"."+name);
                        }
                    }

                    if (pi.CanWrite)
                    {
                        var name = GetNameFromOperation(pi.Name, CommodityOperation.SetProperty);
                        if (!_methodMap.TryGetValue((id, name), out var method) || method is null)
                        {
                            missingMembers.Add(type.Name+"."+name);
                        }
                    }
                }

                foreach (var ei in type.GetEvents())
                {
                    // An event may have only one accessor, so add and remove are checked
                    // separately, like CanRead and CanWrite above.
                    if (ei.AddMethod is not null)
                    {
                        var name = GetNameFromOperation(ei.Name, CommodityOperation.AddEvent);
                        if (!_methodMap.TryGetValue((id, name), out var method) || method is null)
                        {
                            missingMembers.Add(type.Name+"."+name);
                        }
                    }

                    if (ei.RemoveMethod is not null)
                    {
                        var name = GetNameFromOperation(ei.Name, CommodityOperation.RemoveEvent);
                        if (!_methodMap.TryGetValue((id, name), out var method) || method is null)
                        {
                            missingMembers.Add(type.Name+"."+name);
                        }
                    }
                }
            }

            if (missingMembers.Any())
            {
                _log.Warning("The following Commodity Interface members will return MemberNotSupportedException: "+string.Join(", ", missingMembers));
            }
        }

        // Each bad method is logged and skipped, so the constructor never fails because of one
        // wrong signature. The interface is only registered if validation succeeds.
        foreach (var (methodInfo, attr) in _actualType.GetMethodsAndAttribute<CommoditySupportAttribute>())
        {
            try
            {
                var type = attr.InterfaceType;
                var interfaceId = GetInterfaceId(type);

                ValidateMethodForCommodityOperation(type, attr, methodInfo);
                RegisterMethod(interfaceId, type, attr, methodInfo);
            }
            catch (Exception e)
            {
                var errorMessage = _actualType.Name + ": Error building metadata and routing information: " + e.Message;
                _log?.Error(errorMessage);
            }
        }

        // With no registered interface there is nothing to report missing.
        // GetCommodityInterfacesAsync will throw for this plugin later.
        if (!SupportedInterfaces.Any())
        {
            _log.Warning("The commodity plugin " + _actualType.Name + " must support at least one Commodity InterfaceId");
            return;
        }

        LogMissingInterfaceMembers();
    }

    private void FindAndRegisterCommodityEnumeratorMethods()
    {
        void ValidateProposedMethod(CommodityInterfaceId interfaceId, MethodInfo method)
        {
            // A second enumerator for the same interface is rejected. The first registered one
            // stays in effect.
            if (_enumeratorMap.ContainsKey(interfaceId))
                throw new DtpException($"More than one enumerator method is defined for {interfaceId}");

            if (!ValidateEnumeratorMethod(method))
                throw new DtpException(
                    $"The enumerator method {method.Name} for {interfaceId} does not have the signature Task<IEnumerable<ItemId>> enumerator(CancellationToken ct)");
        }

        bool ValidateEnumeratorMethod(MethodInfo method)
        {
            if (method.ReturnType != typeof(Task<IEnumerable<ItemId>>))
            {
                return false;
            }

            var parameters = method.GetParameters();
            if (parameters.Length != 1)
            {
                return false;
            }

            // Unlike property handlers, the CancellationToken here is the only parameter and is
            // required.
            var cancellationParam = parameters.ElementAt(0);
            return cancellationParam.ParameterType == typeof(CancellationToken);
        }

        foreach (var (methodInfo, attr) in _actualType.GetMethodsAndAttribute<ItemEnumeratorAttribute>())
        {
            try
            {
                var interfaceId = GetInterfaceId(attr.InterfaceType);

                ValidateProposedMethod(interfaceId, methodInfo);

                _enumeratorMap.Add(interfaceId, new MethodWrapper(this, methodInfo, attr));
            }
            catch (Exception e)
            {
                var errorMessage = _actualType.Name + ": Error building metadata and routing information: " + e.Message;
                _log?.Error(errorMessage);
            }
        }
    }

    private void FindAndRegisterItemCheckerMethods()
    {
        void ValidateProposedMethod(CommodityInterfaceId interfaceId, MethodInfo method)
        {
            if (_itemSupportMap.ContainsKey(interfaceId))
                throw new DtpException($"More than one item checker method is defined for the {interfaceId} Commodity");

            if (!ValidateItemCheckerMethod(method))
                throw new DtpException($"The enumerator method {method.Name} for the {interfaceId} Commodity has the wrong signature");
        }

        static bool ValidateItemCheckerMethod(MethodInfo method)
        {
            if (method.ReturnType != typeof(ValueTask<bool>))
            {
                return false;
            }

            var parameters = method.GetParameters();
            if (parameters.Length != 4)
            {
                return false;
            }

            // Here both order and count are checked exactly, because the arguments are passed by
            // position in IsOperationSupportedAsync.
            return parameters.ElementAt(0).ParameterType == typeof(ItemId) && parameters.ElementAt(1).ParameterType == typeof(string) &&
                parameters.ElementAt(2).ParameterType == typeof(CommodityOperation) &&
                parameters.ElementAt(3).ParameterType == typeof(CancellationToken);
        }

        foreach (var (methodInfo, attr) in _actualType.GetMethodsAndAttribute<OperationSupportCheckerAttribute>())
        {
            try
            {
                var interfaceId = GetInterfaceId(attr.InterfaceType);

                ValidateProposedMethod(interfaceId, methodInfo);

                // TryAdd cannot find a duplicate here, because ValidateProposedMethod has already
                // rejected one.
                _itemSupportMap.TryAdd(interfaceId, new MethodWrapper(this, methodInfo, attr));
            }
            catch (Exception e)
            {
                var errorMessage = _actualType.Name + ": Error building metadata and routing information: " + e.Message;
                _log?.Error(errorMessage);
            }
        }
    }

    private CommodityInterfaceId GetInterfaceId(Type interfaceType)
    {
        var attr = interfaceType.GetCustomAttribute<CommodityInterfaceAttribute>();
        // Every interface named in an attribute must carry CommodityInterfaceAttribute, because
        // that is where the routing id comes from.
        if (attr is null)
        {
            throw new InvalidOperationException("Cannot support the " + interfaceType.Name + " Commodity Interface as it's lacking CommodityInterfaceAttribute");
        }

        // The ICommodity check runs only the first time an interface is seen. Once it is in
        // SupportedInterfaces, later lookups return the id without repeating it.
        if (!SupportedInterfaces.ContainsKey(attr.InterfaceId) && !interfaceType.IsAssignableTo(typeof(ICommodity)))
        {
            throw new DtpException("Cannot claim support for the " + interfaceType.Name + " Commodity Interface as it does not inherit from ICommodity");
        }

        return attr.InterfaceId;
    }

    /// <summary>
    /// Builds the key shared by registration and lookup. For example, "Temperature" with
    /// GetProperty becomes "get_Temperature", and "Changed" with RemoveEvent becomes
    /// "remove_Changed".
    /// </summary>
    private static string GetNameFromOperation(string memberName, CommodityOperation operation)
    {
        return operation switch
        {
            CommodityOperation.GetProperty => "get_" + memberName,
            CommodityOperation.SetProperty => "set_" + memberName,
            CommodityOperation.AddEvent => "add_" + memberName,
            CommodityOperation.RemoveEvent => "remove_" + memberName,
            _ => throw new InvalidOperationException($"Cannot get name for {operation} from {memberName}")
        };
    }

    /// <summary>
    /// An event subscription that a commodity plugin keeps: the item subscribed to, the name of the event and the
    /// handler that passes its arguments on to the subscriber.
    /// </summary>
    public record EventSubscriptionInfo(ItemId Item, string EventName, EventHandler<EventArgs> EventHandler);
}
