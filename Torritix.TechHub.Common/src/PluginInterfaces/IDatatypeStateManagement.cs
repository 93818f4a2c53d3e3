namespace Torritix.TechHub.Common.PluginInterfaces;

using System;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Metadata;

/// <summary>
/// Techhub state server's interface.
/// </summary>
public interface IDatatypeStateManagement
{
    /// <summary>
    /// Change datatype state.
    /// </summary>
    /// <param name="datatypeId">Datatype Id.</param>
    /// <param name="state">New datatype state requested.</param>
    /// <param name="role">role of the client who made the request.</param>
    /// <param name="ct">Gets notification to stop the async operation.</param>
    /// <returns>Task representing completion.</returns>
    Task SetDatatypeStateAsync(DatatypeId datatypeId, DatatypeState state, UserRole role, CancellationToken ct);

    /// <summary>
    /// Get datatype state.
    /// </summary>
    /// <param name="datatypeId">DatatypeId.</param>
    /// <param name="ct">Gets notification to stop the async operation.</param>
    /// <returns>Task with status.</returns>
    Task<DatatypeState> GetDatatypeStateAsync(DatatypeId datatypeId, CancellationToken ct);

    /// <summary>
    /// Event to notify subscribers when a datatype's state changes.
    /// </summary>
    event EventHandler<DatatypeStateChangedEventArgs> DatatypeStateChanged;
}
