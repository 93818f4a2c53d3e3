using Google.Protobuf;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.Tests.Datatypes;

public class DatatypeMetadataTests
{
    /// <summary>
    /// The transmitter maps each datatype id to its type the way this test finds them: the exported
    /// metadata providers of the datatype assemblies, created and asked for their metadata, all in
    /// one dictionary (a shared id breaks it). Building the metadata needs the datatype's .proto
    /// among its assembly's resources, declaring the message.
    /// </summary>
    [Fact]
    public void EveryDatatypeHasMetadataWithItsOwnIdAndItsProtoResource()
    {
        var failures = new List<string>();
        var ids = new Dictionary<string, Type>();
        var types = new[] { typeof(Torritix.TechHub.Datatypes.SleepStudyData), typeof(Torritix.TechHub.TransmissionDatatypes.FileUpload) }
            .SelectMany(t => t.Assembly.GetExportedTypes())
            .Where(t => t.IsAssignableTo(typeof(IMetadataProvider<CollectionDatatypeMetadata>)))
            .ToList();
        Assert.Contains(typeof(Torritix.TechHub.TransmissionDatatypes.PlatinumEvent), types);
        Assert.Contains(typeof(Torritix.TechHub.Datatypes.WiFiConnectEvent), types);

        foreach (var type in types)
        {
            try
            {
                var datatype = Activator.CreateInstance(type)!;
                var metadata = ((IMetadataProvider<IDatatypeMetadata>)datatype).Metadata;
                if (ids.TryGetValue(metadata.DatatypeId.ToString(), out var other))
                {
                    failures.Add($"{type} and {other} share the id {metadata.DatatypeId}");
                }

                ids[metadata.DatatypeId.ToString()] = type;
                if (Type.GetType(metadata.TypeName) != type)
                {
                    failures.Add($"{type}: its metadata names the type {metadata.TypeName}");
                }

                if (datatype is not IMessage || metadata.DefinitionFileName == null)
                {
                    failures.Add($"{type}: not a message with a definition file");
                }
            }
            catch (Exception ex)
            {
                failures.Add($"{type}: {ex.GetBaseException().Message}");
            }
        }

        Assert.Empty(failures);
    }
}
