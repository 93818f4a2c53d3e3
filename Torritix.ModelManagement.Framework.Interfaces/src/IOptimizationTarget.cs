namespace Torritix.ModelManagement.Framework.Interfaces;

using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

/// <summary>
/// Represents an optimization target with a unique identifier and target.
/// </summary>
public interface IOptimizationTarget : IEquatable<IOptimizationTarget>
{
    /// <summary>
    /// Gets the optimization target ID.
    /// </summary>
    OptimizationTargetId Id { get; }

    /// <summary>
    /// Gets the target value.
    /// </summary>
    string Target { get; }
}
