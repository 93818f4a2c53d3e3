/*
 * Declares the concrete constraint definitions, each with a fixed GUID id and a display name, plus
 * a static registry that creates one instance of each and indexes them by id. Enum-typed
 * definitions add factory methods that build equality and membership constraints for their id. The
 * registry's static constructor first assigns its public static properties, then reflects over
 * them to fill a dictionary keyed by each definition's Id, which GetConstraintDefinition reads.
 */
using System.Reflection;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

namespace Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
/// The Enum constraint on T limits these factories to enum values, and typeof(T) is passed to the
/// base as the definition's value type.
/// </summary>
public record EnumConstraintDefinition<T>(ConstraintId Id, string Name)
    : ConstraintDefinition(Id, Name, typeof(T)) where T : Enum
{
    /// <summary>
    /// EqualTo and NotEqualTo go through the enum-specific CreateEnum factories, while In and NotIn
    /// use the generic Create overloads.
    /// </summary>
    public Constraints.EqualToConstraint EqualTo(T value) => Constraints.EqualToConstraint.CreateEnum<T>(Id, value);

    public Constraints.NotEqualToConstraint NotEqualTo(T value) =>
        Constraints.NotEqualToConstraint.CreateEnum<T>(Id, value);

    public Constraints.InConstraint In(List<T> values) => Constraints.InConstraint.Create<T>(Id, values);

    public Constraints.NotInConstraint NotIn(List<T> values) => Constraints.NotInConstraint.Create<T>(Id, values);
}

public record ModelGroupNameConstraintDefinition : StringEquatableConstraintDefinition
{
    /// <summary>
    /// The braced string is parsed by new Guid when the definition is constructed. A malformed
    /// value would throw there, inside the registry's static constructor, and surface as a
    /// TypeInitializationException on first use of ConstraintRegistry.
    /// </summary>
    public const string ModelGroupNameConstraintId = "{613118A3-5E1A-4095-A1F6-7D425DBEEBC5}";

    /// <summary>
    /// Names are compared with OrdinalIgnoreCase, so differently cased group names count as equal.
    /// </summary>
    public ModelGroupNameConstraintDefinition() : base(ConstraintId.From(new Guid(ModelGroupNameConstraintId)),
        "Model Group Name", StringComparison.OrdinalIgnoreCase)
    {
    }
}

public record OptimizationTargetConstraintDefinition : EquatableConstraintDefinition<IOptimizationTarget>
{
    public const string OptimizationTargetConstraintId = "{7F9AE880-7770-46C3-B23D-6D517B59116A}";

    public OptimizationTargetConstraintDefinition() : base(ConstraintId.From(new Guid(OptimizationTargetConstraintId)),
        "Optimization Target")
    {
    }
}

/// <summary>
/// A record that represents a Plugin Version ConstraintDefinition record.
/// </summary>
public record PluginVersionConstraintDefinition : ComparableConstraintDefinition<Version>
{
    public const string PluginVersionConstraintDefinitionId = "{FB352D5E-BFAC-415C-BE29-3A59A0DD2C7E}";

    public PluginVersionConstraintDefinition() : base(ConstraintId.From(new Guid(PluginVersionConstraintDefinitionId)),
        "Plugin Version")
    {
    }
}

/// <summary>
/// A record that represents a PluginIdConstraintDefinition record.
/// </summary>
public record PluginIdConstraintDefinition : EquatableConstraintDefinition<PluginId>
{
    public const string PluginIdConstraintDefinitionId = "{FA4629EC-18F5-4241-BFD5-A64A32A46B69}";

    public PluginIdConstraintDefinition() : base(ConstraintId.From(new Guid(PluginIdConstraintDefinitionId)),
        "Plugin ID")
    {
    }
}

/// <summary>
/// A record that represents the Model State ConstraintDefinition.
/// </summary>
public record ModelStateConstraintDefinition : EnumConstraintDefinition<ModelState>
{
    public const string ModelStateConstraintDefinitionId = "{06819992-F218-44EE-8EFB-3954022DEE75}";

