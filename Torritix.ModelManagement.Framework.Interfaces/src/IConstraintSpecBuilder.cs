namespace Torritix.ModelManagement.Framework.Interfaces;

using Torritix.ModelManagement.Framework.Interfaces.Constraints;

/// <summary>
/// Defines a fluent builder for composing <see cref="ConstraintSpec"/> instances.
/// </summary>
public interface IConstraintSpecBuilder
{
    /// <summary>
    /// Adds a required constraint to this builder.
    /// </summary>
    /// <param name="constraint">The <see cref="IConstraint"/> that must be satisfied.</param>
    /// <returns>This <see cref="IConstraintSpecBuilder"/> for chaining.</returns>
    IConstraintSpecBuilder AddRequiredConstraint(IConstraint constraint);

    /// <summary>
    /// Adds an optional constraint to this builder.
    /// </summary>
    /// <param name="constraint">The <see cref="IConstraint"/> that may be satisfied.</param>
    /// <returns>This <see cref="IConstraintSpecBuilder"/> for chaining.</returns>
    IConstraintSpecBuilder AddOptionalConstraint(IConstraint constraint);

    /// <summary>
    /// Builds and returns the configured <see cref="ConstraintSpec"/>.
    /// </summary>
    /// <returns>A new <see cref="ConstraintSpec"/> instance.</returns>
    ConstraintSpec Build();
}
