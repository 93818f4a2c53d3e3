using System.Collections.Generic;

using DCF.Agent;

using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Instrumentation.Interfaces;

using Instruments = Torritix.TechHub.Instrumentation.Interfaces.IInstrumentation<Torritix.TechHub.Commodity.OTelInstrumentation>;
using SPIC = Torritix.TechHub.Common.PluginInterfaces.Commodity;

namespace Torritix.TechHub.Commodity
{
  //Class to hold the basic plugin and its extension plugins
  internal record SupportingPlugins(SPIC.ICommoditySupport BasicPlugin, List<SPIC.ICommoditySupport> ExtensionPlugins);
}
