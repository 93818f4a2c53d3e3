/*
 * Tests whether a collection value holds a given element. The generic record uses the element
 * type's default equality, and the string record uses a comparer chosen by a StringComparison.
 * Both keep the element boxed in the base object value, and the static factories are the public
 * way to build them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Interfaces.Constraints;

public abstract record ContainsConstraint : Constraint<object>
{
    [JsonConstructor]
    protected ContainsConstraint(ConstraintId id, object value)
        : base(id, value)
    {
    }

    public static ContainsConstraint<T> Create<T>(ConstraintId constraintId, T value)
        where T : IEquatable<T>
        => new(constraintId, value);

    public static StringContainsConstraint Create(ConstraintId constraintId, string value, StringComparison comparisonType)
        => new(constraintId, value, comparisonType);
}

public record ContainsConstraint<T> : ContainsConstraint
    where T : IEquatable<T>
{
    [JsonConstructor]
    protected internal ContainsConstraint(ConstraintId id, T value)
        : base(id, value)
    {
    }

    protected override bool Satisfies(IConstraintValue constraintValue)
    {
        // The item's value is read as a sequence of T. Contains then uses the default equality
        // comparer for T.
        var items = constraintValue.GetValue<IEnumerable<T>>().ToList();
        // Value is stored as object, so it is cast back to the type it was built with.
        var value = (T)Value!;
        return items.Contains(value);
    }
}

public record StringContainsConstraint : ContainsConstraint
{
    [JsonConstructor]
    protected internal StringContainsConstraint(ConstraintId id, string value, StringComparison comparisonType)
        : base(id, value) =>
        ComparisonType = comparisonType;

    protected override bool Satisfies(IConstraintValue constraintValue)
    {
        var items = constraintValue.GetValue<IEnumerable<string>>().ToList();
        var value = (string)Value!;
        // The comparison type sets the match rule. For example, with OrdinalIgnoreCase the list
        // "ABC", "x" contains "abc", but with Ordinal it does not.
        return items.Contains(value, StringComparer.FromComparison(ComparisonType));
    }

    public StringComparison ComparisonType { get; }
}
