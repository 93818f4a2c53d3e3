/*
 * Combines several constraints so that an item survives only if every child constraint keeps it:
 * each child resolves against the full input, and the resulting lists are intersected.
 */
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;

using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Interfaces.Constraints;

public record AndConstraint : IConstraint {

  [JsonConstructor]
  private AndConstraint(
    IEnumerable<IConstraint> constraints) =>
      Constraints = constraints.ToList( );

  public static AndConstraint Create(params IConstraint[] constraints) =>
    new (constraints);

  public IReadOnlyList<IConstraint> Constraints { get; }

  public async Task<List<TItem>>
    ResolveAsync<TItem>(
      IEnumerable<TItem> items,
      IEqualityComparer<TItem> comparer,
      CancellationToken ct)
    where TItem : IProvideConstraintValues {
    ct.ThrowIfCancellationRequested();

    var candidateSets = new List<List<TItem>>( );

    foreach (var c in Constraints) {
      ct.ThrowIfCancellationRequested( );
      // Children run one after another, and each one sees the original items, not the set already
      // narrowed by earlier children.
      candidateSets.Add(await c.ResolveAsync(items, comparer, ct));
      }

    // The fold is seeded with items, so an empty Constraints list returns every input item;
    // Intersect uses the comparer and drops duplicates.
    return candidateSets
     .Aggregate(
        items,
        (acc, next) => acc.Intersect(next, comparer))
     .ToList( );
    }
  }
