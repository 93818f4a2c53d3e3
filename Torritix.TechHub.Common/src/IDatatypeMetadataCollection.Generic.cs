namespace Torritix.TechHub.Common;

using System;
using System.Collections.Generic;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

/// <summary>
/// Interface representing access to all IDatatypeMetadata from the datatype plugins.
/// </summary>
/// <typeparam name="T">Type of the IDatatypeMetadata for which the collection will be generated.</typeparam>
public interface IDatatypeMetadataCollection<T> : IDatatypeMetadataCollection
    where T : IDatatypeMetadata
{
    /// <summary>
    /// Gets mapping of IDatatypeId to IDatatypeMetadata.
    /// </summary>
    public IReadOnlyDictionary<DatatypeId, T> DatatypeIdToMetadata { get; }

    /// <summary>
    /// Returns the IDatatypeMetadata based on the given datatypeId.
    /// </summary>
    /// <param name="id">DatatypeId for which to query.</param>
    /// <returns>IDatatypeMetadata represented by the given DatatypeId.</returns>
    T GetMetadata(DatatypeId id);

    /// <summary>
    /// Returns the IDatatypeMetadata based on the given name.
    /// </summary>
    /// <param name="name">Name for which to query.</param>
    /// <returns>IDatatypeMetadata represented by the given name.</returns>
    /// <exception cref="InvalidOperationException">If the requested name is not supported.</exception>
    T GetMetadata(string name);

    /// <summary>
    /// Returns the IDatatypeMetadata based on the given Type.
    /// </summary>
    /// <param name="type">Type for which to query.</param>
    /// <returns>IDatatypeMetadata represented by the given Type.</returns>
    /// <exception cref="InvalidOperationException">If the requested Type is not supported.</exception>
    T GetMetadata(Type type);

    /// <summary>
    /// Returns the class type of the metadata represented by the given datatype ID.
    /// </summary>
    /// <param name="id">Datatype ID corresponding to the desired datatype type.</param>
    /// <returns>Type of the metadata class.</returns>
    /// <exception cref="InvalidOperationException">If the requested ID is not supported.</exception>
    Type GetDatatypeType(DatatypeId id);
}
