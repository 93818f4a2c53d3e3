using System;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Common.PluginInterfaces.Analytics
{
    /// <summary>
    /// The dependency that a datatype's metadata declares by one of its dependency rules.
    /// </summary>
    public sealed class Dependency : IDependency
    {
        /// <summary>
        /// Reads the datatype id from the metadata of the rule's message type.
        /// </summary>
        public Dependency(DependencyRulesBase rule)
        {
            Rule = rule;
            DatatypeType = rule.DatatypeType;
            DatatypeId = ((IMetadataProvider<IDatatypeMetadata>)Activator.CreateInstance(rule.DatatypeType)).Metadata.DatatypeId;
        }

        /// <inheritdoc />
        public Type DatatypeType { get; }

        /// <inheritdoc />
        public DatatypeId DatatypeId { get; }

        /// <inheritdoc />
        public DependencyRulesBase Rule { get; }
    }
}
