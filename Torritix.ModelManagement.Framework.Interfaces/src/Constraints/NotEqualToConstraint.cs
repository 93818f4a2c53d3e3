/*
 * Defines not-equal constraints: a candidate passes unless it matches a single stored reference
 * value. The abstract record stores the reference as object. Four factories choose how a match is
 * decided: IEquatable<T>.Equals, IComparable<T>.CompareTo returning zero, Equals on an enum value,
 * or string.Equals under a chosen StringComparison. Each subclass casts the stored object back to
 * its own type inside Satisfies, so the reference must have that type. Only the string variant
 * adds state, and its hand-written printing, hashing, equality and copy members carry that state
 * along.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Torritix.ModelManagement.Framework.Interfaces.Constraints;

using Newtonsoft.Json;

/// <summary>
/// Indicates that the value of a given parameter must not be equal to a
/// reference value. Informs both the <see cref="IConstraintValueGenerator">
/// constraint value generator</see> and
/// <see cref="IConstraintEvalService">constraint evaluator</see>.
/// </summary>
public abstract record NotEqualToConstraint : Constraint<object>
{
    [JsonConstructor]
    protected NotEqualToConstraint(StrongTypes.ConstraintId id, object value) : base(id, value)
    {
    }

    /// <summary>
    /// A match is decided by T's own Equals.
    /// </summary>
    public static EquatableNotEqualToConstraint<T> CreateEquatable<T>(StrongTypes.ConstraintId constraintId, T value)
        where T : IEquatable<T>
    {
        return new EquatableNotEqualToConstraint<T>(constraintId, value);
    }
    
    /// <summary>
    /// A match is decided by CompareTo returning zero, so values that order equally count as equal
    /// even if Equals disagrees.
    /// </summary>
    public static ComparableNotEqualToConstraint<T> CreateComparable<T>(StrongTypes.ConstraintId constraintId, T value)
        where T : IComparable<T>
    {
        return new ComparableNotEqualToConstraint<T>(constraintId, value);
    }
    
    /// <summary>
    /// A match is decided by Equals on the boxed enum, which needs the same enum type and the same
    /// underlying value.
    /// </summary>
    public static EnumNotEqualToConstraint<T> CreateEnum<T>(StrongTypes.ConstraintId constraintId, T value)
        where T : Enum
    {
        return new EnumNotEqualToConstraint<T>(constraintId, value);
    }

    /// <summary>
    /// The returned record carries comparisonType and applies it in Satisfies.
    /// </summary>
    public static StringNotEqualToConstraint CreateString(
        StrongTypes.ConstraintId constraintId,
        string value,
        StringComparison comparisonType)
    {
        return new StringNotEqualToConstraint(constraintId, value, comparisonType);
    }

    #region Equality

    /// <summary>
    /// Produces "NotEqualToConstraint { ... }". The trailing space is added only when PrintMembers
    /// wrote members.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nameof(NotEqualToConstraint));
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        return base.PrintMembers(builder);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }


    /// <summary>
    /// Reference identity short-circuits; otherwise the base comparison decides.
    /// </summary>
    public virtual bool Equals(NotEqualToConstraint? other)
    {
        return ReferenceEquals(this, other) || base.Equals(other);
    }


    protected NotEqualToConstraint(NotEqualToConstraint original) : base(original)
    {
    }

    #endregion
}


public record EquatableNotEqualToConstraint<T> : NotEqualToConstraint
    where T : IEquatable<T>
{
    [JsonConstructor]
    protected internal EquatableNotEqualToConstraint(StrongTypes.ConstraintId constraintId, T value) : base(
        constraintId, value)
    {
    }

    /// <summary>
    /// Calls Equals on the stored reference, so a null reference throws NullReferenceException.
    /// Example: reference 3 with candidate 3 gives false; candidate 4 gives true.
    /// </summary>
    protected override bool Satisfies(IConstraintValue constraintValue)
    {
        T value = constraintValue.GetValue<T>();
        return !((T)Value).Equals(value);
    }

    #region Equality

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        // nameof drops type arguments, so every T prints as "EquatableNotEqualToConstraint".
        builder.Append(nameof(EquatableNotEqualToConstraint<T>));
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        return base.PrintMembers(builder);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();;
    }

    public virtual bool Equals(EquatableNotEqualToConstraint<T>? other)
    {
        return ReferenceEquals(this, other) || base.Equals(other);
    }

    /// <summary>
    /// Copy constructor for with-expressions; no extra state.
    /// </summary>
    protected EquatableNotEqualToConstraint(EquatableNotEqualToConstraint<T> original) : base(original)
    {
    }

    #endregion
}

public record ComparableNotEqualToConstraint<T> : NotEqualToConstraint
    where T : IComparable<T>
{
    [JsonConstructor]
    protected internal ComparableNotEqualToConstraint(StrongTypes.ConstraintId constraintId, T value) : base(
        constraintId, value)
    {
    }

    /// <summary>
    /// A CompareTo result of 0 means a match, which fails the check. Example: reference 3 with
    /// candidate 3 compares to 0, so false. Candidate 4 compares to a negative number, so true.
    /// </summary>
    protected override bool Satisfies(IConstraintValue constraintValue)
    {
        T value = constraintValue.GetValue<T>();
        return ((T)Value).CompareTo(value) != 0;
    }

    #region Equality

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        // nameof drops type arguments, so every T prints as "ComparableNotEqualToConstraint".
        builder.Append(nameof(ComparableNotEqualToConstraint<T>));
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        return base.PrintMembers(builder);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();;
    }

    public virtual bool Equals(ComparableNotEqualToConstraint<T>? other)
    {
        return ReferenceEquals(this, other) || base.Equals(other);
    }

    protected ComparableNotEqualToConstraint(ComparableNotEqualToConstraint<T> original) : base(original)
    {
    }

    #endregion
}

public record EnumNotEqualToConstraint<T> : NotEqualToConstraint
    where T : Enum
{
    [JsonConstructor]
    protected internal EnumNotEqualToConstraint(StrongTypes.ConstraintId constraintId, T value) : base(
        constraintId, value)
    {
    }

    /// <summary>
    /// The candidate is boxed for Equals, so only an equal value of the same enum type counts as a
    /// match.
    /// </summary>
    protected override bool Satisfies(IConstraintValue constraintValue)
    {
        T value = constraintValue.GetValue<T>();
        return !((T)Value).Equals(value);
    }

    #region Equality

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        // nameof drops type arguments, so every T prints as "EnumNotEqualToConstraint".
        builder.Append(nameof(EnumNotEqualToConstraint<T>));
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        return base.PrintMembers(builder);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();;
    }

    public virtual bool Equals(EnumNotEqualToConstraint<T>? other)
    {
        return ReferenceEquals(this, other) || base.Equals(other);
    }

    protected EnumNotEqualToConstraint(EnumNotEqualToConstraint<T> original) : base(original)
    {
    }

    #endregion
}


public record StringNotEqualToConstraint : NotEqualToConstraint
{
    /// <summary>
    /// Comparison rule used by Satisfies. It takes part in equality and hashing below.
    /// </summary>
    public StringComparison ComparisonType { get; }
    
    [JsonConstructor]
    protected internal StringNotEqualToConstraint(StrongTypes.ConstraintId constraintId, string value, StringComparison comparisonType) : base(
        constraintId, value)
    {
        ComparisonType = comparisonType;
    }

    /// <summary>
    /// The static string.Equals accepts nulls. Two nulls match, so the check fails, while null
    /// against a non-null string passes. Example: reference "ABC" with candidate "abc" passes under
    /// Ordinal and fails under OrdinalIgnoreCase.
    /// </summary>
    protected override bool Satisfies(IConstraintValue constraintValue)
    {
        string stringValue = constraintValue.GetValue<string>();
        var value = (string)Value;
        return !string.Equals(stringValue, value, ComparisonType);
    }

    #region Equality

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nameof(StringNotEqualToConstraint));
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    /// <summary>
    /// Appends ComparisonType after the base members, with a comma only if the base wrote any. It
    /// always returns true.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append(nameof(ComparisonType));
        builder.Append(" = ");

        builder.Append(ComparisonType.ToString());

        return true;
    }

    /// <summary>
    /// Mixes ComparisonType into the base hash by multiplying and adding. unchecked lets overflow
    /// wrap instead of throwing.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            int result = base.GetHashCode();
            result = (result * -1521134295) + EqualityComparer<StringComparison>.Default.GetHashCode(ComparisonType);
            return result;
        }
    }

    /// <summary>
    /// Needs both the base equality and the same ComparisonType.
    /// </summary>
    public virtual bool Equals(StringNotEqualToConstraint? other)
    {
        return ReferenceEquals(this, other) || (base.Equals(other) && EqualityComparer<StringComparison>.Default.Equals(ComparisonType, other.ComparisonType));
    }

    /// <summary>
    /// ComparisonType is get-only, so with-clones would get the enum default unless it is copied
    /// here.
    /// </summary>
    protected StringNotEqualToConstraint(StringNotEqualToConstraint original) : base(original)
    {
        ComparisonType = original.ComparisonType;
    }

    #endregion
}
