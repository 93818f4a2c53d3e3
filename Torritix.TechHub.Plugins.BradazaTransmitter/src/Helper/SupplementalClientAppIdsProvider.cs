/*
 * Returns the client app IDs that have custom app configuration profiles by asking an
 * IConfigurationRequestHandler. Cancellation, a null result and every exception all end as an
 * empty set, so callers get neither null nor a thrown error.
 */
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.Orchestrator;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Threading;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;

namespace Torritix.TechHub.Plugins.Helper;

#pragma warning disable CS1591, CS0169

internal interface ISupplementalClientAppIdsProvider
{
    Task<HashSet<ClientAppId>> GetClientsWithCustomAppConfigProfilesAsync(CancellationToken cancellationToken = default);
}

[ExcludeFromCodeCoverage(Justification = "Not testable")]
internal class SupplementalClientAppIdsProvider : ISupplementalClientAppIdsProvider
{
    private readonly IConfigurationRequestHandler _configurationRequestHandler;
    private readonly IDtpLog _dtpLog;

    /// <summary>
    /// No arguments are checked here. A null handler would throw at the request, which the catch
    /// turns into an empty set.
    /// </summary>
    internal SupplementalClientAppIdsProvider(IConfigurationRequestHandler configurationRequestHandler, IDtpLog dtpLog)
    {
        _configurationRequestHandler = configurationRequestHandler;
        _dtpLog = dtpLog;
    }

    public async Task<HashSet<ClientAppId>> GetClientsWithCustomAppConfigProfilesAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            // Cancellation is checked only before the request. A cancellation during the await
            // surfaces as an exception and is caught below, also yielding an empty set.
            if (cancellationToken.IsCancellationRequested)
            {
                _dtpLog.Warning("Operation was canceled before requesting ClientAppIds with custom app profiles. Using empty collection.");
                return new HashSet<ClientAppId>();
            }

            // ConfigureAwait(false) avoids resuming on the caller's context, and a null reply
            // becomes an empty set.
            return (await _configurationRequestHandler.GetClientsWithCustomAppConfigProfilesAsync(cancellationToken).ConfigureAwait(false)) ?? new HashSet<ClientAppId>();
        }
        catch (Exception ex)
        {
            // Only the exception message is logged, not its stack trace.
            _dtpLog.Error($"{nameof(OTPHelper)}: {nameof(GetClientsWithCustomAppConfigProfilesAsync)}. Failed to get ClientAppIds which have custom app profiles applied. {ex?.Message}");
            return new HashSet<ClientAppId>();
        }
    }
}
