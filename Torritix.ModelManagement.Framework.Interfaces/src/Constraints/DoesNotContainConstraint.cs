/*
 * Tests that a collection value does not hold a given element, the inverse of the contains
 * constraints. The generic record uses the element type's default equality, and the string record
 * uses a comparer built from a StringComparison. The element is kept boxed in the base object
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Interfaces.Constraints;

public abstract record DoesNotContainConstraint : Constraint<object>
{
    [JsonConstructor]
    protected DoesNotContainConstraint(ConstraintId id, object value)
        : base(id, value)
    {
    }

    public static DoesNotContainConstraint<T> Create<T>(ConstraintId constraintId, T value)
        where T : IEquatable<T>
        => new(constraintId, value);

    /// <summary>
    /// The string overload is typed as the abstract base, so callers who need ComparisonType must
    /// cast to StringDoesNotContainConstraint.
    /// </summary>
    public static DoesNotContainConstraint Create(ConstraintId constraintId, string value, StringComparison comparisonType)
        => new StringDoesNotContainConstraint(constraintId, value, comparisonType);
}

public record DoesNotContainConstraint<T> : DoesNotContainConstraint
    where T : IEquatable<T>
{
    [JsonConstructor]
    protected internal DoesNotContainConstraint(ConstraintId id, T value)
        : base(id, value)
    {
    }

    protected override bool Satisfies(IConstraintValue constraintValue)
    {
        var items = constraintValue.GetValue<IEnumerable<T>>().ToList();
        var value = (T)Value!;
        // An empty collection always passes, since it contains nothing.
        return !items.Contains(value);
    }
}

public record StringDoesNotContainConstraint : DoesNotContainConstraint
{
    [JsonConstructor]
    protected internal StringDoesNotContainConstraint(ConstraintId id, string value, StringComparison comparisonType)
        : base(id, value) =>
        ComparisonType = comparisonType;

    protected override bool Satisfies(IConstraintValue constraintValue)
    {
        var items = constraintValue.GetValue<IEnumerable<string>>().ToList();
        var value = (string)Value!;
        // For example, with OrdinalIgnoreCase the list "A", "b" fails for the value "a", but with
        // Ordinal it passes.
        return !items.Contains(value, StringComparer.FromComparison(ComparisonType));
    }

    public StringComparison ComparisonType { get; }
}
