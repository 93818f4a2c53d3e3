using System;
using System.Collections.Frozen;
using System.Collections.Generic;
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
/// Provides generic behavior that is used by the specialized
/// metadata collections.
/// </summary>
internal abstract class DatatypeMetadataCollectionHelper<TMetadata>
    : IDatatypeMetadataCollection<TMetadata>, IDatatypeMetadataCollection
    where TMetadata : IDatatypeMetadata
{
    /// <summary>
    /// Frozen because both maps are filled once in the constructor and only read afterwards. This
    /// map and _datatypeIdToType always hold the same keys.
    /// </summary>
    private readonly FrozenDictionary<DatatypeId, TMetadata> _datatypeIdToMetadata;

    /// <summary>
    /// DatatypeId to type dictionary.
    /// </summary>
    public readonly FrozenDictionary<DatatypeId, Type> _datatypeIdToType;

    /// <summary>
    /// The type argument only selects the assembly to scan. Every exported type there that provides
    /// TMetadata becomes an entry, so adding a datatype class needs no registration.
    /// </summary>
    protected DatatypeMetadataCollectionHelper(Type type)
    {
        Dictionary<DatatypeId, TMetadata> datatypeIdToMetadata = [];
        Dictionary<DatatypeId, Type> datatypeIdToType = [];

        foreach (Type t in type.Assembly.GetExportedTypes().Where(t => t.IsAssignableTo(typeof(IMetadataProvider<TMetadata>))))
        {
            // Each provider is instantiated only to read its metadata, so it needs a public
            // parameterless constructor. If it throws, construction of the whole collection fails.
            TMetadata m = ((IMetadataProvider<TMetadata>)Activator.CreateInstance(t)!).Metadata;
            // Dictionary.Add throws ArgumentException when two types report the same DatatypeId,
            // so duplicates fail at construction instead of one silently replacing the other.
            datatypeIdToMetadata.Add(m.DatatypeId, m);
            datatypeIdToType.Add(m.DatatypeId, t);
        }

        _datatypeIdToMetadata = datatypeIdToMetadata.ToFrozenDictionary();
        _datatypeIdToType = datatypeIdToType.ToFrozenDictionary();
    }

    public abstract DatatypeFlavor Flavor { get; }

    public IReadOnlyDictionary<DatatypeId, TMetadata> DatatypeIdToMetadata =>
        _datatypeIdToMetadata;

    public int Count => _datatypeIdToMetadata.Count;

    /// <summary>
    /// Linear, case-insensitive scan by name, so "Abc" and "ABC" find the same entry. If two names
    /// differ only in case, which one is returned depends on enumeration order.
    /// </summary>
    public DatatypeId? GetDatatypeId(string name)
    {
        var kvp = _datatypeIdToMetadata.FirstOrDefault(
            kvp => string.Equals(kvp.Value.Name, name, StringComparison.OrdinalIgnoreCase));

        // "Default" isn't clearly defined, and since KeyValuePair is a struct,
        // it cannot be null, so we do this...
        if (!kvp.Equals(default(KeyValuePair<DatatypeId, TMetadata>)))
        {
            return kvp.Key;
        }

        return null;
    }

    public DatatypeId? GetDatatypeId(Type type)
    {
        // Types are compared by identity, so a subclass of a datatype class does not match its
        // base class's entry.
        var kvp = _datatypeIdToType.FirstOrDefault(kvp => kvp.Value == type);

        // "Default" isn't clearly defined, and since KeyValuePair is a struct,
        // it cannot be null, so we do this...
        if (!kvp.Equals(default(KeyValuePair<DatatypeId, TMetadata>)))
        {
            return kvp.Key;
        }

        return null;
    }

    /// <summary>
    /// Returns null for an unknown id instead of throwing, unlike DatatypeIdMapper.DatatypeToType.
    /// </summary>
    public Type? GetDatatypeType(DatatypeId id)
    {
        if (!_datatypeIdToType.TryGetValue(id, out var type))
        {
            return null;
        }

        return type;
    }

    public bool IsValid(DatatypeId datatypeId)
    {
        return _datatypeIdToMetadata.ContainsKey(datatypeId);
    }

    /// <summary>
    /// Goes through the same linear, case-insensitive name scan, so its cost grows with the number
    /// of datatypes.
    /// </summary>
    public bool IsValid(string name)
    {
        return GetMetadata(name) is not null;
    }

    /// <summary>
    /// For the interface metadata types used here, default(TMetadata) is null, which the vault
    /// chains with ??.
    /// </summary>
    public TMetadata? GetMetadata(DatatypeId id)
    {
        if (!_datatypeIdToMetadata.TryGetValue(id, out var result))
        {
            return default(TMetadata);
        }

        return result;
    }

    public TMetadata? GetMetadata(string name)
    {
        var kvp = _datatypeIdToMetadata.FirstOrDefault(
            kvp => string.Equals(kvp.Value.Name, name, StringComparison.OrdinalIgnoreCase));

        // "Default" isn't clearly defined, and since KeyValuePair is a struct,
        // it cannot be null, so we do this...
        if (!kvp.Equals(default(KeyValuePair<DatatypeId, TMetadata>)))
        {
            return kvp.Value;
        }

        return default(TMetadata);
    }

    public TMetadata? GetMetadata(Type type)
    {
        DatatypeId? id = GetDatatypeId(type);

        if (id is null || !_datatypeIdToMetadata.TryGetValue(id, out var result))
        {
            return default(TMetadata);
        }

        return result;
    }

    /// <summary>
    /// Throws for an unknown id, unlike the other lookups here, which return null.
    /// </summary>
    public string GetName(DatatypeId id)
    {
        if (!_datatypeIdToMetadata.TryGetValue(id, out var m))
        {
            throw new InvalidOperationException($"{id} doesn't have a name!");
        }

        return m.Name;
    }
}

