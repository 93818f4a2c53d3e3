/*
 * Models exclusion constraints: a candidate passes only when it matches none of the values in a
 * stored list. The abstract record keeps the list as a non-generic IList in the Constraint<IList>
 * base. Its two Create overloads return NotInConstraint<T>, which uses the list's own membership
 * test, or StringNotInConstraint, which matches under a chosen StringComparison. Each Satisfies is
 * the negation of the matching InConstraint test, so an empty list accepts every candidate. The
 * hand-written record members add state only for the string variant's ComparisonType.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Interfaces.Constraints;

/// <summary>
/// NotIn describes that the value of a given parameter can be anything except
/// for one of a finite set of discrete values. NotIn does not describe the
/// set of valid values for a parameter, only the invalid values. Instance
/// values can be derived from a constraint using the
/// <see cref="IConstraintValueGenerator">constraint value
/// generator.</see>
/// </summary>
public abstract record NotInConstraint : Constraint<IList>
{
    [JsonConstructor]
    protected NotInConstraint(StrongTypes.ConstraintId id, IList value) : base(id, value)
    {
    }

    /// <summary>
    /// Returns the generic record. Passing strings here gives NotInConstraint&lt;string&gt;, which
    /// matches with the list's default equality rather than a chosen StringComparison.
    /// </summary>
    public static NotInConstraint<T> Create<T>(StrongTypes.ConstraintId constraintId, IList<T> values)
    {
        return new NotInConstraint<T>(constraintId, values);
    }

    /// <summary>
    /// String overload. The returned record keeps comparisonType and applies it in Satisfies.
    /// </summary>
    public static StringNotInConstraint Create(
        StrongTypes.ConstraintId constraintId,
        IList<string> values,
        StringComparison comparisonType)
    {
        return new StringNotInConstraint(constraintId, values, comparisonType);
    }

    #region Equality

    /// <summary>
    /// Produces "NotInConstraint { ... }". The trailing space is added only when PrintMembers wrote
    /// members.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nameof(NotInConstraint));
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
    /// Reference identity short-circuits; otherwise the base comparison decides, since this level
    /// adds no state.
    /// </summary>
    public virtual bool Equals(NotInConstraint? other)
    {
        return ReferenceEquals(this, other) || base.Equals(other);
    }


    protected NotInConstraint(NotInConstraint original) : base(original)
    {
    }

    #endregion
}

public record NotInConstraint<T> : NotInConstraint
{
    /// <summary>
    /// The cast to IList needs the list object to also implement non-generic IList, as
    /// List&lt;T&gt; and arrays do. Any other IList&lt;T&gt; implementation throws
    /// InvalidCastException here.
    /// </summary>
    [JsonConstructor]
    protected internal NotInConstraint(StrongTypes.ConstraintId id, IList<T> value) : base(id, (IList)value)
    {
    }

    /// <summary>
    /// Fails only when the candidate is one of the listed values. An empty list lets every
    /// candidate through.
    /// </summary>
    protected override bool Satisfies(IConstraintValue constraintValue)
    {
        T value = constraintValue.GetValue<T>();
        return !Value.Contains(value);
    }

    #region Equality

    /// <summary>
    /// nameof drops type arguments, so every T prints as "NotInConstraint".
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nameof(NotInConstraint));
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

    public virtual bool Equals(NotInConstraint<T>? other)
    {
        return ReferenceEquals(this, other) || base.Equals(other);
    }

    /// <summary>
    /// Copy constructor for with-expressions; nothing beyond the base to copy.
    /// </summary>
    protected NotInConstraint(NotInConstraint<T> original) : base(original)
    {
    }

    #endregion
}

public record StringNotInConstraint : NotInConstraint
{
    /// <summary>
    /// Comparison rule for matching the candidate against the excluded values. It takes part in
    /// equality and hashing.
    /// </summary>
    public StringComparison ComparisonType { get; }
    
    [JsonConstructor]
    protected internal StringNotInConstraint(StrongTypes.ConstraintId id, IList<string> value, StringComparison comparisonType) : base(id, (IList)value)
    {
        ComparisonType = comparisonType;
    }

    /// <summary>
    /// Each element is cast to string as it is reached, so a non-string element throws
    /// InvalidCastException. Example: excluded ["Red","Blue"] rejects "red" under OrdinalIgnoreCase
    /// and lets it pass under Ordinal.
    /// </summary>
    protected override bool Satisfies(IConstraintValue constraintValue)
    {
        string value = constraintValue.GetValue<string>();
        return !Value.Cast<string>()
            .Contains(value, StringComparer.FromComparison(ComparisonType));
    }

    #region Equality

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nameof(StringNotInConstraint));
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
    public virtual bool Equals(StringNotInConstraint? other)
    {
        return ReferenceEquals(this, other) ||
               (base.Equals(other) && EqualityComparer<StringComparison>.Default.Equals(ComparisonType,
                   other.ComparisonType));
    }

    /// <summary>
    /// ComparisonType is get-only, so it must be copied here. Otherwise with-clones would get the
    /// enum default, CurrentCulture.
    /// </summary>
    protected StringNotInConstraint(StringNotInConstraint original) : base(original)
    {
        ComparisonType = original.ComparisonType;
    }

    #endregion
}
