using System;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using static Torritix.TechHub.Sdk.Common.Utilities.Logging.LogExtensions;

namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions;

/// <summary>
/// Provides a set of extension methods for safely invoking event handlers.
/// </summary>
public static class EventExtensions
{
    /// <summary>
    /// Safely invokes an event handler, if it's not null. This method doesn't log or catch exceptions, and as such, is
    /// banned by our style rules.
    /// </summary>
    /// <typeparam name="TEventArgs">The type of event arguments for the event.</typeparam>
    /// <param name="handler">The event handler to invoke. This can be null, in which case, the method returns without invoking anything.</param>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event data.</param>
    public static void UnsafeInvoke<TEventArgs>(this EventHandler<TEventArgs>? handler, object sender, TEventArgs e)
        where TEventArgs : EventArgs
    {
        // Check if there are subscribers, then invoke the event
        handler?.Invoke(sender, e);
    }

    /// <summary>
    /// Safely invokes an event handler with standard <see cref="EventArgs"/>.
    /// </summary>
    /// <param name="handler">The event handler to invoke. If this is null, the method will return without doing anything.</param>
    /// <param name="sender">The object raising the event.</param>
    /// <param name="e">The event data.</param>
    public static void UnsafeInvoke(this EventHandler? handler, object sender, EventArgs e)
    {
        // A null handler has no invocation list, so returning here keeps the method group
        // conversion below from being built on a null target.
        if (handler == null)
        {
            return;
        }

        // Converts the plain EventHandler into an EventHandler of EventArgs through its Invoke
        // method group, so the generic overload can be reused; the multicast list stays behind
        // that single delegate.
        UnsafeInvoke<EventArgs>(handler.Invoke, sender, e);
    }

    public static async Task SafeInvokeAsync<TEventArgs>(this EventHandler<TEventArgs> handler, object sender, TEventArgs e,
        IDtpLog log, CancellationToken ct)
        where TEventArgs : EventArgs
    {
        // The token is checked before the work starts and again before each subscriber inside
        // SafeInvoke, so cancelling can stop the remaining subscribers; a subscriber that is
        // already running is not interrupted.
        await Task.Run(() => handler.SafeInvoke<TEventArgs>(sender, e, log, ct), ct);
    }

    /// <summary>
    /// Asynchronously invokes the specified event handler with the provided sender, event arguments, and logging mechanism.
    /// This method safely handles any exceptions that occur during the invocation of the event handler.
    /// </summary>
    /// <typeparam name="TEventArgs">The type of the event arguments passed to the event handler. This must be a subclass of EventArgs.</typeparam>
    /// <param name="handler">The event handler to be invoked. This can be null.</param>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">An instance of TEventArgs that contains the event data.</param>
    /// <param name="log">An instance of IDtpLog used for logging exceptions and errors encountered during the invocation of the event handler.</param>
    /// <returns>A Task that represents the asynchronous operation of invoking the event handler. The task ensures that all exceptions are handled within the method based on the specified log.</returns>
    public static async Task SafeInvokeAsync<TEventArgs>(this EventHandler<TEventArgs> handler, object sender, TEventArgs e,
        IDtpLog log)
        where TEventArgs : EventArgs
    {
        // Runs all subscribers on a thread-pool thread; a handler exception is only logged, so the
        // returned task faults only if something outside the handlers throws.
        await Task.Run(() => handler.SafeInvoke(sender, e, log));
    }

    /// <summary>
    /// Asynchronously invokes the specified event handler safely, logging any exceptions that occur. This method encapsulates
    /// the invocation of the event handler within a Task, provided the sender and event arguments.
    /// </summary>
    /// <typeparam name="TEventArgs">The type of the event arguments passed to the event handler. This type must inherit from EventArgs.</typeparam>
    /// <param name="handler">The event handler to invoke. This can be null, in which case no action is taken.</param>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">An instance of TEventArgs that contains the event data.</param>
    /// <returns>A Task representing the asynchronous operation of the event invocation. The task does not return a value, but will complete once the event handler has been invoked or if an exception has been handled.</returns>
    /// <seealso cref="SafeInvoke{TEventArgs}(System.EventHandler{TEventArgs}, object, TEventArgs, Common.Utilities.Logging.IDtpLog)" />
    public static async Task SafeInvokeAsync<TEventArgs>(this EventHandler<TEventArgs> handler, object sender, TEventArgs e)
        where TEventArgs : EventArgs
    {
        // With no log, handler exceptions are swallowed silently.
        await Task.Run(() => handler.SafeInvoke(sender, e));
    }

