/*
 * Builds a list of installed applications from the registry uninstall entries.
 * GetAllInstalledApplicationInfo opens the 64-bit views of HKLM and HKCU, visits the native and
 * WOW6432Node uninstall paths under each, and passes every subkey to
 * CreateInstalledApplicationInfo. That method reads the display name, version, publisher, install
 * date and system-component flag. Entries are then merged by display name, ignoring case, and
 * numbered in the resulting order. An install date comes from the InstallDate value or, failing
 * that, from the key's last write time via RegQueryInfoKey.
 */
namespace Torritix.TechHub.Plugins;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Versioning;
using System.Text.RegularExpressions;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using PInvoke;

/// <summary>
/// A interface for retrieving installed application.
/// </summary>
public interface IInstalledApplicationInfoRetriever
{
    /// <summary>Get all the installed application information.</summary>
    /// <returns>A list of all the installed application information.</returns>
    List<InstalledApplicationInfoEx> GetAllInstalledApplicationInfo();
}

/// <summary>
/// A class that retrieves the installed application.
/// </summary>
/// <param name="log">Log writer.</param>
public class InstalledApplicationInfoRetriever(IDtpLog log) : IInstalledApplicationInfoRetriever
{
    private readonly IDtpLog _log = log;
    /// <summary>
    /// Under the 64-bit view, the WOW6432Node path holds the 32-bit registrations; a path that is
    /// missing under a hive is skipped by the null check below.
    /// </summary>
    private readonly List<string> registryHives = ["SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall",
                                                   "SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall"];

    /// <summary>Get all the installed application information.</summary>
    /// <returns>A list of all the installed application information.</returns>
    public List<InstalledApplicationInfoEx> GetAllInstalledApplicationInfo()
    {
        List<InstalledApplicationInfo> installedApplications = [];

        // sometimes the 32/64 bit things flop... so just check everything
        using var localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
        using var currentUser = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64);

        // Order matters for de-duplication: HKLM comes before HKCU, and the native path before
        // WOW6432Node, so later sources win for ordinary applications.
        foreach (var baseKey in new[] { localMachine, currentUser })
        {
            foreach (var path in registryHives)
            {
                using var registryKey = baseKey.OpenSubKey(path);
                if (registryKey == null)
                {
                    continue;
                }

                foreach (var productName in registryKey.GetSubKeyNames())
                {
                    var software = CreateInstalledApplicationInfo(registryKey, productName);
                    if (software != null)
                    {
                        installedApplications.Add(software);
                    }
                }
            }
        }

