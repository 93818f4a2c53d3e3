/*
 * Maps the single installed product that has a registered protocol handler to a fixed tray GUID.
 * GetSystrayIdAsync asks the supplied factory for the protocol provider and awaits its installed
 * protocols. When exactly one protocol is present, it looks up that protocol's
 * DefaultApplicationName in SupportedProducts. Other outcomes raise NotificationPluginException,
 * and an unknown name raises KeyNotFoundException.
 */
using NGA.Manager.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NGA.NotificationPlugin
{
    internal static class SystrayHelper
    {
        /// <summary>
        /// Keys use the default case-sensitive comparer. The Guid constructor accepts both value
        /// forms, with or without braces.
        /// </summary>
        private static readonly Dictionary<string, string> SupportedProducts = new Dictionary<string, string>
        {
            { "MyTorritix", "{827D5FED-4299-4FF0-859B-FB624A41180E}" },
            { "Torritix Optimizer", "822722EF-5AE3-4845-A428-6E83EC6D23D3" }
        };

        internal static async Task<Guid> GetSystrayIdAsync(Func<INotificationProtocolURI> getNotificationProtocolUriPluginFunc)
        {
            INotificationProtocolURI notificationProtocolUri = getNotificationProtocolUriPluginFunc.Invoke();

            if (notificationProtocolUri != null)
            {
                var protocolInformations = await notificationProtocolUri.GetInstalledProtocolURIs();

                if (protocolInformations == null || !protocolInformations.Any())
                {
                    throw new NotificationPluginException($"{nameof(GetSystrayIdAsync)} failed: No installed products");
                }

                // A null provider, or two or more installed protocols, skips this branch and
                // reaches the final throw.
                if (protocolInformations.Count == 1)
                {
                    string systrayGuid = SupportedProducts[protocolInformations[0].DefaultApplicationName];
                    return new Guid(systrayGuid);
                }
            }

            throw new NotificationPluginException($"{nameof(GetSystrayIdAsync)} failed: Protocol information not found");
        }

    }
}
