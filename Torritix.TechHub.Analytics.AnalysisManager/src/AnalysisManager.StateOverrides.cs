/*
 * Loads each datatype's persisted state into memory and applies configuration profiles on top of
 * those states. LoadDatatypeStatesAsync reads every analyzer's stored state through the analytics
 * data manager, falling back to the metadata default. It fills _datatypeStates under a
 * per-datatype lock and raises DatatypeStateChanged. ApplyConfigurationProfiles resets in-memory
 * states to defaults, lets profiles overwrite them, then pushes each result through
 * SetDatatypeStateInternalAsync. Both methods do their work once, guarded by the _loadedStates and
 * _profilesApplied flags, and log per-datatype failures instead of stopping.
 */
using System.Diagnostics;
using Torritix.Client.Framework.Abstractions.Client.Identifiers;
using Torritix.Client.Framework.Common.Annotations;
using Torritix.TechHub.Analytics.Interfaces;
using Torritix.TechHub.AnalyticsServer.Common;
using Torritix.TechHub.Common.Attributes;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Common.PluginInterfaces.Analytics;
using Torritix.TechHub.Common.Utilities;
using Torritix.TechHub.Common.Utilities.Extensions;
using Torritix.TechHub.DataManager.Interfaces;
using Torritix.TechHub.Instrumentation;
using Torritix.TechHub.Instrumentation.Interfaces;
using Torritix.TechHub.Metadata.Interfaces;
using Torritix.TechHub.Platform.Common.Utilities;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Exceptions;
using Torritix.TechHub.Sdk.Common.Extensions;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common.Utilities.BaseClasses;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.FileSystem;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using Microsoft.Win32;

namespace Torritix.TechHub.Analytics.AnalysisManager;

public partial class AnalysisManager
{
    /// <inheritdoc/>
    public override async Task ApplyConfigurationProfiles(CancellationToken ct = default)
    {
        // Every exception, including a timeout or cancellation while waiting for the lock, is
        // logged and swallowed, so callers never see a failure.
        try
        {
            using var dispose = await _profilesSync.SpinAsync(TimeSpan.FromMinutes(5), ct); // ensure only 1 thread executes this code at a time
            if (_profilesApplied == false)
            {
                var datatypeToStateCollection = await UpdateStatesInMemoryToAllDefaultsAsync(ct).ConfigureAwait(false);
                await ApplyProfilesToStatesAsync(datatypeToStateCollection, ct).ConfigureAwait(false);

                foreach (var (id, (state, client, pInfo)) in datatypeToStateCollection)
                {
                    var prefix = client.IsDefault() ? "Default" : client.ToString();
                    prefix += " Configuration Profile:";
                    var name = pInfo.Name;
                    try
                    {
                        // Entries whose client is the default one are written with the System
                        // role, and all others with the User role.
                        await SetDatatypeStateInternalAsync(id, state, client.IsDefault() ? UserRole.System : UserRole.User, ct).ConfigureAwait(false);

                        _log.Info($"{prefix} the {name} datatype was set to {state}");
                    }
                    catch (Exception e)
                    {
                        _log.Error(e, $"{prefix} setting the {name} datatype state to {state}");
                    }
                }
            }

            // This line is reached only when no earlier step threw. A failure in the default reset
            // or the profile step leaves the flag false, so the next call retries, while
            // per-datatype set failures do not stop it being set.
            _profilesApplied = true;
        }
        catch (Exception e)
        {
            _log.Error(e, "Applying Configuration Profiles");
        }
    }

    /// <inheritdoc/>
    protected override async Task LoadDatatypeStatesAsync(CancellationToken ct = default)
    {
        if (_loadedStates)
        {
            return;
        }

        ValidateDataManagerDependency();

        if (!AvailableDatatypeMetadata.Any())
        {
            throw new PluginNotReadyException("The analyzers have not been initialized yet");
        }

        foreach (var metadata in AvailableDatatypeMetadata)
        {
            try
            {
                var state = await _analyticsDm.LoadDatatypeStateAsync(metadata.DatatypeId, ct);

                // A value outside the DatatypeState enum is replaced by the metadata default, and
                // SaveIfNotFoundDatatypeStateAsync is asked to store that default.
                if (EnumValidator.IsValid(state) == false)
                {
                    await _analyticsDm.SaveIfNotFoundDatatypeStateAsync(metadata.DatatypeId, metadata.Name, metadata.Version, metadata.DefaultState, ct);
                    state = metadata.DefaultState;
                }
                using (var dispose = await _datatypeStatesAccess.AcquireAsync(metadata.DatatypeId, ct))
                {
                    _datatypeStates[metadata.DatatypeId] = state;
                }

                if (DatatypeStateChanged is not null)
                {
                    // Listeners see every loaded datatype as a change from Undefined, even when
                    // the loaded state equals the default.
                    await DatatypeStateChanged.SafeInvokeAsync(this, new DatatypeStateChangedEventArgs(metadata.DatatypeId, DatatypeState.Undefined, state));
                }
                _log.Trace(metadata.DatatypeId, $"{nameof(LoadDatatypeStatesAsync)}: added with state {state}!");
            }
            catch (Exception e)
            {
                const string msg = "Failed to load the datatype state.";
                _log.Error(metadata.DatatypeId, msg).Debug(metadata.DatatypeId, e, msg);
            }
        }
        // This is set even when some datatypes failed to load, so those are not retried. The
        // earlier throw for empty metadata leaves it false.
        _loadedStates = true;
    }
}
