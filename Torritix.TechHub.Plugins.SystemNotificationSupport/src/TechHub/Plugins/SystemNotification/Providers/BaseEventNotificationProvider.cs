/*
 * Gives providers a default IEventNotificationProvider implementation for one event type.
 * Lifecycle and per-user hooks are empty virtuals, and the host injects delivery and messaging
 * callbacks through the two setters. Subclasses call DeliverEvent and SendPrivateMessage, which do
 * nothing until the matching delegate is set. The constructor rejects a zero cache size and reads
 * UserProcessAttribute from the concrete class to fix the operation mode.
 */
using System;
using System.Linq;

namespace Torritix.TechHub.Plugins.SystemNotification.Providers
{
    internal abstract class BaseEventNotificationProvider<TEvent> : IEventNotificationProvider
        where TEvent : BaseEvent
    {
        private IEventNotificationProvider.EventDeliveryDelegate _eventDeliveryDelegate;
        private IEventNotificationProvider.SendPrivateMessageDelegate _sendPrivateMessageDelegate;

        /// <summary>
        /// Getter-only, so it is assigned once, in the constructor.
        /// </summary>
        public virtual OperationMode UserProcessOperationMode { get; }

        public virtual Type EventType => typeof(TEvent);

        /// <summary>
        /// Defaults to 10; an override that returns 0 makes the constructor throw.
        /// </summary>
        public virtual uint DefaultMaximumCachedEventNumber => 10;

        public virtual void OnStart() { }

        public virtual void OnStop() { }

        public virtual void Activate() { }

        public virtual void Deactivate() { }

        public virtual void OnUserHandlerRegistration(Guid userId, object[] userArgs) { }

        public virtual void OnUserHandlerDeregistration(Guid userId, object[] userArgs) { }

        public virtual void OnUserActivation(Guid userId, object[] userArguments) { }

        public virtual void OnUserDeactivation(Guid userId, object[] userArguments) { }

        public virtual void OnPrivateMessageReceived(string message)
        {
        }

        public void SetEventDeliveryDelegate(IEventNotificationProvider.EventDeliveryDelegate del)
        {
            _eventDeliveryDelegate = del;
        }

        public void SetSendMessageDelegate(IEventNotificationProvider.SendPrivateMessageDelegate del)
        {
            _sendPrivateMessageDelegate = del;
        }

        protected void DeliverEvent(TEvent @event, Guid userId)
        {
            _eventDeliveryDelegate?.Invoke(@event, userId);
        }

        protected void DeliverEvent(TEvent @event)
        {
            // Uses Guid.Empty as the user id.
            DeliverEvent(@event, Guid.Empty);
        }

        protected void SendPrivateMessage(string message)
        {
            _sendPrivateMessageDelegate?.Invoke(message);
        }

        protected BaseEventNotificationProvider()
        {
            // This virtual call runs in the base constructor, before the derived constructor body,
            // so an override must not depend on fields that body sets.
            if (DefaultMaximumCachedEventNumber == 0)
                throw new ArgumentException($"bad implementation in {GetType().Name}: DefaultMaximumCachedEventNumber must not be zero");

            // GetType gives the concrete subclass, and with inherit set to false only an attribute
            // placed directly on that class is found.
            var attr = GetType()
                .GetCustomAttributes(false)
                .Where(attr => attr is UserProcessAttribute)
                .Cast<UserProcessAttribute>()
                .FirstOrDefault();

            // No attribute means Standalone. A Mode that is not a defined OperationMode value,
            // such as an integer cast outside the enum, throws.
            UserProcessOperationMode = attr is null
                ? OperationMode.Standalone
                : Enum.IsDefined(attr.Mode)
                    ? attr.Mode
                    : throw new ArgumentException($"illegal value for {nameof(UserProcessAttribute)}: {attr.Mode}");
        }
    }
}