    /// <summary>
    /// Safely invokes an event handler while catching and logging any exceptions that occur.
    /// </summary>
    /// <typeparam name="TEventArgs">The type of the event arguments passed to the event handler. The type must inherit from <see cref="EventArgs"/>.</typeparam>
    /// <param name="handler">The event handler to be invoked. This can be null.</param>
    /// <param name="sender">The source of the event. This is typically the object that raised the event.</param>
    /// <param name="e">The event data. This object contains information related to the event being raised.</param>
    /// <param name="log">The logging interface used for recording information, warnings, or errors. This can be null, in which case logging is omitted.</param>
    /// <remarks>
    /// This method iterates through all the subscribed handlers attached to the event and invokes each one while ensuring
    /// that any exceptions thrown by the handlers are logged rather than propagated.
    /// </remarks>
    /// <seealso cref="EventHandler{TEventArgs}"/>
    public static void SafeInvoke<TEventArgs>(this EventHandler<TEventArgs>? handler, object sender, TEventArgs e, IDtpLog? log)
        where TEventArgs : EventArgs
    {
        SafeInvoke(handler, sender, e, log, CancellationToken.None);
    }

    /// <summary>
    /// Core of the logging variants; all the non-tracker SafeInvoke overloads end up here.
    /// </summary>
    public static void SafeInvoke<TEventArgs>(this EventHandler<TEventArgs>? handler, object sender, TEventArgs e,
        IDtpLog? log, CancellationToken ct)
    {
        if (handler == null) { return; }

        // Walking the invocation list one entry at a time is what lets later subscribers still run
        // after an earlier one throws; a plain multicast Invoke would stop at the first exception.
        foreach (var eventHandler in handler.GetInvocationList().Cast<EventHandler<TEventArgs>>())
        {
            // Cancellation is checked between subscribers and is not caught below, so
            // OperationCanceledException reaches the caller with the remaining subscribers
            // skipped.
            ct.ThrowIfCancellationRequested();
            try
            {
                eventHandler(sender, e);
            }
            catch (Exception ex)
            {
                // Only the message is logged, not the stack trace; the method name identifies the
                // subscriber.
                log?.Warning($"Event handler {eventHandler.Method.Name} threw an exception: {ex.Message}");
            }
        }
    }

    /// <summary>
    /// Safely invokes an event handler, catching any exceptions thrown by its subscribers without logging them.
    /// </summary>
    /// <typeparam name="TEventArgs">The type of event arguments for the event.</typeparam>
    /// <param name="handler">The event handler to invoke. This can be null, in which case no action is taken.</param>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event arguments.</param>
    public static void SafeInvoke<TEventArgs>(this EventHandler<TEventArgs>? handler, object sender, TEventArgs e)
        where TEventArgs : EventArgs
    {
        // The cast selects the overload that takes a log rather than the one that takes a
        // CancellationToken.
        SafeInvoke(handler, sender, e, null);
    }

    /// <summary>
    /// Safely invokes an event handler, catching and logging any exceptions that occur.
    /// </summary>
    /// <param name="handler">The event handler to invoke. This can be null, in which case no action is taken.</param>
    /// <param name="sender">The source of the event, typically `this`.</param>
    /// <param name="e">The event-specific data to pass to the handler.</param>
    /// <remarks>
    /// This method utilizes the <see cref="SafeInvoke{TEventArgs}(System.EventHandler{TEventArgs}, object, TEventArgs)"/> method to handle the
    /// invocation of the event safely. It is particularly useful when you want to call an event handler without having to worry about runtime exceptions.
    /// </remarks>
    public static void SafeInvoke(this EventHandler? handler, object sender, EventArgs e)
    {
        // With a null log, exceptions from subscribers are swallowed without any record.
        handler.SafeInvoke(sender, e, null);
    }

    /// <summary>
    /// Safely invokes an event handler, catching any exceptions and logging them.
    /// </summary>
    /// <param name="handler">The event handler to invoke.</param>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The event arguments.</param>
    /// <param name="log">The logging interface used for logging the exceptions that occur during the invocation.</param>
    /// <remarks>
    /// This method is useful to prevent exceptions thrown by event subscribers from interrupting the execution of the program.
    /// All exceptions thrown by the event handlers are logged using the provided logging interface.
    /// </remarks>
    /// <seealso cref="EventHandler"/>
    /// <seealso cref="EventHandler{TEventArgs}"/>
    public static void SafeInvoke(this EventHandler? handler, object sender, EventArgs e, IDtpLog? log)
    {
        if (handler == null)
        {
            return;
        }

        // Each subscriber of the EventHandler is converted on its own, so a failing subscriber
        // does not stop the rest; every exception is caught and logged.
        SafeInvoke<EventArgs>(ToGenericHandler(handler), sender, e, log);
    }

