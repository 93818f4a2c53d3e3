using System;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;

namespace Torritix.TechHub.Common.PluginInterfaces.Analytics
{
    /// <summary>
    /// One input of an analysis or alert: the datatype whose samples it reads and the rule by which
    /// they are read.
    /// </summary>
    public interface IDependency
    {
        /// <summary>
        /// The message type of the datatype; analyzers look their samples up by it.
        /// </summary>
        Type DatatypeType { get; }

        /// <summary>
        /// The id of the datatype.
        /// </summary>
        DatatypeId DatatypeId { get; }

        /// <summary>
        /// How the samples are retrieved.
        /// </summary>
        DependencyRulesBase Rule { get; }
    }
}
