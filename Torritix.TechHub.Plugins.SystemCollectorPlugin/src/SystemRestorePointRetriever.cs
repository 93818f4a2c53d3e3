/*
 * Reads restore points from the WMI SystemRestore class in the root\DEFAULT namespace and turns
 * each one into a SystemRestorePointInfoEx. For each WMI object, the fields are read with defaults
 * and the event type and restore point type strings are parsed into enums. The creation time
 * string is converted to a UTC protobuf Timestamp. A null query result yields an empty list, while
 * any exception is logged and yields null, so callers must handle both outcomes.
 */
using System.Management;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;
using DateTimeExtensions = Torritix.TechHub.Sdk.Common.Utilities.Extensions.DateTimeExtensions;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Pairs one restore point's data with its item id and the time it was collected.
    /// </summary>
    public class SystemRestorePointInfoEx
    {
        public ItemId ItemId { get; set; }

        public DateTimeOffset CollectionTime { get; set; }

        public SystemRestorePointInfo Data { get; set; }
    }

    public class SystemRestorePointRetriever : DebugExProperty, ISystemRestorePointRetriever
    {
        private readonly IDtpLog _log;
        public SystemRestorePointRetriever(IDtpLog log) : base(log)
        {
            _log = log;
        }

        public IEnumerable<SystemRestorePointInfoEx> GetAllSystemRestorePointInfo()
        {
            try
            {
                // Results are gathered eagerly into a list because the WMI enumerable below is
                // disposed when the try block exits.
                IList<SystemRestorePointInfoEx> list = new List<SystemRestorePointInfoEx>();

                using DisposableEnumerable<ManagementObject> restorePoint = WmiQueryHelper.GetWmiData("root\\DEFAULT", "SystemRestore");

                // A null query result is treated as no restore points, so the method returns an
                // empty list rather than null.
                if (restorePoint == null) 
                    return list;

                foreach (ManagementObject restorePointObject in restorePoint)
                {
                    // SequenceNumber falls back to 0 when the property is absent, and that 0 then
                    // appears in the item id.
                    var sequenceNumber = restorePointObject.GetValueOrDefault<uint>("SequenceNumber", 0);
                    var description = restorePointObject.GetValueOrDefault<string>("Description");
                    var eventTypeString = restorePointObject.GetValueOrDefault<string>("EventType");
                    var restorePointTypeString = restorePointObject.GetValueOrDefault<string>("RestorePointType");
                    var creationDate = restorePointObject.GetValueOrDefault<string>("CreationTime");

                    // Parsing ignores case and accepts either enum names or numeric strings. An
                    // unparsable value is logged and mapped to RestoreEventType.Unknown.
                    if (!System.Enum.TryParse<RestoreEventType>(eventTypeString, true, out var eventType))
                    {
                        _log.Error("Failure during the collection of Operating System information.").Debug($"GetAllSystemRestorePointInfo: Unknown EventType {eventTypeString}");
                        eventType = RestoreEventType.Unknown;
                    }

                    // Currently, the Software Restore Point type name was changed by the API.
                    // In the future, it may be necessary to modify the condition based on the way of API changes
                    // valid values from API       desiered Enum Data
                    //                             valid values from enum
                    // APPLICATION_INSTALL   --->  ApplicationInstall
                    // 0                     --->  ApplicationInstall
                    var swType = restorePointTypeString.Equals("APPLICATION_INSTALL", StringComparison.Ordinal) ? "0" : restorePointTypeString;
                    // On failure, TryParse leaves restorePointType at the enum's zero value, which
                    // is the default the log message refers to.
                    if (!System.Enum.TryParse<RestorePointType>(swType, ignoreCase:true, out var restorePointType))
                    {
                        _log.Error("Failure during the collection of Operating System information.").Debug($"GetAllSystemRestorePointInfo: Unknown restore point type {restorePointTypeString}, will be set with default value(0)");
                    }

                    // The helper converts the creation string to a UTC DateTime first, because
                    // Timestamp.FromDateTime only accepts UTC kinds.
                    var item = new SystemRestorePointInfo
                    {
                        SequenceNumber = sequenceNumber,
                        Name = description,
                        CreationDate = Timestamp.FromDateTime(DateTimeExtensions.ConvertToUtcDateTime(creationDate)),
                        EventType = eventType,
                        RestorePointType = restorePointType,
                        Capability = { "SystemRestorePoint", "Software" },
                    };

                    // The id joins the description and the sequence number. For example,
                    // description "Install" with sequence 12 gives SystemRestorePoint_Install12.
                    // CollectionTime is read per item, so items from one call can differ slightly.
                    list.Add(new SystemRestorePointInfoEx
                    {
                        ItemId = new ItemId($"SystemRestorePoint_{description}{sequenceNumber}"),
                        CollectionTime = DateTime.UtcNow,
                        Data = item,
                    });
                }

                return list;
            }
            catch (Exception ex)
            {
                // Any failure, including one partway through enumeration, discards the partially
                // built list.
                _log.Error("Failure during the collection of Operating System information.").Debug($"{nameof(GetAllSystemRestorePointInfo)}: {ex}");
                return null;
            }
        }
    }
}
