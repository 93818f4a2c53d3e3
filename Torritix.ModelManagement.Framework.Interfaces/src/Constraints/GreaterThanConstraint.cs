/*
 * Defines a strict greater-than check on a parameter value. A candidate passes only when it orders
 * after a stored reference value. Callers hold and serialize the abstract record, which keeps the
 * reference as object. Create<T> builds the generic subclass, which knows T and does the
 * comparison in Satisfies. The equality region hand-writes the record members so that printing,
 * hashing, equality and with-copies go through the base Constraint<object> members.
 */
namespace Torritix.ModelManagement.Framework.Interfaces.Constraints;

using System;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// A constraint that requires a given value to be greater than a reference
/// value.
/// </summary>
public abstract record GreaterThanConstraint : Constraint<object>
{
    /// <summary>
    /// Newtonsoft.Json calls this constructor when deserializing and matches its parameters to JSON
    /// properties by name.
    /// </summary>
    [JsonConstructor]
    protected GreaterThanConstraint(StrongTypes.ConstraintId id, object value) : base(id, value)
    {
    }

    /// <summary>
    /// The reference is taken as IComparable&lt;T&gt;, stored boxed as object in the base, and cast
    /// back in Satisfies. T is fixed here and is not visible to callers afterwards.
    /// </summary>
    public static GreaterThanConstraint Create<T>(StrongTypes.ConstraintId constraintId, IComparable<T> value)
        where T : IComparable<T>
    {
        return new GreaterThanConstraint<T>(constraintId, value);
    }

    #region Equality

    /// <summary>
    /// Produces record-style text "GreaterThanConstraint { ... }". The space before the closing
    /// brace is added only when PrintMembers reports that it wrote something.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nameof(GreaterThanConstraint));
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
    /// Reference identity short-circuits. Otherwise the result is whatever the base comparison
    /// returns, since this level adds no state.
    /// </summary>
    public virtual bool Equals(GreaterThanConstraint? other)
    {
        return ReferenceEquals(this, other) || base.Equals(other);
    }


    /// <summary>
    /// Copy constructor used by with-expressions; there is no extra state to copy at this level.
    /// </summary>
    protected GreaterThanConstraint(GreaterThanConstraint original) : base(original)
    {
    }

    #endregion
}

public record GreaterThanConstraint<T> : GreaterThanConstraint where T : IComparable<T>
{
    [JsonConstructor]
    protected internal GreaterThanConstraint(StrongTypes.ConstraintId constraintId, IComparable<T> value) : base(
        constraintId, value)
    {
    }

    /// <summary>
    /// Compares the reference to the candidate, so a negative result means the candidate is larger.
    /// Example: reference 5 and candidate 7 give 5.CompareTo(7) &lt; 0, which is true. Candidate 5
    /// gives 0, which is false, so the bound is exclusive.
    /// </summary>
    protected override bool Satisfies(IConstraintValue constraintValue)
    {
        T value = constraintValue.GetValue<T>();
        return ((IComparable<T>)Value).CompareTo(value) < 0;
    }

    #region Equality

    /// <summary>
    /// nameof drops type arguments, so every T prints under the same name as the abstract record.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nameof(GreaterThanConstraint));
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


    public virtual bool Equals(GreaterThanConstraint<T>? other)
    {
        return ReferenceEquals(this, other) || base.Equals(other);
    }


    protected GreaterThanConstraint(GreaterThanConstraint<T> original) : base(original)
    {
    }

    #endregion
}
