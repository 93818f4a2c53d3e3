/*
 * Pairs an event type with its notification provider, a string-keyed client map and an
 * activated-user counter. The constructor wraps the provider's activation calls in logging
 * delegates and forwards its per-user registration callbacks.
 */
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.SystemNotification
{
    internal record EventTypeAssociatedData
    {
        public readonly Type EventType;
        public readonly Providers.IEventNotificationProvider Provider;
        public readonly Dictionary<string, BaseClient> Clients = [];
        /// <summary>
        /// Starts at zero and is not changed in this record.
        /// </summary>
        public int ActivatedUserCount = 0;

        public Action Activate;

        public Action Deactivate;

        public Action<Guid, object[]>? OnUserHandlerRegistration;
        public Action<Guid, object[]>? OnUserHandlerDeregistration;

        public EventTypeAssociatedData(
            IDtpLog log,
            Type eventType,
            Providers.IEventNotificationProvider provider)
        {
            Provider = provider;
            EventType = eventType;

            // The provider is called before logging, so if Activate throws, no message is logged.
            Activate = () =>
            {
                Provider.Activate();

                log.Info($"event provider for {EventType.Name} is activated");
            };

            Deactivate = () =>
            {
                Provider.Deactivate();

                log.Info($"event provider for {EventType.Name} is deactivated");
            };

            // Bound once at construction to this provider instance.
            OnUserHandlerRegistration = Provider.OnUserHandlerRegistration;
            OnUserHandlerDeregistration = Provider.OnUserHandlerDeregistration;
        }
    }
}