    public static async Task SafeInvokeWithTrackerAsync<TEventArgs>(this EventHandler<TEventArgs>? handler,
        object sender, TEventArgs e, ThresholdTracker<TEventArgs> tracker, IDtpLog log, CancellationToken ct)
        where TEventArgs : EventArgs
    {
        // The tracker decides per failure whether the subscriber is dropped; see
        // SafeInvokeWithTracker.
        await Task.Run(() => handler.SafeInvokeWithTracker(sender, e, tracker, log, ct), ct);
    }

    public static async Task SafeInvokeWithTrackerAsync<TEventArgs>(this EventHandler<TEventArgs>? handler,
        object sender, TEventArgs e, ThresholdTracker<TEventArgs> tracker, IDtpLog log)
        where TEventArgs : EventArgs
    {
        // The argument order differs from the overload above; it reaches the overload whose log
        // comes before the tracker.
        await Task.Run(() => handler.SafeInvokeWithTracker(sender, e, log, tracker));
    }

    public static async Task SafeInvokeWithTrackerAsync<TEventArgs>(this EventHandler<TEventArgs>? handler,
        object sender, TEventArgs e, ThresholdTracker<TEventArgs> tracker)
        where TEventArgs : EventArgs
    {
        await Task.Run(() => handler.SafeInvokeWithTracker(sender, e, tracker));
    }

    /// <summary>
    /// The log comes before the tracker here, unlike the core overload, so callers must mind the
    /// order.
    /// </summary>
    public static void SafeInvokeWithTracker<TEventArgs>(this EventHandler<TEventArgs>? handler, object sender, TEventArgs e,
        IDtpLog? log, ThresholdTracker<TEventArgs> tracker)
        where TEventArgs : EventArgs
    {
        SafeInvokeWithTracker(handler, sender, e, tracker, log, CancellationToken.None);
    }

    public static void SafeInvokeWithTracker<TEventArgs>(this EventHandler<TEventArgs>? handler, object sender, TEventArgs e,
        ThresholdTracker<TEventArgs> tracker)
        where TEventArgs : EventArgs
    {
        SafeInvokeWithTracker(handler, sender, e, tracker, null, CancellationToken.None);
    }

    public static void SafeInvokeWithTracker<TEventArgs>(this EventHandler<TEventArgs>? handler, object sender, TEventArgs e,
        ThresholdTracker<TEventArgs> tracker, CancellationToken ct)
        where TEventArgs : EventArgs
    {
        SafeInvokeWithTracker(handler, sender, e, tracker, null, ct);
    }

    /// <summary>
    /// Safely invokes an event handler, ensuring that any exceptions thrown by handlers are logged rather than propagating to the caller.
    /// </summary>
    /// <typeparam name="TEventArgs">The type of event arguments passed to the event handler.</typeparam>
    /// <param name="handler">The event handler to invoke. If null, the method returns immediately.</param>
    /// <param name="sender">The object that raised the event.</param>
    /// <param name="e">The event data to pass to the event handler.</param>
    /// <param name="log">An instance of <see cref="IDtpLog"/> used for logging exceptions thrown by event handlers.</param>
    /// <param name="tracker">A tracker used for monitoring the invocation of events and handling removal of handlers based on exceptions.</param>
    /// <param name="ct">A cancellation token that can be used to cancel the invocation process.</param>
    /// <exception cref="OperationCanceledException">Thrown if the cancellation token is canceled while invoking the event handlers.</exception>
    public static void SafeInvokeWithTracker<TEventArgs>(this EventHandler<TEventArgs>? handler, object sender, TEventArgs e,
        ThresholdTracker<TEventArgs> tracker,
        IDtpLog? log,
        CancellationToken ct)
        where TEventArgs : EventArgs
    {
        if (handler == null)
        {
            return;
        }

        // Same per-subscriber isolation as SafeInvoke, so one throwing subscriber doesn't prevent
        // the others from running.
        foreach (var eventHandler in handler.GetInvocationList().Cast<EventHandler<TEventArgs>>())
        {
            ct.ThrowIfCancellationRequested();
            try
            {
                eventHandler(sender, e);
            }
            catch (Exception exception)
            {
                // The warning is written only when TrackRemove returns true; failures the tracker
                // does not report leave no log entry.
                if (tracker.TrackRemove(eventHandler))
                {
                    log?.Warning($"Event handler {eventHandler.Method.Name} threw an exception, {exception.Message}, and might have been removed");
                }
            }
        }
    }

