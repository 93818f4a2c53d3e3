/*
 * Builds and decodes an extended battery-info DACI call that needs a return buffer. SetParameters
 * packs a sub-command and the battery number into one argument after the codes 8 and 18. GetResult
 * casts cbArg1 back to a command and decodes only BatteryProperty, taking the charging mode from
 * the lowest byte of cbRes2.
 */
using System;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.DaciFunctions.BatteryInfoEx
{
    public sealed class GetBatteryInfoEx : BaseDaciFunction
    {
        public override bool IsReturnBufferRequired => true;

        public class Parameters : IBaseDaciParameters
        {
            private ushort _batteryNumber;

            public BatteryInfoExCommand Command { get; init; }

            /// <summary>
            /// Values outside 1..15 throw when the object is initialized.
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
        public class BatteryPropertyResult : IBaseDaciResult
        {
            public ChargingMode CurrentChargingMode { get; init; }
        }

        public override IBaseDaciResult GetResult(DaCallStandardInterface standardInterface)
        {
            // Only BatteryProperty is decoded; any other command value falls through to the
            // DtpException below.
            if ((BatteryInfoExCommand)standardInterface.cbArg1 == BatteryInfoExCommand.BatteryProperty)
            {
                return new BatteryPropertyResult
                {
                    CurrentChargingMode =  GetChargingMode(BitConverter.GetBytes(standardInterface.cbRes2)[0]),
                };
            }

            throw new DtpException($"undefined or unsupported command {standardInterface.cbArg1}");
        }

        /// <summary>
        /// The cast does not check the byte, so an unlisted code keeps its raw number.
        /// </summary>
        private static ChargingMode GetChargingMode(byte res2) => (ChargingMode)res2;

        public override void SetParameters(IBaseDaciParameters parameters)
        {
            BatteryInfoExCommand cmd = ((Parameters)parameters).Command;
            // A value with no enum member, such as (BatteryInfoExCommand)99, throws before any
            // call parameters are set.
            if (!Enum.IsDefined(typeof(BatteryInfoExCommand), cmd))
            {
                throw new NotImplementedException($"Command {cmd} is undefined or not implemented");
            }
            uint battery = ((Parameters)parameters).BatteryNumber;

            // The command sits in bits 0 to 7 and the battery number in bits 8 to 15. For example,
            // command value 2 with battery 3 gives 2 | 0x300 = 0x0302, and a battery number of 15
            // or less always fits that byte.
            SetDaciParameters(
                8,
                18,
                (uint)cmd | (battery << 8),
                BaseDaciFunction.DaciInterfaceSize, 
                0,
                0, 
                DaCbArgAttributeEnum.ArgAttribCbarg2AddressByte );
        }

        private static bool IsBatteryNumberValid(ushort index) =>
            index >= 1 && index <= 15;
    }
}
