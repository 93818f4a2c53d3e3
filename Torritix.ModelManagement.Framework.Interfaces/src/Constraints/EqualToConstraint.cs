/*
 * Tests whether an item's value equals a stored value. Four records differ only in how equality is
 * judged: IEquatable equality, a CompareTo result of zero, enum equality, or string equality under
 * a chosen StringComparison. Each factory picks the record whose constraint fits the type. The
 * stored value is kept as object in the base and cast back when tested.
 */
using System;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Interfaces.Constraints;

public abstract record EqualToConstraint : Constraint<object>
{
    [JsonConstructor]
    protected EqualToConstraint(ConstraintId id, object value)
        : base(id, value)
    {
    }

    /// <summary>
    /// Use this factory when the type defines its own equality.
    /// </summary>
    public static EquatableEqualToConstraint<T> CreateEquatable<T>(ConstraintId constraintId, T value)
        where T : IEquatable<T>
        => new(constraintId, value);

    /// <summary>
    /// Use this factory when equality should follow the type's ordering.
    /// </summary>
    public static ComparableEqualToConstraint<T> CreateComparable<T>(ConstraintId constraintId, T value)
        where T : IComparable<T>
        => new(constraintId, value);

    public static EnumEqualToConstraint<T> CreateEnum<T>(ConstraintId constraintId, T value)
        where T : Enum
        => new(constraintId, value);

    public static StringEqualToConstraint CreateString(ConstraintId constraintId, string value, StringComparison comparisonType)
        => new(constraintId, value, comparisonType);
}

public record EquatableEqualToConstraint<T> : EqualToConstraint
    where T : IEquatable<T>
{
    [JsonConstructor]
    protected internal EquatableEqualToConstraint(ConstraintId constraintId, T value)
        : base(constraintId, value)
    {
    }

    protected override bool Satisfies(IConstraintValue constraintValue)
    {
        var value = constraintValue.GetValue<T>();
        // Equals is called on the stored value, so the stored value's type decides the result.
        return ((T)Value!).Equals(value);
    }
}

public record ComparableEqualToConstraint<T> : EqualToConstraint
    where T : IComparable<T>
{
    [JsonConstructor]
    protected internal ComparableEqualToConstraint(ConstraintId constraintId, T value)
        : base(constraintId, value)
    {
    }

    protected override bool Satisfies(IConstraintValue constraintValue)
    {
        var value = constraintValue.GetValue<T>();
        // Two values count as equal whenever CompareTo returns zero. If a type's ordering ignores
        // some fields, values that differ only in those fields still match.
        return ((T)Value!).CompareTo(value) == 0;
    }
}

public record EnumEqualToConstraint<T> : EqualToConstraint
    where T : Enum
{
    [JsonConstructor]
    protected internal EnumEqualToConstraint(ConstraintId constraintId, T value)
        : base(constraintId, value)
    {
    }

    protected override bool Satisfies(IConstraintValue constraintValue)
    {
        var value = constraintValue.GetValue<T>();
        // The enum's Equals needs both the same enum type and the same underlying value to match.
        return ((T)Value!).Equals(value);
    }
}

public record StringEqualToConstraint : EqualToConstraint
{
    [JsonConstructor]
    protected internal StringEqualToConstraint(ConstraintId constraintId, string value, StringComparison comparisonType)
        : base(constraintId, value) =>
        ComparisonType = comparisonType;

    protected override bool Satisfies(IConstraintValue constraintValue)
    {
        var value = constraintValue.GetValue<string>();
        // The static string.Equals accepts nulls, so two nulls match but a null and a non-null do
        // not. For example, "Model" matches "model" under OrdinalIgnoreCase but not under Ordinal.
        return string.Equals(value, (string?)Value, ComparisonType);
    }

    public StringComparison ComparisonType { get; }
}
