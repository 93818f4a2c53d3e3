using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using Torritix.TechHub.AnalyticsDatatypes;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

namespace Torritix.TechHub.Common;

/// <summary>
/// Provides static mapping functions to and from <see cref="DatatypeId"/>
/// and <see cref="IDatatypeMetadata"/>.
/// </summary>
public static class DatatypeIdMapper
{
    /// <summary>
    /// Matches any exported type assignable to the provider interface. Each match must have a
    /// public parameterless constructor, because _knownTypes instantiates it.
    /// </summary>
    private static bool IsCollectionDatatype(Type t) =>
        t.IsAssignableTo(typeof(IMetadataProvider<ICollectionDatatypeMetadata>));

    /// <summary>
    /// Gets all public collection datatype classes from 
    /// the Torritix.TechHub.Datatypes assembly.
    /// </summary>
    public static IEnumerable<Type> GetCollectionDatatypes() =>
        typeof(BatteryStaticData).Assembly
                                 .GetExportedTypes()
                                 .Where(t => IsCollectionDatatype(t));

    /// <summary>
    /// Both analysis and alert providers count, so one scan of that assembly feeds _knownTypes. A
    /// type implementing both interfaces still appears once, because Where yields each type at most
    /// once.
    /// </summary>
    private static bool IsAnalyticsDatatype(Type t) =>
        t.IsAssignableTo(typeof(IMetadataProvider<IAnalysisDatatypeMetadata>)) ||
        t.IsAssignableTo(typeof(IMetadataProvider<IAlertDatatypeMetadata>));

    /// <summary>
    /// Gets all public Analytics datatype classes from 
    /// the Torritix.TechHub.AnalyticsDatatypes assembly.
    /// </summary>
    private static IEnumerable<Type> GetAnalyticsDatatypes() =>
        typeof(BatteryAnalysis).Assembly
                               .GetExportedTypes()
                               .Where(t => IsAnalyticsDatatype(t));

    /// <summary>
    /// Gets the DatatypeId from the instance of a type.
    /// </summary>
    public static DatatypeId GetDatatypeId(Type t) =>
        ((IMetadataProvider<IDatatypeMetadata>)Activator.CreateInstance(t)!)!.Metadata.DatatypeId;

    private static bool IsAnalysisDatatype(Type t) =>
        t.IsAssignableTo(typeof(IMetadataProvider<IAnalysisDatatypeMetadata>));

    /// <summary>
    /// Gets all public Analysis datatype classes from 
    /// the Torritix.TechHub.AnalyticsDatatypes assembly.
    /// </summary>
    public static IEnumerable<Type> GetAnalysisDatatypes() =>
        typeof(BatteryAnalysis).Assembly
                               .GetExportedTypes()
                               .Where(t => IsAnalysisDatatype(t));

    private static bool IsAlertDatatype(Type t) =>
        t.IsAssignableTo(typeof(IMetadataProvider<IAlertDatatypeMetadata>));

    /// <summary>
    /// Gets all public Alert datatype classes from 
    /// the Torritix.TechHub.AnalyticsDatatypes assembly.
    /// </summary>
    public static IEnumerable<Type> GetAlertDatatypes() =>
        typeof(SystemModelChangeAlert).Assembly
                                      .GetExportedTypes()
                                      .Where(t => IsAlertDatatype(t));

    /// <summary>
    /// Gets the Type related to the DatatypeId, throwing
    /// if the type is not found.
    /// </summary>
    /// <exception cref="KeyNotFoundException"></exception>
    public static Type DatatypeToType(DatatypeId id)
    {
        // Unlike the vault lookups, which return null, an unknown id here is treated as a
        // programming error and throws.
        if (!_knownTypes.TryGetValue(id, out var t))
        {
            // We expect every kind of datatype to exist in the
            // dictionary.  If it doesn't, this seems to be 
            // an exceptional case.
            throw new KeyNotFoundException($"Cannot find Datatype identified by {id}");
        }

        return t;
    }

    /// <summary>
    /// Built once, when this class is first used, from one instance of every datatype. ToDictionary
    /// throws on a DatatypeId repeated across either assembly. Any failure here surfaces as a
    /// TypeInitializationException on every later call.
    /// </summary>
    private static readonly Dictionary<DatatypeId, Type> _knownTypes =
        GetCollectionDatatypes()
            .Concat(GetAnalyticsDatatypes())
            .ToDictionary(t => GetDatatypeId(t), t => t);
}
