namespace Torritix.TechHub.Common.PluginInterfaces;

using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

/// <summary>
/// Interface that state data store provides.
/// </summary>
public interface IDatatypeStatePersistence
{
    /// <summary>
    /// Insert record if not found with the given state for this datatype.
    /// </summary>
    /// <param name="datatypeId">DatatypeId.</param>
    /// <param name="name">Datatype name.</param>
    /// <param name="version">Datatype version.</param>
    /// <param name="datatypeState">State.</param>
    /// <param name="cancellationToken">Gets notification to stop the async operation.</param>
    /// <returns>Task representing completion.</returns>
    Task SaveIfNotFoundDatatypeStateAsync(DatatypeId datatypeId, string name, System.Version version, DatatypeState datatypeState, CancellationToken cancellationToken);

    /// <summary>
    /// Persist the given state for this datatype.
    /// </summary>
    /// <param name="datatypeId">DatatypeId.</param>
    /// <param name="datatypeState">State.</param>
    /// <param name="cancellationToken">Gets notification to stop the async operation.</param>
    /// <returns>Task with status.</returns>
    Task<bool> UpdateDatatypeStateAsync(DatatypeId datatypeId, DatatypeState datatypeState, CancellationToken cancellationToken);

    /// <summary>
    /// Load datatype state by querying persistance.
    /// </summary>
    /// <param name="datatypeId">DatatypeId.</param>
    /// <param name="cancellationToken">Gets notification to stop the async operation.</param>
    /// <returns>Datatype state.</returns>
    Task<DatatypeState> LoadDatatypeStateAsync(DatatypeId datatypeId, CancellationToken cancellationToken);
}
