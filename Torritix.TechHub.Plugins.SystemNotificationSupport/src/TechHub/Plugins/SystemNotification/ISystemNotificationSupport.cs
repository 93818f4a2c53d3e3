using Torritix.TechHub.Plugins.SystemNotification.Events;

namespace Torritix.TechHub.Plugins.SystemNotification;

/// <summary>
/// Entry point for system event listening: GetEventListener hands back a listener the caller owns,
/// while RegisterEvent leaves ownership and disposal to the implementation.
/// </summary>
public interface ISystemNotificationSupport
{
    /// <summary>
    /// Callback shape shared by both styles; the constraint ties each callback to one
    /// BaseEvent-derived type, so the handler receives the concrete event with no cast.
    /// </summary>
    public delegate void EventReceiveCallback<TEvent>(TEvent e) where TEvent : BaseEvent;

    /// <summary>
    /// Creates an agent to listen on the event
    /// `TEvent` is the WMI event type
    /// Attention, do not forget to dispose the result.
    /// While developer forget to do that some bad results can be happened
    /// </summary>
    /// <typeparam name="TEvent">WMI event need to listened</typeparam>
    /// <param name="userCallback">The callback function to handle the event</param>
    /// <param name="args">Additional arguments:
    /// BIOS event
    ///  ** CtkSetting logger path (string)
    ///  ** QueryCfg path (string)
    /// </param>
    /// <returns>A listener need to be disposed manually by developer</returns>
    public IEventListener GetEventListener<TEvent>(EventReceiveCallback<TEvent> userCallback, params object[] args) where TEvent : BaseEvent;

    /// <summary>
    /// Automatically register the event with given callback
    /// Until the `DeregisterEvent` is been called the event will be listened
    ///  in the ISystemNotificationSupport implementation
    /// The Dispose function is been called
    ///
    /// As a service, `RunAsync` will be asynchronously called and can be stopped by `Stop` function
    /// This function should be combined with application RunAsync() service function
    ///
    /// The registered user callback and Dispose() will be called by a separated thread which won't block the RunAsync function
    /// so the exceptions won't by caught by the RunAsync function
    /// </summary>
    /// <typeparam name="TEvent">WMI event need to listened</typeparam>
    /// <param name="userCallback">The callback function to handle the event</param>
    /// <param name="args">Additional arguments:
    /// BIOS event
    ///  ** CtkSetting logger path (string)
    ///  ** QueryCfg path (string)
    /// </param>
    public void RegisterEvent<TEvent>(EventReceiveCallback<TEvent> userCallback, params object[] args) where TEvent : BaseEvent;

    /// <summary>
    /// Remove an listening and the related callback
    /// only works when 'RegisterEvent' is called.
    /// </summary>
    /// <param name="userCallback"></param>
    public void DeregisterEvent<TEvent>(EventReceiveCallback<TEvent> userCallback) where TEvent : BaseEvent;
}
