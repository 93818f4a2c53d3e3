using Torritix.Client.Framework.Interfaces;

using Torritix.GalveVex.Sdk.Common.Utilities.Logging;
using Torritix.GalveVex.Sdk.Common.Utilities.Logging.Extensions;

namespace Torritix.GalveVex.Plugins.SystemNotification
{
    internal class Shared
    {
        /// <summary>
        /// Set once by the plugin constructor; it stays null until the plugin has been constructed.
        /// </summary>
        public static IDtpLog Log { get; internal set; }
        public static IAgent Agent { get; internal set; }
    }
}