    public ModelStateConstraintDefinition() : base(ConstraintId.From(new Guid(ModelStateConstraintDefinitionId)),
        "Model State")
    {
    }
}

public record ModelAliasConstraintDefinition : StringListConstraintDefinition
{
    public const string ModelAliasConstraintDefinitionId = "{D7CB9BAA-CB35-408B-A31B-8C6DCDE7169A}";

    /// <summary>
    /// Alias matching is also case-insensitive through OrdinalIgnoreCase.
    /// </summary>
    public ModelAliasConstraintDefinition() : base(ConstraintId.From(new Guid(ModelAliasConstraintDefinitionId)), "Model Alias",
        StringComparison.OrdinalIgnoreCase)
    {
    }
}

/// <summary>
/// Represents a registry of constraints for a system.
/// </summary>
public static class ConstraintRegistry
{
    /// <summary>
    /// A dictionary that contains the constraints.
    /// The dictionary maps <see cref="ConstraintId"/> to <see cref="ConstraintDefinition"/>.
    /// </summary>
    private static readonly Dictionary<ConstraintId, ConstraintDefinition> _constraints;

    public static ModelGroupNameConstraintDefinition ModelGroupNameConstraint { get; }

    public static OptimizationTargetConstraintDefinition OptimizationTargetConstraint { get; }

    public static PluginVersionConstraintDefinition PluginVersionConstraint { get; }

    public static PluginIdConstraintDefinition PluginIdConstraint { get; }

    public static ModelStateConstraintDefinition ModelStateConstraint { get; }

    public static ModelAliasConstraintDefinition ModelAliasConstraint { get; }

    /// <summary>
    /// A static class that initializes the ConstraintRegistry.
    /// </summary>
    static ConstraintRegistry()
    {
        // These assignments must run before the reflection loop below; an unassigned property
        // would read as null, fail the type test and silently be left out of the dictionary.
        ModelGroupNameConstraint = new ModelGroupNameConstraintDefinition();
        OptimizationTargetConstraint = new OptimizationTargetConstraintDefinition();
        PluginVersionConstraint = new PluginVersionConstraintDefinition();
        PluginIdConstraint = new PluginIdConstraintDefinition();
        ModelStateConstraint = new ModelStateConstraintDefinition();
        ModelAliasConstraint = new ModelAliasConstraintDefinition();

        _constraints = new Dictionary<ConstraintId, ConstraintDefinition>();

        // Any public static property whose type is assignable to ConstraintDefinition is
        // registered here, so adding a new property is enough to make its definition discoverable
        // by id.
        foreach (var info in typeof(ConstraintRegistry)
                     .GetProperties(BindingFlags.Public | BindingFlags.Static)
                     .Where(p => p.PropertyType.IsAssignableTo(typeof(ConstraintDefinition))))
        {
            // GetGetMethod returns only a public getter; the null-conditional and the type pattern
            // skip properties without one or with a null value.
            if (info.GetGetMethod()?.Invoke(null, null) is ConstraintDefinition definition)
            {
                // Dictionary.Add throws on an existing key, so two definitions with equal Ids
                // would make the static constructor fail instead of one silently replacing the
                // other.
                _constraints.Add(definition.Id, definition);
            }
        }
    }

    /// <summary>
    /// Retrieves the constraint definition based on the given constraint ID.
    /// </summary>
    /// <param name="constraintId">The ID of the constraint.</param>
    /// <returns>The constraint definition associated with the given constraint ID. If the constraint ID is not found, returns null.</returns>
    public static ConstraintDefinition? GetConstraintDefinition(ConstraintId constraintId)
    {
        // An unregistered id yields null rather than throwing, so callers must check the result.
        return _constraints.GetValueOrDefault(constraintId);
    }
}
