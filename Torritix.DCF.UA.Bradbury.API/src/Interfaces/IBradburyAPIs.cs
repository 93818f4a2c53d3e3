using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Torritix.Client.Framework.Interfaces;
using Torritix.DCF.UA.Bradbury.API.Models;

namespace Torritix.DCF.UA.Bradbury.API.Interfaces
{
    /// <summary>
    /// The update service's operations, as an agent plugin publishes them to the agent's other plugins. An
    /// operation's result and errors come through RaiseProgressChangedEvent, in its final response.
    /// </summary>
    public interface IBradburyAPIs : IAgentPlugin
    {
        event EventHandler<OperationProgressChangedEventArgs> RaiseProgressChangedEvent;

        event EventHandler<TelemetryEvent> TelemetryEvent;

        event EventHandler CatalogChangedEvent;

        event EventHandler<SelfUpdateNotificationInfo> SelfUpdateNotification;

        event EventHandler<UserActivityEventInfo> UserActivityStatusEvent;

        Task<CurrentProgressInfo> CheckServiceStateAsync();

        Task GetApplicableUpdatesDataAsync(string clientRequestID, ApplicationInfo appinfo, ProxyInfo proxyCredentials = null, Uri catalogLocation = null, Dictionary<string, object> extendedParameters = null);

        Task ApplyUpdatesAsync(string clientRequestID, ApplicationInfo appinfo, List<TorritixUpdatePackageInfo> updateComponents, ProxyInfo proxyCredentials = null, Uri catalogLocation = null, Dictionary<string, object> extendedParameters = null);

        Task DownloadUpdatesAsync(string clientRequestID, ApplicationInfo appinfo, List<TorritixUpdatePackageInfo> updateComponents, ProxyInfo proxyCredentials = null, Uri catalogLocation = null, Dictionary<string, object> extendedParameters = null);

        Task<DateTime> GetLastCheckForUpdateAsync(string clientRequestID, ApplicationInfo appinfo);

        Task<List<string>> GetInstalledComponentListAsync(string clientRequestID, ApplicationInfo appinfo);

        Task CancelCurrentOperationAsync(string clientRequestID, ApplicationInfo appinfo);

        Task<bool> RegisterForSelfUpdate(string clientRequestID, ApplicationInfo appinfo, SelfUpdateClient client);

        Task<bool> UnRegisterForSelfUpdate(string clientRequestID, ApplicationInfo appinfo, string componentId);

        Task<UserActivityInfo> GetUserActivityStatusAsync();
    }
}
