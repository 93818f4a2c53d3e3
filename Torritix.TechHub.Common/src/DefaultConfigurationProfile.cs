/*
 * Loads a JSON configuration section named "Profile", from a supplied stream or else from the
 * embedded DefaultConfigurationProfile.json resource, and parses it only on the first read of
 * ProfileSection. Three enumeration methods walk child entries of that profile and hand each one
 * to a caller-supplied callback: datatype states matched against known metadata, per-datatype
 * default schedules, and transmission schedules for one action time. An exception from a callback
 * is logged for that entry and the walk goes on. The first two methods finish by logging how many
 * entries succeeded out of those attempted.
 */
namespace Torritix.TechHub.Common;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torritix.TechHub.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Exceptions;
using Torritix.TechHub.Sdk.Metadata;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Microsoft.Extensions.Configuration;

public class DefaultConfigurationProfile : DebugExProperty
{
    /// <summary>
    /// Used as the profile's display name in log messages.
    /// </summary>
    public const string Name = "Default Configuration Profile";
    private const string ProfileSectionName = "Profile";

    private readonly IDtpLog _log;
    private readonly IAssemblyResourceHelper _assemblyResourceHelper;
    private readonly Lazy<IConfigurationSection> _profileSection;

    public IConfigurationSection ProfileSection => _profileSection.Value;

    internal DefaultConfigurationProfile(IDtpLog log, Stream stream, IAssemblyResourceHelper assemblyResourceHelper) : base(log)
    {
        _log = log;
        // The lazy factory reads _assemblyResourceHelper only when ProfileSection is first read,
        // so assigning that field on the next line still works for the resource path.
        _profileSection = stream == null ? new Lazy<IConfigurationSection>(() => GetSection(ProfileSectionName)) : new Lazy<IConfigurationSection>(() => GetSection(stream, ProfileSectionName));
        _assemblyResourceHelper = assemblyResourceHelper ?? new AssemblyResourceHelper();
    }

    public DefaultConfigurationProfile(IDtpLog log) : this(log, null, null) { }

    /// <summary>
    /// Any load or parse failure is logged and yields null instead of an exception.
    /// </summary>
    private IConfigurationSection GetSection(Stream stream, string key)
    {
        try
        {
            return new ConfigurationBuilder().AddJsonStream(stream).Build().GetSection(key);
        }
        catch (Exception ex)
        {
            _log?.Error(ex, $"The \"{key}\" configuration section could not be loaded");
            return null;
        }
    }

    private IConfigurationSection GetSection(string key)
    {
        // The resource stream is disposed as soon as the section is built.
        using var stream = _assemblyResourceHelper.GetStream("DefaultConfigurationProfile.json");
        return GetSection(stream, key);
    }

    /// <summary>
    /// Matching ignores case, so "enabled" gives Enabled; null or any other text, such as "Paused",
    /// gives null.
    /// </summary>
    private static DatatypeState? GetDatatypeState(string name) => name?.ToUpper(CultureInfo.InvariantCulture) switch
    {
        "ENABLED" => DatatypeState.Enabled,
        "DISABLED" => DatatypeState.Disabled,
        "DORMANT" => DatatypeState.Dormant,
        _ => null
    };

