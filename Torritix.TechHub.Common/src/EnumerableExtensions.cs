namespace Torritix.TechHub.Common;

/// <summary>
/// Enumeration helpers that the plugins and managers call on their sequences.
/// </summary>
public static class EnumerableExtensions
{
    /// <summary>
    /// Each element with its zero-based position in the sequence, in the sequence's order.
    /// </summary>
    public static IEnumerable<(T Item, int Index)> WithIndex<T>(this IEnumerable<T> source) => source.Select((item, index) => (item, index));
}
