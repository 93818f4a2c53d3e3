/*
 * Links properties of an owner object to global system values supplied by a provider plugin found
 * through the current agent's plugin manager. The constructor hooks the provider at once if it is
 * already loaded; otherwise it waits for a plugins-started event that contains one.
 * SubscribeToProperty checks a property's type and ownership and stores its setter by global
 * property key. Updates from the provider and initial-value fetches both arrive as JSON text,
 * which is deserialized into the reported type and passed to the stored setter on the owner.
 */
using System.Linq.Expressions;
using System.Reflection;
using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Newtonsoft.Json;


namespace Torritix.TechHub.Common.Utilities;


[DependencyKnownTypes(typeof(ISystemGlobalsProvider))]
public class SystemGlobalsSubscriber : ISystemGlobalsSubscriber
{
    private readonly IDtpLog?                         _log;
    private readonly object                           _owner;
    private readonly IAgent                           _agent          = AgentInstance.Current;
    private readonly Dictionary<GlobalProperty, MethodInfo>
                                                      _propertySetters = new Dictionary<GlobalProperty, MethodInfo>();

    /// <summary>
    /// Written by whichever path finds the provider, and read from the update handler and from
    /// thread-pool tasks, hence volatile.
    /// </summary>
    private volatile ISystemGlobalsProvider? _systemGlobals;

    public SystemGlobalsSubscriber(object owner)
        : this(owner, null)
    {
    }

    public SystemGlobalsSubscriber(object owner, IDtpLog? log)
    {
        ArgumentNullException.ThrowIfNull(owner, nameof(owner));

        _owner = owner;
        _log   = log;

        // The provider may already be loaded; if not, hooking waits for a later PluginsStarted
        // event.
        if (_agent.PluginManager.FindPluginByType(typeof(ISystemGlobalsProvider)) is ISystemGlobalsProvider systemGlobal)
        {
            HookUpSystemGlobals(systemGlobal);
            GetInitialValues();
        }
        else
        {
            _agent.PluginManager.PluginsStarted += OnSystemGlobalsStarted;
        }
    }

    public bool SubscribeToProperty(GlobalProperty property, PropertyInfo propertyInfo)
    {
        // A read-only property has no set method and is rejected here.
        ArgumentNullException.ThrowIfNull(propertyInfo.SetMethod, "propertyInfo.SetMethod");
        
        EnumValidator.Validate(property);
    
        // The property's declared type must equal the registered type exactly, so a subtype or a
        // nullable variant of it is rejected too.
        if (!SupportedProperties.PropertyTypes.TryGetValue(property, out Type? expectedType))
        {
            throw new ArgumentException($"Unknown {nameof(GlobalProperty)} {property}");
        }

        if (propertyInfo.PropertyType != expectedType)
        {
            throw new ArgumentException(
                $"Property {propertyInfo.Name} of type {propertyInfo.PropertyType} does not match expected type {expectedType}");
        }

        // Only instance properties of the owner's runtime type pass, so a PropertyInfo taken from
        // another type, or a static one, throws.
        if (!_owner.GetType()
                   .GetProperties(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                   .Contains(propertyInfo))
        {
            throw new ArgumentException($"Property {propertyInfo.Name} is not owned by {_owner.GetType().Name}");
        }

        // A second subscription for the same global property returns false and keeps the first
        // setter.
        return _propertySetters.TryAdd(property, propertyInfo.SetMethod);
    }

    private void UpdatePropertyHandler(object? sender, PropertyUpdateEventArgs e)
    {
        GlobalProperty property      = e.Property;
        string         propertyValue = e.PropertyValue;
        Type           valueType     = e.OriginalType;

        // Updates for properties nobody subscribed to are dropped silently.
        if (!_propertySetters.ContainsKey(property))
        {
            return;
        }

        try
        {
            // Any failure, whether bad JSON or an exception thrown by the setter, is caught and
            // logged below.
            _propertySetters[property]
                .Invoke(_owner, new[] { JsonConvert.DeserializeObject(propertyValue, valueType) });
        }
        catch (Exception exception)
        {
           
            _log?.Error("Failed to set a property")
                  .Debug(exception, $"property {property} with value {propertyValue}");
        }
    }

    private void OnSystemGlobalsStarted(object? sender, PluginsStartedEventArgs e)
    {
        // Once a provider is hooked, later PluginsStarted events are ignored, so the update
        // handler is not attached twice.
        if (_systemGlobals is not null)
        {
            return;
        }

        // Only plugins listed in this event's ChangedPlugins are checked, not every loaded plugin.
        if (e.ChangedPlugins.FirstOrDefault(o => o is ISystemGlobalsProvider) is not ISystemGlobalsProvider plugin)
        {
            if(_systemGlobals ==null)
            {
                _log?.Warning($"Plugin supporting ISystemGlobalsProvider has not been found yet.");
            }
            return;
        }

        HookUpSystemGlobals(plugin);
        GetInitialValues();
    }

    private void HookUpSystemGlobals(ISystemGlobalsProvider systemGlobal)
    {
        _systemGlobals                     =  systemGlobal;
        _systemGlobals.PropertyUpdateEvent += UpdatePropertyHandler;
        _log?.Trace($"Initialized {nameof(_systemGlobals)} and hooked up events");
    }

    private void GetInitialValues()
    {
        // Only setters registered at the moment of the call are fetched.
        foreach (var (property, setter) in _propertySetters)
        {
            // Tasks are not awaited, so callers return at once and a setter may run on a
            // thread-pool thread alongside the update handler.
            Task.Run(async () =>
            {
                try
                {
                    // HookUpSystemGlobals always runs before this method, so the provider is set.
                    var (propertyValue, valueType) = await _systemGlobals!.GetInitialValueAsync(property, CancellationToken.None);

                    setter.Invoke(_owner, new[] { JsonConvert.DeserializeObject(propertyValue, valueType) });
                }
                catch (Exception ex)
                {
                    // A failed fetch is only logged; the value arrives later through the update
                    // event.
                    _log?.Warning($"Initial value collection failed, meaning we will get the value later.")
                        .Debug(ex, $"An exception occurred while getting the initial value: " + ex.Message);
                }
            });
        }
    }
}
