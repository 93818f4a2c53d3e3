/*
 * Gathers BIOS IQ telemetry from two kinds of sources and wraps each result in a BiosIqEx. The
 * preboot path reads JSON events from the platform services' preboot sources and from offloaded
 * ESP records. It repairs and parses each event and settles its LogTime, falling back to the boot
 * event's time when the logged time is missing or implausible. It then clears the preboot sources.
 * The EC MMIO path fetches a raw byte block for one protobuf message type and uses the two lookup
 * tables to slice each field's bits out of it. Those bits are written into the message's matching
 * properties by reflection.
 */
using System.Globalization;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using DescriptorBase = Google.Protobuf.Reflection.DescriptorBase;
namespace Torritix.TechHub.Plugins
{
    using Torritix.TechHub.Common;
    using Torritix.TechHub.Datatypes;
    using Torritix.TechHub.Sdk.Common.Utilities.Logging;
    using Type = System.Type;

    /// <summary>
    /// Retrieves BIOS IQ telemetry from preboot event sources and from EC MMIO
    /// </summary>
    public class BiosIqRetriever : DebugExProperty, IBiosIqRetriever
    {
#region Init

        private readonly IDtpLog _log;
        private readonly ICommonPlatformServices _cps;
        /// <summary>
        /// Maps each supported MMIO message type to the (service, command) pair passed to
        /// GetMmioBiosIqEvents; a type missing here makes the lookup in GetEcMmioBiosIq throw
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<Type, (byte service, byte command)> _idMap = new()
        {
            { typeof(BiosIqMmioEcProchotStatus), (0, 0) },
            { typeof(BiosIqMmioEcPlxStatus), (0, 1) },
            { typeof(BiosIqMmioEcKbBacklight), (0, 2) },
            { typeof(BiosIqMmioEcNonTorritixBattStatus), (0, 3) },
            { typeof(BiosIqMmioEcBootflags), (0, 4) },
            { typeof(BiosIqMmioEcAcpiWakeupSource), (0, 5) },
            { typeof(BiosIqMmioEcPowerData), (0, 6) },
            { typeof(BiosIqMmioEcRtcData), (0, 7) },
            { typeof(BiosIqMmioEcCableOcp), (2, 0) },
            { typeof(BiosIqMmioEcGetTypeCTotalPortNum), (2, 1) },
            { typeof(BiosIqMmioEcGetTypeCPdStatus), (2, 2) },
            { typeof(BiosIqMmioEcTorritixDiagAcId), (2, 3) }
        };
        /// <summary>
        /// Keyed by message type and protobuf field number, gives the field's first bit and bit
        /// width inside the returned byte block, bit 0 being the lowest bit of byte 0; for example
        /// PowerData field 7 occupies bits 96 to 103, the low bits of byte 12. Every named field of
        /// a mapped type needs an entry, or the lookup throws.
        /// </summary>
        private readonly Dictionary<(Type type, int fieldNumber), (int startBit, int? bitLength)> _bitLocationMap = new()
        {
            { (typeof(BiosIqMmioEcProchotStatus), 1),   (0, 1) },
            { (typeof(BiosIqMmioEcProchotStatus), 2),   (16, 1) },
            { (typeof(BiosIqMmioEcProchotStatus), 3),   (1, 1) },
            { (typeof(BiosIqMmioEcProchotStatus), 4),   (17, 1) },
            { (typeof(BiosIqMmioEcProchotStatus), 5),   (2, 1) },
            { (typeof(BiosIqMmioEcProchotStatus), 6),   (18, 1) },
            { (typeof(BiosIqMmioEcProchotStatus), 7),   (3, 1) },
            { (typeof(BiosIqMmioEcProchotStatus), 8),   (19, 1) },
            { (typeof(BiosIqMmioEcProchotStatus), 9),   (4, 1) },
            { (typeof(BiosIqMmioEcProchotStatus), 10),  (20, 1) },
            { (typeof(BiosIqMmioEcProchotStatus), 11),  (32, 16) },
            { (typeof(BiosIqMmioEcPlxStatus), 1),       (0, 1) },
            { (typeof(BiosIqMmioEcPlxStatus), 2),       (1, 1) },
            { (typeof(BiosIqMmioEcPlxStatus), 3),       (2, 1) },
            { (typeof(BiosIqMmioEcPlxStatus), 4),       (3, 1) },
            { (typeof(BiosIqMmioEcPlxStatus), 5),       (4, 1) },
            { (typeof(BiosIqMmioEcPlxStatus), 6),       (5, 1) },
            { (typeof(BiosIqMmioEcPlxStatus), 7),       (6, 1) },
            { (typeof(BiosIqMmioEcPlxStatus), 8),       (7, 1) },
            { (typeof(BiosIqMmioEcPlxStatus), 9),       (16, 16) },
            { (typeof(BiosIqMmioEcKbBacklight), 1),     (0, 16) },
            { (typeof(BiosIqMmioEcNonTorritixBattStatus), 1), (0, 1) },
            { (typeof(BiosIqMmioEcNonTorritixBattStatus), 2), (1, 1) },
            { (typeof(BiosIqMmioEcNonTorritixBattStatus), 3), (8, 16) },
            { (typeof(BiosIqMmioEcNonTorritixBattStatus), 4), (24, 16) },
            { (typeof(BiosIqMmioEcBootflags), 1),       (0, 1) },
            { (typeof(BiosIqMmioEcBootflags), 2),       (1, 1) },
            { (typeof(BiosIqMmioEcBootflags), 3),       (2, 1) },
            { (typeof(BiosIqMmioEcBootflags), 4),       (3, 1) },
            { (typeof(BiosIqMmioEcBootflags), 5),       (4, 1) },
            { (typeof(BiosIqMmioEcBootflags), 6),       (5, 1) },
            { (typeof(BiosIqMmioEcBootflags), 7),       (6, 1) },
            { (typeof(BiosIqMmioEcBootflags), 8),       (7, 1) },
            { (typeof(BiosIqMmioEcAcpiWakeupSource), 1), (0, 1) },
            { (typeof(BiosIqMmioEcAcpiWakeupSource), 2), (1, 1) },
            { (typeof(BiosIqMmioEcAcpiWakeupSource), 3), (2, 1) },
            { (typeof(BiosIqMmioEcAcpiWakeupSource), 4), (4, 1) },
            { (typeof(BiosIqMmioEcAcpiWakeupSource), 5), (5, 1) },
            { (typeof(BiosIqMmioEcPowerData), 1),       (0, 16) },
            { (typeof(BiosIqMmioEcPowerData), 2),       (16, 16) },
            { (typeof(BiosIqMmioEcPowerData), 3),       (32, 16) },
            { (typeof(BiosIqMmioEcPowerData), 4),       (48, 16) },
            { (typeof(BiosIqMmioEcPowerData), 5),       (64, 16) },
            { (typeof(BiosIqMmioEcPowerData), 6),       (80, 16) },
            { (typeof(BiosIqMmioEcPowerData), 7),       (96, 8) },
            { (typeof(BiosIqMmioEcPowerData), 8),       (104, 8) },
            { (typeof(BiosIqMmioEcPowerData), 9),       (112, 8) },
            { (typeof(BiosIqMmioEcPowerData), 10),      (120, 16) },
            { (typeof(BiosIqMmioEcRtcData), 1),         (0, 8) },
            { (typeof(BiosIqMmioEcRtcData), 2),         (8, 8) },
            { (typeof(BiosIqMmioEcCableOcp), 1),        (0, 1) },
            { (typeof(BiosIqMmioEcCableOcp), 2),        (1, 1) },
            { (typeof(BiosIqMmioEcCableOcp), 3),        (8, 1) },
            { (typeof(BiosIqMmioEcCableOcp), 4),        (9, 1) },
            { (typeof(BiosIqMmioEcCableOcp), 5),        (16, 1) },
            { (typeof(BiosIqMmioEcCableOcp), 6),        (17, 1) },
            { (typeof(BiosIqMmioEcCableOcp), 7),        (24, 16) },
            { (typeof(BiosIqMmioEcGetTypeCTotalPortNum), 1), (0, 8) },
            { (typeof(BiosIqMmioEcGetTypeCPdStatus), 1), (0, 1) },
            { (typeof(BiosIqMmioEcGetTypeCPdStatus), 2), (1, 1) },
            { (typeof(BiosIqMmioEcGetTypeCPdStatus), 3), (2, 1) },
            { (typeof(BiosIqMmioEcGetTypeCPdStatus), 4), (3, 1) },
            { (typeof(BiosIqMmioEcTorritixDiagAcId), 1),    (0, 16) },
            { (typeof(BiosIqMmioEcTorritixDiagAcId), 2),    (16, 1) },
            { (typeof(BiosIqMmioEcTorritixDiagAcId), 3),    (17, 1) }
        };

