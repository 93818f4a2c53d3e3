/*
 * Base for constraints that pair an id with a typed value and filter items by it. ResolveAsync
 * asks each item for its value under the id, skips items that report the value as not supported,
 * and keeps the items whose value passes the subclass's Satisfies test. And and Or wrap this
 * constraint and others into a composite constraint.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Torritix.ModelManagement.Framework.Interfaces.StrongTypes;
using Newtonsoft.Json;

namespace Torritix.ModelManagement.Framework.Interfaces.Constraints;

public abstract record Constraint<T> : IConstraint
{
    [JsonConstructor]
    protected Constraint(ConstraintId id, T value)
    {
        Id = id;
        Value = value;
    }

    /// <summary>
    /// Subclasses decide pass or fail from the item's value alone. Items whose value is not
    /// supported never reach this method.
    /// </summary>
    protected abstract bool Satisfies(IConstraintValue constraintValue);

    public AndConstraint And(params IConstraint[] others)
    {
        // This constraint always sits first, followed by the others in the order given. With no
        // arguments, the composite holds only this constraint.
        var constraints = new IConstraint[1 + others.Length];
        constraints[0] = this;
        Array.Copy(others, 0, constraints, 1, others.Length);
        return AndConstraint.Create(constraints);
    }

    public OrConstraint Or(params IConstraint[] others)
    {
        var constraints = new IConstraint[1 + others.Length];
        constraints[0] = this;
        Array.Copy(others, 0, constraints, 1, others.Length);
        return OrConstraint.Create(constraints);
    }

    public virtual async Task<List<TItem>> ResolveAsync<TItem>(IEnumerable<TItem> items, IEqualityComparer<TItem> comparer, CancellationToken ct)
        where TItem : IProvideConstraintValues
    {
        // Cancellation is checked once before the loop and again before each item, so a cancel
        // mid-way throws and the partial list is lost.
        ct.ThrowIfCancellationRequested();
        var candidates = new List<TItem>();
        foreach (var item in items)
        {
            ct.ThrowIfCancellationRequested();

            var constraintValue = await item.GetConstraintValueAsync(Id, ct);

            // Items that cannot supply this id are left out of the result rather than treated as
            // failing or passing.
            if (constraintValue is NotSupportedValue)
            {
                continue;
            }

            if (Satisfies(constraintValue))
            {
                candidates.Add(item);
            }
        }

        // The kept items stay in their input order.
        return candidates;
    }

    [JsonProperty("Id")]
    public ConstraintId Id { get; private init; }

    [JsonProperty("Value")]
    public T Value { get; private init; }
}
