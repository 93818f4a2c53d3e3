/*
 * Adapts a BaseCommoditySupport into an agent plugin. The constructor builds the plugin
 * description once from the type's plugin attribute, and GetAgentPluginInfo returns that same
 * instance. The host's start and stop calls are forwarded to the base class's OnPluginStart and
 * OnPluginStop.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.Utilities.Extensions;
using System;

namespace Torritix.TechHub.Common.Utilities.BaseClasses;

public abstract class BaseCommoditySupportPlugin : BaseCommoditySupport, IAgentPlugin, IFrameworkPlugin
{
    private readonly AgentPluginInfo AgentPluginInfo;

    public BaseCommoditySupportPlugin(string logId)
        : base(logId)
    {
        PluginAttribute pluginAttribute = GetType().GetPluginAttribute();

        AgentPluginInfo = new AgentPluginInfo
        {
            PluginName = pluginAttribute.Name,
            PluginGuid = new Guid(pluginAttribute.Id),
            PluginVersion = pluginAttribute.Version,
            PluginDescription = pluginAttribute.Description,
            PluginEnabled = true,
            PluginApiVersion = "3.6.0.8819"
        };
    }

    // IAgentPlugin implementation

    public AgentPluginInfo GetAgentPluginInfo() => AgentPluginInfo;

    public void OnStartPlugin()
    {
        OnPluginStart();
    }

    public void OnStopPlugin()
    {
        OnPluginStop();
    }
}
