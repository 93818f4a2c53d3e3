/*
 * Counts, per event handler, how many times it has been reported, and raises ThresholdReached once
 * a handler's count hits Maximum. The starting set is the invocation list of the handler passed
 * in, each handler at zero. Counting and removal run under one lock.
 */
using System.Collections.Generic;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers;

public sealed class ThresholdTracker<TEventArgs> where TEventArgs: EventArgs
{
    public event EventHandler<TrackedEventHappenedEventArgs<TEventArgs>>?   ThresholdReached;

    public int Maximum { get; init; }

    public ThresholdTracker(EventHandler<TEventArgs> hostHandler, int maxCount)
    {
        if (maxCount < 1)
            throw new ArgumentException("Expected a positive threshold");

        Maximum = maxCount;

        // TryAdd keeps a single counter when the same handler appears more than once in the
        // invocation list.
        hostHandler.GetInvocationList().ForEach(h => _counters.TryAdd((EventHandler<TEventArgs>)h, 0) );
    }


    public bool TrackRemove(EventHandler<TEventArgs>? handler)
    {
        if (handler == null)
            throw new ArgumentNullException(nameof(handler));

        lock (_counterLock)
        {
            // Reporting a handler outside the tracked set is an error rather than a new entry.
            if (!_counters.TryGetValue(handler, out var count))
                throw new InvalidOperationException();

            // The count is capped at Maximum. With Maximum 3, calls one and two return false, and
            // every call from the third on raises the event and returns true.
            if (count < Maximum)
                _counters[handler]++;

            if (_counters[handler] != Maximum)
                return false;

            ThresholdReached.SafeInvoke(this, new TrackedEventHappenedEventArgs<TEventArgs>(handler));

            return true;
        }
    }


    public bool TryUntrack(EventHandler<TEventArgs>? handler)
    {
        if (handler == null)
            throw new ArgumentNullException(nameof(handler));

        lock (_counterLock)
        {
            if (!_counters.ContainsKey(handler))
                return false;

            _counters.Remove(handler);

            return true;
        }
    }


    public List<EventHandler<TEventArgs>> ProblematicHandlers
    {
        get
        {
            // Lists handlers whose count has reached the cap.
            return _counters.Where(k => _counters[k.Key] >= Maximum).Select(k => k.Key).ToList() ?? [];
        }
    }


    private readonly Dictionary<EventHandler<TEventArgs>, int>  _counters = [];
    private readonly object                                     _counterLock = new();
}