    /// <summary>
    /// Returns the first metadata whose name matches ignoring invariant case, or the type's
    /// default, which is null for reference types, after a trace message.
    /// </summary>
    private T GetMetadata<T>(IEnumerable<T> allMetadata, string name) where T : IDatatypeMetadata
    {
        var metadata = allMetadata.Where(m => string.Equals(m.Name, name, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
        if (metadata == null) _log.Trace($"The {name} datatype specified in the {Name} is an unknown datatype or an incorrect \"flavor\" for this manager.");
        return metadata;
    }

    /// <summary>
    /// The flavor picks the parent section, so "Alert" reads "Analytics:Datatypes". Each child key
    /// is a datatype name. Unknown names and invalid states are skipped. Apart from a cancellation
    /// before the try, every exception here, including a missing section, an unknown flavor or a
    /// cancellation during the loop, is logged and not rethrown.
    /// </summary>
    public async Task EnumerateDatatypesStateAsync(IEnumerable<IDatatypeMetadata> allMetadata, string datatypeFlavor, Func<IDatatypeMetadata, DatatypeState, CancellationToken, Task> action, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        try
        {
            var datatypesSection = $"{FindDatatypesSectionName(datatypeFlavor)}:Datatypes";
            var datatypesConfigSection = ProfileSection.GetSection(datatypesSection);
            if (datatypesConfigSection?.Exists() != true) throw new DtpException($"No {datatypesSection} configuration element.");

            // Only entries with known metadata and a valid state count toward the total.
            int successfulConfigurationApplication = 0;
            int totalConfigurationApplication = 0;

            foreach (var datatypeConfigSection in datatypesConfigSection.GetChildren())
            {
                ct.ThrowIfCancellationRequested();

                var datatypeName = datatypeConfigSection.Key ?? throw new DtpException("Unexpected behaviour");
                var metadata = GetMetadata<IDatatypeMetadata>(allMetadata, datatypeName);
                if (metadata != null)
                {
                    var datatypeStateName = datatypeConfigSection["State"];
                    var datatypeState = GetDatatypeState(datatypeStateName);
                    if (datatypeState == null)
                    {
                        _log.Error($"{Name}: the {datatypeStateName} datatype state is invalid for {datatypeName}.");
                        continue;
                    }

                    totalConfigurationApplication++;
                    try
                    {
                        await action(metadata, datatypeState.Value, ct).ConfigureAwait(false);
                        successfulConfigurationApplication++;
                    }
                    catch (Exception ex)
                    {
                        _log.Error(ex, $"Failed to apply the {datatypeStateName} datatype state configuration to the {datatypeName} {datatypeFlavor}");
                    }
                }
            }

            // With 4 attempted and 3 applied this logs "3 ... out of 4"; zero successes, even when
            // nothing was attempted, logs an error.
            if (successfulConfigurationApplication > 0) _log.Info($"The configuration of {successfulConfigurationApplication} {datatypeFlavor} datatypes out of {totalConfigurationApplication} were successfully applied");
            else _log.Error($"None of the {totalConfigurationApplication} {datatypeFlavor} datatype configurations in the {Name} was applied");
        }
        catch (Exception ex)
        {
            _log.Error(ex, "The Default Configuration Profile could not be fully processed");
        }
    }

    /// <summary>
    /// Unlike the state method, the parent name is used as given, and a missing section throws
    /// DtpException to the caller.
    /// </summary>
    public async Task EnumerateScheduleAsync(string datatypesSectionParent, string defaultSchedulePropertyName, Func<string, string, CancellationToken, Task> action, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        var datatypesSection = $"{datatypesSectionParent}:Datatypes";
        var datatypesConfigSection = ProfileSection.GetSection(datatypesSection);
        if (datatypesConfigSection?.Exists() != true) throw new DtpException($"No {datatypesSection} configuration element.");

        int successfulConfigurationApplication = 0;
        int totalConfigurationApplication = 0;

        foreach (var datatypeConfigSection in datatypesConfigSection.GetChildren())
        {
            ct.ThrowIfCancellationRequested();

            var datatypeName = datatypeConfigSection.Key ?? throw new DtpException("Unexpected behaviour");
            // Entries lacking the named property are skipped and not counted.
            var schedule = datatypeConfigSection[defaultSchedulePropertyName];
            if (schedule != null)
            {
                totalConfigurationApplication++;
                try
                {
                    await action(datatypeName, schedule, ct).ConfigureAwait(false);
                    successfulConfigurationApplication++;
                }
                catch (Exception ex)
                {
                    _log.Error(ex, $"Failed to process the {datatypeName} datatype Default Configuration Schedule.");
                }
            }
        }

        if (successfulConfigurationApplication > 0) _log.Info($"{successfulConfigurationApplication} {datatypesSectionParent} datatypes out of {totalConfigurationApplication} were scheduled");
        else _log.Error($"None of the {totalConfigurationApplication} {datatypesSectionParent} datatypes could be scheduled");
    }

    /// <summary>
    /// Finds the schedule whose key matches actionTime ignoring case, and returns quietly if there
    /// is none or it has no Priority. Each value under the flavor subsection is passed with that
    /// priority. A false result stops the remaining entries, while an exception is logged and the
    /// loop continues.
    /// </summary>
    public async Task EnumerateTransmissionScheduleAsync<TMetadata>(IDatatypeMetadataCollection<TMetadata> allMetadata, string actionTime, string datatypeFlavor, Func<string, string, CancellationToken, Task<bool>> processSchedule, CancellationToken ct) where TMetadata : IDatatypeMetadata
    {
        ct.ThrowIfCancellationRequested();

        string uppercaseActionTime = actionTime.ToUpper();

        IConfigurationSection dtsSchedulesSection = ProfileSection.GetSection("Transmission:Schedules");

        IConfigurationSection scheduleSection = dtsSchedulesSection?.GetChildren()
                                     .FirstOrDefault(schedule => schedule.Key.ToUpper() == uppercaseActionTime);

        if (scheduleSection == null)
        {
            return;
        }

        var priority = scheduleSection["Priority"];

        if (priority == null)
        {
            return;
        }

        var datatypesSection = scheduleSection.GetSection(datatypeFlavor);

        if (datatypesSection == null)
        {
            return;
        }

        // If the flavor subsection does not exist, GetChildren yields no entries and nothing is
        // processed.
        foreach (var datatype in datatypesSection.GetChildren())
        {
            ct.ThrowIfCancellationRequested();
            try
            {
                if (!await processSchedule(priority, datatype.Value, ct))
                {
                    return;
                }

            }
            catch (Exception ex)
            {
                _log.Error(ex, $"Failed to process the {datatype.Value}'s Transmission Schedule under the {datatypeFlavor} section for the {actionTime} Action Time.");
            }
        }
    }

    /// <summary>
    /// The match is case-sensitive: "Alert" and "Analysis" share "Analytics", and any other value,
    /// null included, throws InvalidOperationException.
    /// </summary>
    internal static string FindDatatypesSectionName(string datatypeFlavor) => datatypeFlavor switch
    {
        "Alert" or "Analysis" => "Analytics",
        "Instrumentation" => "Instrumentation",
        _ => null
    } ?? throw new InvalidOperationException($"Invalid {datatypeFlavor} datatype flavor");
}
