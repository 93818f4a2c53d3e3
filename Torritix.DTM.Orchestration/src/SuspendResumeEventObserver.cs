using System;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.DTM.Orchestration;

/// <summary>
/// Represents an observer for the suspend and resume event.
/// </summary>
internal class SuspendResumeEventObserver : IObserver<DatatypeStreamingArg>
{
    /// <summary>
    /// Forwards every suspend or resume notification to the supplied action.
    /// </summary>
    private Action<DatatypeStreamingArg> _action;

    private readonly IDtpLog? _log = DtpLog.Create(nameof(SuspendResumeEventObserver));

    public SuspendResumeEventObserver(Action<DatatypeStreamingArg> action)
    {
        _action = action;
    }

    /// <summary>
    /// Notifies the observer that the provider has finished sending push-based notifications.
    /// </summary>
    public void OnCompleted()
    {
    }

    /// <summary>
    /// Notifies the observer that the provider has experienced an error condition.
    /// </summary>
    /// <param name="error">An object that provides additional information about the error.</param>
    public void OnError(Exception error)
    {
    }

    /// <summary>
    /// Provides the observer with new data.
    /// </summary>
    /// <param name="value">The current notification information.</param>
    public void OnNext(DatatypeStreamingArg value)
    {
        // An exception from the action is logged and swallowed, so OnNext never throws to the
        // source.
        try
        {
            _action.Invoke(value);
        }
        catch (Exception ex)
        {
            _log?.Error(ex, "Received an exception while invoking the action.");
        }
    }
}
