/*
 * Builds and decodes a DACI call that reports the state of one battery. SetParameters checks the
 * battery number and passes 8 and that number as the first two call values, with the rest zero. No
 * return buffer is needed, because GetResult unpacks everything from the result registers. The
 * four bytes of cbRes2 give status, AC line, option bits and failure code. The four bytes of
 * cbRes3 give charge, flag bits, health and health percent. The low 16 bits of cbRes4 give the
 * remaining time.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.DaciFunctions.BatteryInfo
{
    public sealed class GetBatteryInfo : BaseDaciFunction
    {
        public override bool IsReturnBufferRequired => false;

        public class Parameters : IBaseDaciParameters
        {
            private ushort _batteryNumber;

            /// <summary>
            /// An initializer value outside 1..15 throws here. If the initializer omits
            /// BatteryNumber, it stays 0, and SetParameters rejects that.
            /// </summary>
            public ushort BatteryNumber
            {
                get => _batteryNumber;
                init
                {
                    if (!IsBatteryNumberValid(value))
                        throw new ArgumentOutOfRangeException(nameof(value), $"Invalid battery index {value}.");
                    _batteryNumber = value;
                }
            }
        }

        /// <summary>
        /// Decoded from byte 1 of cbRes2; 0xFF stands for unknown.
        /// </summary>
        public enum AcLineStatus : byte
        {
            Offline = 0,
            Online,
            OnBackupPower,
            Unknown = 0xFF
        }

        public enum BatteryStatus : byte
        {
            High = 0,
            Low,
            Critical,
            Charging,
            Unknown = 0xFF
        }

        /// <summary>
        /// The remaining-time word equal to 0xFFFF means there is no estimate, and
        /// GetBatteryChargeRemainingTime returns null for it.
        /// </summary>
        private const ushort BatteryLifeUnknown = 0xFFFF;

        /// <summary>
        /// For Status Not Present and BatteryChargeRemaining unknown, bit mask contains all ones.
        /// </summary>
        private const byte BatteryNotPresent = 0xFF;
        private const byte BatteryChargeRemainingUnknown = 0xFF;

        public enum InfoOption : byte
        {
            ContainsBatteryHealthInfo = 1,
            ContainsPermanentFailure = 2
        }

        /// <summary>
        /// Each value is one bit, matching the keys of _batteryFlagTable, so one flag byte can
        /// yield several flags at once.
        /// </summary>
        [Flags]
        public enum BatteryFlag : byte
        {
            High = 1,
            Low = 2,
            Critical = 4,
            Charging = 8,
            NoBatteryInstalled = 128
        }

        /// <summary>
        /// Codes count down from 3 (normal) to 0 (replacement needed), and 255 means unknown or no
        /// battery.
        /// </summary>
        public enum BatteryHealthInformation : byte
        {
            UnknownOrBatteryNotPresent = 255,
            Normal = 3,
            Caution1 = 2,
            Caution2 = 1,
            ReplacementNeeded = 0
        }

        public enum PermanentFailureCode : byte
        {
            NoFailure = 0,
            FuseBlown,
            CellImbalance,
            OverVoltage,
            FETInoperative,
            CommunicationError,
            NonTorritixApprovedBattery
        }

        /// <summary>
        /// Each key is one bit of the flag byte, cbRes3 byte 1. For example, bits 0x01 and 0x08 of
        /// the byte 0x09 are the keys for High and Charging.
        /// </summary>
        internal static IReadOnlyDictionary<int, BatteryFlag> _batteryFlagTable = new Dictionary<int, BatteryFlag>()
            {
                { 0b0000_0001 , BatteryFlag.High },
                { 0b0000_0010 , BatteryFlag.Low },
                { 0b0000_0100 , BatteryFlag.Critical },
                { 0b0000_1000 , BatteryFlag.Charging },
                { 0b1000_0000 , BatteryFlag.NoBatteryInstalled }
            };

        /// <summary>
        /// Bit keys for the option byte, cbRes2 byte 2.
        /// </summary>
        internal static IReadOnlyDictionary<int, InfoOption> _infoOptionTable = new Dictionary<int, InfoOption>()
            {
                { 0b0000_0001 , InfoOption.ContainsBatteryHealthInfo },
                { 0b0000_0010 , InfoOption.ContainsPermanentFailure }
            };

        /// <summary>
        /// The nullable numbers are null when the hardware reports 0xFF or 0xFFFF for them.
        /// </summary>
        public class Result : IBaseDaciResult
        {
            public BatteryStatus BatteryStatus { get; init; }
            public AcLineStatus AcLineStatus { get; init; }
            public List<InfoOption>? Options { get; init; }
            public PermanentFailureCode PermanentFailureCode { get; init; }
            public short? BatteryChargeRemaining { get; init; }
            public List<BatteryFlag>? BatteryFlag { get; init; }
            public BatteryHealthInformation BatteryHealthInformation { get; init; }
            public short? BatteryHealthAsPercentage { get; init; }
            public TimeSpan? BatteryChargeRemainingTime { get; init; }
        }

        /// <summary>
        /// Each field comes from one byte taken from BitConverter, where byte 0 is the lowest byte
        /// on a little-endian machine. For example, cbRes2 = 0x00000103 splits into 03, 01, 00, 00,
        /// which gives BatteryStatus Charging, AcLineStatus Online, no option bits and NoFailure.
        /// The enum casts do not check their input, so a byte with no matching member keeps its raw
        /// value.
        /// </summary>
        public override IBaseDaciResult GetResult(DaCallStandardInterface standardInterface)
        {

            return new Result
            {
                BatteryStatus = (BatteryStatus)BitConverter.GetBytes(standardInterface.cbRes2)[0],
                AcLineStatus = (AcLineStatus)BitConverter.GetBytes(standardInterface.cbRes2)[1],
                Options = BitMaskHelper.GetValuesFromBitMaskData(_infoOptionTable, BitConverter.GetBytes(standardInterface.cbRes2)[2]),
                PermanentFailureCode = (PermanentFailureCode)BitConverter.GetBytes(standardInterface.cbRes2)[3],
                BatteryChargeRemaining = GetBatteryChargeRemaining(BitConverter.GetBytes(standardInterface.cbRes3)[0]),
                BatteryFlag = BitMaskHelper.GetValuesFromBitMaskData(_batteryFlagTable, BitConverter.GetBytes(standardInterface.cbRes3)[1]),
                BatteryHealthInformation = (BatteryHealthInformation)BitConverter.GetBytes(standardInterface.cbRes3)[2],
                BatteryHealthAsPercentage = GetBatteryHealthAsPercentage(BitConverter.GetBytes(standardInterface.cbRes3)[3]),
                BatteryChargeRemainingTime = GetBatteryChargeRemainingTime(standardInterface.cbRes4)
            };

        }

        /// <summary>
        /// Bytes 0 and 1 are joined by an explicit shift into a 16-bit word. Bit 15 picks the unit
        /// (set means minutes, clear means seconds), and the low 15 bits are the count. For
        /// example, 0x803C gives 60 minutes, 0x003C gives 60 seconds, and 0xFFFF returns null
        /// before the bit test runs.
        /// </summary>
        private static TimeSpan? GetBatteryChargeRemainingTime(uint res4)
        {
            byte[] time = BitConverter.GetBytes(res4);
            ushort t = (ushort)(time[0] | (time[1] << 8));
            if (t == BatteryLifeUnknown) return null;
            // The BitVector32 indexer with 32768 tests bit 15 as a mask.
            BitVector32 bitVector32 = new BitVector32(t);
            double num = t & short.MaxValue;
            return !bitVector32[32768] ? TimeSpan.FromSeconds(num) : TimeSpan.FromMinutes(num);
        }

        /// <summary>
        /// 0xFF means unknown and gives null; any other byte from 0 to 254 is widened to short
        /// unchanged.
        /// </summary>
        private static short? GetBatteryHealthAsPercentage(byte b)
        {
            return b == byte.MaxValue ? null : b;
        }

        /// <summary>
        /// Same rule as the health percentage: 0xFF gives null and any other byte passes through.
        /// </summary>
        private static short? GetBatteryChargeRemaining(byte b)
        {
            return b == byte.MaxValue ? null : b;
        }

        /// <summary>
        /// A null argument throws. An argument of another IBaseDaciParameters type throws
        /// InvalidCastException on the cast.
        /// </summary>
        public override void SetParameters(IBaseDaciParameters parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            // The number is checked again because an initializer that skipped BatteryNumber leaves
            // it at 0, which the property setter never saw.
            ushort battery = ((Parameters)parameters).BatteryNumber;
            if (!IsBatteryNumberValid(battery))
            {
                throw new ArgumentOutOfRangeException(nameof(parameters), $"Invalid battery index {battery}.");
            }

            SetDaciParameters(
                8,
                battery,
                0, 0, 0, 0, 0);
        }

        /// <summary>
        /// Valid battery numbers run from 1 to 15 inclusive.
        /// </summary>
        private static bool IsBatteryNumberValid(ushort index) =>
            index >= 1 && index <= 15;
    }
}
