using Torritix.TechHub.Plugins.SystemNotification.Events;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers;

/// <summary>
/// @brief Supporting class is designed to reduce the duplication of common modules for 
/// event providers that require the initial event to be delivered upon subscription or activation.
/// </summary>
internal class InitialEventProvider<TEvent> : BaseEventNotificationProvider<TEvent>
    where TEvent : BaseEvent
{
    private TEvent?                            _currentStateEvent = null; // Current state
    private readonly Dictionary<Guid, UserData> _userMap           = new();
    
    /// <summary>
    /// This method needs to be called when providers know the status of the system event.
    /// This method will distribute the events to all interested parties.
    /// </summary>
    protected void OnEventDelivery(TEvent evt)
    {
        // Targets are collected inside the lock and the events are delivered after it is released.
        var targets = new List<Guid>();

        lock (_userMap)
        {
            _currentStateEvent = evt;

            foreach ((Guid userId, var entry) in _userMap)
            {
                if (entry.IsActivated)
                {
                    targets.Add(userId);
                    // Marking the user here keeps its next activation from replaying a state it
                    // has already seen.
                    entry.IsAnyEventReceived = true;
                }

            }
        }

        // Deliver out of lock to avoid deadlock
        targets.ForEach(id => DeliverEvent(evt, id));
    }

    /// <summary>
    /// Add throws if the same user id is registered twice without being removed first.
    /// </summary>
    protected void OnUserAdded(Guid userId, bool isInitialStateEventRequested)
    {
        lock (_userMap)
        {
            _userMap.Add(userId, new(isInitialStateEventRequested));
        }
    }

    protected void OnUserRemoved(Guid userId)
    {
        lock (_userMap)
        {
            _userMap.Remove(userId);
        }
    }


#region BaseEventNotificationProvider<TEvent> override 
    /// <summary>
    /// Implements <see cref="BaseEventNotificationProvider{TEvent}.OnUserActivation(System.Guid, object?[])"/>
    /// </summary>
    /// Save for delivering the current state event
    public override void OnUserActivation(Guid userId, object?[]? _)
    {
        TEvent? evt;

        lock (_userMap)
        {
            //
            // There is a potential chance that the userdata has not been saved yet, we don't do anything now
            //
            if (!_userMap.TryGetValue(userId, out var data) || data == null)
            {
                return;
            }

            data.IsActivated = true;

            // Replays the stored state only once, only to users that asked for it, and only after
            // at least one event has arrived.
            if (_currentStateEvent is null || !data.IsInitialEventRequested || data.IsAnyEventReceived)
            {
                return;
            }

            evt = _currentStateEvent;
            data.IsAnyEventReceived = true;
        }

        DeliverEvent(evt, userId);
    }

    /// <summary>
    /// Implements <see cref="BaseEventNotificationProvider{TEvent}.OnUserDeactivation(System.Guid, object?[])"/>
    /// </summary>
    /// <remarks>
    /// <see cref="UserData.IsAnyEventReceived"/> is used to suppress the duplicated event delivery upon next activation. 
    /// </remarks>
    public override void OnUserDeactivation(Guid userId, object?[]? _)
    {
        lock (_userMap)
        {
            if (!_userMap.TryGetValue(userId, out var data) || data == null)
            {
                return;
            }

            data.IsActivated = false;
        }
    }
#endregion

    private class UserData
    {
        public bool IsActivated;
        public bool IsInitialEventRequested;
        public bool IsAnyEventReceived;

        public UserData(bool isRequested)
        {
            IsInitialEventRequested = isRequested;
            IsAnyEventReceived = false;
            IsActivated = false;
        }
    }
}
