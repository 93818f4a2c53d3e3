/*
 * Source of global property values: callers ask for a property's initial value as a string plus
 * its Type, and hear about later updates through PropertyUpdateEvent.
 */
using Torritix.TechHub.Common.Utilities;

namespace Torritix.TechHub.Common.PluginInterfaces.Instrumentation;

public interface ISystemGlobalsProvider
{
    event EventHandler<PropertyUpdateEventArgs> PropertyUpdateEvent;

    /// <returns>The value and the type ex: Tuple<string,Type></returns>
    Task<(string, Type)> GetInitialValueAsync(GlobalProperty property, CancellationToken ct);
}
