namespace Torritix.ModelManagement.Framework.Interfaces;

/// <summary>
/// An interface representing a unit of filtering logic (AND, OR, etc.).
/// </summary>
public interface IConstraint
{
    /// <summary>
    /// Asynchronously filters items and returns the resulting unique list of matching items.
    /// </summary>
    /// <typeparam name="TItem">The type of items being filtered.</typeparam>
    /// <param name="items">The sequence of items to apply the constraint to.</param>
    /// <param name="comparer">An equality comparer to use when detecting duplicates.</param>
    /// <param name="ct">A cancellation token to cancel the operation.</param>
    /// <returns>A list of unique items that satisfy the constraint.</returns>
    Task<List<TItem>> ResolveAsync<TItem>(IEnumerable<TItem> items, IEqualityComparer<TItem> comparer, CancellationToken ct) where TItem : IProvideConstraintValues;
}
