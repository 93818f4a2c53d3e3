/*
 * Defines a strict less-than check: a candidate parameter value passes only when it orders before
 * a stored reference value. Callers hold the abstract record, which stores the reference as
 * object. Create<T> builds the generic subclass, which casts the reference back to IComparable<T>
 * in Satisfies. Printing, hashing, equality and with-copies are hand-written but add no state
 * beyond the base.
 */
namespace Torritix.ModelManagement.Framework.Interfaces.Constraints;

using System;
using System.Text;
using Newtonsoft.Json;

/// <summary>
/// Indicates that a given value domain is restricted to the set of comparable
/// values less than a reference value.
/// </summary>
///
/// <remarks>
/// Contrast with <see cref="GreaterThanConstraint"/>.
/// </remarks>
public abstract record LessThanConstraint : Constraint<object>
{
    [JsonConstructor]
    protected LessThanConstraint(StrongTypes.ConstraintId id, object value) : base(id, value)
    {
    }

    /// <summary>
    /// Unlike GreaterThanConstraint.Create, the reference is taken as T itself. It converts to
    /// IComparable&lt;T&gt; for the constructor and is stored boxed as object.
    /// </summary>
    public static LessThanConstraint Create<T>(StrongTypes.ConstraintId constraintId, T value)
        where T : IComparable<T>
    {
        return new LessThanConstraint<T>(constraintId, value);
    }

    #region Equality

    /// <summary>
    /// Produces "LessThanConstraint { ... }". The trailing space is added only when PrintMembers
    /// wrote members.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nameof(LessThanConstraint));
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
    /// Reference identity short-circuits; otherwise the base comparison decides, since no state is
    /// added here.
    /// </summary>
    public virtual bool Equals(LessThanConstraint? other)
    {
        return ReferenceEquals(this, other) || base.Equals(other);
    }

    protected LessThanConstraint(LessThanConstraint original) : base(original)
    {
    }

    #endregion
}

public record LessThanConstraint<T> : LessThanConstraint
    where T : IComparable<T>
{
    [JsonConstructor]
    protected internal LessThanConstraint(StrongTypes.ConstraintId constraintId, IComparable<T> value) : base(
        constraintId, value)
    {
    }

    /// <summary>
    /// A positive reference.CompareTo(candidate) means the candidate is smaller. Example: reference
    /// 10 and candidate 3 give a positive result, which is true. Candidate 10 gives 0, which is
    /// false, so the bound is exclusive.
    /// </summary>
    protected override bool Satisfies(IConstraintValue constraintValue)
    {
        T value = constraintValue.GetValue<T>();

        return ((IComparable<T>)Value).CompareTo(value) > 0;
    }

    #region Equality

    /// <summary>
    /// nameof drops type arguments, so every T prints as "LessThanConstraint".
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(nameof(LessThanConstraint));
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


    public virtual bool Equals(LessThanConstraint<T>? other)
    {
        return ReferenceEquals(this, other) || base.Equals(other);
    }


    /// <summary>
    /// Copy constructor for with-expressions; there is nothing beyond the base to copy.
    /// </summary>
    protected LessThanConstraint(LessThanConstraint<T> original) : base(original)
    {
    }

    #endregion
}
