using System.Collections.Generic;

using SPIC = Torritix.TechHub.Common.PluginInterfaces.Commodity;

namespace Torritix.TechHub.Commodity
{
  //Class to hold the basic plugin and its extension plugins
  internal record SupportingPlugins(SPIC.ICommoditySupport BasicPlugin, List<SPIC.ICommoditySupport> ExtensionPlugins);
}
