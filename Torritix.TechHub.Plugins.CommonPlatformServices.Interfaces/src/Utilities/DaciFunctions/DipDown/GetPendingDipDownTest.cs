/*
 * Asks whether a dip-down test is pending for one device. SetParameters passes 17 and 29, then the
 * device selection, then the caller identity moved into bits 8 to 15. GetResult casts cbRes2
 * straight to PendingTestStaus, where 0 means none, 1 means pending, and all ones marks a bad
 * device selection.
 */
using System;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.DaciFunctions.DipDown
{
    public sealed class GetPendingDipDownTest : BaseDaciFunction
    {
        public override bool IsReturnBufferRequired => false;

        public class Result : IBaseDaciResult
        {
            public PendingTestStaus GetPendingDipDownTestStatus { get; init; }
        }

        public enum PendingTestStaus : uint
        {
            InvalidDeviceSelection = 0xffffffff,
            NoPendingTest = 0x00000000,
            PendingTest = 0x00000001,
        }

        public class Parameters : IBaseDaciParameters
        {
            public uint DesiredSupportedDevice { get; init; }
            public CallerIdentity Caller { get; init; }
        }

        public override void SetParameters(IBaseDaciParameters parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            var deviceSelected = ((Parameters)parameters).DesiredSupportedDevice;
            // The caller is narrowed to a byte before the shift. For example, caller 2 becomes
            // 0x0200, and bits 0 to 7 of this argument stay zero.
            var caller = (uint)((byte)((Parameters)parameters).Caller << 8);
            SetDaciParameters(
                17,
                29,
                deviceSelected, caller, 0, 0,
                0);
        }

        /// <summary>
        /// A cbRes2 value outside the three listed statuses keeps its raw number after the cast.
        /// </summary>
        public override Result GetResult(DaCallStandardInterface standardInterface)
        {
            return new Result
            {
                GetPendingDipDownTestStatus = (PendingTestStaus)standardInterface.cbRes2,
            };

        }
    }
}
