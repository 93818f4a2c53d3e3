/*
 * Contract the proxy publishes: commands go out through HostCommandRequested, and results, value
 * changes, heartbeats and messages come back through the Push methods, each counted by the proxy
 * as a sign of life.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;

namespace Torritix.TechHub.Plugins.UserProcessProxy
{
    using Torritix.TechHub.Common;
    using Torritix.TechHub.Sdk.Common.Identifiers;

    public interface IUserProcessHost
    {
        event EventHandler<BaseUserProcessCommand> HostCommandRequested;

        Task PushCollectionItemsAsync(Guid requestId, List<ICollectionDatatypeItem> result);

        Task PushDatatypeValueChangedEventAsync(DatatypeValueChangedArg arg);

        Task PushHeartbeatAsync();

        Task PushUserProcessMessageAsync(string name, string message);
    }
}
