namespace Torritix.TechHub.Analytics.AnalysisManager;

using System.Collections.Concurrent;
using System.Security.Claims;
using System.Security.Principal;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.Client.Framework.Interfaces;
using Torritix.TechHub.Analytics.AnalyticsServer;
using Torritix.TechHub.Analytics.AnalyticsServer.Dm;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.PluginInterfaces.Rules;
using Torritix.TechHub.Common.PluginInterfaces.Rules.Base;
using Torritix.TechHub.Configuration;
using Torritix.TechHub.DataManager.Interfaces.Security;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Metadata;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Sdk.Common.Extensions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.TechHub.Server;

/// <summary>
/// Represents a <see cref="BaseAnalyticsManager{IAnalyzer, MetadataModel}" /> wrapper around the actual
/// <see cref="IAnalyzer" /> plugin implementation.
/// </summary>
public partial class AnalysisManager : BaseAnalyticsManager<IAnalyzer, IAnalysisDatatypeMetadata>, IAnalysisManager
{
    /// <summary>
    /// A safer helper method that allows setting a datatype's state and handling agent/admin roles
    /// correctly.
    /// </summary>
    /// <remarks>
    /// This method performs the actual state set logic.
    /// </remarks>
    /// <param name="datatypeId">The fully qualified id of the <see cref="Datatype"/> to enable or disable. DtpException
    /// thrown if the datatype is not loaded and registered.</param>
    /// <param name="state">The new state to be set on the datatype.</param>
    /// <param name="role">Used to control whether calling agents may explicitly enable/disable the specified datatype or not.</param>
    /// <param name="ct">An optional <see cref="CancellationToken"/> to cooperatively
    /// cancel asynchronous operations.</param>
    private async Task SetDatatypeStateInternalAsync(
        DatatypeId datatypeId,
        DatatypeState state,
        UserRole role,
        CancellationToken ct = default)
    {
        // Metadata is only set once collectors start, so earlier calls are rejected.
        if (AvailableDatatypeMetadata == null)
        {
            throw new DtpException(
                "Cannot call SetDatatypeStateAsync before the collectors have been started.");
        }

        // Serialize state change for the given datatype
        using var _ = await _datatypeStatesAccess.AcquireAsync(datatypeId, ct);

        // Read inside the lock, so the previous state passed to listeners cannot be altered by a
        // concurrent call for the same type.
        if (!_datatypeStates.TryGetValue(datatypeId, out var currentState))
        {
            throw new KeyNotFoundException(
                $"Unknown datatype {datatypeId} - it may not have been discovered yet");
        }

        // Any change into or out of Disabled needs an admin, so a non-admin may only move between
        // other states, and only on a type that is not already disabled.
        if (currentState == DatatypeState.Disabled || state == DatatypeState.Disabled)
        {
            if (role != UserRole.Admin)
            {
                throw new ConfigurationException(
                    $"A caller with role {role} cannot change a datatype from/to {DatatypeState.Disabled}");
            }
        }

        // Only admin state changes are persisted
        if (role == UserRole.Admin)
        {
            try
            {
                // Persisting comes before the in-memory update below, so a failed or rejected
                // write throws and leaves the cached state and listeners untouched.
                var updated = await ((IDatatypeStatePersistence)_analyticsDm).UpdateDatatypeStateAsync(datatypeId, state, ct);
                if (!updated)
                {
                    throw new DtpException("The admin state change was not persisted to the DB");
                }
            }
            catch (Exception ex)
            {
                // This also catches the rejected-write exception above and a failed cast of the
                // persistence object, logs it, and rethrows the original.
                _log.Error(ex, "Failed to persist admin state change");
                throw;
            }
        }

        // Reached for non-admin callers too, whose changes live only in memory and are not saved
        // to the database.
        _datatypeStates[datatypeId] = state;
        if (DatatypeStateChanged != null)
        {
            // Raised while the per-datatype lock is still held, so listeners see changes to one
            // type in order. The event also fires when the new state equals the old one.
            await DatatypeStateChanged.SafeInvokeAsync(
                this, new DatatypeStateChangedEventArgs(datatypeId, currentState, state));
        }
    }
}
