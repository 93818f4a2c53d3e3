/*
 * Forwards every event from the shared sleep study session as a SleepStudyEvent, built from the
 * raw event and the Windows 11 flag, for as long as the provider stays subscribed between Activate
 * and Deactivate.
 */
using System;
using Torritix.TechHub.Plugins.SystemNotification.ETW.Events;
using Torritix.TechHub.Plugins.SystemNotification.Providers;
using Microsoft.Diagnostics.Tracing;

namespace Torritix.TechHub.Plugins.SystemNotification.ETW.Providers
{
    [DefaultProvider]
    internal class SleepStudyEventProvider : BaseEventNotificationProvider<SleepStudyEvent>
    {
        /// <summary>
        /// No provider or ID filter is applied; one event is built and delivered per callback.
        /// </summary>
        private void OnTraceEvent(TraceEvent eventData, bool isWin11)
        {
            var @event = new SleepStudyEvent(eventData, isWin11);
            DeliverEvent(@event);
        }

        public override void Activate()
        {
            SleepStudySharedSession.Instance.Subscribe(OnTraceEvent);
        }

        public override void Deactivate()
        {
            SleepStudySharedSession.Instance.Unsubscribe(OnTraceEvent);
        }
    }
}