        /// <summary>
        /// The log is handed to the DebugExProperty base as well as kept locally.
        /// </summary>
        public BiosIqRetriever(IDtpLog log, ICommonPlatformServices cps) : base(log)
        {
            _log = log;
            _cps = cps;
        }

#endregion

        /// <summary>
        /// Returns all Preboot BIOS IQ events that have been collected since lastCollectionTime
        /// </summary>
        /// <param name="lastCollectionTime">Time that data was last collected at</param>
        public List<BiosIqEx>? GetPrebootBiosIq(DateTime lastCollectionTime)
        {
            // Collects one BiosIqEx per successfully parsed event, in the order the raw records
            // were gathered.
            var biosIq = new List<BiosIqEx>();  
            var eventData = new List<EventData>();

            var bootTimeStamp = lastCollectionTime; // Default in case we can't find a bootTimeStamp anywhere
            // Set once an AtBoot boot event lacks a usable LogTime; it is never reset, so it stays
            // on for every later event in the loop.
            var useBootEventTimeForLogTime = false;

            // Grab serialized JSON data from EDK2/SMM (via raw event log) and also (via kernel extension if available)
            var eventSources = _cps.EnumeratePrebootBiosIqSources();
            // Preboot source records come first, so they are processed before any ESP records
            // below.
            foreach (var source in eventSources)
            {
                foreach (var jsonData in source.GetEventsJson())
                {
                    if (!string.IsNullOrWhiteSpace(jsonData))
                    {
                        eventData.Add(new EventData { Json = jsonData, IsFromEsp = false });
                    }
                }
            }

            var espBiosTelemetryPath = Path.Combine(KnownFolders.Database, "EspTelemetry");
            // When EspBiosTelemetry is null, an empty collection is used and only the preboot
            // sources contribute.
            var espOffloadedTelemetry = _cps.EspBiosTelemetry?.FetchOffloadRecordsFromEsp(espBiosTelemetryPath, "SOFTWARE\\TORRITIX\\DTP.Instrumentation.SubAgent", "DeleteEspTelemetryAfterReading") ?? [];
            // Flattens the records of every ESP offload entry into one sequence, each marked
            // IsFromEsp so the event can report its origin.
            eventData.AddRange([.. espOffloadedTelemetry.Values.SelectMany(t => t.Records).Select(record => new EventData { Json = record, IsFromEsp = true })]);            

            // A time is accepted only if it is at or after a fixed minimum year, not in the
            // future, and not before the given reference time; both sides are compared in UTC so
            // mixed DateTimeKinds compare correctly.
            bool IsLogTimeValid(DateTime bootTimeStamp, DateTime thisDateTime)
            {
                bootTimeStamp = bootTimeStamp.ToUniversalTime();
                thisDateTime = thisDateTime.ToUniversalTime();
                return thisDateTime.Year >= 2019 && thisDateTime <= DateTime.UtcNow && bootTimeStamp <= thisDateTime;
            }

            // The Processor Information events are emitted by the firmware as malformed JSON, so they are repaired here.
            string CheckExceptionString(string testString)
            {
                // Quotes the AddnData key first, so the brace pass below can also act on the value
                // that follows it.
                testString = testString.Replace("AddnData:", "AddnData\":");
                var strStart = testString.IndexOf(":\"\"");

                if (strStart < 0)
                    return testString;

                // Only single characters are replaced in the builder, so indexes found in the
                // unchanged testString still line up with it.
                var sb = new StringBuilder(testString);
                while (true)
                {
                    var strFirst = testString.IndexOf(":\"\"", strStart);
                    if (strFirst <= 0)
                        break;

                    // The doubled quote closing the embedded object is searched for after the
                    // opening ':""'. For ':""x":"1""' the match is the final pair, and the two
                    // writes below turn the text into ':{"x":"1"}'.
                    var strLast = testString.IndexOf("\"\"", (strFirst + 3));
                    if (strLast <= 0)
                        break;

                    strStart = testString.IndexOf(":\"\"", strFirst);

                    var endColonStrFirst = testString.IndexOf(":\"\",", strFirst);
                    // The match is followed by a comma, so it is a genuinely empty string value
                    // like "A":"",; it is left untouched and the search moves past it.
                    if (strStart == endColonStrFirst)
                    {
                        strStart = strFirst + 3;
                        continue;
                    }

                    strStart = strFirst + 3;
                    sb[strFirst + 1] = '{';
                    sb[strLast + 1] = '}';
                }
                testString = sb.ToString();
                return testString;
            }

            // Returns null, not an empty list, when nothing was gathered; in that case
            // DeleteAllRecords is not called on the sources.
            if (eventData.Count == 0) return null;

            foreach (var eventItem in eventData)
            {
                try
                {
                    var logTimeManipulated = false;
                    var genericEvent = new BiosIqGenericEvent();

                    // Each raw string goes through the repair step before parsing; loop handling
                    // is relaxed only for the deserializer.
                    var json = (JObject)JsonConvert.DeserializeObject(CheckExceptionString(eventItem.Json), new JsonSerializerSettings
                    {
                        ReferenceLoopHandling = ReferenceLoopHandling.Ignore
                    });

                    // Empty objects produce no event.
                    if (json == null || !json.HasValues)
                        continue;

                    // Only use the timestamp as we'll populate other fields separately
                    var jsonSerializer = JsonSerializer.CreateDefault(new JsonSerializerSettings
                    {
                        ContractResolver = new TimeStampContractResolver()
                    });
                    genericEvent = json.ToObject<BiosIqGenericEvent>(jsonSerializer);

                    // The boot event sets bootTimeStamp for the events processed after it, because
                    // events are handled in list order. Events before it still fall back to
                    // lastCollectionTime.
                    if (genericEvent.EventName == "BIOSIQ_BOOT_EVENT" && genericEvent.ScenarioName == "AtBoot")
                    {
                        if (TryGet<string>(json["LogTime"], out var logTimeMemory) == true && !string.IsNullOrEmpty(logTimeMemory) &&
                        FlexibleDateTimeParser.TryParse(logTimeMemory, out var logTimeMemoryDT) && IsLogTimeValid(lastCollectionTime, logTimeMemoryDT))
                        {
                            bootTimeStamp = logTimeMemoryDT;
                        }
                        else
                        {
                            // No usable LogTime on the boot event, so the reference resets to
                            // lastCollectionTime. A TimeStamp inside its Data may replace it
                            // further down.
                            bootTimeStamp = lastCollectionTime;
                            useBootEventTimeForLogTime = true;
                        }
                    }

                    // TryGet returns false for a missing token and null for a failed conversion;
                    // either one forces the fallback.
                    if (TryGet<string>(json["LogTime"], out var logTimeString) != true || string.IsNullOrEmpty(logTimeString))
                    {
                        _log.Error("Manipulating logTime as it might be empty or failed to be deserialized.");
                        logTimeManipulated = true;
                        logTimeString = bootTimeStamp.ToString(CultureInfo.InvariantCulture);
                    }
                    // A parse failure or an implausible time also falls back to bootTimeStamp and
                    // marks the LogTime as generated.
                    if (!FlexibleDateTimeParser.TryParse(logTimeString, out DateTime logTimeDT) ||
                        !IsLogTimeValid(lastCollectionTime, logTimeDT))
                    {
                        _log.Error($"Manipulating logTime as it might be invalid [{logTimeDT}], lastCollectionTime [{lastCollectionTime}].");
                        logTimeManipulated = true;
                        logTimeString = bootTimeStamp.ToString(CultureInfo.InvariantCulture);
                    }
                    // Parses again so logTimeDT holds the fallback value whenever logTimeString
                    // was replaced above.
                    if (!FlexibleDateTimeParser.TryParse(logTimeString, out logTimeDT))
                    {
                        _log.Error("Skipping event as parsing it failed");
                        continue;
                    }
                    genericEvent.LogTime = Timestamp.FromDateTime(logTimeDT.ToUniversalTime());
                    genericEvent.IsLogTimeGenerated = logTimeManipulated;
                    genericEvent.IsFromEspPartition = eventItem.IsFromEsp;
                    if (json["Data"] != null)
                    {
                        // Discards anything the timestamp-only deserialization may have placed in
                        // Data, because Data is rebuilt here from the raw JSON.
                        genericEvent.Data.Clear();

                        foreach (var item in json["Data"]!)
                        {
                            var dataMap = new ScenarioDataMap();
                            // Each Data element is enumerated as an object's properties; every
                            // property becomes one string entry in a ScenarioDataMap.
                            foreach (JProperty entry in item)
                            {
                                // Nested objects and arrays are stored as compact JSON text,
                                // scalars as their plain string form.
                                var strValue = entry.Value.HasValues ? entry.Value.ToString(Formatting.None) : entry.Value.ToString();
                                if (entry.Name.Equals("TimeStamp"))
                                {
                                    try
                                    {
                                        // Parse throws on bad input; the failure is only logged
                                        // and the raw string is still stored in the map.
                                        var time = FlexibleDateTimeParser.Parse(strValue);
                                        genericEvent.DataMapTimestamp = Timestamp.FromDateTime(time.ToUniversalTime());
                                    }
                                    catch
                                    {
                                        _log.Error($"Failed to parse TimeStamp on DataMap of {genericEvent.ScenarioName}: [{strValue}]");
                                    }
                                }

                                dataMap.DataMap.Add(entry.Name, strValue);
                            }
                            genericEvent.Data.Add(dataMap);
                        }
                    }

                    // If we didn't find a LogTime for BIOS IQ within C2, manipulate it to have the BIOS IQ timestamp.
                    if (useBootEventTimeForLogTime && genericEvent.EventName == "BIOSIQ_BOOT_EVENT" && genericEvent.ScenarioName == "AtBoot")
                    {
                        // Every map whose TimeStamp is valid overwrites bootTimeStamp, so the last
                        // valid one wins. It then serves as the base for the later fallbacks and
                        // the renumbering pass.
                        foreach (var dataMap in genericEvent.Data)
                        {
                            if (dataMap.DataMap.TryGetValue("TimeStamp", out string timeStampStr) && FlexibleDateTimeParser.TryParse(timeStampStr, out DateTime actualLogTime) &&
                                IsLogTimeValid(lastCollectionTime, actualLogTime))
                            {
                                _log.Error("Using bootTimeStamp as LogTime was not present or empty.");
                                bootTimeStamp = actualLogTime;
                            }
                        }
                    }

                    // HasValue is true for both a successful conversion and a missing token. A
                    // missing IsMfgTelemetry therefore sets the flag to false, and only a failed
                    // conversion leaves it unchanged.
                    if (TryGet<bool>(json["IsMfgTelemetry"], out var isMfg).HasValue)
                    {
                        genericEvent.IsMfgTelemetry = isMfg;
                    }
                    biosIq.Add(new BiosIqEx
                    {
                        InstanceId = genericEvent.ScenarioName,
                        CollectionTime = DateTimeOffset.UtcNow,
                        Data = genericEvent
                    });
                }
                catch (JsonException e)
                {
                    // Only JsonException skips an event here; other exception types leave the
                    // method.
                    this._log.Warning($"Skipping event {eventItem} due to a serialization error.").Trace(e);
                }
            }

            // Every Data in the list was added above as a BiosIqGenericEvent, so the cast holds.
            foreach (var ev in biosIq.Select(e => e.Data).Cast<BiosIqGenericEvent>())
            {
                if (ev.IsLogTimeGenerated is true)
                {
                    // Generated LogTimes are spread one second apart after the final
                    // bootTimeStamp, in list order. With a boot time of 10:00:00, three such
                    // events get 10:00:01, 10:00:02 and 10:00:03, which keeps their relative order
                    // when sorted by time.
                    bootTimeStamp = bootTimeStamp.AddSeconds(1);  // for matching sorting
                    ev.LogTime = Timestamp.FromDateTime(bootTimeStamp.ToUniversalTime());
                }
            }

            // Go back and delete all processed records from device
            foreach (var source in eventSources)
            {
                // Runs only after all events are parsed. Only the enumerated preboot sources are
                // cleared here; the ESP records are not touched by this loop.
                source.DeleteAllRecords();
            }

            return biosIq;
        }

