using System.Collections.Concurrent;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

/// <summary>
/// Puts a local observer in front of each observer handed in by a client, so that the producer only ever talks to
/// local objects: each call is passed on to the client's observer, and a client that fails or has gone away is
/// logged instead of breaking the producer. Once the client's observer is removed, its local observer drops the
/// calls that still reach it.
/// </summary>
public class ObserverToObserver<T>
{
    private readonly IDtpLog _log;
    private readonly ConcurrentDictionary<IObserver<T>, LocalObserver> _observers = new();

    public ObserverToObserver(IDtpLog log)
    {
        _log = log;
    }

    /// <summary>
    /// Returns the local observer for the given one, creating it on the first call.
    /// </summary>
    public IObserver<T> Create(IObserver<T> observer)
    {
        ArgumentNullException.ThrowIfNull(observer);
        return _observers.GetOrAdd(observer, o => new LocalObserver(o, _log));
    }

    /// <summary>
    /// Detaches the given observer from its local observer. Returns false if it was not known.
    /// </summary>
    public bool Remove(IObserver<T> observer)
    {
        if (observer is null || !_observers.TryRemove(observer, out var local))
        {
            return false;
        }

        local.Detach();
        return true;
    }

    private sealed class LocalObserver(IObserver<T> target, IDtpLog log) : IObserver<T>
    {
        private volatile bool _detached;

        public void Detach() => _detached = true;

        public void OnNext(T value) => Forward(() => target.OnNext(value), nameof(OnNext));

        public void OnError(Exception error) => Forward(() => target.OnError(error), nameof(OnError));

        public void OnCompleted() => Forward(target.OnCompleted, nameof(OnCompleted));

        private void Forward(Action call, string name)
        {
            if (_detached)
            {
                return;
            }

            try
            {
                call();
            }
            catch (Exception ex)
            {
                log?.Warning($"Forwarding {name} to the observer of {typeof(T).Name} failed: {ex.Message}");
            }
        }
    }
}