/// <summary>
/// Stores metadata information for collection datatypes.
/// </summary>
internal class CollectionDatatypeMetadataCollection : DatatypeMetadataCollectionHelper<ICollectionDatatypeMetadata>
{
    public override DatatypeFlavor Flavor { get; } = DatatypeFlavor.Collection;

    /// <summary>
    /// BatteryStaticData only anchors the assembly; the collection holds every collection datatype
    /// exported alongside it.
    /// </summary>
    internal CollectionDatatypeMetadataCollection()
        : base(typeof(BatteryStaticData))
    {
        
    }
}

/// <summary>
/// Stores metadata for analysis datatypes.
/// </summary>
internal class AnalysisDatatypeMetadataCollection : DatatypeMetadataCollectionHelper<IAnalysisDatatypeMetadata>
{
    public override DatatypeFlavor Flavor { get; } = DatatypeFlavor.Analysis;

    /// <summary>
    /// BatteryAnalysis only anchors the assembly; alert providers in the same assembly are excluded
    /// because they provide a different metadata interface.
    /// </summary>
    internal AnalysisDatatypeMetadataCollection()
        : base(typeof(BatteryAnalysis))
    {

    }
}

/// <summary>
/// Stores metadata for alert datatypes.
/// </summary>
internal class AlertDatatypeMetadataCollection : DatatypeMetadataCollectionHelper<IAlertDatatypeMetadata>
{
    public override DatatypeFlavor Flavor { get; } = DatatypeFlavor.Alert;

    internal AlertDatatypeMetadataCollection()
        : base(typeof(BatteryLargeDropCapacityAlert))
    {

    }
}

/// <summary>
/// A light wrapper around the DatatypeMetadataVault used for
/// dependency injection.
/// </summary>
public class DatatypeMetadataVaultWrapper : IDatatypeMetadataVault
{
    /// <summary>
    /// Gets the Collection datatypes metadata.
    /// </summary>
    public IDatatypeMetadataCollection<ICollectionDatatypeMetadata> Collection =>
        DatatypeMetadataVault.Collection;

    /// <summary>
    /// Gets the Analysis datatypes metadata.
    /// </summary>
    public IDatatypeMetadataCollection<IAnalysisDatatypeMetadata> Analysis =>
        DatatypeMetadataVault.Analysis;

    /// <summary>
    /// Gets the Alert datatypes metadata.
    /// </summary>
    public IDatatypeMetadataCollection<IAlertDatatypeMetadata> Alert =>
        DatatypeMetadataVault.Alert;

    /// <summary>
    /// Gets the total number of all datatypes.
    /// </summary>
    public int Count => DatatypeMetadataVault.Count;

    /// <summary>
    /// Gets the DatatypeFlavor given a DatatypeId.
    /// </summary>
    public DatatypeFlavor GetDatatypeFlavor(DatatypeId id)
    {
        // Each wrapper delegates to the static vault, so all injected instances share the same
        // collections, built once.
        return DatatypeMetadataVault.GetDatatypeFlavor(id);
    }

