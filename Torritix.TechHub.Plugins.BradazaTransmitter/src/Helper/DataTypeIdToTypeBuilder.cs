/*
 * Builds, once and on first use, a read-only map from each datatype's GUID to its CLR type. For
 * each of four reference protobuf types it scans the public types of that type's assembly and
 * keeps those implementing IMetadataProvider for the matching metadata kind. It creates an
 * instance of each to read its DatatypeId, then merges the results.
 */
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.TransmissionDatatypes;
using Google.Protobuf;
using System.Reflection;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Plugins.Helper;
internal class DataTypeIdToTypeBuilder
{
    /// <summary>
    /// Lazy's default mode runs this factory once even under concurrent access. ToDictionary throws
    /// if a GUID appears twice, whether within one scan or across scans.
    /// </summary>
    private static readonly Lazy<Dictionary<Guid, Type>> _dataTypeIdToTypeCollection =
    new(() => LoadDataTypes(GetAllDatatypes<BatteryLargeDropCapacityAlert, AlertDatatypeMetadata>())
                .Concat(LoadDataTypes(GetAllDatatypes<PlatinumEvent, CollectionDatatypeMetadata>()))
                .Concat(LoadDataTypes(GetAllDatatypes<CpuAnalysis, AnalysisDatatypeMetadata>()))
                .Concat(LoadDataTypes(GetAllDatatypes<AmdGraphicStaticInfo, CollectionDatatypeMetadata>()))
                .ToDictionary(x => x.Key, x => x.Value)
    );

    public static IReadOnlyDictionary<Guid, Type> DataTypeIdToTypeCollection => _dataTypeIdToTypeCollection.Value;
    /// <summary>
    /// A type whose metadata has a null DatatypeId makes .Value throw.
    /// </summary>
    private static Dictionary<Guid, Type> LoadDataTypes(IEnumerable<Type> allDataType) => allDataType.ToDictionary(t => GetMetadata(t).DatatypeId!.Value, t => t);
    private static IEnumerable<Type> GetAllDatatypes<TReferenceDatatype,TMetadata>() where TReferenceDatatype : class, IMessage<TReferenceDatatype>, new() where TMetadata : class, IDatatypeMetadata
    {
        return Assembly.GetAssembly(typeof(TReferenceDatatype))!.GetExportedTypes().Where(type => type.IsAssignableTo(typeof(IMetadataProvider<TMetadata>)));
    }

    /// <summary>
    /// Each matching type needs a public parameterless constructor, since
    /// Activator.CreateInstance(Type) calls it.
    /// </summary>
    private static IDatatypeMetadata GetMetadata(Type type) => ((IMetadataProvider<IDatatypeMetadata>)Activator.CreateInstance(type)!).Metadata;
}
