/*
 * A non-generic base for range constraints that holds its bounds as an ITuple, so ranges over
 * different bound types share one type.
 */
using System.Runtime.CompilerServices;

using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Interfaces.Constraints;

public abstract record BetweenConstraint : Constraint<ITuple> {
  [JsonConstructor]
  protected
    BetweenConstraint(ConstraintId id, ITuple value) : base(id, value)
    {
      }

  /// <summary>
  /// T is inferred from min and max, which must share one type implementing IComparable&lt;T&gt;.
  /// </summary>
  public static BetweenConstraint Create<T>(
    ConstraintId constraintId,
    T min,
    bool includeMin,
    T max,
    bool includeMax)
    where T : IComparable<T> =>
      new BetweenConstraint<T>(
        constraintId,
        min,
        includeMin,
        max,
        includeMax);
  }
