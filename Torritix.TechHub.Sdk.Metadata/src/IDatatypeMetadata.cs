/*
 * A read view of a datatype's metadata. Only PluginId and PluginVersion are settable;
 * DatatypeMetadata lets each take one value and then accepts only that value again.
 */
namespace Torritix.TechHub.Sdk.Metadata
{
    using Torritix.TechHub.Sdk.Common.Identifiers;

    public interface IDatatypeMetadata
    {
        DatatypeId DatatypeId { get; }

        Guid PluginId { get; set; }

        Version PluginVersion { get; set; }

        string Name { get; }

        string Description { get; }

        Version Version { get; }

        CommodityType CommodityType { get; }

        DatatypeState DefaultState { get; }

        public string TypeName { get; }

        public string DefinitionFileName { get; }

        public string DefinitionAssemblyFullName { get; }
    }
}
