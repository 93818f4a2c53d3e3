/*
 * Contract between a notification host and an event provider. The provider reports its event type,
 * user-process mode and default cache size, and receives lifecycle, per-user and private-message
 * calls. The host gives it delegates through which it delivers events and sends private messages.
 */
using System;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers
{
    internal interface IEventNotificationProvider
    {
        Type EventType { get; }

        OperationMode UserProcessOperationMode { get; }

        void OnStart();

        void OnStop();

        void Activate();

        void Deactivate();

        void OnUserHandlerRegistration(Guid userId, object[] userArguments);

        void OnUserHandlerDeregistration(Guid userId, object[] userArguments);

        void OnUserActivation(Guid userId, object[] userArguments);

        void OnUserDeactivation(Guid userId, object[] userArguments);

        uint DefaultMaximumCachedEventNumber { get; }

        /// <summary>
        /// The host receives each event with a user id; BaseEventNotificationProvider passes
        /// Guid.Empty when no user is given.
        /// </summary>
        public delegate void EventDeliveryDelegate(BaseEvent @event, Guid userId);
        public delegate void SendPrivateMessageDelegate(string message);

        void SetEventDeliveryDelegate(EventDeliveryDelegate @delegate);

        void SetSendMessageDelegate(SendPrivateMessageDelegate @delegate);

        // response to a private message sent from the user process.
        void OnPrivateMessageReceived(string message)
        {
        }
    }
}
