using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
/// Represents a constant constraint value that does not depend on external factors.
/// The constant value is specified at the time of instantiation.
/// </summary>
public class ConstantConstraintValue : ConstraintValue
{
    /// <summary>
    /// Represents a constant constraint value.
    /// </summary>
    [JsonConstructor]
    protected internal ConstantConstraintValue(PluginId pluginId, object value, Type type,
        bool isSupported) : base(pluginId, value, type, isSupported)
    {
    }
}