        /// <summary>
        /// Retrieves MMIO BIOS IQ
        /// </summary>
        /// <param name="scenarioType">Event type that was invoked; should be a subclass of <see cref="IMessage"/></param>
        /// <returns>Retrieved data for provided event</returns>
        public List<BiosIqEx>? GetEcMmioBiosIq(Type scenarioType)
        {
            // Checked first because the type is later instantiated and cast to IMessage; the cast
            // needs a public parameterless constructor, which generated protobuf messages have.
            if (!scenarioType.IsAssignableTo(typeof(IMessage)))
            {
                throw new ArgumentException("Invalid type provided, not an IMessage");
            }

            var iqData = (IMessage)Activator.CreateInstance(scenarioType)!;
            // Throws KeyNotFoundException for a message type missing from _idMap.
            var (service, command) = _idMap[scenarioType];
            var data = _cps.GetMmioBiosIqEvents(service, command);

            // A null block yields null with an error log, and none of the message's fields are
            // set.
            if (data is null)
            {
                _log.Error("No event provided for type " + scenarioType.Name);
                return null;
            }

            // All have the same scenario name
            foreach (var field in iqData.Descriptor.Fields.InFieldNumberOrder()
                .Where(f => !string.IsNullOrWhiteSpace(f.Name)))
            {
                // Fields are walked in field-number order; each must have an entry in
                // _bitLocationMap.
                var (start, length) = _bitLocationMap[(scenarioType, field.FieldNumber)];
                // CommonPlatformServices gives data right-shifted, BitArray is left-shifted, so we need to to make them consistent
                BitArray bits = new(data);
                // Moves bit start down to index 0. For ProchotStatus field 2 at (16, 1), bit 16 of
                // the block becomes bit 0.
                bits.RightShift(start);
                // A null width keeps every bit above start; the comparison is false for null.
                if (length > 0)
                {
                    bits.Length = (int)length;  // this chops off any extra MSBs, if present
                }
                
                // Always sized one byte beyond whole bytes: 1 bit gives 1 byte, and 16 bits give 3
                // bytes with the last one zero.
                var intData = new byte[bits.Length / 8 + 1]; 
                bits.CopyTo(intData, 0);

#pragma warning restore CS8602
                var dataType = iqData.GetType();
                // The property name comes from upper-casing the first letter of the descriptor's
                // field name. Fields with no property of that exact name are skipped without a
                // log.
                var propName = char.ToUpper(field.Name[0]) + field.Name[1..];
                PropertyInfo? property = dataType.GetProperty(propName);
#pragma warning restore CS8602
                if (property != null)
                {
                    if (property.PropertyType == typeof(string))
                    {
                        try
                        {
                            // String properties receive the sliced bytes decoded as ASCII,
                            // including any zero bytes.
                            property.SetValue(iqData, Encoding.ASCII.GetString(intData));
                            continue;
                        }
                        catch (Exception e)
                        {
                            _log.Error("Error setting value for " + field.Name + ": " + e.Message);
                            continue;
                        }
                    }

                    // Zero-pads the buffer to at least 8 bytes, so an integral property type up to
                    // 8 bytes wide is read from inside the array. A 16-bit value 0x1234 sits as 34
                    // 12 00 … and reads back as 0x1234 little-endian.
                    Array.Resize(ref intData, Math.Max(intData.Length, sizeof(long)));
                    // Pinned so the array's address stays fixed while PtrToStructure reads from
                    // it.
                    var handle = GCHandle.Alloc(intData, GCHandleType.Pinned);
                    try
                    {
                        // Nullable properties are read as their underlying type; the boxed value
                        // is then assigned directly.
                        object? propData = Marshal.PtrToStructure(
                            handle.AddrOfPinnedObject(),
                            Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
                        property.SetValue(iqData, propData);
                    }
                    catch (Exception e)
                    {
                        _log.Error("Error setting value for " + field.Name + ": " + e.Message);
                    }
                    finally
                    {
                        // Runs even when the read or assignment fails, so the pin is always
                        // released.
                        handle.Free();
                    }
                }
            }

            // A single-element list whose InstanceId is the message type's name.
            return new()
            {
                new()
                {
                    InstanceId = scenarioType.Name,
                    CollectionTime = DateTimeOffset.UtcNow,
                    Data = iqData
                }
            };
        }

    /// <summary>
        /// A safe generic wrapper around <see cref="JToken.ToObject{T}()"/> to get a value without making the compiler
        /// unhappy with nullability
        /// <para/>Modified from https://stackoverflow.com/a/30301990
        /// </summary>
        /// <typeparam name="T">The desired type of the token to safely retrieve</typeparam>
        /// <param name="token">The <see cref="JToken"/> to convert</param>
        /// <param name="value">The desired value to better aid the compiler in inferring the type</param>
        /// <returns><see langword="true"/> if the token could be converted, <see langword="false"/> if the token was null,
        /// or <see langword="null"></see> if conversion failed due to an exception</returns>
        private bool? TryGet<T>(JToken? token, out T? value)
        {
            // Setting default first means value is defined on every return path.
            value = default;
            // A missing token, including a JSON null looked up by indexer on an absent key,
            // reports false without attempting conversion.
            if (token is null)
                return false;

            try
            {
                value = token.ToObject<T>();
                return true;
            }
            catch (Exception e)
            {
                // Conversion failures are logged at info level and reported as null, letting
                // callers tell them apart from a missing token.
                _log.Info($"Exception raised creating object for value {token?.Path} : {token}. Exception: {e}");
                return null;
            }
        }

    /// <summary>
    /// Event Data holding raw serialzied JSON data that needs to be converted into a type
    /// </summary>
    public class EventData
    {
        /// <summary>
        /// Json data representing this event data item
        /// </summary>
        public string Json { get; set; }

        /// <summary>
        /// True if this event data was decoded from an ESP offloaded telemetry file (instead of from a firmware interface like CommonPlatformServices)
        /// </summary>
        public bool IsFromEsp { get; set; }  

    }
    }
}
