namespace Torritix.TechHub.Common;

using System;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

/// <summary>
/// Interface for querying both datatype metadata.
/// </summary>
public interface IDatatypeMetadataVault
{
    /// <summary>
    /// Gets a collection of collection datatype metadata objects.
    /// </summary>
    public IDatatypeMetadataCollection<ICollectionDatatypeMetadata> Collection { get; }

    /// <summary>
    /// Gets a collection of analysis datatype metadata objects.
    /// </summary>
    public IDatatypeMetadataCollection<IAnalysisDatatypeMetadata> Analysis { get; }

    /// <summary>
    /// Gets a collection of alert datatype metadata objects.
    /// </summary>
    public IDatatypeMetadataCollection<IAlertDatatypeMetadata> Alert { get; }

    /// <summary>
    /// Gets count - the total count of records across collection, analysis, and alert.
    /// </summary>
    public int Count { get; }

    /// <summary>
    /// Returns the datatype ID for this datatype.
    /// </summary>
    /// <param name="name">Name for which to query.</param>
    /// <returns>DatatypeId for the name.</returns>
    /// <exception cref="InvalidOperationException">If the requested name is not supported.</exception>
    DatatypeId GetDatatypeId(string name);

    /// <summary>
    /// Returns the IDatatypeMetadata based on the given DatatypeId, either from Collection or Analysis or Alert.
    /// </summary>
    /// <param name="id">DatatypeId for which to query.</param>
    /// <returns>IDatatypeMetadata represented by the given DatatypeId.</returns>
    IDatatypeMetadata GetMetadata(DatatypeId id);

    /// <summary>
    /// Returns the IDatatypeMetadata based on the given name, either from Collection or Analysis or Alert.
    /// </summary>
    /// <param name="name">Name for which to query.</param>
    /// <returns>IDatatypeMetadata represented by the given name.</returns>
    /// <exception cref="InvalidOperationException">If the requested name is not supported.</exception>
    IDatatypeMetadata GetMetadata(string name);

    /// <summary>
    /// Returns the IDatatypeMetadata based on the given Type, either from Collection or Analysis or Alert.
    /// </summary>
    /// <param name="type">Type for which to query.</param>
    /// <returns>IDatatypeMetadata represented by the given Type.</returns>
    /// <exception cref="InvalidOperationException">If the requested Type is not supported.</exception>
    IDatatypeMetadata GetMetadata(Type type);

    /// <summary>
    /// Returns whether the given DatatypeId is represented by this interface.
    /// </summary>
    /// <param name="datatypeId">Datatypeid.</param>
    /// <returns>Whether the given DatatypeId is represented by this interface.</returns>
    bool IsValid(DatatypeId datatypeId);

    /// <summary>
    /// Returns whether the given name is represented by this interface.
    /// </summary>
    /// <param name="name">Name of the datatype whose information to query.</param>
    /// <returns>Whether the given name is represented by this interface.</returns>
    bool IsValid(string name);

    /// <summary>
    /// Returns whether the DatatypeId belongs to a collection datatype.
    /// </summary>
    /// <param name="id">DatatypeId for which to query.</param>
    /// <returns>True if DatatypeId is a collection datatype.</returns>
    bool IsCollectionDatatype(DatatypeId id);

    /// <summary>
    /// Returns whether the DatatypeId belongs to an analysis datatype.
    /// </summary>
    /// <param name="id">DatatypeId for which to query.</param>
    /// <returns>True if DatatypeId is an analysis datatype.</returns>
    bool IsAnalysisDatatype(DatatypeId id);

    /// <summary>
    /// Returns whether the DatatypeId belongs to an alert datatype.
    /// </summary>
    /// <param name="id">DatatypeId for which to query.</param>
    /// <returns>True if DatatypeId is an alert datatype.</returns>
    bool IsAlertDatatype(DatatypeId id);

    /// <summary>
    /// Returns whether the given name belongs to a collection datatype.
    /// </summary>
    /// <param name="name">Name for which to query.</param>
    /// <returns>True if name is a collection datatype.</returns>
    bool IsCollectionDatatype(string name);

    /// <summary>
    /// Returns whether the given name belongs to an analysis datatype.
    /// </summary>
    /// <param name="name">Name for which to query.</param>
    /// <returns>True if name is an analysis datatype.</returns>
    bool IsAnalysisDatatype(string name);

    /// <summary>
    /// Returns whether the given name belongs to an alert datatype.
    /// </summary>
    /// <param name="name">Name for which to query.</param>
    /// <returns>True if name is an alert datatype.</returns>
    bool IsAlertDatatype(string name);

    /// <summary>
    /// Returns the datatype flavor associated with the given DatatypeId.
    /// </summary>
    /// <param name="id">DatatypeId for which to query.</param>
    /// <returns>DatatypeFlavor for the given datatypeId.</returns>
    /// <exception cref="InvalidOperationException">If the requested name is not supported.</exception>
    DatatypeFlavor GetDatatypeFlavor(DatatypeId id);

    /// <summary>
    /// Returns the datatype flavor associated with the given name.
    /// </summary>
    /// <param name="name">Name for which to query.</param>
    /// <returns>DatatypeFlavor for the given name.</returns>
    /// <exception cref="InvalidOperationException">If the requested name is not supported.</exception>
    DatatypeFlavor GetDatatypeFlavor(string name);
}
