/*
 * Registers the SDK with the agent's plugin framework. The attributes give its id, name, version
 * and description, and declare a dynamically resolvable dependency on the manager plugin. The
 * constructor passes the agent's plugin manager and a new logger to the base class, which does all
 * the model work.
 */
using Torritix.ModelManagement.Framework.Sdk;
using Torritix.Client.Framework.Interfaces;

namespace Torritix.ModelManagement.Framework.Sdk;

using System;

using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Interfaces;
using Torritix.ModelManagement.Framework.Middleware;
using Microsoft;

[Plugin(PluginId, PluginName, Version = PluginVersion, Description = PluginDescription)]
[PluginRequires(Id = ManagerPluginId, AllowDynamicResolving = true)]
[DependencyKnownTypes(typeof(IModelManager))]
public class ModelManagementSdkPlugin : ModelManagementSdkBase, IAgentPlugin
{
    #region Globals
    /// <summary>
    /// The same id string feeds the Plugin attribute and the Guid returned by GetAgentPluginInfo.
    /// </summary>
    private const string PluginId = "{fd45b958-7129-46fb-9634-d01d7c68a46c}";
    private const string PluginName = "ModelManagementSdkPlugin";
    private const string PluginVersion = "1.0.0.0";
    private const string PluginDescription = "SDK for accessing models";
    private const string LogId = "MMFSdk";
    private const string ManagerPluginId = "{118d4655-9ffb-48c2-8bb6-d3ef2abcc496}";

    #endregion

    #region Constructor

    /// <summary>
    /// Model management SDK plugin constructor.
    /// </summary>
    /// <param name="agent">Framework agent</param>
    public ModelManagementSdkPlugin(IAgent agent)
        : base(ValidateAgent(agent).PluginManager, agent.CreateLogger(PluginName, typeof(ModelManagementSdkPlugin)))
    {
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Gets the plugin info.
    /// </summary>
    /// <returns>Plugin info.</returns>
    public AgentPluginInfo GetAgentPluginInfo()
    {
        // PluginId is parsed into a new Guid on each call; the Guid constructor accepts its braced
        // form.
        return new AgentPluginInfo()
        {
            PluginGuid = new Guid(PluginId),
            PluginName = PluginName,
            PluginVersion = PluginVersion,
            PluginDescription = PluginDescription,
        };
    }
    #endregion

    #region Static Validation
    /// <summary>
    /// Runs as the first base-constructor argument, so a null agent fails here before PluginManager
    /// or CreateLogger is touched.
    /// </summary>
    public static IAgent ValidateAgent(IAgent agent)
    {
        // Throws ArgumentNullException naming the agent parameter.
        Requires.NotNull(agent, nameof(agent));

        return agent;
    }
    #endregion

}
