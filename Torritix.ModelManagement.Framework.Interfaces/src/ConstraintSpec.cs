using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
/// Represents a constraint specification used for filtering models.
/// </summary>
public record ConstraintSpec
{
    /// <summary>
    /// Gets the list of required constraints for the specification.
    /// Required constraints are mandatory and must be met for a model to be considered valid.
    /// </summary>
    /// <value>The list of required constraints.</value>
    public List<IConstraint> Required { get; private init; }

    /// <summary>
    /// Gets the list of optional constraints for the specification.
    /// Optional constraints are not mandatory and can be met or not met for a model to be considered valid.
    /// </summary>
    /// <value>The list of optional constraints.</value>
    public List<IConstraint> Optional { get; private init; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConstraintSpec"/> class.
    /// </summary>
    /// <param name="required">The list of required constraints.</param>
    /// <param name="optional">The list of optional constraints.</param>
    /// <exception cref="ArgumentNullException">Thrown when the <paramref name="required"/> or <paramref name="optional"/> parameter is null.</exception>
    private ConstraintSpec(IEnumerable<IConstraint> required, IEnumerable<IConstraint> optional)
    {
        // ToList copies the inputs, so constraints added to the builder after Build do not change
        // an already built spec.
        Required = required.ToList();
        Optional = optional.ToList();
    }

    /// <summary>
    /// Used by Empty. It gives non-null lists so callers can enumerate them without null checks.
    /// </summary>
    private ConstraintSpec()
    {
        Required = new List<IConstraint>();
        Optional = new List<IConstraint>();
    }

    /// <summary>
    /// Gets a new builder for constraint specifications.
    /// </summary>
    /// <returns>An instance of IConstraintSpecBuilder that allows building constraint specifications.</returns>
    public static IConstraintSpecBuilder Builder => new ConstraintSpecBuilder();

    /// <summary>
    /// Returns a new instance on every call. The exposed lists are mutable, so a shared instance
    /// would carry one caller's additions to the others.
    /// </summary>
    public static ConstraintSpec Empty() => new ConstraintSpec();

    /// <summary>
    /// Provides methods to build constraint specifications for filtering models.
    /// </summary>
    private class ConstraintSpecBuilder : IConstraintSpecBuilder
    {
        /// <summary>
        /// The lists accept duplicates and nulls without checks, and the built spec keeps the order
        /// in which constraints were added.
        /// </summary>
        public List<IConstraint> Required { get; private init; } = new();
        public List<IConstraint> Optional { get; private init; } = new();

        /// <summary>
        /// Adds an optional constraint to the specification.
        /// </summary>
        /// <param name="constraint">The constraint to be added.</param>
        /// <returns>The builder instance.</returns>
        public IConstraintSpecBuilder AddOptionalConstraint(IConstraint constraint)
        {
            Optional.Add(constraint);
            return this;
        }

        /// <summary>
        /// Adds a required constraint to the specification.
        /// </summary>
        /// <param name="constraint">The constraint to be added.</param>
        /// <returns>The builder instance.</returns>
        public IConstraintSpecBuilder AddRequiredConstraint(IConstraint constraint)
        {
            Required.Add(constraint);
            return this;
        }

        /// <summary>
        /// Can be called repeatedly; each call yields an independent snapshot of the current lists.
        /// </summary>
        public ConstraintSpec Build()
        {
            return new ConstraintSpec(Required, Optional);
        }
    }
}
