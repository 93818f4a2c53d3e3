/*
 * Parses the ePSA log buffer into EpsaLog records. GetAllEpsaLogInfo reads the buffer, walks the
 * size-prefixed records from the end of the 4-byte header up to the log size, and returns only the
 * records whose decoded time is later than the given UTC time. CreateEpsaLog reads the fixed
 * fields and the string table of one record. DecodeTimestamp unpacks the packed date and time into
 * a UTC DateTime.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;

namespace Torritix.GalveVex.Plugins
{
    public interface IEpsaLogInfoRetriever
    {
        /// <summary>
        /// Get all ePSA logs data
        /// </summary>
        /// <param name="lastCollectionTimeUtc">The lastCollectionTimeUtc</param>
        /// <returns>all ePSA logs data</returns>
        List<EpsaLogInfoEx> GetAllEpsaLogInfo(DateTime lastCollectionTimeUtc);
    }

    /// <summary>
    /// One kept record, with the instance id and collection time the plugin uses to build its
    /// items.
    /// </summary>
    public class EpsaLogInfoEx
    {
        public string InstanceId { get; init; }

        public DateTimeOffset CollectionTime { get; init; }

        public EpsaLog Info { get; init; }
    }

    public class EpsaLogInfoRetriever : DebugExProperty, IEpsaLogInfoRetriever
    {
        private const int SizeOfHeader = 4;
        /// <summary>
        /// Fixed part of each record: byte 0 holds the record size, byte 1 the flags (bit 0 means
        /// pass), bytes 2–5 the timestamp, bytes 6–7 the diagnostic version and bytes 8–11 the
        /// error code; NUL-separated ASCII strings fill the rest of the record.
        /// </summary>
        private const int SizeOfDiagRecordHeader = 15;
        private const int OffsetOfFlags = 1;
        private const int OffsetOfTimestamp = 2;
        private const int OffsetOfDiagnosticVersion = 6;
        private const int OffsetOfErrorCode = 8;
        private readonly IEpsaLogDataRetriever _epsaLogData;
        private readonly IDtpLog _log;

        public EpsaLogInfoRetriever(IDtpLog log, ICommonPlatformServices cps) : base( log )
        {
            this._log = log;
            _epsaLogData = new EpsaLogDataRetriever(log, cps);
        }

        public List<EpsaLogInfoEx> GetAllEpsaLogInfo(DateTime lastCollectionTimeUtc)
        {
            var readBytes = _epsaLogData.ReadAllSEepromPages();
            // Null or empty means the read or its header checks failed; the caller gets null, not
            // an empty list.
            if (readBytes is not {Length: > 0})
            {
                return null;
            }

            var allEpsaLogInfo = new List<EpsaLogInfoEx>() ;
            int recordPosition = 0;

            // This is the masked size the data retriever already checked, so it lies between 4 and
            // the buffer length.
            int logSize = BitConverter.ToUInt16(readBytes, recordPosition) & 0x7FFF;
            recordPosition += SizeOfHeader;

            var instanceIdIndex = 0;
            // For example, with a log size of 100 and records of 40 and 30 bytes, records start at
            // offsets 4 and 44; the walk then stops at 74 if that byte is zero, and otherwise once
            // the position reaches 100.
            while (recordPosition < logSize)
            {
                var diagRecordSize = readBytes[recordPosition];
                if (diagRecordSize == 0)
                {
                    break;
                }

                // A record that fails to parse yields null and is skipped, but the walk still
                // advances by its size byte.
                var epsaLogInfo = CreateEpsaLog(readBytes, recordPosition);
                if (epsaLogInfo != null)
                {
                    if ( epsaLogInfo.Timestamp.ToDateTime() > lastCollectionTimeUtc )
                    {
                        // The index counts only kept records, so ePSALog_0 is the first record
                        // newer than the given time, not the first record in the buffer.
                        allEpsaLogInfo.Add( new EpsaLogInfoEx
                        {
                            InstanceId = $"ePSALog_{instanceIdIndex++}",
                            CollectionTime = DateTimeOffset.UtcNow,
                            Info = epsaLogInfo,
                        } );
                    }
                    else
                    {
                        _log.Trace($"The ePSA Log at {epsaLogInfo.Timestamp.ToDateTime()} ({epsaLogInfo.Description}, {epsaLogInfo.ErrorCode}) " +
                            $"is older than the last collection time {lastCollectionTimeUtc}" )
                            .Debug(EpsaLogCollectorPlugin.ErrorMessage);
                    }
                }

                recordPosition += diagRecordSize;
            }

            return allEpsaLogInfo;
        }

        private EpsaLog CreateEpsaLog(byte[] readBytes, int recordPosition)
        {
            try
            {
                var diagRecordSize = readBytes[recordPosition];

                var recordTimestamp = recordPosition + OffsetOfTimestamp;
                var timestamp = BitConverter.ToUInt32(readBytes, recordTimestamp);
                _log.Trace(EpsaLogCollectorPlugin.ErrorMessage).Trace($"diagRecSize: {diagRecordSize}, " +
                           $"\n {nameof(timestamp)}: {DecodeTimestamp(timestamp)}," +
                           $"\n Flag: {readBytes[recordPosition + OffsetOfFlags]}");

                var epsaLogInfo = new EpsaLog
                {
                    TestPass = (ushort) (readBytes[recordPosition + OffsetOfFlags] & 0x01) == 1,
                    Timestamp = Timestamp.FromDateTime(DecodeTimestamp(timestamp)),
                };

                var recordErrorCode = recordPosition + OffsetOfErrorCode;
                epsaLogInfo.ErrorCode = BitConverter.ToUInt32(readBytes, recordErrorCode);

                var recordDiagVersion = recordPosition + OffsetOfDiagnosticVersion;
                epsaLogInfo.DiagnosticVersion = BitConverter.ToUInt16(readBytes, recordDiagVersion);

                var recordStrings = recordPosition + SizeOfDiagRecordHeader;
                // The string section is the record size minus 15, so a 40-byte record has 25 bytes
                // of strings; a size under 15 gives a negative count, which throws and is caught
                // below.
                var strings = Encoding.ASCII.GetString(readBytes, recordStrings, diagRecordSize - SizeOfDiagRecordHeader);
                _log.Trace(EpsaLogCollectorPlugin.ErrorMessage).Trace($"Readstringssize: {diagRecordSize - SizeOfDiagRecordHeader}, " +
                           $"\n stringTable: {strings}");
                if (!string.IsNullOrEmpty(strings))
                {
                    // A string starting with '~' becomes the validation code without the tilde,
                    // strings starting with '#' are skipped, and any other string sets the
                    // description, so the last such string wins.
                    var lazyStrings = strings.Split('\0', StringSplitOptions.RemoveEmptyEntries);
                    foreach (var lazyString in lazyStrings)
                    {
                        if (lazyString.StartsWith("~"))
                        {
                            epsaLogInfo.ValidationCode = lazyString[1..];
                        }
                        else if (!lazyString.StartsWith("#"))
                        {
                            epsaLogInfo.Description = lazyString;
                        }
                    }
                }

                return epsaLogInfo;
            }
            catch (Exception exc)
            {
                _log.Error(EpsaLogCollectorPlugin.ErrorMessage).Debug(exc);
                return null;
            }
        }


        private DateTime DecodeTimestamp(uint timeStamp)
        {
            // Bit layout from high to low: the year offset from 2000 in 6 bits, then month in 4,
            // day in 5, hour in 5, minute in 6 and second in 6; for example, an hour field of 0x0E
            // gives 14.
            var year = (int)(((timeStamp >> 26) & 0x3F) + 2000);
            var month = (int)((timeStamp >> 22) & 0x0F);
            var day = (int)((timeStamp >> 17) & 0x1F);
            var hour = (int)((timeStamp >> 12) & 0x1F);
            var minute = (int)((timeStamp >> 6) & 0x3F);
            var second = (int)(timeStamp & 0x3F);

            _log.Trace(
                $"{nameof(year)}: {year}, {nameof(month)}: {month}, {nameof(day)}: {day}, {nameof(hour)}: {hour}, {nameof(minute)}: {minute}, {nameof(second)}: {second}");
            DateTime time;
            try
            {
                // The fields are taken as local time and converted using the machine's time zone.
                // An out-of-range field, such as month 0 or 13 or minute 60, throws, and the catch
                // falls back to a fixed UTC value.
                time = new DateTime(year, month, day, hour, minute, second, DateTimeKind.Local);
                time = time.ToUniversalTime();
            }
            catch (Exception exc)
            {
                _log.Error(EpsaLogCollectorPlugin.ErrorMessage).Debug(exc);
                time = DateTime.SpecifyKind(new DateTime(2000, 01, 01), DateTimeKind.Utc);
            }

            return time;
        }
    }
}
