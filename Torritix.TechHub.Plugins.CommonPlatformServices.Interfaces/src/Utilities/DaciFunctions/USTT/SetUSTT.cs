/*
 * Sets the thermal mode. SetParameters looks up the desired mode's bit in GetUSTT's table and
 * sends 17, 19, 1 and that bit. GetResult returns an empty Result because no output is decoded.
 */
using System;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.DaciFunctions.USTT
{
    public sealed class SetUSTT : BaseDaciFunction
    {
        public override bool IsReturnBufferRequired => false;

        public override Result GetResult(DaCallStandardInterface standardInterface)
        {
            return new Result();
        }

        public class Result : IBaseDaciResult
        {
        }

        public class Parameters : IBaseDaciParameters
        {
            public ThermalMode DesiredThermalMode { get; init; }
        }

        public override void SetParameters(IBaseDaciParameters parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }
            // For example, Quiet maps to 0b100, so 4 is sent.
            var modeBitMask = BitMaskHelper.GetBitMaskValueFromData(GetUSTT._thermalModeTable, ((Parameters)parameters).DesiredThermalMode);
            // A mode with no key in the table, such as an out-of-range cast, throws before any
            // call parameters are set.
            if (!modeBitMask.HasValue)
            {
                throw new DtpException(
                    $"Undefined {nameof(Parameters.DesiredThermalMode)} while SetUSTT : raw value is {((Parameters)parameters).DesiredThermalMode}");
            }
            SetDaciParameters(
                17,
                19,
                1, (uint)modeBitMask.Value, 0, 0,
                0);
        }
    }
}