        // Taken once after all registry reads, so every returned item carries the same collection
        // time.
        var collectionTime = DateTimeOffset.UtcNow;
        // Entries are grouped by name ignoring case, then split by SystemComponent, so one name
        // can yield two results, one per flag value. For example, Foo from HKLM and foo from HKCU,
        // neither a system component, collapse to the HKCU entry with its own casing, whereas two
        // system-component entries with that name keep the HKLM one.
        return installedApplications.GroupBy(msg => msg.Name, StringComparer.InvariantCultureIgnoreCase)
                .SelectMany(group => group.GroupBy(msg => msg.SystemComponent)
                .Select(sameNameApps =>
                {
                    // Deal with the items that have the same display names
                    string appName = sameNameApps.First().Name;
                    bool isSystemComponent = sameNameApps.First().SystemComponent;

                    // For the system components, we keep the first one.
                    // For the others (not system component), we keep the last one.
                    if (isSystemComponent && sameNameApps.Count() > 1)
                    {
                        _log.Trace($"The name of this application '{appName}' is a system component whose DisplayName is duplicated, skip the later items.");
                    }

                    return isSystemComponent ? sameNameApps.First() : sameNameApps.Last();
                }))
                .Select((msg, i) => new InstalledApplicationInfoEx
                {
                    CollectionTime = collectionTime,
                    Info = msg,
                    ItemId = new ItemId("Application_" + i.ToString()),
                })
                .ToList();
    }

    /// <summary>
    /// Tries an eight-digit year-month-day string first, then any format DateTime.Parse accepts
    /// under the invariant culture. An unparseable value throws FormatException, which the caller
    /// catches. The result is labelled UTC without conversion.
    /// </summary>
    private static DateTime ParseInstallDate(string installDate)
    {
        if (DateTime.TryParseExact(installDate, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dt))
        {
            return DateTime.SpecifyKind(dt, DateTimeKind.Utc);
        }

        // if that doesn't work, try the general parse
        return DateTime.SpecifyKind(DateTime.Parse(installDate, CultureInfo.InvariantCulture), DateTimeKind.Utc);
    }

    [SupportedOSPlatform("windows")]
    private InstalledApplicationInfo CreateInstalledApplicationInfo(RegistryKey regKey, string subKeyName)
    {
        // Extracts the first GUID-like run in the subkey name, allowing optional braces and
        // hyphens, and returns it in Guid's default lowercase hyphenated form. No match, a match
        // that Guid.TryParse rejects, or any exception gives null.
        string ParseGuidOrDefault(string mightBeAppGuid)
        {
            try
            {
                Match regexMatch = Regex.Match(mightBeAppGuid, @"[{]?[a-fA-F0-9]{8}[-]?([a-fA-F0-9]{4}[-]?){3}[a-fA-F0-9]{12}[}]?");
                if (!regexMatch.Success)
                {
                    return null;
                }

                if (Guid.TryParse(regexMatch.Value, out var parsedGuid))
                {
                    return parsedGuid.ToString();
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        var isSystemComponent = false;

        // Any exception here, such as a subkey that cannot be opened or a SystemComponent value
        // that is not a DWORD, is logged and the entry is skipped.
        try
        {
            using var subKey = regKey.OpenSubKey(subKeyName);
            var systemComponent = subKey.GetValue("SystemComponent");
            if ((int?)systemComponent == 1)
            {
                isSystemComponent = true;
            }

            // Convert.ToString turns a missing value into an empty string, so an absent
            // DisplayName is rejected by the check below.
            var name = Convert.ToString(subKey.GetValue("DisplayName"));

            if (string.IsNullOrWhiteSpace(name))
            {
                _log.Debug("CreateInstalledApplicationInfo").Debug("The name of this application '" + subKeyName + "' is empty or null, cannot proceed.");
                return null;
            }

            // Note: Install date might be absent. In these cases return the last write time of the registry key.
            var rawInstallDate = Convert.ToString(subKey.GetValue("InstallDate"));
            Timestamp dateInstalled;
            try
            {
                // A missing InstallDate, or one that fails to parse, falls back to the key's last
                // write time, which may itself be null.
                dateInstalled = string.IsNullOrEmpty(rawInstallDate)
                    ? QueryLastWriteTime(subKey)
                    : Timestamp.FromDateTime(DateTime.SpecifyKind(ParseInstallDate(rawInstallDate), DateTimeKind.Utc));
            }
            catch (FormatException)
            {
                dateInstalled = QueryLastWriteTime(subKey);
            }

            var version = Convert.ToString(subKey.GetValue("DisplayVersion"));
            var publisher = Convert.ToString(subKey.GetValue("Publisher"));

            // The subkey name is the only GUID source; names without a GUID give a null
            // ApplicationGuid.
            var appGuid = ParseGuidOrDefault(subKeyName);

            var ret = new InstalledApplicationInfo
            {
                Name = name,
                Publisher = publisher,
                Version = version,
                InstallDate = dateInstalled,
            };

            // Every returned application carries these two capability tags.
            ret.Capability.Add("Software");
            ret.Capability.Add("InstalledApplication");
            ret.ApplicationGuid = appGuid;
            ret.SystemComponent = isSystemComponent;

            return ret;
        }
        catch (Exception e)
        {
            _log.Error("Failure during the collection of Software Inventory information.").Debug(e, "CreateInstalledApplicationInfo: An exception occurred while creating InstalledApplicationInfoEx.");
        }

        return null;
    }

    /// <summary>
    /// Asks RegQueryInfoKey for the key's last write time only, passing zero for every other
    /// output; an invalid handle or a nonzero status yields null.
    /// </summary>
    private static Timestamp QueryLastWriteTime(RegistryKey regKey)
    {
        const int error_success = 0;

        SafeRegistryHandle handle = regKey.Handle;
        if (handle.IsInvalid)
        {
            return null;
        }

        long lastWriteTime;
        var result = Advapi32.RegQueryInfoKey(handle, nint.Zero, nint.Zero, nint.Zero, nint.Zero, nint.Zero, nint.Zero, nint.Zero, nint.Zero, nint.Zero, nint.Zero, out lastWriteTime);

        // The registry returns a FILETIME; FromFileTimeUtc converts it to UTC time, and the kind is
        // marked as UTC.
        return result != error_success ? null : Timestamp.FromDateTime(DateTime.SpecifyKind(DateTime.FromFileTimeUtc(lastWriteTime), DateTimeKind.Utc));
    }
}
