using System.Reflection;

namespace Torritix.TechHub.Common.PluginInterfaces.Instrumentation;

/// <summary>
/// Implemented by types that the broker collector loads to receive global property values into a
/// reflected property.
/// </summary>
public interface ISystemGlobalsSubscriber
{
    /// <summary>
    /// Called by the broker collector once they have loaded the ISystemGlobalsSubscriber implementing type.
    /// </summary>
    /// <remarks>
    /// The subscriber has to create a SystemGlobalsSubscription object to manage all their property.
    /// The subscription object will be responsible for processing the events.
    /// </remarks>
    /// <returns>If subscribing to the property was successful</returns>
    bool SubscribeToProperty(GlobalProperty property, PropertyInfo propertyInfo);
}
