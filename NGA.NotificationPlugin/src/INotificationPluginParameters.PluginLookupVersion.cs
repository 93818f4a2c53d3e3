/*
 * Dependency bundle handed to the notification plugin: logging, per-sid operation queues,
 * operation and response caches, the systray launcher, and factory delegates for other plugins. It
 * is IDisposable, so its owner must dispose it when done.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using NGA.Manager.Interfaces;
using System;

namespace NGA.NotificationPlugin
{
    internal interface INotificationPluginParameters : IDisposable
    {
        ILog Log { get; }
        OperationQueueBySid OperationQueueBySid { get; }
        IOperationCache OperationCache { get; }
        Func<uint, string> GetSidForSessionIdFunc { get; }
        IResponseCache ResponseCache { get; }
        bool IsRunning { get; }
        /// <summary>
        /// Resolves the INotificationResponse for a given Guid each time it is invoked, rather than
        /// holding one instance.
        /// </summary>
        Func<Guid, INotificationResponse> GetPluginFunc { get; }
        Func<ISecureDataStorageAsync> GetStoragePluginFunc { get; }
        Func<IPreference> GetPreferencePluginFunc { get; }
        ISystrayLauncher SystrayLauncher { get; }
        Func<INotificationProtocolURI> GetNotificationProtocolUriPluginFunc { get; }
        Func<IAsyncDataAccessor<ICallerContext>> GetCallerContextFunc { get; }
        Func<INotificationPreference> GetNotificationPreferencePluginFunc { get; }
    }
}
