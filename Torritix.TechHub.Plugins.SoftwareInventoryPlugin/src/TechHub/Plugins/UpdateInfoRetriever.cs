/*
 * Reads installed updates from WMI and turns each returned object into an UpdateInfoEx keyed by
 * HotFixID. GetAllUpdateInfo throws when the query yields nothing and otherwise passes each object
 * to CreateUpdateInfoEx. That method returns null for objects it cannot use, so they are dropped
 * from the list. The install date goes through a local parser that tries the invariant culture,
 * then the current culture, then a FILETIME number, and falls back to default when all of them
 * fail.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Management;
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;

namespace Torritix.TechHub.Plugins
{
    public class UpdateInfoRetriever : IUpdateInfoRetriever
    {
        private readonly IDtpLog _log;

        public UpdateInfoRetriever(IDtpLog log)
        {
            _log = log;
        }

        public List<UpdateInfoEx> GetAllUpdateInfo()
        {
            // WmiHelper is given the root\cimv2 namespace, the Win32_QuickFixEngineering class and
            // "." as the machine. The using declaration keeps it alive until the method returns,
            // which is after the loop has read every object.
            using var wmiHelper = new WmiHelper("root\\cimv2", "Win32_QuickFixEngineering", ".");

            var results = wmiHelper.Collection;

            // A null or empty result is logged and raised as NotSupportedException instead of
            // being returned as an empty list, so a machine reporting no updates ends the
            // collection with an error.
            if (results is null || results.Count == 0)
            {
                _log.Error(SoftwareInventoryPlugin.ErrorMessage).Debug("Unknown error during WMI query");
                throw new NotSupportedException("Unknown error during WMI query");
            }

            // Capacity matches the WMI count, but skipped objects make the final list shorter.
            // Duplicate HotFixIDs are kept as separate entries with the same ItemId.
            var updateInfoList = new List<UpdateInfoEx>(results.Count);

            foreach (ManagementObject updateObject in results)
            {
                var updateInfo = CreateUpdateInfoEx(updateObject);
                if (updateInfo is not null)
                {
                    updateInfoList.Add(updateInfo);
                }
            }

            return updateInfoList;
        }

        #region Private methods

        private UpdateInfoEx CreateUpdateInfoEx(ManagementObject updateObj)
        {
            // Returns default (DateTime.MinValue) as the failure marker, and the caller relies on
            // that value to leave InstallDate unset.
            DateTime ParseFromDateTimeStringOrDefault(string dateTimeStr)
            {
                if (string.IsNullOrWhiteSpace(dateTimeStr))
                {
                    _log.Error($"Invalid input string {dateTimeStr}, return default datetime.");
                    return default;
                }

                DateTime result;
                try
                {
                    // SpecifyKind only labels the parsed clock time as UTC without shifting it.
                    // Timestamp.FromDateTime needs that label because it accepts only UTC-kind
                    // values.
                    result = DateTime.SpecifyKind(DateTime.Parse(dateTimeStr, CultureInfo.InvariantCulture), DateTimeKind.Utc);
                }
                catch (FormatException)
                {
                    try
                    {
                        _log.Error($"Unexpected input format {dateTimeStr}, retry by parsing with CultureInfo.CurrentCulture.");
                        // The current-culture retry runs only after a FormatException. The log
                        // line is written before the retry, so it appears even when the retry
                        // succeeds.
                        result = DateTime.SpecifyKind(DateTime.Parse(dateTimeStr, CultureInfo.CurrentCulture), DateTimeKind.Utc);
                    }
                    catch (FormatException)
                    {
                        try
                        {
                            _log.Error($"Unexpected input format {dateTimeStr}, retry by treating the input string as FILETIME.");
                            // As a last resort the string is read as a FILETIME count.
                            // FromFileTime gives local time, so ToUniversalTime converts it to
                            // UTC. A non-numeric or out-of-range value ends in the catch below
                            // with default.
                            var dt = DateTime.FromFileTime(Convert.ToInt64(dateTimeStr));
                            result = dt.ToUniversalTime();
                        }
                        catch (Exception exception)
                        {
                            _log.Error(exception, $"Unexpected input format {dateTimeStr}, return default datetime.");
                            return default;
                        }
                    }
                }
                catch (Exception exception)
                {
                    _log.Error(exception, $"Unexpected input {dateTimeStr}, return default datetime.");
                    return default;
                }

                return result;
            }

            try
            {
                // Objects without a HotFixID are dropped, because the id serves both as the Name
                // and as the basis of the ItemId.
                var hotFixID = updateObj.GetValueOrDefault("HotFixID", (string)null);
                if (string.IsNullOrEmpty(hotFixID))
                {
                    _log.Error(SoftwareInventoryPlugin.ErrorMessage).Debug("Somehow the hotFixID of this product is empty or null, cannot proceed.");
                    return null;
                }

                var installDateStr = updateObj.GetValueOrDefault("InstalledOn", (string)null);

                DateTime dt = ParseFromDateTimeStringOrDefault(installDateStr);
                // A default date means the value was missing or could not be parsed, so
                // InstallDate stays null rather than holding the minimum date.
                var installDate = dt != default ? Timestamp.FromDateTime(dt) : null;

                UpdateInfo info = new UpdateInfo
                {
                    Name = hotFixID,
                    Publisher = updateObj.GetValueOrDefault("Caption", (string)null),
                    InstallDate = installDate,
                };

                // The ItemId prefixes the HotFixID, so an object with HotFixID "ABC" gets ItemId
                // "Update_ABC", the id CollectUpdateInfo matches on. CollectionTime is stamped per
                // object, so entries from one call can differ slightly.
                return new UpdateInfoEx
                {
                    ItemId = new ItemId($"Update_{hotFixID}"),
                    CollectionTime = DateTimeOffset.UtcNow,
                    Info = info,
                };
            }
            catch (Exception e)
            {
                // Any failure while reading one object is logged and turned into null, so one bad
                // entry does not stop the rest of the list.
                _log.Error(SoftwareInventoryPlugin.ErrorMessage).Debug(e, nameof(CreateUpdateInfoEx) + ": An exception occurred while creating UpdateInfoEx.");
                return null;
            }
        }

        #endregion Private methods
    }
}
