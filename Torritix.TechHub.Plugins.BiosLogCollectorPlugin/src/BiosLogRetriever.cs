/*
 * Turns raw BIOS log records from the platform services into BiosLogEx results for four log types.
 * Each public Get*Data method enumerates one type's records and passes them to GetData. GetData
 * drops records dated before lastCheckTime and names the rest by a running index. It decodes each
 * record's event code and description with DecodeEntry and wraps it in the type's protobuf
 * message. DecodeEntry overlays the buffer on BiosLogEntry and maps codes through four read-only
 * lookup tables, and DecodeTimestamp unpacks bit fields from bytes 4-7.
 */
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.TechHub.Plugins
{
    public class BiosLogRetriever : DebugExProperty, IBiosLogRetriever
    {
        private readonly IDtpLog _log;
        /// <summary>
        /// Source of the raw records, queried per type through
        /// BiosLogInstance.EnumerateBiosLogByType.
        /// </summary>
        private readonly ICommonPlatformServices _cps;

        /// <summary>
        /// Looked up with byte 0 of a Power record and with byte 2 of a Progress record; codes not
        /// listed become "Unknown". Some codes share a text, such as 0x37 and 0x3B.
        /// </summary>
        private readonly IReadOnlyDictionary<byte, string> PowerDict = new Dictionary<byte, string>
        {
            [0x01] = "on event",
            [0x11] = "off after BIOS flash upgrade",
            [0x12] = "off due to AC removal with no battery present",
            [0x13] = "off due to battery removal with no AC present",
            [0x15] = "off due to low battery condition",
            [0x16] = "off due to 4-second power button press",
            [0x17] = "Off - SPI Tamper",
            [0x18] = "off due to PWEROFF_FORCE_xxx when system was not fully on",
            [0x19] = "off because ran off RBATT too long, or timer expired after PWROFF_FORCE_xxx",
            [0x1A] = "off because PWRGOOD went away (run plane voltage dipped)",
            [0x1B] = "off because of the watch dog timer",
            [0x1C] = "off – Overvoltage protection",
            [0x1D] = "off – Battery voltage",
            [0x1E] = "off – Battery temperature",
            [0x1F] = "off – Battery temperature sensor",
            [0x20] = "Off - TPM Error",
            [0x22] = "off because CPU temperature stayed above critical level for over 5 seconds",
            [0x23] = "off because Pentium returned an error from POST",
            [0x24] = "off – Thermal error detected",
            [0x25] = "Off - CPU Failure",
            [0x26] = "Off – RTC Failure",
            [0x27] = "Off - System board power",
            [0x28] = "Off - CPU",
            [0x29] = "Off - Video",
            [0x2A] = "Off - System clock",
            [0x2B] = "Off - No Memory",
            [0x2C] = "Off - Memory error",
            [0x2D] = "Off - Memory SPD access",
            [0x2E] = "Off - BIOS ROM Failure",
            [0x2F] = "Off - LCD Failure",
            [0x30] = "TPM user response timeout",
            [0x31] = "off due to ACPI request",
            [0x32] = "off due to APM request",
            [0x33] = "Off - Boot password prompt timeout",
            [0x34] = "Off - Disk password prompt timeout",
            [0x35] = "off due to connection to unsupported dock",
            [0x36] = "Off - Power button",
            [0x37] = "Off - Software request",
            [0x38] = "off due to inability to identify inserted module",
            [0x39] = "off due to no display device available",
            [0x3A] = "off due to PnP request",
            [0x3B] = "Off - Software request",
            [0x3E] = "off due to media direct",
            [0x3F] = "off due to software SMI request",
            [0x40] = "Off - BIOS corrupted or BIOS Recovery failed",
            [0x41] = "off due to THERMTRIP hardware",
            [0x42] = "off no S5",
            [0x43] = "of due to power button",
            [0x44] = "4sec power button shutdown",
            [0x45] = "ASF2 force off",
            [0x46] = "Off - ME Error",
            [0x47] = "Off - Power Rail Failure",
            [0x48] = "Off - Thermal power button shutdown",
            [0x49] = "Off - MRC BIOS off",
            [0x4A] = "Off - EC reset",
            [0x4c] = "Off - Detection of LCD Power Rail Failure",
            [0x4e] = "Off - Invalid Battery Voltage",
            [0x4f] = "Off - Battery Service",
            [0x50] = "Off - Memory Power Rail Failure",
            [0x54] = "Off - i-Fuse Failure",
            [0x55] = "Off - CPU Power Rail Failure",
            [0x56] = "Off - Hinge Cable1 OCP1",
            [0x57] = "Off - Hinge Cable1 OCP2",
            [0x58] = "Off - Battery Cold Temperature - Power Button",
            [0x59] = "Off - Battery Cold Temperature - Force",
            [0x5A] = "Off - AMD Cold Reset",
            [0x5B] = "Off - Smokeless OVP UVP SW Latch",
            [0x60] = "Off - CATERR"
        };

        /// <summary>
        /// Keys are single bits because a thermal code is a bitmask. DecodeEntry joins the text of
        /// every set bit, so 0x82 gives "Critical temperature shutdown &amp; CPU thermal trip".
        /// </summary>
        private readonly IReadOnlyDictionary<byte, string> ThermalDict = new Dictionary<byte, string>
        {
            [0x1] = "Fan 1 stopped",
            [0x2] = "Critical temperature shutdown",
            [0x4] = "Fan 2 stopped",
            [0x8] = "System board thermal trip",
            [0x10] = "Open circuit to remote diode",
            [0x20] = "Thermal sensor is stuck or not responding",
            [0x40] = "Cannot access thermal sensor",
            [0x80] = "CPU thermal trip"
        };

        /// <summary>
        /// Used both for byte 0 of BiosLed records and for byte 3 of Progress records.
        /// </summary>
        private readonly IReadOnlyDictionary<byte, string> LedDict = new Dictionary<byte, string>
        {
            [0x03] = "Memory - OFF-FLASH-OFF",
            [0x04] = "Modem - OFF-FLASH-FLASH",
            [0x06] = "Storage - OFF-ON-OFF",
            [0x07] = "USB - OFF-ON-FLASH",
            [0x0c] = "Option ROMs - FLASH-FLASH-OFF",
            [0x0d] = "Motherboard - FLASH-FLASH-FLASH",
            [0x0e] = "Video - FLASH-FLASH-ON",
            [0x0f] = "SMI - FLASH-ON-OFF",
            [0x10] = "LCD panel - FLASH-ON-FLASH",
            [0x11] = "CPU - FLASH-ON-ON",
            [0x12] = "Audio - ON-OFF-OFF",
            [0x14] = "NIC - ON-OFF-ON",
            [0x16] = "No Memory - ON-FLASH-FLASH",
            [0x17] = "Memory SPD - ON_FLASH-ON",
            [0x1A] = "Successful boot",
        };

        /// <summary>
        /// Keyed by the 16-bit value in bytes 0-1 of a Progress record; 0x1001 and 0x1005 share a
        /// text.
        /// </summary>
        private readonly IReadOnlyDictionary<ushort, string> ProgressDict = new Dictionary<ushort, string>
        {
            [0x1001] = "Starting Processor",
            [0x1002] = "Bad 32khz",
            [0x1003] = "Releasing IRESET",
            [0x1004] = "No DIMM detected",
            [0x1005] = "Starting Processor",
            [0x1006] = "Starting ATPOST",
            [0x1007] = "CMOS test",
            [0x1008] = "Timer test",
            [0x1009] = "DMA test",
            [0x100A] = "Refresh Test",
            [0x100B] = "RAM Parity Test",
            [0x100C] = "Keyboard Test",
            [0x100D] = "DMA Ports Test",
            [0x100E] = "PIC test",
            [0x100F] = "IVECT",
            [0x1010] = "SMI initialization",
            [0x1011] = "Board ID",
            [0x1012] = "Dock status",
            [0x1013] = "Video",
            [0x1014] = "Geyserville",
            [0x1015] = "poke",
            [0x1016] = "Get Low Vars",
            [0x1017] = "Post Sign On",
            [0x1018] = "Initializing RBU",
            [0x1019] = "RBU Failed",
            [0x101a] = "Timer Tick test",
            [0x101b] = "Shutdown Test",
            [0x101c] = "Memory Size",
            [0x101d] = "Timer 2 Test",
            [0x101e] = "USB initialization",
            [0x101f] = "Memory Test",
            [0x1020] = "A20 setup",
            [0x1021] = "RTC initialization",
            [0x1022] = "APCI initialization",
            [0x1023] = "Super IO initialization",
            [0x1024] = "PNP initialization",
            [0x1025] = "PCMCIA initialization",
            [0x1026] = "Modules initialization",
            [0x1027] = "Diskette initialization",
            [0x1028] = "Password Setup",
            [0x1029] = "HD Setup",
            [0x102A] = "HD Diagnostics",
        };

        public BiosLogRetriever(IDtpLog log, ICommonPlatformServices cps) : base(log)
        {
            _log = log;
            _cps = cps;
        }

        /// <summary>
        /// Kept records appear in the order of instances. The index counts only kept records, so
        /// names run Bios{type}Log_0, _1, … without gaps and restart at 0 on each call. For
        /// example, with three records where the first is older than lastCheckTime, the second and
        /// third become _0 and _1.
        /// </summary>
        private List<BiosLogEx> GetData(List<IBiosLogInstance> instances, BiosLogType type, DateTime lastCheckTime)
        {
            // A null list yields an empty result after an error log, so callers never receive
            // null.
            if (instances == null)
            {
                _log.Error($"Failure during the collection of Bios log data.").Debug($"GetData - instances is null, return empty list");
                return new List<BiosLogEx>();
            }

            List<BiosLogEx> allBiosLog = new List<BiosLogEx>();
            int index = 0;
            int count = 0;

            foreach (var instance in instances)
            {
                // Skipped mismatches are not added to count, so the summary's "old data" figure
                // excludes them.
                if (type != instance.Type)
                {
                    _log.Error($"Failure during the collection of Bios log data.").Debug($"GetData - type of instance ({instance.Type}) should be same as required type ({type})");
                    continue;
                }


                // If decoding fails, the timestamp falls back to midnight on 1 January 2000 UTC,
                // so such a record is dropped whenever lastCheckTime is later.
                DateTime logTime = DecodeTimestamp(instance.RawBuffer);

                // if the logTime was EARLIER Than lastCheckTime (second late, HISTORY), Skip!!!
                if (lastCheckTime > logTime)
                {
                    // Only strictly earlier records reach here, so one timed exactly at
                    // lastCheckTime is kept. DateTime comparison looks at ticks and ignores Kind,
                    // and logTime is UTC, so lastCheckTime has to be given in UTC for the test to
                    // line up.
                    count++;
                    _log.Trace($"skip bioslog {type} occurred on {logTime} since it has been collected already");
                    continue;
                }

                // The index is incremented only after it is used, so the first kept record is _0.
                string name = $"Bios{type.ToString()}Log_{index++}";
                // instance.Type equals type here because of the check above. On a conversion
                // failure the event code is 0 and the description is empty.
                uint eventCode = DecodeEntry(instance.Type, instance.RawBuffer, out string description);
                // Logs the full raw buffer as two-digit hex per byte.
                _log.Trace($"name: {name}, eventCode: {eventCode}, desc: {description}, raw: {string.Join(null, instance.RawBuffer.Select(b => string.Format("{0:x2}", b)))}");

                // Both paths of DecodeTimestamp give a DateTime of Kind Utc, which
                // Timestamp.FromDateTime requires. ByteString.CopyFrom keeps its own copy of the
                // bytes.
                var attributes = new Torritix.TechHub.Datatypes.BiosLogAttributes
                {
                    Name = name,
                    Description = description,
                    Timestamp = Timestamp.FromDateTime(logTime),
                    Buffer = ByteString.CopyFrom(instance.RawBuffer)
                };

                // The uint code is cast into each type's enum. C# keeps values that have no named
                // member, so unknown codes still pass through as numbers. CollectionTime is read
                // per record and can differ slightly between records.
                switch (type)
                {
                    case BiosLogType.Power:
                        {
                            allBiosLog.Add(new BiosLogEx
                            {
                                InstanceId = name,
                                CollectionTime = DateTimeOffset.UtcNow,
                                Data = new PowerBiosLog
                                {
                                    Attributes = attributes,
                                    EventCode = (PowerEventCode)eventCode
                                },
                            });
                            break;
                        }
                    case BiosLogType.Progress:
                        allBiosLog.Add(new BiosLogEx
                        {
                            InstanceId = name,
                            CollectionTime = DateTimeOffset.UtcNow,
                            Data = new ProgressBiosLog
                            {
                                Attributes = attributes,
                                EventCode = (ProgressEventCode)eventCode
                            },
                        });
                        break;
                    case BiosLogType.Thermal:
                        allBiosLog.Add(new BiosLogEx
                        {
                            InstanceId = name,
                            CollectionTime = DateTimeOffset.UtcNow,
                            Data = new ThermalBiosLog
                            {
                                Attributes = attributes,
                                EventCode = (ThermalEventCode)eventCode
                            },
                        });
                        break;
                    case BiosLogType.BiosLed:
                        allBiosLog.Add(new BiosLogEx
                        {
                            InstanceId = name,
                            CollectionTime = DateTimeOffset.UtcNow,
                            Data = new BiosLedBiosLog
                            {
                                Attributes = attributes,
                                EventCode = (BiosLedEventCode)eventCode
                            },
                        });
                        break;
                    // Throwing here abandons the whole call, including records already built. Only
                    // a type other than the four handled ones reaches this branch.
                    default:
                        throw new InvalidOperationException($"GetData - Unexpected Type : {type}");
                }
            }

            // instances.Count includes records skipped for a type mismatch, so the three figures
            // need not add up.
            _log.Info($"EnumerateBiosLogByType returns {instances.Count} instances, exclude {count} old data, found {allBiosLog.Count} new data for type {type}");
            return allBiosLog;
        }

        /// <summary>
        /// Each of the four getters asks only for its own type and relies on GetData to re-check
        /// each record's type.
        /// </summary>
        public List<BiosLogEx> GetPowerData(DateTime lastCheckTime)
        {
            var instances = _cps.BiosLogInstance.EnumerateBiosLogByType(BiosLogType.Power);
            return GetData(instances, BiosLogType.Power, lastCheckTime);
        }

        public List<BiosLogEx> GetProgressData(DateTime lastCheckTime)
        {
            var instances = _cps.BiosLogInstance.EnumerateBiosLogByType(BiosLogType.Progress);
            return GetData(instances, BiosLogType.Progress, lastCheckTime);
        }

        public List<BiosLogEx> GetThermalData(DateTime lastCheckTime)
        {
            var instances = _cps.BiosLogInstance.EnumerateBiosLogByType(BiosLogType.Thermal);
            return GetData(instances, BiosLogType.Thermal, lastCheckTime);
        }

        public List<BiosLogEx> GetBiosLedData(DateTime lastCheckTime)
        {
            var instances = _cps.BiosLogInstance.EnumerateBiosLogByType(BiosLogType.BiosLed);
            return GetData(instances, BiosLogType.BiosLed, lastCheckTime);
        }

        /// <summary>
        /// Returns the event code and fills description. For a Progress record with bytes 05 10 01
        /// 1A, the code is 0x1005, and the description is "Progress Starting Processor, Pwr on
        /// event, Led Successful boot". The power and LED bytes of a Progress record appear only in
        /// the text, never in the returned code.
        /// </summary>
        private uint DecodeEntry(BiosLogType type, byte[] buffer, out string description)
        {
            description = string.Empty;

            BiosLogEntry logEntry;
            try
            {
                // Any exception from the conversion is caught below, giving code 0 and an empty
                // description rather than failing the collection.
                logEntry = buffer.ByteArrayToStructure<BiosLogEntry>();
            }
            catch (Exception ex)
            {
                _log.Error($"Failed to convert to structure. {ex.Message}");
                return 0;
            }

            uint eventCode = 0;

            switch (type)
            {
                case BiosLogType.Power:
                    eventCode = logEntry.PowerEventCode;
                    if (!PowerDict.TryGetValue(logEntry.PowerEventCode, out var powerEventDesc))
                    {
                        powerEventDesc = "Unknown";
                    }
                    description = $"Power {powerEventDesc}";
                    break;

                case BiosLogType.Progress:
                    eventCode = logEntry.ProgressEventCode;
                    if (!ProgressDict.TryGetValue(logEntry.ProgressEventCode, out var progressDesc))
                    {
                        progressDesc = "Unknown";
                    }

                    if (!PowerDict.TryGetValue(logEntry.ProgressPowerCode, out var powerDesc))
                    {
                        powerDesc = "Unknown";
                    }

                    if (!LedDict.TryGetValue(logEntry.ProgressLedCode, out var ledDesc))
                    {
                        ledDesc = "Unknown";
                    }

                    description = $"Progress {progressDesc}, Pwr {powerDesc}, Led {ledDesc}";
                    break;

                case BiosLogType.Thermal:
                    eventCode = logEntry.ThermalEventCode;
                    // i steps through 1, 2, 4 … 128 and stops at 256, testing each bit of the byte
                    // once. The separator is added before the lookup, so texts come out in
                    // ascending bit order. A code of 0 leaves the text empty, which gives "Thermal
                    // " with a trailing space.
                    for (int i = 1; i < 256; i <<= 1)
                    {
                        int maskedBit = i & logEntry.ThermalEventCode;
                        if (maskedBit == i)
                        {
                            if (!string.IsNullOrEmpty(description))
                            {
                                description += " & ";
                            }

                            if (ThermalDict.TryGetValue((byte)maskedBit, out var thermalDesc))
                            {
                                description += thermalDesc;
                            }
                        }
                    }

                    description = $"Thermal {description}";
                    break;

                case BiosLogType.BiosLed:
                    eventCode = logEntry.LedEventCode;
                    if (!LedDict.TryGetValue(logEntry.LedEventCode, out var ledTypeDesc))
                    {
                        ledTypeDesc = "Unknown";
                    }

                    description = $"LED {ledTypeDesc}";
                    break;

                default:
                    description = $"Unknown log type 0x{(byte)type}";
                    break;
            }

            return eventCode;
        }

        /// <summary>
        /// BitArray numbers bits from bit 0 of byte 0 upward, so bits 32-63 are bytes 4-7. The
        /// layout is: second in 32-37, month low 2 bits in 38-39, minute in 40-45, month high 2
        /// bits in 46-47, hour in 48-52, year low 3 bits in 53-55, day in 56-60, and year high 3
        /// bits in 61-63.
        /// </summary>
        private DateTime DecodeTimestamp(byte[] buffer)
        {
            DateTime ts;
            try
            {
                var bits = new BitArray(buffer);

                // The year offset ranges from 0 to 63 and is added to 2000. An offset of 21 is
                // stored as 5 in bits 53-55 and 2 in bits 61-63, since 5 + (2 << 3) = 21.
                int year = ExtractFromArray(bits, 53, 3) + (ExtractFromArray(bits, 61, 3) << 3) + 2000;
                // The month is split across two bytes: 6 is stored as 2 in bits 38-39 and 1 in
                // bits 46-47, since 2 + (1 << 2) = 6. The fields can hold values no date allows,
                // such as month 0 or 13-15.
                int month = ExtractFromArray(bits, 38, 2) + (ExtractFromArray(bits, 46, 2) << 2);
                int day = ExtractFromArray(bits, 56, 5);
                int hour = ExtractFromArray(bits, 48, 5);
                int minute = ExtractFromArray(bits, 40, 6);
                int second = ExtractFromArray(bits, 32, 6);

                _log.Trace($"{nameof(year)}: {year}, {nameof(month)}: {month}, {nameof(day)}: {day}, {nameof(hour)}: {hour}, {nameof(minute)}: {minute}, {nameof(second)}: {second}");

                // The record's fields are taken as local wall-clock time and then converted with
                // the machine's time zone. An impossible field combination, such as day 0, hour
                // 24-31 or second 60-63, throws here and takes the fallback.
                ts = new DateTime(year, month, day, hour, minute, second, DateTimeKind.Local);
                ts = ts.ToUniversalTime();
            }
            catch (Exception ex)
            {
                _log.Error($"Failure during the collection of Bios log data.").Debug(ex);
                // The fixed fallback keeps GetData working, and records with this time are treated
                // as old by any later lastCheckTime.
                ts = DateTime.SpecifyKind(new DateTime(2000, 1, 1), DateTimeKind.Utc);
            }

            return ts;
        }

        /// <summary>
        /// Reads count bits starting at offset, least significant first. Reverse lets the fold
        /// shift in the most significant bit first: bits 1,0,1,1 reverse to 1,1,0,1 and fold to 13.
        /// </summary>
        private static int ExtractFromArray(BitArray bits, int offset, int count)
            => bits.Cast<bool>()
                .Select(b => Convert.ToInt32(b))
                .Skip(offset)
                .Take(count)
                .Reverse()
                .Aggregate(0, (n, b) => (n << 1) + b);
    }
}
