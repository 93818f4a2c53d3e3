/*
 * Reports Windows Update configuration as a single WindowsUpdateInfoEx with the id
 * WindowsUpdateConfig. It first reads the NoAutoUpdate policy value from the registry to decide
 * whether automatic updates are on. It then asks the Windows Update Agent's AutomaticUpdates COM
 * object for the last successful search date. Both values feed a WindowsUpdateConfigInfo that also
 * carries a fixed name, description and capability tags. Any exception, including a failed COM
 * activation, is logged and turns the result into null.
 */
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using WUApiLib;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Pairs the update configuration data with its item id and collection time.
    /// </summary>
    public class WindowsUpdateInfoEx
    {
        public ItemId ItemId { get; set; }

        public DateTimeOffset CollectionTime { get; set; }

        public WindowsUpdateConfigInfo Data { get; set; }
    }

    public class WindowsUpdateConfigRetriever : DebugExProperty, IWindowsUpdateRetriever
    {
        /// <summary>
        /// Group Policy key holding the automatic update settings; the value named by
        /// AutoUpdateRegistryKey is read from it.
        /// </summary>
        private const string WindowsUpdateRegistryKey = $@"HKEY_LOCAL_MACHINE\SOFTWARE\Policies\Microsoft\Windows\WindowsUpdate\AU";
        private const string AutoUpdateRegistryKey = @"NoAutoUpdate";
        private const string WindowsUpdateName = @"Windows Update Configuration";
        private const string WindowsUpdateDescription = @"Gets the confirgurations of the windows update";
        private readonly IDtpLog _log;

        public WindowsUpdateConfigRetriever(IDtpLog log) : base(log)
        {
            _log = log;
        }

        public WindowsUpdateInfoEx GetAllWindowsUpdateInfo()
        {
            try
            {
                var autoUpdateValue = 1;
                
                // Manage Automatic Update policy information
                autoUpdateValue = ReadIntegerRegistryValue(WindowsUpdateRegistryKey, AutoUpdateRegistryKey, 0);
                // The NoAutoUpdate policy is inverted here: 0 means auto update is on (1), and any
                // other value means off (0). A missing value defaults to 0, so auto update is
                // reported as on.
                autoUpdateValue = autoUpdateValue == 0 ? 1 : 0;
                // Manage Windows Update policy information
                DateTime? windowsUpdateMostRecentCheckDateTime = null;

                // PowerShell: (New-Object -ComObject Microsoft.Update.AutoUpdate).Results.LastSearchSuccessDate
                var asc = (AutomaticUpdates)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("BFE18E9C-6D87-4450-B37C-E02F0B373803")));
                // The result is checked with an is test below; if it is not a DateTime, the last
                // checked date stays null.
                var lastSearchSuccessDate = asc.Results.LastSearchSuccessDate;
                
                if (lastSearchSuccessDate is DateTime)
                {
                    var searchDate = (DateTime)lastSearchSuccessDate;
                    // The ticks are relabelled as UTC without any offset shift, so the clock value
                    // reported by the agent is kept unchanged.
                    windowsUpdateMostRecentCheckDateTime = new DateTime(searchDate.Ticks, DateTimeKind.Utc);
                    // A value whose UTC file time is zero, which is the file time epoch, is
                    // treated as no search ever having succeeded and becomes null.
                    windowsUpdateMostRecentCheckDateTime =
                        windowsUpdateMostRecentCheckDateTime.Value.ToFileTimeUtc() != 0 ? windowsUpdateMostRecentCheckDateTime : null;
                }

                var capabilityList = new[]
                {
                    "WindowsUpdate", "Security", "Software",
                };

                // The wrapper is created first, and its Data is assigned separately in the next
                // step.
                var item = new WindowsUpdateInfoEx()
                {
                    CollectionTime = DateTime.UtcNow,
                    ItemId = new ItemId("WindowsUpdateConfig"),
                };
                // IsAutoUpdateEnabled and AutoUpdateOptionNumeric both come from the inverted
                // value. For example, NoAutoUpdate = 1 yields false and 0, while
                // WindowsUpdateScanned is true only when a search date survived the checks above.
                item.Data = new WindowsUpdateConfigInfo()
                {
                    IsAutoUpdateEnabled = autoUpdateValue != 0,
                    AutoUpdateOptionNumeric = autoUpdateValue,
                    LastCheckedDate = ConvertToTimestamp(windowsUpdateMostRecentCheckDateTime),
                    WindowsUpdateScanned = windowsUpdateMostRecentCheckDateTime != null,
                    Name = WindowsUpdateName,
                    Description = WindowsUpdateDescription,
                };
                
                // Capability is a protobuf repeated field with no setter, so the tags are appended
                // with Add rather than assigned.
                item.Data.Capability.Add(capabilityList);
                return item;
            }
            catch (Exception ex)
            {
                // Returning null here means callers must check the result before reading Data.
                _log.Error("Failure during the collection of Operating System information.").Debug($"{nameof(GetAllWindowsUpdateInfo)}: {ex}");
                return null;
            }
        }

        /// <summary>
        /// Returns the nullable DateTime as google protobuf version 3 Timestamp mutable object
        /// </summary>
        /// <source>
        /// https://github.com/protocolbuffers/protobuf/blob/main/csharp/src/Google.Protobuf.WellKnownTypes/Timestamp.cs
        /// </source>
        private static Timestamp ConvertToTimestamp(DateTime? timeSource)
        {
            // A missing date leaves LastCheckedDate unset on the message instead of producing a
            // Timestamp.
            if (timeSource == null)
            {
                return null;
            }

            // ToUniversalTime leaves a Utc-kind value unchanged and shifts Local or Unspecified
            // values by the local offset, so FromDateTime always receives a UTC kind.
            return Timestamp.FromDateTime(timeSource.Value.ToUniversalTime());
        }

        private static int ReadIntegerRegistryValue(string path, string name, int defaultValue = 0)
        {
            // The opened key is disposed as soon as the single value has been read.
            using (RegistryKey key = RegistryHelper.OpenRegistryKeyFromFullName(path))
            {
                return RegistryHelper.GetRegKeyInt(key, name, defaultValue);
            }
        }
    }
}
