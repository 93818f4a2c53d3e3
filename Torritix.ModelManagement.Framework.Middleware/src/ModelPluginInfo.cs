/*
 * Describes a model plugin by its id, version, name, optimization target and model descriptors,
 * with value equality written out member by member.
 */
using System.Text.Json.Serialization;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

namespace Torritix.ModelManagement.Framework.Middleware;

public record ModelPluginInfo(PluginId PluginId, Version Version, string Name, IOptimizationTarget OptimizationTarget, ModelDescriptors ModelDescriptors)
{
    public virtual bool Equals(ModelPluginInfo? other)
    {
        if (other is null)
        {
            return false;
        }

        // Name is compared ordinally, and the descriptors use the order-sensitive Equals of
        // ModelDescriptors.
        return PluginId == other.PluginId
               && Version == other.Version
               && string.Equals(Name, other.Name, StringComparison.Ordinal)
               && OptimizationTarget.Equals(other.OptimizationTarget)
               && ModelDescriptors.Equals(other.ModelDescriptors);
    }

    /// <summary>
    /// Combines the same five members that Equals compares.
    /// </summary>
    public override int GetHashCode() =>
        (PluginId, Version, Name, OptimizationTarget, ModelDescriptors).GetHashCode();
}
