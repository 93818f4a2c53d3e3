using System.Diagnostics.CodeAnalysis;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Annotations;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Common.PluginInterfaces.Instrumentation;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

namespace Torritix.TechHub.Common.Utilities.BaseClasses;

/// <summary>
/// Serves as a base class for all collectors and handles the interface
/// for basic collector plugins, but also can serve as the basis for
/// more complex collectors. See BaseCollector.cs for more detail on
/// specific methods avaialble in this class and the collector interface.
/// </summary>
[FrameworkPlugin]
public class BaseCollectorPlugin : BaseCollector, IAgentPlugin, IFrameworkPlugin {
   private readonly AgentPluginInfo AgentPluginInfo;

   /// <summary>
   /// The plugin attribute is read both here and in the base constructor, so it must be present on
   /// the concrete type for either to succeed.
   /// </summary>
   public BaseCollectorPlugin(string logId) : base(logId) {
      var pluginAttribute = GetType().GetPluginAttribute();
      AgentPluginInfo = new() {
         PluginName = pluginAttribute.Name,
         PluginGuid = new(pluginAttribute.Id),
         PluginVersion = pluginAttribute.Version,
         PluginDescription = pluginAttribute.Description,
         PluginEnabled = true,
         PluginApiVersion = "3.6.0.8819"
      };
   }

   /// <summary>
   /// Returns the same instance built in the constructor, so PluginEnabled is always reported as
   /// true.
   /// </summary>
   public AgentPluginInfo GetAgentPluginInfo() => AgentPluginInfo;

   /// <summary>
   /// This is called by the fw to start the plugin.  Collectors are typically
   /// creating their connectors and setting up connections.
   /// </summary>
   public void OnStartPlugin() =>  OnPluginStart();

   /// <summary>
   /// This is called by the fw when stopping the agent. It disconnects from
   /// any connectors being used for collection.
   /// </summary>
   public void OnStopPlugin() => OnPluginStop();

   /// <summary>
   /// Throws the DatatypeNotApplicableException with an explicit location name.
   /// </summary>
   /// <param name="location"></param>
   /// <exception cref="DatatypeNotApplicableException"></exception>
   [DoesNotReturn]
   protected void ThrowDatatypeNotApplicableOn(string location = null) {
      // A null location falls back to "this computer". For example, "Linux" gives "The Datatype is
      // not available on Linux".
      throw new DatatypeNotApplicableException("The Datatype is not available on " + (location ?? "this computer"));
   }

   /// <summary>
   /// Throws the DatatypeNotApplicableException assuming the OS this code is executing
   /// from is the target one.
   /// </summary>
   /// <exception cref="DatatypeNotApplicableException"></exception>
   [DoesNotReturn]
   protected void ThrowDatatypeNotApplicableOnThisPlatform() {
      var platform = "current OS";

      // Produces "The Datatype is not available on the current OS platform"; the OS is not
      // detected, the wording is fixed.
      ThrowDatatypeNotApplicableOn("the " + platform + " platform");
   }
}
