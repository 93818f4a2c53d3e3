/*
 * Stores configuration profiles as rows of one data-store table named "ConfigurationProfiles" plus
 * a suffix, which the async factory opens or creates before any instance exists. Reads either
 * fetch one row by profile id to get its state, or fetch all rows and parse the comma-joined app
 * and datatype columns back into objects, skipping rows that fail to parse. Adding a batch first
 * loads the stored rows, then clears the table unless a registry flag says to keep the stored
 * configuration. Stored profiles are then either skipped (kept) or rewritten with their stored
 * state (cleared). State updates change only the State column of the row keyed by profile id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Common;
using Torritix.TechHub.Common.PluginInterfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.ClientRequestHandler;
using Torritix.TechHub.Sdk.Common.PluginInterfaces.DataManager;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Newtonsoft.Json;

namespace Torritix.TechHub.Common.Utilities.Helpers;

/// <summary>
/// Helper class for managing configuration profiles in the data store.
/// </summary>
public class ConfigurationProfileDataManagerHelper
    : DebugExProperty, IConfigurationProfilePersistence
{
    /// <summary>
    /// Logger used by every method; the same instance is also handed to the base class.
    /// </summary>
    private IDtpLog _log;

    private readonly IDataStorePlugin _dataStorePlugin;
    /// <summary>
    /// Table handle returned by CreateTableReferenceAsync; every read, insert, update and delete in
    /// this class goes through it.
    /// </summary>
    private readonly RegisteredObject _configurationProfiles;
    /// <summary>
    /// ProfileId is the key used by every lookup and update; AssociatedApps and DatatypeIds hold
    /// the comma-joined text written by SaveConfigurationProfileAsync, and State holds the enum as
    /// a 64-bit integer.
    /// </summary>
    private static ColumnInfo[] _configurationProfilesSchema = new ColumnInfo[]
    {
        new ColumnInfo("ProfileId", typeof(Guid), ColumnConstraint.PrimaryKey),
        new ColumnInfo("Name", typeof(string), ColumnConstraint.PrimaryKeyNull),
        new ColumnInfo("AssociatedApps", typeof(string), ColumnConstraint.PrimaryKeyNull),
        new ColumnInfo("DatatypeIds", typeof(string), ColumnConstraint.PrimaryKeyNull),
        new ColumnInfo("State", typeof(long), ColumnConstraint.PrimaryKeyNull),
    };

    /// <summary>
    /// Key read by CheckUseExistingDBConfig; its UseDBConfig value decides whether
    /// AddConfigurationProfilesAsync clears the table.
    /// </summary>
    private const string DataManagerRegistryKey =
                @"HKEY_LOCAL_MACHINE\SOFTWARE\TORRITIX\DTP.DataManager.SubAgent\AgentPlugins";

    /// <summary>
    /// Private, so instances come only from CreateAsync, which has already obtained the table
    /// reference.
    /// </summary>
    private ConfigurationProfileDataManagerHelper(IDataStorePlugin dataStorePlugin,
                                                    RegisteredObject configurationProfiles,
                                                    IDtpLog log)
        : base(log)
    {
        ArgumentNullException.ThrowIfNull(dataStorePlugin, nameof(dataStorePlugin));
        ArgumentNullException.ThrowIfNull(configurationProfiles, nameof(configurationProfiles));
        _dataStorePlugin = dataStorePlugin;
        _configurationProfiles = configurationProfiles;
        _log = log;
    }

    /// <summary>
    /// Creates a ConfigurationProfileDataManagerHelper whose table name carries the given suffix.
    /// </summary>
    /// <param name="tableNameSuffix">The suffix appended to the configuration profiles table name.</param>
    public static async Task<ConfigurationProfileDataManagerHelper> CreateAsync(IDataStorePlugin dataStorePlugin,
                                                                                IDtpLog log,
                                                                                string tableNameSuffix,
                                                                                CancellationToken ct)
    {
        ArgumentNullException.ThrowIfNull(dataStorePlugin, nameof(dataStorePlugin));
        // Opens the table or creates it with the shared schema; the suffix keeps tables apart,
        // e.g. suffix "_Test" gives "ConfigurationProfiles_Test".
        var configurationProfiles = await dataStorePlugin.CreateTableReferenceAsync("ConfigurationProfiles" + tableNameSuffix,
                                                                                    new VersionInfo(0, 0, 0, 4),
                                                                                    _configurationProfilesSchema,
                                                                                    CreationDisposition.OpenOrCreate,
                                                                                    ct);
        return new ConfigurationProfileDataManagerHelper(dataStorePlugin, configurationProfiles, log);
    }

    /// <summary>
    /// This function restores the profile state for the provided profileId
    /// </summary>
    /// <param name="profileId"></param>
    /// <returns>ProfileState if one is found, Undefined otherwise</returns>
    public async Task<ProfileState> GetProfileStateAsync(ProfileId profileId, CancellationToken cancellationToken)
    {
        _log.Trace($"{nameof(GetProfileStateAsync)}: Restoring state of profileId: {profileId}.");
        // A single equality filter on ProfileId; each element pairs a parameter with its
        // comparison operator.
        var parameters = new[] { (
                await _dataStorePlugin.CreateParameterAsync("ProfileId",
                                                            profileId,
                                                            DbType.Guid,
                                                            cancellationToken),
                "=")
        };

        using (var dataSet = await _dataStorePlugin.ReadRecordByReferenceAsync(_configurationProfiles, parameters, null, cancellationToken))
        {
            var dataRows = dataSet.Tables[0];
            // An id with no stored row yields Undefined rather than an exception; only the first
            // returned row is used.
            if (dataRows == null || dataRows.Rows.Count == 0 || dataRows.Rows[0] == null)
            {
                return ProfileState.Undefined;
            }

            // The stored integer is cast to ProfileState and passed through EnumValidator.Validate
            // before it is logged and returned.
            var profileState = EnumValidator.Validate((ProfileState)dataRows.Rows[0].GetIntegerField("State"));
            _log.Debug($"Profile {profileId} is {profileState}");
            return profileState;
        }
    }

    /// <summary>
    /// This function loads the legacy configuration profiles from the data store.
    /// </summary>
    public async Task<List<IConfigurationProfile>?> LoadConfigurationProfilesAsync(CancellationToken cancellationToken)
    {
        _log.Trace("LoadConfigurationProfilesAsync: Loading Legacy Configuration Profiles...");
        // A null filter reads every row of the table.
        using var dataSet = await _dataStorePlugin.ReadRecordByReferenceAsync(_configurationProfiles, null, null, cancellationToken);
        var dataRows = dataSet.Tables[0];
        // An empty table gives null rather than an empty list; AddConfigurationProfilesAsync uses
        // ?. to handle that.
        if (dataRows == null || dataRows.Rows.Count == 0 || dataRows.Rows[0] == null)
        {
            return null;
        }

        var table = new List<IConfigurationProfile>(dataRows.Rows.Count);
        foreach (DataRow? row in dataRows.Rows)
        {
            try
            {
                // Each column is decoded by the Cast helpers below, which report parse failures as
                // ArgumentException.
                var profile = new ConfigurationProfile()
                {
                    ProfileName = row.Field<string>("Name"),
                    ProfileId = new ProfileId(row.Field<string>(nameof(ConfigurationProfile.ProfileId))),
                    AssociatedClientApplications = Cast_string_IEnumerable_ClientApplication(row.Field<string>("AssociatedApps")),
                    DatatypeIds = Cast_string_IEnumerable_DatatypeID(row.Field<string>("DatatypeIds")),
                    State = Cast_UInt64_ProfileState(row.GetIntegerField(nameof(ConfigurationProfile.State)))
                };
                table.Add(profile);
                _log.Trace($"{nameof(LoadConfigurationProfilesAsync)}: ConfigProfile details:" + "\n " + JsonConvert.SerializeObject(profile, Formatting.Indented));
                // Cancellation is checked after each row; OperationCanceledException is not an
                // ArgumentException, so it escapes the catch below and ends the whole load.
                cancellationToken.ThrowIfCancellationRequested();
            }
            catch (ArgumentException e)
            {
                // Rows that fail with ArgumentException are logged and skipped, so the result can
                // have fewer entries than the table has rows.
                _log.Error("Failed to create ConfigurationProfile.").Debug(e);
            }
        }

        return table;
    }

    /// <summary>
    /// Updates the state of a configuration profile in the persistence store.
    /// </summary>
    /// <param name="configurationProfileId">The unique identifier of the configuration profile to update.</param>
    /// <param name="profileState">The new state to set for the configuration profile.</param>
    /// <param name="cancellationToken">A token to monitor for cancellation requests.</param>
    /// <returns>True if the update was successful; otherwise, false.</returns>
    public async Task<bool> UpdateConfigurationProfileStateAsync(ProfileId configurationProfileId, ProfileState profileState, CancellationToken cancellationToken)
    {
        // parameters[0] is the key that selects the row, and parameters[1] is the only column
        // written.
        var parameters = new[]
        {
            await _dataStorePlugin.CreateParameterAsync("ProfileId", configurationProfileId, DbType.Guid, cancellationToken),
            await _dataStorePlugin.CreateParameterAsync("State", (long)profileState, DbType.Int64, cancellationToken),
        };

        // Success means exactly one affected row; zero (no such profile) or any other count
        // returns false and logs an error.
        var retval = (await _dataStorePlugin.UpdateRecordByReferenceAsync(_configurationProfiles, parameters[0], [parameters[1]], cancellationToken)) == 1;
        if (retval)
        {
            _log.Debug($"Profile State for {configurationProfileId} set to {profileState}");
            return retval;
        }

        _log.Error($"Failed to set Profile State for {configurationProfileId} to {profileState}");
        return retval;
    }

    /// <summary>
    /// This function adds configuration profiles to the data store.
    /// </summary>
    /// <param name="configProfiles"></param>
    /// <returns></returns>
    public async Task AddConfigurationProfilesAsync(List<ConfigurationProfile> configProfiles, CancellationToken ct)
    {
        // Existing rows are read before any delete, so their states are still available if the
        // table is then cleared.
        var existingProfiles = await LoadConfigurationProfilesAsync(ct);
        // True only when the table was actually cleared; false when the registry flag keeps the
        // stored configuration.
        bool existingDbConfigDeleted = await DeleteProfilesIfNeededAsync(ct);

        foreach (var profile in configProfiles)
        {
            try
            {
                // Validate throws for a bad profile; the catch below logs it and moves on, so one
                // bad profile does not stop the rest of the batch.
                profile.Validate();

                // Incoming and stored profiles are matched by ProfileId only.
                var existingProfile = existingProfiles?.FirstOrDefault(x => x.ProfileId == profile.ProfileId);
                if (existingProfile != null)
                {
                    // Delete profile state, only keep the state from the storage
                    if (!existingDbConfigDeleted)//keep the existing state in the storage
                        continue;
                    // The table was cleared, so the profile is re-inserted with its stored state;
                    // e.g. incoming state A with stored state B is saved as B.
                    profile.State = existingProfile.State;
                }

                // New ids are always inserted; a stored id reaches this line only after the table
                // was cleared.
                await SaveConfigurationProfileAsync(profile, ct);
            }
            catch (Exception ex)
            {
                _log.Warning("Failed to validate and store a profile")
                    .Debug(ex, profile.ProfileName);
            }
        }
    }

    /// <summary>
    /// Inserts one row; apps are written as "id|name" pairs joined by commas, e.g. two apps become
    /// "a1|App One,a2|App Two", which is the format Cast_string_IEnumerable_ClientApplication
    /// parses back.
    /// </summary>
    private async Task SaveConfigurationProfileAsync(IConfigurationProfile configurationProfile, CancellationToken ct)
    {
        _log.Trace($"Saving configuration profile for {configurationProfile.ProfileName}");
        var dataRows = new[]
        {
            await _dataStorePlugin.CreateParameterAsync(nameof(configurationProfile.ProfileId),
                                                        configurationProfile.ProfileId,
                                                        DbType.Guid,
                                                        ct),
            await _dataStorePlugin.CreateParameterAsync("Name",
                                                        configurationProfile.ProfileName,
                                                        DbType.String,
                                                        ct),
            await _dataStorePlugin.CreateParameterAsync("AssociatedApps",
                                                        string.Join(",", configurationProfile.AssociatedClientApplications.Select(c => $"{c.Id}|{c.Name}")),
                                                        DbType.String,
                                                        ct),
            await _dataStorePlugin.CreateParameterAsync("DatatypeIds",
                                                        string.Join(",", configurationProfile.DatatypeIds),
                                                        DbType.String,
                                                        ct),
            await _dataStorePlugin.CreateParameterAsync(nameof(configurationProfile.State),
                                                        (long)configurationProfile.State,
                                                        DbType.Int64,
                                                        ct),
        };
        // This inserts rather than updates, which is why AddConfigurationProfilesAsync skips
        // stored ids unless the table was cleared first.
        await _dataStorePlugin.CreateRecordByReferenceAsync(_configurationProfiles, dataRows, ct);
        _log.Debug($"Profile {configurationProfile.ProfileName} is registered");
    }

    private async Task<bool> DeleteProfilesIfNeededAsync(CancellationToken ct)
    {
        // When the flag is set, nothing is deleted and false tells the caller to keep stored
        // profiles as they are.
        if (CheckUseExistingDBConfig())
        {
            return false;
        }

        try
        {
            // Called with no filters to remove the stored rows; a failure is logged and rethrown,
            // so AddConfigurationProfilesAsync stops before saving anything.
            await _dataStorePlugin.DeleteRecordByReferenceAsync(_configurationProfiles, null, null, null, null, null, ct);
            return true;
        }
        catch (Exception ex)
        {
            _log.Error(ex, "Failed to remove configuration records");
            throw;
        }
    }

    private static bool CheckUseExistingDBConfig()
    {
        using (var dtmKey = RegistryHelper.OpenRegistryKeyFromFullName(DataManagerRegistryKey))
        {
            // A missing key, or a UseDBConfig value of 0 or less (0 is the default passed for an
            // absent value), means the stored configuration is not kept.
            return dtmKey is not null && RegistryHelper.GetRegKeyInt(dtmKey, "UseDBConfig", 0) > 0;
        }
    }

    /// <summary>
    /// Splits on commas and drops empty segments, then splits each segment on '|' and trims both
    /// parts, e.g. "a1| App One " gives id "a1" and name "App One". ToList forces all parsing
    /// inside the try, so a null input or a segment without '|' is logged and rethrown as
    /// ArgumentException, and the loader skips that row.
    /// </summary>
    private IEnumerable<ClientApplication>? Cast_string_IEnumerable_ClientApplication(string? s)
    {
        try
        {
            return Array.ConvertAll(s.Split(',', StringSplitOptions.RemoveEmptyEntries), e => e.ToString())
                .Select(x =>
                {
                    var parts = x.Split('|');
                    return new ClientApplication(new ClientAppId(parts[0].Trim()), parts[1].Trim());
                })
                .ToList();
        }
        catch (Exception e)
        {
            _log.Error("Could not cast retrieved object to associated apps list.").Debug(e);
            throw new ArgumentException("Failed to parse AssociatedApps", e);
        }
    }

    /// <summary>
    /// Null or whitespace input gives an empty sequence; otherwise each comma-separated segment
    /// becomes a DatatypeId, e.g. "d1,d2" gives two ids, mirroring the string.Join in
    /// SaveConfigurationProfileAsync.
    /// </summary>
    internal static IEnumerable<DatatypeId>? Cast_string_IEnumerable_DatatypeID(string? s)
    {
        try
        {
            return string.IsNullOrWhiteSpace(s)
                                ? []
                                : s.Split(',').Select(x => new DatatypeId(x));
        }
        catch (Exception e)
        {
            throw new ArgumentException("Failed to parse DatatypeIds", e);
        }
    }

    /// <summary>
    /// The stored long is cast to ProfileState and passed through EnumValidator.Validate, as
    /// GetProfileStateAsync does.
    /// </summary>
    internal static ProfileState Cast_UInt64_ProfileState(long v) => EnumValidator.Validate((ProfileState)v);
}
