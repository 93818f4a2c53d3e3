/*
 * Wraps one reflected plugin method so callers can invoke it and await its Task or ValueTask
 * result. When the concurrency control disallows concurrent calls, each invocation takes a
 * one-slot semaphore before invoking and holds it until the returned task finishes, so calls
 * through one wrapper run one at a time. Otherwise no lock is taken. Dispose releases the
 * semaphore.
 */
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Exceptions;
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Torritix.TechHub.Common.Utilities.BaseClasses;

internal class MethodWrapper : IDisposable
{
    public MethodInfo MethodInfo
    {
        get;
        init;
    }

    private const string ResultMustBeTask = "The result of this invocation must be a Task or a ValueTask";

    private readonly SemaphoreSlim _sem;

    private BaseCommoditySupport _plugin;

    internal MethodWrapper(BaseCommoditySupport plugin, MethodInfo methodInfo, IConcurrencyControl concurrencyControl)
    {
        _plugin = plugin;
        MethodInfo = methodInfo;

        // 1 means only one thread can access "resource" at a time...which is what we want.
        // See: https://stackoverflow.com/questions/2394968/what-do-the-parameters-of-semaphore-mean
        _sem = concurrencyControl.AllowConcurrentCalls ? null : new SemaphoreSlim(1, 1);
    }

    private async Task<IDisposable?> GetDisposableLockAsync(CancellationToken ct)
    {
        // Waits with a five-second limit and the caller's token. Returns null when there is no
        // semaphore, and the callers' using declarations accept null without disposing anything.
        return _sem == null ? null : await _sem.DisposableWaitAsync(TimeSpan.FromSeconds(5), ct);
    }

    public async Task<T> InvokeTaskAsync<T>(object?[] parameters, CancellationToken ct)
    {
        using var _ = await GetDisposableLockAsync(ct);

        // Only an exact Task<T> matches. A method returning Task<string> called with T = object
        // fails the pattern and throws, because Task<T> isn't covariant.
        return (MethodInfo.Invoke(_plugin, parameters) is Task<T> result) ? await result : throw new DtpException(ResultMustBeTask);
    }

    public async ValueTask<T> InvokeValueTaskAsync<T>(object?[] parameters, CancellationToken ct)
    {
        using var _ = await GetDisposableLockAsync(ct);

        return (MethodInfo.Invoke(_plugin, parameters) is ValueTask<T> result) ? await result : throw new DtpException(ResultMustBeTask);
    }

    public async Task<T> InvokeDynamicTaskAsync<T>(object?[] parameters, CancellationToken ct)
    {
        using var _ = await GetDisposableLockAsync(ct);

        dynamic? r = MethodInfo.Invoke(_plugin, parameters);
        if (r == null) return default!;
        if (r is not Task) throw new DtpException("The result of this invocation must be a Task");

        try
        {
            // The dynamic result is awaited until its awaiter reports completion. GetResult then
            // yields the value, which is converted to T at run time.
            while (!r.GetAwaiter().IsCompleted)
            {
                await r;
            }
            dynamic retVal = r.GetAwaiter().GetResult();
            return (T)retVal;
        }
        catch (InvalidCastException)
        {
            throw new DtpException($"{MethodInfo.Name} is returning a result whose type is different from {typeof(T)}.");
        }
    }

    public async Task InvokeTaskAsync(object?[] parameters, CancellationToken ct)
    {
        using var _ = await GetDisposableLockAsync(ct);

        Task task = MethodInfo.Invoke(_plugin, parameters) as Task ?? throw new DtpException(ResultMustBeTask);
        await task;
    }

    public void Dispose()
    {
        _sem?.Dispose();
    }
}
