/*
 * Drives configuration profile state on behalf of one client app: it activates profiles that list
 * the app, and it disables profiles once none of their associated apps are still registered. Both
 * operations first load every profile through LoadConfigurationProfilesAsync and filter by the
 * app's id. Each matching profile's new state is then written through the profile store, and the
 * caller's callback is awaited only after that write succeeds. Activation stops at the first
 * failed write, while disabling carries on past failures and rethrows the collected exceptions at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Common.Utilities.Helpers;

public class ConfigurationProfileRequestHandlerHelper
  : DebugExProperty
{
  private readonly IDtpLog                    _log;
  private readonly IConfigurationProfilePersistence    _profileStore;
  private readonly IRegistrationSupport       _registrationSupport;

  /// <summary>
  /// Takes both dependencies from one owner object; if the owner lacks either interface, the
  /// as-cast yields null and the other constructor's null check throws ArgumentNullException.
  /// </summary>
  public ConfigurationProfileRequestHandlerHelper(object  owner,
                                                  IDtpLog log)
  : this((owner as IConfigurationProfilePersistence),
         (owner as IRegistrationSupport),
         log)
  { }

  public ConfigurationProfileRequestHandlerHelper(IConfigurationProfilePersistence profileStore,
                                                  IRegistrationSupport       registration,
                                                  IDtpLog                    log)
  : base(log)
  {
    ArgumentNullException.ThrowIfNull(profileStore,
                                      nameof(profileStore));

    ArgumentNullException.ThrowIfNull(registration,
                                      nameof(registration));

    _profileStore        = profileStore;
    _registrationSupport = registration;

    _log                 = log;
  }

  /// <summary>
  /// Enables each profile that lists clientAppId and is not already Enabled, awaiting
  /// onProfileActivated once for each profile actually switched. A null or empty profile list
  /// returns without doing anything. A failed state update throws DtpException, which leaves
  /// earlier profiles enabled and skips the rest.
  /// </summary>
  public async Task ActivateConfigurationProfilesForClientAsync(ClientAppId                  clientAppId,
                                                                ConfigurationProfileActivateCallback onProfileActivated,
                                                                CancellationToken            ct)
  {
    if (clientAppId == null)
    {
      throw new ArgumentException("Parameter must be valid",
                                  nameof(clientAppId));
    }

    var profiles = await LoadConfigurationProfilesAsync(ct);

    if ((profiles == null)
     || (profiles.Any() == false))
    {
      return;
    }

    var profilesForApp  = profiles.Where(profile => profile.AssociatedClientApplications.Select(x => x.Id)
                                                                                         .Contains(clientAppId));

    foreach (var configProfile in profilesForApp)
    {
      var state        = await _profileStore.GetProfileStateAsync(configProfile.ProfileId,
                                                                  ct);
      // Profiles that are already Enabled are skipped entirely, so the callback fires only for
      // profiles this call switched on.
      var isAlreadyEnabled = state == ProfileState.Enabled;

      if (isAlreadyEnabled == false)
      {
        var success = await _profileStore.UpdateConfigurationProfileStateAsync(configProfile.ProfileId,
                                                                               ProfileState.Enabled,
                                                                               ct);
      
        if (success == false)
        {
          throw new DtpException("Failed to activate "+ configProfile.ProfileName +" | "+ configProfile.ProfileName);
        }

        _log.Debug($"Activated {configProfile.ProfileId} as it's requested by {clientAppId}");

        _log.Debug($"Firing {nameof(onProfileActivated)} callback for known app {clientAppId} in profile {configProfile.ProfileId}");

        await onProfileActivated(configProfile,
                                 ct);
      }
    }
  }

  /// <summary>
  /// Disables profiles that list clientAppId and share no app id with the currently registered
  /// apps. When the registration source returns null, the filter is dropped and every loaded
  /// profile is disabled. A null profile list throws ArgumentNullException.
  /// </summary>
  public async Task DisableConfigurationProfilesForClientAsync(ClientAppId                  clientAppId,
                                                               ConfigurationProfileDisableCallback onProfileDisabled,
                                                               CancellationToken            ct)
  {
    var configurationProfiles = await LoadConfigurationProfilesAsync(ct);

    if (configurationProfiles == null)
    {
      throw new ArgumentNullException(nameof(configurationProfiles),
                                      "No configuration profiles exist");
    }

    var registeredApps = await _registrationSupport.GetRegisteredAppsAsync(ct);

    var profilesForApp  = registeredApps == null ?
                                configurationProfiles :
                                configurationProfiles.Where(profile => profile.AssociatedClientApplications.FirstOrDefault(x => x.Id == clientAppId)
                                                                                                       != null);

    if (profilesForApp == null)
    {
      _log.Debug($"No profile associated with {clientAppId}");

      return;
    }

    // The list is created only on the first failure, so an error-free run allocates nothing; every
    // profile is still attempted before the exceptions are thrown together.
    var exs = new Lazy<List<Exception>>(() => new List<Exception>());

    foreach (var configProfile in profilesForApp)
    {
      try
      {
        // Example: a profile linked to apps A and B, with B still registered, intersects to {B}
        // and stays enabled; once B is gone too, the intersection is empty and the profile is
        // disabled.
        if ((registeredApps == null)
         || (configProfile.AssociatedClientApplications.Select(x => x.Id).Intersect(registeredApps).Any() == false))
        {
          var success = await _profileStore.UpdateConfigurationProfileStateAsync(configProfile.ProfileId,
                                                                                 ProfileState.Disabled,
                                                                                 ct);

          // On success the callback runs and the loop moves on; a false result only logs a warning
          // and records no exception.
          if (success)
          {
            _log.Info($"Disabled profile {configProfile.ProfileId} as the only app {clientAppId} in it has unregistered");

            await onProfileDisabled(configProfile,
                                    ct);

            continue;
          }

          // This one is a problem!
          _log.Warning($"Failed to disable profile {configProfile.ProfileId}");
        }

      }
      catch (Exception ex)
      {
        // Exceptions from the state update or the callback are logged and collected, so the
        // remaining profiles are still processed.
        _log.Warning(ex,
                     $"Failed to handle disablement of {configProfile.ProfileName}|{configProfile.ProfileId}");
        exs.Value.Add(ex);
      }
    }

    if (exs.IsValueCreated && exs.Value.Any())
    {
      throw new AggregateException(exs.Value);
    }
  }



  /// <summary>
  /// Passes the store's result through unchanged, possibly null, after logging how many profiles
  /// came back; callers must handle both null and empty.
  /// </summary>
  public async Task<IEnumerable<IConfigurationProfile>?> LoadConfigurationProfilesAsync(CancellationToken ct)
  {
    var result = await _profileStore.LoadConfigurationProfilesAsync(ct);

    _log.Debug(result?.Any() != true
                 ? $"LoadConfigurationProfilesAsync: No configuration profiles exist"
                 : $$$"""{{{nameof(LoadConfigurationProfilesAsync)}}}: {{{result.Count}}} Configuration profile(s) exist""");

    return result;
  }





}
