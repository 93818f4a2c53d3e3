namespace Torritix.ModelManagement.Framework.Interfaces.Constraints;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;

/// <summary>
/// Represents a logical OR combination of multiple constraints.
/// </summary>
public record OrConstraint : IConstraint
{
    private readonly IReadOnlyList<IConstraint> constraints;

    /// <summary>
    /// Gets a read‑only list of child constraints.
    /// </summary>
    public IReadOnlyList<IConstraint> Constraints => this.constraints;

    /// <summary>
    /// Initializes a new instance of the <see cref="OrConstraint"/> class.
    /// </summary>
    /// <param name="constraints">The collection of constraints to OR.</param>
    [JsonConstructor]
    private OrConstraint(IEnumerable<IConstraint> constraints)
    {
        // ToList copies the sequence, so later changes to the caller's params array do not alter
        // the children.
        this.constraints = constraints.ToList();
    }

    /// <summary>
    /// Creates an <see cref="OrConstraint"/> from the specified constraints.
    /// </summary>
    /// <param name="constraints">The constraints to OR.</param>
    /// <returns>An <see cref="OrConstraint"/> instance.</returns>
    public static OrConstraint Create(params IConstraint[] constraints)
    {
        return new OrConstraint(constraints);
    }

    /// <summary>
    /// Asynchronously filters items using each child constraint and returns
    /// the union of all filter results.
    /// </summary>
    /// <typeparam name="TItem">
    /// The type of items being filtered; must implement <see cref="IProvideConstraintValues"/>.
    /// </typeparam>
    /// <param name="items">The sequence of items to filter.</param>
    /// <param name="comparer">An equality comparer for detecting duplicates.</param>
    /// <param name="ct">A token to cancel the operation.</param>
    /// <returns>The merged list of unique items that satisfy any constraint.</returns>
    public async Task<List<TItem>> ResolveAsync<TItem>(IEnumerable<TItem> items, IEqualityComparer<TItem> comparer, CancellationToken ct) where TItem : IProvideConstraintValues
    {
        ct.ThrowIfCancellationRequested();

        // Collect each child’s filtered set
        var candidateSets = new List<List<TItem>>();
        // With no children, the result is an empty list: an OR over nothing matches no item.
        foreach (var constraint in this.Constraints)
        {
            // Checked before each child so cancellation stops the chain between children.
            ct.ThrowIfCancellationRequested();
            // Each child filters the full input, not what earlier children kept, so a lazy items
            // sequence is enumerated once per child. Children run one after another, and the merge
            // lists earlier children's matches first.
            candidateSets.Add(await constraint.ResolveAsync(items, comparer, ct));
        }

        // Merge them, dropping duplicates
        return [.. candidateSets.Aggregate(Enumerable.Empty<TItem>(), (acc, next) => acc.Union(next, comparer))];
    }
}
