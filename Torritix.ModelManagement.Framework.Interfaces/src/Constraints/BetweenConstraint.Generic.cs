/*
 * Tests whether a value lies in a range whose lower and upper bounds can each be inclusive or
 * exclusive. The bounds and their flags are kept together as one tuple in the base constraint's
 * value.
 */
using System;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Interfaces.Constraints;

public record BetweenConstraint<T> : BetweenConstraint,
    IEquatable<BetweenConstraint<T>>
    where T : IComparable<T>
{
    [JsonConstructor]
    protected internal BetweenConstraint(
        ConstraintId constraintId,
        T min,
        bool includeMin,
        T max,
        bool includeMax)
        : base(constraintId, (min, includeMin, max, includeMax))
    {
    }

    protected override bool Satisfies(IConstraintValue constraintValue)
    {
        var value = constraintValue.GetValue<T>();
        // The stored value is the tuple built in the constructor, so it is unpacked in the same
        // order. For example, with min 1 exclusive and max 5 inclusive, the value 1 fails because
        // CompareTo returns 0, while 5 passes.
        var (min, includeMin, max, includeMax) = ((T, bool, T, bool))Value!;

        bool satisfiesMin = includeMin
            ? min.CompareTo(value) <= 0
            : min.CompareTo(value) < 0;

        bool satisfiesMax = includeMax
            ? max.CompareTo(value) >= 0
            : max.CompareTo(value) > 0;

        return satisfiesMin && satisfiesMax;
    }
}
