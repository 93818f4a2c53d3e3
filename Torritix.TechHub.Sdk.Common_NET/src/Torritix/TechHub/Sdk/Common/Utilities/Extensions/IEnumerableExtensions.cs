namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions;

public static class IEnumerableExtensions
{
    /// <summary>
    ///     Returns first occurrence of type T inside values.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="values"></param>
    /// <returns> First occurrence of type T or null if none found </returns>
    public static T? GetFirstOrNull<T>(this IEnumerable<object?> values)
        where T : class =>
        values.FirstOrDefault(v => v is T) as T;

    /// <summary>
    ///     Performs an Action for each element in an IEnumerable and aggregates all the exceptions thrown during the execution.
    /// </summary>
    /// <typeparam name="TSource"> The type of the source. </typeparam>
    /// <param name="values"> The values. </param>
    /// <param name="action"> The action. </param>
    /// <returns> <c> void </c> </returns>
    public static void ForEach<TSource>(this IEnumerable<TSource> values, Action<TSource> action)
    {
        // The list is only created on the first failure, so IsValueCreated tells whether any
        // action threw.
        Lazy<List<Exception>> exceptions = new(() => new List<Exception>());
        // Every element is visited even after a failure. All exceptions are rethrown together at
        // the end, in the order they happened.
        foreach (var value in values)
            try
            {
                action(value);
            }
            catch (Exception ex)
            {
                exceptions.Value.Add(ex);
            }

        if (exceptions.IsValueCreated)
            throw new AggregateException(exceptions.Value);
    }

    /// <summary>
    ///     Performs an action for each element in an IEnumerable and aggregates all the exceptions thrown during the
    ///     operation.
    /// </summary>
    /// <typeparam name="TSource"> The type of the source. </typeparam>
    /// <param name="values"> The values. </param>
    /// <param name="action"> The action. </param>
    /// <returns> <c> void </c> </returns>
    public static void ForEach<TSource>(this IEnumerable<TSource> values, Action<TSource, int> action)
    {
        Lazy<List<Exception>> exceptions = new(() => new List<Exception>());
        // Count() and ElementAt are called on every pass, so a sequence that is not a list is
        // enumerated again each time, which costs O(n²). The index also shifts if the source
        // changes while the loop runs.
        for (var i = 0; i < values.Count(); i++)
            try
            {
                action(values.ElementAt(i), i);
            }
            catch (Exception ex)
            {
                exceptions.Value.Add(ex);
            }

        if (exceptions.IsValueCreated)
            throw new AggregateException(exceptions.Value);
    }

    /// <summary>
    ///     Performs an asynchronous action for each element in an IEnumerable.
    /// </summary>
    /// <typeparam name="TSource"> The type of the source. </typeparam>
    /// <param name="values"> The values. </param>
    /// <param name="action"> The action. </param>
    /// <param name="cancellationToken"> A CancellationToken that can be used to cancel the operation. </param>
    /// <returns> A task that represents the asynchronous operation. </returns>
    public static async Task ForEachAsync<TSource>(this IEnumerable<TSource> values, Func<TSource, Task> action, CancellationToken cancellationToken)
    {
        foreach (var value in values)
        {
            // Cancellation is only checked before each action starts. An action already running is
            // not given the token.
            cancellationToken.ThrowIfCancellationRequested();
            // Actions run one after another, not at the same time. The first exception ends the
            // loop and the remaining elements are skipped.
            await action(value);
        }
    }

    /// <summary>
    ///     allowing false early exits for performance.
    /// </summary>
    /// <typeparam name="TSource"></typeparam>
    /// <param name="values"></param>
    /// <param name="predicate"></param>
    /// <returns> Returns true only if all the tasks are true. </returns>
    public static async Task<bool> AllAsync<TSource>(this IEnumerable<Task<TSource>> values, Func<Task<TSource>, Task<bool>> predicate)
    {
        // Predicates are awaited one at a time, and the first false returns at once. An empty
        // sequence gives true.
        foreach (var value in values)
            if (!await predicate(value))
                return false;

        return true;
    }
}
