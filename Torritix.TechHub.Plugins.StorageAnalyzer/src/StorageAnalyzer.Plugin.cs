/*
 * Declares the analyzer's plugin id, name and description through the DtpPlugin attribute and
 * gives the base class its log id; the analysis methods live in the other parts of this partial
 * class.
 */
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Datatypes;
using Torritix.Client.Framework.Interfaces;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Analyze data and make recommendations related to Storage 
    /// </summary>
    [DtpPlugin(Id, Name, Description)]
    public partial class StorageAnalyzer : BaseAnalyzerPlugin
    {
        private const string Id = "{cf8eeed5-bac4-40c0-9c99-7d0f6ce3e828}";
        private const string Name = "Storage Analyzer Plugin";
        private const string LogId = "StorAna";
        private const string Description = "Analyze the data related to Storage";

        public StorageAnalyzer(IAgent agent) : base(LogId)
        {
        }
    }
}