    /// <summary>
    /// Gets the DatatypeFlavor given a DatatypeName.
    /// </summary>
    public DatatypeFlavor GetDatatypeFlavor(string name)
    {
        return DatatypeMetadataVault.GetDatatypeFlavor(name);
    }

    /// <summary>
    /// Gets the DatatypeId from the name.
    /// Returns null if the name is not a valid datatype.
    /// </summary>
    public DatatypeId? GetDatatypeId(string name)
    {
        return DatatypeMetadataVault.GetDatatypeId(name);
    }

    /// <summary>
    /// Gets the metadata given a DatatypeId.  Returns
    /// null if unknown.
    /// </summary>
    public IDatatypeMetadata? GetMetadata(DatatypeId id)
    {
        return DatatypeMetadataVault.GetMetadata(id);
    }

    /// <summary>
    /// Gets the metadata given the metadata name.
    /// Returns null if the name is unknown.
    /// </summary>
    public IDatatypeMetadata? GetMetadata(string name)
    {
        return DatatypeMetadataVault.GetMetadata(name);
    }

    /// <summary>
    /// Gets the metadata give the datatype type.
    /// Returns null if the type is unknown.
    /// </summary>
    public IDatatypeMetadata? GetMetadata(Type type)
    {
        return DatatypeMetadataVault.GetMetadata(type);
    }


    public bool IsAlertDatatype(DatatypeId id)
    {
        return DatatypeMetadataVault.IsAlertDatatype(id);
    }

    public bool IsAlertDatatype(string name)
    {
        return DatatypeMetadataVault.IsAlertDatatype(name);
    }

    public bool IsAnalysisDatatype(DatatypeId id)
    {
        return DatatypeMetadataVault.IsAnalysisDatatype(id);
    }

    public bool IsAnalysisDatatype(string name)
    {
        return DatatypeMetadataVault.IsAnalysisDatatype(name);
    }

    public bool IsCollectionDatatype(DatatypeId id)
    {
        return DatatypeMetadataVault.IsCollectionDatatype(id);
    }

    public bool IsCollectionDatatype(string name)
    {
        return DatatypeMetadataVault.IsCollectionDatatype(name);
    }

    public bool IsValid(DatatypeId id)
    {
        return DatatypeMetadataVault.IsValid(id);
    }

    public bool IsValid(string name)
    {
        return DatatypeMetadataVault.IsValid(name);
    }
}

/// <summary>
/// Exposes the Datatype Metadata collections.
/// </summary>
public static class DatatypeMetadataVault
{
    /// <summary>
    /// Gets the Collection datatypes metadata.
    /// </summary>
    public static IDatatypeMetadataCollection<ICollectionDatatypeMetadata> Collection { get; } = new CollectionDatatypeMetadataCollection();

    /// <summary>
    /// Gets the Analysis datatypes metadata.
    /// </summary>
    public static IDatatypeMetadataCollection<IAnalysisDatatypeMetadata> Analysis { get; } = new AnalysisDatatypeMetadataCollection();

    /// <summary>
    /// Gets the Alert datatypes metadata.
    /// </summary>
    public static IDatatypeMetadataCollection<IAlertDatatypeMetadata> Alert { get; } = new AlertDatatypeMetadataCollection();

    /// <summary>
    /// Gets the total number of all datatypes.
    /// </summary>
    public static int Count { get; } = Collection.Count + Analysis.Count + Alert.Count;

    /// <summary>
    /// Gets a <see cref="DatatypeId"/> given a datatype name.
    /// Returns null if the name is not recognized.
    /// </summary>
    public static DatatypeId? GetDatatypeId(string name)
    {
        // Searched in Collection, Analysis, Alert order, so a name present in more than one
        // collection resolves to the first.
        return
            Collection.GetDatatypeId(name)
            ?? Analysis.GetDatatypeId(name)
            ?? Alert.GetDatatypeId(name);
    }

    /// <summary>
    /// Gets the <see cref="IDatatypeMetadata"/> associated with 
    /// the given <see cref="DatatypeId"/>.  Returns null
    /// if the id is unknown.
    /// </summary>
    public static IDatatypeMetadata? GetMetadata(DatatypeId id)
    {
        // The casts give the ?? chain a common type, since the three collections return different
        // metadata interfaces.
        return
            (IDatatypeMetadata?)Collection.GetMetadata(id) ??
            (IDatatypeMetadata?)Analysis.GetMetadata(id) ??
            Alert.GetMetadata(id);
    }

