namespace Torritix.TechHub.Common;

using System;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

/// <summary>
/// Allows client to query without generic argument for this interface.
/// </summary>
public interface IDatatypeMetadataCollection
{
    /// <summary>
    /// Gets the datatypeflavor of this datatypemetadata instance.
    /// </summary>
    DatatypeFlavor Flavor { get; }

    /// <summary>
    /// Gets the count - the number of metadata items represented by this interface.
    /// </summary>
    int Count { get; }

    /// <summary>
    /// Returns the datatype ID for this datatype.
    /// </summary>
    /// <param name="name">Name for which to query.</param>
    /// <returns>DatatypeId for the name.</returns>
    /// <exception cref="InvalidOperationException">If the requested name is not supported.</exception>
    DatatypeId GetDatatypeId(string name);

    /// <summary>
    /// Returns the datatype ID for this datatype.
    /// </summary>
    /// <param name="type">Type of the datatype for which to query.</param>
    /// <returns>DatatypeId for the type.</returns>
    /// <exception cref="InvalidOperationException">If the requested type is not supported.</exception>
    DatatypeId GetDatatypeId(Type type);

    /// <summary>
    /// Returns the name for this datatype.
    /// </summary>
    /// <param name="id">DatatypeId for which to query.</param>
    /// <returns>Name for the DatatypeId.</returns>
    /// <exception cref="InvalidOperationException">If the requested ID is not supported.</exception>
    string GetName(DatatypeId id);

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
}
