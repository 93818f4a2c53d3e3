/*
 * Models membership constraints: a parameter value passes when it matches one element of a stored
 * list. The abstract record keeps the list as a non-generic IList so it fits the shared
 * Constraint<IList> base. The two Create overloads choose the concrete record. InConstraint<T>
 * tests membership with the list's own equality, while StringInConstraint carries a
 * StringComparison so case and culture rules can be chosen. Only the string variant adds state,
 * and its hand-written members print, hash, compare and copy that state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Torritix.ModelManagement.Framework.Interfaces.Constraints;

using Newtonsoft.Json;

/// <summary>
/// In constraints describe that the value of a given parameter can be one of
/// a finite set of discrete values. Instance values can be derived from a
/// constraint definition using the <see href="IConstraintValueGenerator">
/// constraint value generator.</see>
/// </summary>
public abstract record InConstraint : Constraint<IList>
{
    [JsonConstructor]
    protected InConstraint(StrongTypes.ConstraintId id, IList value) : base(id, value)
    {
    }

    /// <summary>
    /// Returns the generic record. Passing strings here gives InConstraint&lt;string&gt;, which
    /// matches with the list's default equality rather than a chosen StringComparison.
    /// </summary>
    public static InConstraint<T> Create<T>(StrongTypes.ConstraintId constraintId, IList<T> values)
    {
        return new InConstraint<T>(constraintId, values);
    }

    /// <summary>
    /// String overload. The returned record keeps comparisonType and applies it in Satisfies.
    /// </summary>
    public static StringInConstraint Create(
        StrongTypes.ConstraintId constraintId,
        IList<string> values,
        StringComparison comparisonType)
    {
        return new StringInConstraint(constraintId, values, comparisonType);
    }

    #region Equality

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nameof(InConstraint));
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

    public virtual bool Equals(InConstraint? other)
    {
        return ReferenceEquals(this, other) || base.Equals(other);
    }

    protected InConstraint(InConstraint original) : base(original)
    {
    }

    #endregion
}

public record InConstraint<T> : InConstraint
{
    /// <summary>
    /// The cast to IList needs the list object to also implement non-generic IList, as
    /// List&lt;T&gt; and arrays do. Any other IList&lt;T&gt; implementation throws
    /// InvalidCastException here.
    /// </summary>
    [JsonConstructor]
    protected internal InConstraint(StrongTypes.ConstraintId id, IList<T> value) : base(id, (IList)value)
    {
    }

    /// <summary>
    /// Passes only if the candidate is one of the listed values. An empty list rejects every
    /// candidate.
    /// </summary>
    protected override bool Satisfies(IConstraintValue constraintValue)
    {
        T value = constraintValue.GetValue<T>();
        return Value.Contains(value);
    }

    #region Equality

    /// <summary>
    /// nameof drops type arguments, so every T prints as "InConstraint".
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nameof(InConstraint));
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

    public virtual bool Equals(InConstraint<T>? other)
    {
        return ReferenceEquals(this, other) || base.Equals(other);
    }

    protected InConstraint(InConstraint<T> original) : base(original)
    {
    }

    #endregion
}

public record StringInConstraint : InConstraint
{
    /// <summary>
    /// Comparison rule for matching the candidate against the list. It takes part in equality and
    /// hashing below.
    /// </summary>
    public StringComparison ComparisonType { get; }

    [JsonConstructor]
    protected internal StringInConstraint(StrongTypes.ConstraintId id, IList<string> value, StringComparison comparisonType) : base(id, (IList)value)
    {
        ComparisonType = comparisonType;
    }

    /// <summary>
    /// Each element is cast to string as it is reached, so a non-string element throws
    /// InvalidCastException. Example: list ["Red","Blue"] accepts "red" under OrdinalIgnoreCase and
    /// rejects it under Ordinal.
    /// </summary>
    protected override bool Satisfies(IConstraintValue constraintValue)
    {
        string value = constraintValue.GetValue<string>();
        return Value.Cast<string>().Contains(value, StringComparer.FromComparison(ComparisonType));
    }

    #region Equality

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nameof(StringInConstraint));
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
    /// always returns true because something was written.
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
    public virtual bool Equals(StringInConstraint? other)
    {
        return ReferenceEquals(this, other) ||
               (base.Equals(other) && EqualityComparer<StringComparison>.Default.Equals(ComparisonType,
                   other.ComparisonType));
    }

    /// <summary>
    /// ComparisonType is get-only, so it must be copied here. Otherwise with-clones would get the
    /// enum default, CurrentCulture.
    /// </summary>
    protected StringInConstraint(StringInConstraint original) : base(original)
    {
        ComparisonType = original.ComparisonType;
    }

    #endregion
}
