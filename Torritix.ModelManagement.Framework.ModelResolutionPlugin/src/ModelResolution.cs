/*
 * Filters or scores a list of candidate models against constraints, where each constraint is
 * resolved by its own ResolveAsync over the full choice list. Required resolution keeps only
 * candidates that every constraint returned, each with score 1.0. Optional resolution scores each
 * candidate by the fraction of constraints that returned it. Both check the cancellation token
 * before starting and before each constraint, and the constraints run one after another, never
 * concurrently.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.ModelManagement.Framework.Middleware;
using Torritix.ModelManagement.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.ModelResolutionPlugin
{
    internal class ModelResolution : IModelResolution
    {
        public async Task<List<Resolved<T>>> ResolveRequiredConstraintsAsync<T>(IEnumerable<IConstraint> constraints, List<T> choices, IEqualityComparer<T> comparer, CancellationToken ct) where T : IProvideConstraintValues
        {
            ct.ThrowIfCancellationRequested();
            // fast path - return all possible models
            if (!constraints.Any())
            {
                // Each choice keeps its original order and gets the full score of 1.0.
                return choices.Select(x => new Resolved<T>(x, 1.0F)).ToList();
            }
            List<List<T>> resolved = new();
            foreach (IConstraint constraint in constraints)
            {
                ct.ThrowIfCancellationRequested();
                // Each constraint sees the full choices list, not what earlier constraints kept,
                // so the narrowing happens only in the intersection below.
                resolved.Add(await constraint.ResolveAsync(choices, comparer, ct));
            }
            // Starting from choices, each constraint's result is intersected in turn using
            // comparer; Intersect also drops duplicates and keeps the order of choices. Example:
            // choices [A, B, C] with results [A, B] and [B, C] gives [B].
            return resolved
                .Aggregate(
                    choices.AsEnumerable(),
                    (l1, l2) => l1.Intersect(l2, comparer))
                .Select(x => new Resolved<T>(x, 1.0F)).ToList();
        }

        public async Task<List<Resolved<T>>> ResolveOptionalConstraintsAsync<T>(IEnumerable<IConstraint> constraints, List<T> choices, IEqualityComparer<T> comparer, CancellationToken ct) where T : IProvideConstraintValues
        {
            ct.ThrowIfCancellationRequested();
            // fast path - return all possible models
            if (!constraints.Any())
            {
                return choices.Select(c => new Resolved<T>(c, 1.0F)).ToList();
            }

            // Counts how many constraints returned each choice, keyed by comparer so that equal
            // models share one entry.
            Dictionary<T, int> resolvedCounts = new(comparer);
            foreach (IConstraint constraint in constraints)
            {
                ct.ThrowIfCancellationRequested();
                List<T> resolved = await constraint.ResolveAsync(choices, comparer, ct);
                foreach (var choice in resolved)
                {
                    resolvedCounts.TryAdd(choice, 0);
                    resolvedCounts[choice]++;
                }
            }
            float numConstraints = constraints.Count();
            // The score is hits divided by the number of constraints: with 3 constraints, a model
            // returned by 2 of them scores 2/3, about 0.67. Choices that no constraint returned
            // never enter the dictionary, so they are left out of the result.
            return resolvedCounts
                .Select(kvp => new Resolved<T>(kvp.Key, kvp.Value / numConstraints)).ToList();
        }
    }
}
