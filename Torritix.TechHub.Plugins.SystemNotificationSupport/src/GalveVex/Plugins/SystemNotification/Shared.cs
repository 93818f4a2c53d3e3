/*
 * Holds the logger and agent in static properties, assigned in SystemNotificationSupportPlugin's
 * constructor.
 */
using Torritix.Client.Framework.Interfaces;

using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.SystemNotification
{
    internal class Shared
    {
        public static IDtpLog Log { get; internal set; }
        public static IAgent Agent { get; internal set; }
    }
}
