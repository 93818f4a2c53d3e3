/*
 * Reads the thermal-mode state. The constructor fixes the call as 17 and 19 with zero arguments,
 * so SetParameters throws. GetResult decodes the low byte of cbRes2 as the set of supported modes,
 * the low byte of cbRes3 as the one current mode, and the top byte of cbRes3 as fan-failure bits.
 * The mode table is shared with SetUSTT, which turns a mode back into its bit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.DaciFunctions.USTT
{
    public sealed class GetUSTT : BaseDaciFunction
    {
        /// <summary>
        /// The mode masks are bits 0 to 5 of one byte. The fan masks reuse bits 0 and 1, but of a
        /// different byte, cbRes3 bits 24 to 31.
        /// </summary>
        private const byte OptimizedModeMask = 0b00000001;
        private const byte CoolModeMask = 0b00000010;
        private const byte QuietModeMask = 0b00000100;
        private const byte PerformanceModeMask = 0b00001000;
        private const byte BatteryModeMask = 0b00010000;
        private const byte GraphicsOptimizedMask = 0b00100000;
        private const byte CatastrophicFanFailureMask = 0b00000001;
        private const byte MinimalFanFailureMask = 0b00000010;

        /// <summary>
        /// SetUSTT encodes modes with this same table, so changing a key changes both the decoding
        /// here and the bit sent by SetUSTT.
        /// </summary>
        internal static readonly Dictionary<int, ThermalMode> _thermalModeTable = new()
            {
                { OptimizedModeMask,    ThermalMode.Optimized },
                { CoolModeMask,         ThermalMode.Cool },
                { QuietModeMask,        ThermalMode.Quiet },
                { PerformanceModeMask,  ThermalMode.Performance },
                { BatteryModeMask,      ThermalMode.Battery },
                { GraphicsOptimizedMask, ThermalMode.GraphicsOptimized },
            };

        internal static readonly Dictionary<int, FanFailureMode> _fanFailureModeTable = new()
            {
                { CatastrophicFanFailureMask,    FanFailureMode.CatastrophicFanFailure },
                { MinimalFanFailureMask,         FanFailureMode.MinimalFanFailure },
            };

        public override bool IsReturnBufferRequired => false;

        public GetUSTT()
        {
            // SetUSTT sends the same two codes with 1 in the next argument; here that argument is
            // 0.
            SetDaciParameters(17, 19, 0, 0, 0, 0, 0);
        }

        public override Result GetResult(DaCallStandardInterface standardInterface)
        {
            return new Result
            {
                SupportedThermalModes = GetSupportedThermalMode((byte)standardInterface.cbRes2),
                CurrentThermalMode = GetCurrentThermalMode((byte)standardInterface.cbRes3),
                CurrentFanFailureMode = GetCurrentFanFailureMode((byte)(standardInterface.cbRes3 >> 24))
            };

        }

        private static List<ThermalMode> GetSupportedThermalMode(byte b)
        {
            return BitMaskHelper.GetValuesFromBitMaskData(_thermalModeTable, b);
        }

        /// <summary>
        /// Exactly one mode bit must be set. A raw byte of 0, or one such as 0x03 with two bits
        /// set, throws DtpException. A null list also throws, because null != 1 is true.
        /// </summary>
        private static ThermalMode GetCurrentThermalMode(byte b)
        {
            List<ThermalMode>? l = BitMaskHelper.GetValuesFromBitMaskData(_thermalModeTable, b);
            if (l?.Count != 1)
            {
                throw new DtpException(
                    $"Undefined {nameof(ThermalMode)} while {nameof(GetCurrentThermalMode)}: raw value is {b}");
            }
            // The count check above guarantees one element here.
            return l.First();
        }

        /// <summary>
        /// An empty list becomes a single NoFailure. A null list from the helper also satisfies
        /// l?.Count != 0 and is returned as null. For example, byte 0x03 yields both failure modes.
        /// </summary>
        private static List<FanFailureMode>? GetCurrentFanFailureMode(byte b)
        {
            List<FanFailureMode>? l = BitMaskHelper.GetValuesFromBitMaskData(_fanFailureModeTable, b);
            if (l?.Count != 0)
            {
                return l;
            }

            return new List<FanFailureMode>
            {
                FanFailureMode.NoFailure
            };
        }

        public class Result : IBaseDaciResult
        {
            public List<ThermalMode>? SupportedThermalModes { get; init; }
            public ThermalMode CurrentThermalMode { get; init; }
            public List<FanFailureMode>? CurrentFanFailureMode { get; init; }
        }

        /// <summary>
        /// The constructor fixes the parameters, so this always throws.
        /// </summary>
        public override void SetParameters(IBaseDaciParameters parameter)
        {
            throw new NotImplementedException();
        }
    }
}