    /// <summary>
    /// Gets the <see cref="IDatatypeMetadata"/> associated with 
    /// the given datatype name.  Returns null
    /// if the name is unknown.
    /// </summary>
    public static IDatatypeMetadata? GetMetadata(string name)
    {
        return
            (IDatatypeMetadata?)Collection.GetMetadata(name) ??
            (IDatatypeMetadata?)Analysis.GetMetadata(name) ??
            Alert.GetMetadata(name);
    }

    /// <summary>
    /// Gets the <see cref="IDatatypeMetadata"/> associated with 
    /// the given type.  Returns null
    /// if the type is unknown.
    /// </summary>
    public static IDatatypeMetadata? GetMetadata(Type type)
    {
        return
            (IDatatypeMetadata?)Collection.GetMetadata(type) ??
            (IDatatypeMetadata?)Analysis.GetMetadata(type) ??
            Alert.GetMetadata(type);
    }

    /// <summary>
    /// Returns true if the supplied <see cref="DatatypeId"/> has
    /// a corresponding datatype type.
    /// </summary>
    public static bool IsValid(DatatypeId datatypeId)
    {
        // Short-circuits: later collections are consulted only when earlier ones lack the id.
        return
            Collection.IsValid(datatypeId) ||
            Analysis.IsValid(datatypeId) ||
            Alert.IsValid(datatypeId);
    }

    /// <summary>
    /// Returns true if the supplied name denotes a specific
    /// named datatype.
    /// </summary>
    public static bool IsValid(string name)
    {
        return
            Collection.IsValid(name) ||
            Analysis.IsValid(name) ||
            Alert.IsValid(name);
    }

    /// <summary>
    /// Returns true if the supplied <see cref="DatatypeId"/> has
    /// a corresponding collection datatype type.
    /// </summary>
    public static bool IsCollectionDatatype(DatatypeId id)
    {
        return Collection.IsValid(id);
    }

    /// <summary>
    /// Returns true if the supplied <see cref="DatatypeId"/> has
    /// a corresponding analysis datatype type.
    /// </summary>
    public static bool IsAnalysisDatatype(DatatypeId id)
    {
        return Analysis.IsValid(id);
    }

    /// <summary>
    /// Returns true if the supplied <see cref="DatatypeId"/> has
    /// a corresponding alert datatype type.
    /// </summary>
    public static bool IsAlertDatatype(DatatypeId id)
    {
        return Alert.IsValid(id);
    }

    /// <summary>
    /// Returns true if the supplied name denotes a collection datatype.
    /// </summary>
    public static bool IsCollectionDatatype(string name)
    {
        return Collection.IsValid(name);
    }

    /// <summary>
    /// Returns true if the supplied name denotes an analysis datatype.
    /// </summary>
    public static bool IsAnalysisDatatype(string name)
    {
        return Analysis.IsValid(name);
    }

    /// <summary>
    /// Returns true if the supplied name denotes an alert datatype.
    /// </summary>
    public static bool IsAlertDatatype(string name)
    {
        return Alert.IsValid(name);
    }

    /// <summary>
    /// Given a <see cref="DatatypeId"/>, gets the flavor of Datatype it 
    /// refers to (Collection, Analysis, Alert or None).
    /// </summary>
    public static DatatypeFlavor GetDatatypeFlavor(DatatypeId id)
    {
        // The flavor comes from the metadata's interfaces, not from which collection held it; the
        // switch below sets the precedence.
        var m = GetMetadata(id);

        return GetDatatypeFlavor(m);
    }

    /// <summary>
    /// Given a datatype name, gets the flavor of Datatype it 
    /// refers to (Collection, Analysis, Alert or None).
    /// </summary>
    public static DatatypeFlavor GetDatatypeFlavor(string name)
    {
        var m = GetMetadata(name);

        return GetDatatypeFlavor(m);
    }

    private static DatatypeFlavor GetDatatypeFlavor(IDatatypeMetadata? m)
    {
        // Arms are tested in order, so metadata implementing several flavor interfaces gets the
        // first matching flavor. Null, from an unknown id or name, falls through to None.
        return m switch
        {
            ICollectionDatatypeMetadata => DatatypeFlavor.Collection,
            IAnalysisDatatypeMetadata => DatatypeFlavor.Analysis,
            IAlertDatatypeMetadata => DatatypeFlavor.Alert,
            _ => DatatypeFlavor.None,
        };
    }
}
