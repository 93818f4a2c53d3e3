using Torritix.Client.Framework.Agent;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.Utilities.Extensions;

namespace Torritix.TechHub.Common.Utilities.BaseClasses;

/// <summary>
/// This is a base class for implementing a TechHub Agent CollectionAnalyzer plugin.
/// </summary>
public class BaseAnalyzerPlugin : BaseAnalyzer, IAgentPlugin
{
    /// <summary>
    /// This is built once in the constructor and returned unchanged by every GetAgentPluginInfo
    /// call.
    /// </summary>
    private readonly AgentPluginInfo AgentPluginInfo;

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseAnalyzerPlugin"/> class.
    /// </summary>
    /// <param name="logId">An identifier used in logging.</param>
    public BaseAnalyzerPlugin(string logId) : base(logId)
    {
        var pluginInfo = GetPluginAttribute();
        AgentPluginInfo = new AgentPluginInfo
        {
            PluginName = pluginInfo.Name,
            PluginGuid = new Guid(pluginInfo.Id),
            PluginVersion = pluginInfo.Version,
            PluginDescription = pluginInfo.Description,
            PluginEnabled = true,
            PluginApiVersion = "3.6.0.8819"
        };
    }

    /// <inheritdoc />
    public AgentPluginInfo GetAgentPluginInfo() => AgentPluginInfo;
    
    /// <inheritdoc />
    public void OnStartPlugin()
    {
        // The host hook simply forwards to the virtual hook, so subclasses override OnPluginStart
        // rather than implementing the interface method.
        OnPluginStart();
    }

    /// <inheritdoc />
    public void OnStopPlugin()
    {
        OnPluginStop();
    }
}
