using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;

namespace Torritix.TechHub.Commodity
{
    /// <summary>
    /// The commodity data manager: client application registration and data streaming for the
    /// commodity client request handler, with the retention of its data.
    /// </summary>
    public interface IDataManager : IAgentPlugin, IRegistrationSupport, IStreamingSupport, IInitializationNotificationSupport, IDataManagement
    {
    }
}
