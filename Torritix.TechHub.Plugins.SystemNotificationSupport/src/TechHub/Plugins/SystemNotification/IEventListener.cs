using System;
using System.Threading.Tasks;

namespace Torritix.TechHub.Plugins.SystemNotification;

/// <summary>
/// Disposable because a listener may hold system resources; whoever got it from GetEventListener
/// must dispose it, even after Stop.
/// </summary>
public interface IEventListener : IDisposable
{
    /// <summary>
    /// The common function to run in synchronous mode
    /// Listen on the given event and call callback function when such event coming
    /// This is a blocked function
    /// </summary>
    public void Run();

    /// <summary>
    /// Run listening task in asynchronous mode
    /// </summary>
    public Task RunAsync();

    /// <summary>
    /// Stop listening
    /// </summary>
    public void Stop();

    /// <summary>
    /// Set the maximum number of events cached in case the application layer is too busy to pick up
    /// </summary>
    public void SetMaximumNumberOfCachedEvent(uint maxNumber);

    /// <summary>
    /// For some special listener you must set an delay to avoid some senseless notifications
    /// This will introduce some delay since the event is notified
    ///
    /// There will some NO mandatory notifications be sent during the delay time
    /// </summary>
    /// <param name="delayInterval">The delay interval</param>
    public void SetDelayInterval(TimeSpan delayInterval);
}
