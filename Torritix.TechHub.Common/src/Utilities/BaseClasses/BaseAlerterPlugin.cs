/*
 * Exposes a BaseAlerter as an agent plugin. The constructor builds the plugin description once
 * from the class's PluginAttribute, always marking it enabled. The agent's start and stop calls
 * are forwarded to the overridable OnPluginStart and OnPluginStop hooks.
 */
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;

using Torritix.Client.Framework;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;

using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Common.Utilities.BaseClasses;

public class BaseAlerterPlugin : BaseAlerter, IAgentPlugin
{
    private readonly AgentPluginInfo AgentPluginInfo;

    public BaseAlerterPlugin(string logId) : base(logId)
    {
        // Throws if the concrete class does not declare its own PluginAttribute.
        var pluginAttribute = GetPluginAttribute();
        AgentPluginInfo = new AgentPluginInfo()
        {
            PluginName = pluginAttribute.Name,
            PluginGuid = new Guid(pluginAttribute.Id),
            PluginVersion = pluginAttribute.Version,
            PluginDescription = pluginAttribute.Description,
            PluginEnabled = true,
            PluginApiVersion = "3.6.0.8819"
        };
    }

    /// <summary>
    /// Returns the same instance built in the constructor on every call.
    /// </summary>
    public AgentPluginInfo GetAgentPluginInfo()
    {
        return AgentPluginInfo;
    }

    public void OnStartPlugin()
    {
        OnPluginStart();
    }

    public void OnStopPlugin()
    {
        OnPluginStop();
    }
}
