/*
 * Carries a GlobalProperty update to event handlers: the value as a string, together with the Type
 * passed as originalType. The constructor sets all three, and otherwise they can be set only at
 * initialization.
 */
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;

namespace Torritix.TechHub.Common.Utilities;

public class PropertyUpdateEventArgs : EventArgs
{
    public PropertyUpdateEventArgs(GlobalProperty property, string propertyValue, Type originalType)
    {
        Property = property;
        OriginalType = originalType;
        PropertyValue = propertyValue;
    }

    public GlobalProperty Property { get; init; }
    
    public Type OriginalType { get; init; }
    
    public string PropertyValue { get; init; }
}
