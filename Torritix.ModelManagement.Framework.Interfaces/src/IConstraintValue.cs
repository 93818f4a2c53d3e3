namespace Torritix.ModelManagement.Framework.Interfaces;

using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

/// <summary>
/// Represents a single constraint value to be used in filtering or matching logic.
/// </summary>
public interface IConstraintValue
{
    /// <summary>
    /// Gets the ID of the owning plugin.
    /// </summary>
    PluginId PluginId { get; }

    /// <summary>
    /// Gets a value indicating whether this constraint value is supported by the plugin.
    /// </summary>
    bool IsSupported { get; }

    /// <summary>
    /// Gets the .NET <see cref="Type" /> of the value.
    /// </summary>
    Type Type { get; }

    /// <summary>
    /// Returns the underlying constraint value as an <see cref="object" />.
    /// </summary>
    object GetValue();

    /// <summary>
    /// Returns the underlying constraint value as type <typeparamref name="T" />.
    /// </summary>
    /// <typeparam name="T">The expected type of the constraint value.</typeparam>
    T GetValue<T>();
}
