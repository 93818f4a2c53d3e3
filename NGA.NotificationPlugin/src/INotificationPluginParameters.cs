using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Interfaces;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using NGA.Manager.Interfaces;
using System;

namespace NGA.NotificationPlugin
{
    /// <summary>
    /// Exposes the private properties of Notification
    /// This is interface is also using for test the Notification Plugin
    /// </summary>
    internal interface INotificationPluginParameters : IDisposable
    {
        /// <summary>
        /// Provides the logging functionality for Notification Plugin
        /// </summary>
        public ILog Log { get; }

        /// <summary>
        /// Responsible for storing and retrieving operation cache from physical storage
        /// </summary>
        public OperationCache OperationCache { get; }

        /// <summary>
        /// Responsible for storing and retrieving response cache from physical storage
        /// </summary>
        public ResponseCache ResponseCache { get; }

        /// <summary>
        /// Responsible for storing and retrieving operation queue by sid from working memory.
        /// </summary>
        public OperationQueueBySid OperationQueueBySid { get; }

        /// <summary>
        /// Accesses the secure data storage plugin.
        /// </summary>
        public Func<ISecureDataStorageAsync> GetStoragePluginFunc { get; }

        /// <summary>
        /// Accesses the preference plugin.
        /// </summary>
        public Func<IPreference> GetPreferencePluginFunc { get; }

        /// <summary>
        /// Accesses the notification preference plugin.
        /// </summary>
        public Func<INotificationPreference> GetNotificationPreferencePluginFunc { get; }

        /// <summary>
        /// Accesses the notification protocol URI plugin.
        /// </summary>
        public Func<INotificationProtocolURI> GetNotificationProtocolUriPluginFunc { get; }

        /// <summary>
        /// Provide the way to get sid using session id
        /// </summary>
        public Func<uint, string> GetSidForSessionIdFunc { get; }

        /// <summary>
        /// Launches the systray
        /// </summary>
        public ISystrayLauncher SystrayLauncher { get; }

        /// <summary>
        /// Provide the way to get caller context
        /// </summary>
        public Func<IAsyncDataAccessor<ICallerContext>> GetCallerContextFunc { get; }

        /// <summary>
        /// Provides the initial state of the plugin.
        /// </summary>
        public bool IsRunning { get; }
    }
}
