using System.Collections.Generic;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Supplies the port list to the collector; a null result means no ports were found.
    /// </summary>
    public interface IPortRetriever
    {
        /// <summary>
        /// Retrieves all the port Information on the system
        /// </summary>
        /// <returns>List of Port data</returns>
        List<PortDataEx> GetAllPortData();
    }
}