    /// <summary>
    /// Safely invokes an event handler and aggregates exceptions thrown by the handlers, rather than propagating the first exception encountered.
    /// </summary>
    /// <typeparam name="TEventArgs">The type of the event arguments used by the event handler; must inherit from <see cref="EventArgs"/>.</typeparam>
    /// <param name="handler">The event handler to be invoked; can be null.</param>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">An instance of <see cref="TEventArgs"/> that contains the event data.</param>
    /// <param name="log">An instance of <see cref="IDtpLog"/> used for logging exceptions that occur during event handler execution.</param>
    /// <exception cref="AggregateException">Thrown when one or more exceptions occur during the invocation of the event handler(s).</exception>
    public static void SafeInvokeAndThrow<TEventArgs>(this EventHandler<TEventArgs>? handler, object sender,
        TEventArgs e, IDtpLog? log)
        where TEventArgs : EventArgs
    {
        if (handler == null)
        {
            return;
        }

        // Lazy keeps the list unallocated on the common path where no subscriber throws.
        Lazy<List<Exception>> exceptions = new(() => []);

        foreach (var eventHandler in handler.GetInvocationList().Cast<EventHandler<TEventArgs>>())
        {
            try
            {
                eventHandler(sender, e);
            }
            catch (Exception exception)
            {
                log?.Warning($"Event handler {eventHandler.Method.Name} threw an exception: {exception.Message}");
                exceptions.Value.Add(exception);
            }
        }

        // IsValueCreated is true only after at least one exception has been added, so a run where
        // every subscriber succeeds throws nothing.
        if (exceptions.IsValueCreated)
        {
            // Thrown only after every subscriber has run; each inner exception keeps its own stack
            // trace.
            throw new AggregateException(exceptions.Value);
        }
    }

    /// <summary>
    /// Safely invokes an event handler with the given sender and event arguments, invoking every subscriber even when
    /// some of them throw. The exceptions are collected and thrown together once all subscribers have been invoked.
    /// </summary>
    /// <typeparam name="TEventArgs">The type of the event data associated with the event.</typeparam>
    /// <param name="handler">The event handler that will be invoked. This can be null, in which case no action will be performed.</param>
    /// <param name="sender">The source of the event, typically 'this' from the calling context.</param>
    /// <param name="e">An instance of TEventArgs that contains the event data.</param>
    /// <exception cref="AggregateException">Thrown when one or more exceptions occur during the invocation of the event handler.</exception>
    public static void SafeInvokeAndThrow<TEventArgs>(this EventHandler<TEventArgs>? handler, object sender, TEventArgs e)
        where TEventArgs : EventArgs
    {
        SafeInvokeAndThrow(handler, sender, e, null);
    }

    /// <summary>
    /// Safely invokes an event handler, capturing and logging any exceptions that occur during the event invocation.
    /// If one or more exceptions are thrown from handlers subscribed to the event, an AggregateException is thrown with all captured exceptions.
    /// </summary>
    /// <param name="handler">The event handler to invoke safely. If the event handler is null, no action is taken.</param>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">An instance of EventArgs containing event data.</param>
    /// <param name="log">An instance of IDtpLog used for logging exceptions that occur during event handling. Can be null.</param>
    /// <exception cref="AggregateException">Thrown if one or more exceptions occur during the event handler invocation. The exception contains all captured exceptions that occurred.</exception>
    public static void SafeInvokeAndThrow(this EventHandler? handler, object sender, EventArgs e, IDtpLog? log)
    {
        if (handler == null)
        {
            return;
        }

        // Each subscriber of the EventHandler is converted on its own, so the
        // AggregateException holds every exception thrown.
        SafeInvokeAndThrow<EventArgs>(ToGenericHandler(handler), sender, e, log);
    }

    /// <summary>
    /// Safely invokes an event handler, catching and aggregating exceptions that occur during the invoking of the event handler.
    /// </summary>
    /// <param name="handler">The event handler to invoke. This can be <c>null</c>, in which case no action will be taken.</param>
    /// <param name="sender">The source of the event, typically <c>this</c>.</param>
    /// <param name="e">An instance of EventArgs or any other derived type that contains the event data.</param>
    /// <exception cref="AggregateException">Thrown if one or more exceptions occur during the invocation of the event handler. The exceptions are collected and wrapped in an AggregateException.</exception>
    public static void SafeInvokeAndThrow(this EventHandler? handler, object sender, EventArgs e)
    {
        if (handler == null)
        {
            return;
        }

        // Same as the logging overload above, but failures are only collected, not logged.
        SafeInvokeAndThrow<EventArgs>(ToGenericHandler(handler), sender, e, null);
    }

    private static EventHandler<EventArgs>? ToGenericHandler(EventHandler handler)
    {
        EventHandler<EventArgs>? result = null;
        foreach (var subscriber in handler.GetInvocationList().Cast<EventHandler>())
        {
            result += subscriber.Invoke;
        }

        return result;
    }
}
