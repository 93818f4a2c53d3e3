using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;

namespace Torritix.TechHub.Common.PluginInterfaces.Analytics
{
    /// <summary>
    /// Holds all information that is related to a particular time sample that is required for analysis
    /// </summary>
    public record SampleData(IDatatypeItem Data, RetrievalOptions Flag)
    {
    }
}
