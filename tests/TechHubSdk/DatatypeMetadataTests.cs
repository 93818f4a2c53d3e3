using Newtonsoft.Json;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.Tests.TechHubSdk;

/// <summary>
/// 075 (Torritix.TechHub.Sdk.Metadata): a datatype's metadata, built by the datatype itself and checked against the
/// .proto file that its assembly ships.
/// </summary>
public class DatatypeMetadataTests
{
    [Fact]
    public void DatatypeBuildsItsMetadataWhichNamesTheDatatypeAndItsProtoResource()
    {
        var metadata = new AudioJackConnectivityChangeEvent().Metadata;

        Assert.Equal(new DatatypeId("{f2323ad1-fa1b-439c-ac91-65b07fadac2a}"), metadata.DatatypeId);
        Assert.Equal(typeof(AudioJackConnectivityChangeEvent), Type.GetType(metadata.TypeName));
        Assert.Equal(typeof(AudioJackConnectivityChangeEvent).Assembly.FullName, metadata.DefinitionAssemblyFullName);
        Assert.Equal("AudioJackConnectivityChangeEvent.proto", metadata.DefinitionFileName);
        Assert.Equal(CommodityType.Sound, metadata.CommodityType);
    }

    [Fact]
    public void MetadataIsRefusedOutsideADatatypeWhoseAssemblyShipsTheProto()
    {
        // Nothing on the stack provides metadata.
        Assert.Throws<InvalidOperationException>(() => Build(UnshippedDatatype.Id));
        // A provider is on the stack, but its assembly holds no UnshippedDatatype.proto.
        var missing = Assert.Throws<ArgumentException>(() => new UnshippedDatatype().Metadata);
        Assert.Equal("definitionFileName", missing.ParamName);

        // The arguments are checked first.
        Assert.Equal("datatypeId", Assert.Throws<ArgumentException>(() => Build(null)).ParamName);
        Assert.Equal("name", Assert.Throws<ArgumentException>(() => Build(UnshippedDatatype.Id, name: " ")).ParamName);
        Assert.Equal("definitionFileName", Assert.Throws<ArgumentException>(() => Build(UnshippedDatatype.Id, file: "")).ParamName);
        Assert.Equal("version", Assert.Throws<ArgumentException>(() => Build(UnshippedDatatype.Id, version: new Version(1, 2))).ParamName);
        Assert.Throws<ArgumentException>(() => Build(UnshippedDatatype.Id, commodity: (CommodityType)999));
    }

    [Fact]
    public void MetadataCrossesJsonAndTakesItsPluginIdAndVersionOnlyOnce()
    {
        var original = new AudioJackConnectivity().Metadata;
        var copy = JsonConvert.DeserializeObject<CollectionDatatypeMetadata>(JsonConvert.SerializeObject(original));

        Assert.Equal(original.DatatypeId, copy.DatatypeId);
        Assert.Equal(original.Name, copy.Name);
        Assert.Equal(original.Version, copy.Version);
        Assert.Equal(original.TypeName, copy.TypeName);
        Assert.Equal(original.DefinitionFileName, copy.DefinitionFileName);
        Assert.Equal(CollectionTrigger.Periodic, copy.Trigger);
        Assert.Equal(TimeSpan.FromDays(1), copy.DefaultCollectionInterval);
        Assert.Equal(TimeSpan.FromSeconds(15), copy.ShortestCollectionInterval);

        var plugin = Guid.NewGuid();
        copy.PluginId = plugin;
        copy.PluginId = plugin;
        Assert.Throws<ArgumentException>(() => copy.PluginId = Guid.NewGuid());
        copy.PluginVersion = new Version(2, 1);
        Assert.Equal(new Version(2, 1), copy.PluginVersion);
        Assert.Throws<ArgumentException>(() => copy.PluginVersion = new Version(2, 1, 0));
    }

    private static CollectionDatatypeMetadata Build(DatatypeId id, string name = "UnshippedDatatype", string file = "UnshippedDatatype.proto",
        Version version = null, CommodityType commodity = CommodityType.Cpu) =>
        new(id, name, version ?? CommonValues.Version1, commodity, file, DatatypeState.Enabled,
            CollectionTrigger.Periodic, Volatility.Volatile, TimeSpan.FromMinutes(1), TimeSpan.FromSeconds(1));

    private sealed class UnshippedDatatype : IMetadataProvider<CollectionDatatypeMetadata>
    {
        public static readonly DatatypeId Id = new("{3f6c1c1e-6a57-4bd8-9a55-0f1f7e1d2c11}");

        public CollectionDatatypeMetadata Metadata =>
            new(Id, nameof(UnshippedDatatype), CommonValues.Version1, CommodityType.Cpu, "UnshippedDatatype.proto",
                DatatypeState.Enabled, CollectionTrigger.Periodic, Volatility.Volatile, TimeSpan.FromMinutes(1), TimeSpan.FromSeconds(1));
    }
}
