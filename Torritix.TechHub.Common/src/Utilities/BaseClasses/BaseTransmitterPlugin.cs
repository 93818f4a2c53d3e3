/*
 * Does the same plugin adaptation as for commodity support, but over BaseTransmitter. The
 * constructor reads the type's plugin attribute into one AgentPluginInfo, which is reported as
 * enabled. The host's start and stop calls go to BaseTransmitter's hooks, where stop also stops
 * the privileged log.
 */
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using Torritix.TechHub.Common.PluginInterfaces.Transmission;

namespace Torritix.TechHub.Common.Utilities.BaseClasses;

public abstract class BaseTransmitterPlugin : BaseTransmitter, IAgentPlugin, IFrameworkPlugin
{
    private readonly AgentPluginInfo AgentPluginInfo;

    public BaseTransmitterPlugin(string logId) : base(logId)
    {
        // The attribute's Id is parsed with new Guid, which throws FormatException for a string
        // that isn't a GUID.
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
