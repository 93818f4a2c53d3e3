using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Interfaces;
using Torritix.Client.Framework.Common.Plugins;
using Torritix.Client.Framework.Interfaces;
using Torritix.Client.Framework.Plugin.SecureStorage.Interfaces;
using NGA.Manager.Interfaces;
using System;
using System.Linq;
using System.Runtime.Versioning;

namespace NGA.NotificationPlugin
{
    /// <summary>
    /// The notification plugin's caches, queues and storages, and how it finds the plugins it calls,
    /// as its agent gives them.
    /// </summary>
    [SupportedOSPlatform("windows")]
    internal class NotificationPluginParameters : INotificationPluginParameters
    {
        public NotificationPluginParameters(IAgent agent, string logId)
        {
            Log = agent.CreateLogger(logId, typeof(NotificationPlugin));
            GetSidForSessionIdFunc = SessionUserHelper.GetSidForSessionId;
            GetStoragePluginFunc = () => agent.PluginManager.FindPluginByType(typeof(ISecureDataStorageAsync)) as ISecureDataStorageAsync;
            GetPreferencePluginFunc = () => agent.PluginManager.FindPluginByType(typeof(IPreference)) as IPreference;
            GetNotificationPreferencePluginFunc = () => agent.PluginManager.FindPluginByType(typeof(INotificationPreference)) as INotificationPreference;
            GetNotificationProtocolUriPluginFunc = () => agent.PluginManager.FindPluginByType(typeof(INotificationProtocolURI)) as INotificationProtocolURI;
            GetPluginFunc = pluginId => agent.PluginManager.FindPluginsByType(typeof(INotificationResponse), PluginResolution.Loaded)
                .FirstOrDefault(plugin => plugin.GetAgentPluginInfo().PluginGuid == pluginId) as INotificationResponse;
            var callerContextAccessor = new CallerContextAccessor(agent.AgentUniqueGuid);
            GetCallerContextFunc = () => callerContextAccessor;

            var latestResponseTypes = new LatestResponseTypeByNotificationIdBySid(Log, new LatestResponseTypeStorage(GetStoragePluginFunc, Log));
            OperationQueueBySid = new OperationQueueBySid(Log, latestResponseTypes, GetNotificationProtocolUriPluginFunc);
            OperationCache = new OperationCache(latestResponseTypes,
                new OperationHistoryByNotificationId(Log, new OperationHistoryStorage(GetStoragePluginFunc, Log)),
                new NotificationDetailStorage(GetStoragePluginFunc, Log),
                Log,
                GetNotificationProtocolUriPluginFunc);
            ResponseCache = new ResponseCache(Log, new UserActionStorage(GetStoragePluginFunc, Log), new OperationResultStorage(GetStoragePluginFunc, Log), GetPluginFunc);
            SystrayLauncher = new SystrayLauncher(Log, GetNotificationProtocolUriPluginFunc);
        }

        public ILog Log { get; }
        public OperationQueueBySid OperationQueueBySid { get; }
        public IOperationCache OperationCache { get; }
        public Func<uint, string> GetSidForSessionIdFunc { get; }
        public IResponseCache ResponseCache { get; }
        public bool IsRunning => false;
        public Func<Guid, INotificationResponse> GetPluginFunc { get; }
        public Func<ISecureDataStorageAsync> GetStoragePluginFunc { get; }
        public Func<IPreference> GetPreferencePluginFunc { get; }
        public ISystrayLauncher SystrayLauncher { get; }
        public Func<INotificationProtocolURI> GetNotificationProtocolUriPluginFunc { get; }
        public Func<IAsyncDataAccessor<ICallerContext>> GetCallerContextFunc { get; }
        public Func<INotificationPreference> GetNotificationPreferencePluginFunc { get; }

        public void Dispose()
        {
            SystrayLauncher.Dispose();
        }
    }
}
