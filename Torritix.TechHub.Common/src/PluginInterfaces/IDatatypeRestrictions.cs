namespace Torritix.TechHub.Common.PluginInterfaces;

using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Common.Utilities;

/// <summary>
/// A service that tells us whether a datatype can collect data or not.
/// </summary>
/// <remarks>
/// Profiles can be enabled/disabled on demand outside of the individual clients' knowledge.
/// Clients need to check whether their services are currently enabled before they try to collect data.
/// </remarks>
public interface IDatatypeRestrictions
{
    /// <summary>
    /// Returns the current datatype restrictions state.
    /// </summary>
    /// <param name="ct">Cancellation Token.</param>
    /// <returns>Current datatype restrictions state.</returns>
    Task<DatatypeRestrictions> GetCurrentDatatypeRestrictionsAsync(CancellationToken ct);
}
