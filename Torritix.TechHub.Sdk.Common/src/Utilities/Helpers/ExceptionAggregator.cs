/*
 * Runs async operations and records any exception they throw instead of letting it propagate;
 * ThrowIfExceptionsPresent later raises everything recorded as one AggregateException. The list is
 * created lazily, so AggregatedExceptions stays null until the first failure.
 */
namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

public class ExceptionAggregator
{
    private readonly Lazy<List<Exception>> _exceptions = new(() => new List<Exception>());

    public List<Exception>? AggregatedExceptions => !_exceptions.IsValueCreated 
        ? null : _exceptions.Value;  // Safe way to check if exceptions were actually added

    public async Task ExecuteAsync(Func<Task> operation)
    {
        try
        {
            await operation().ConfigureAwait(false);
        }
        catch (Exception e)
        {
            _exceptions.Value.Add(e);
        }
    }

    /// <summary>
    /// A failed operation yields default(T), so null or zero here can mean failure.
    /// </summary>
    public async Task<T?> ExecuteAsync<T>(Func<Task<T>> operation)
    {
        try
        {
            return await operation().ConfigureAwait(false);
        }
        catch (Exception e)
        {
            _exceptions.Value.Add(e);
            return default;
        }
    }

    public void ThrowIfExceptionsPresent(string msg)
    {
        if (AggregatedExceptions != null && AggregatedExceptions.Count > 0)
        {
            throw new AggregateException(msg, AggregatedExceptions);
        }
    }
}
