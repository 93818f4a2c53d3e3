/*
 * Lists the programs set to run at startup by querying the WMI Win32_StartupCommand class and
 * turning each returned object into a StartupSettingInfoEx. Entries keep the query's order, and a
 * running index keeps every item id distinct. A null query result gives an empty list, while any
 * exception is logged and gives null, so callers must handle both.
 */
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.Management;

using DAT = Torritix.TechHub.Datatypes;

namespace Torritix.TechHub.Plugins
{
    public class StartupSettingRetriever : DebugExProperty, IStartupSettingRetriever
    {
        private readonly IDtpLog _log;

        public StartupSettingRetriever(IDtpLog log) : base(log)
        {
            _log = log;
        }

        public IEnumerable<StartupSettingInfoEx> GetAllStartupSettingInfo()
        {
            try
            {
                // Counts every entry and is appended to the id, so two entries named "Updater" get
                // "Startup_Updater0" and "Startup_Updater1".
                int index = 0;
                var StartupSettingsCollection = new List<StartupSettingInfoEx>();
                using (var StartupSettingManagementInfo = WmiQueryHelper.GetWmiData(@"root\CIMV2", "Win32_StartupCommand"))
                {
                    if (StartupSettingManagementInfo is null)
                    {
                        return StartupSettingsCollection;
                    }

                    foreach (ManagementObject managementObject in StartupSettingManagementInfo)
                    {
                        var name = managementObject.GetValueOrDefault<string>(nameof(Datatypes.StartupSettingInfo.Name), null);
                        var command = managementObject.GetValueOrDefault<string>(nameof(Datatypes.StartupSettingInfo.Command), null);

                        // The id falls back to the command only when the name is null. Name
                        // instead falls back to "Startup_" plus the location when the name is
                        // null, empty or whitespace. A null name with a null command gives an id
                        // of "Startup_" followed by the index alone.
                        StartupSettingsCollection.Add(new StartupSettingInfoEx
                        {
                            ItemId = new ItemId($"Startup_{name ?? command}{index}"),
                            CollectionTime = DateTime.UtcNow,
                            Data = new Datatypes.StartupSettingInfo
                            {
                                Name = string.IsNullOrWhiteSpace(name) ? "Startup_" + managementObject.GetValueOrDefault<string>(nameof(Datatypes.StartupSettingInfo.Location), null) : name,
                                Location = managementObject.GetValueOrDefault<string>(nameof(Datatypes.StartupSettingInfo.Location), null),
                                Command = managementObject.GetValueOrDefault<string>(nameof(Datatypes.StartupSettingInfo.Command), null),
                                Capability = { "Software", "Security", "OperatingSystem" }
                            }
                        });
                        index++;
                    }
                    return StartupSettingsCollection;
                }
            }
            catch (Exception ex)
            {
                _log.Error("Failure during the collection of Operating System information.")
                    .Debug($"{nameof(GetAllStartupSettingInfo)}: {ex}");
                return null;
            }
        }

    }
}
