/*
 * Asks the firmware to run a dip-down test on a device. SetParameters sends 17 and 28, then the
 * device selection, then a word with the run level in bits 0 to 7 and the caller in bits 8 to 15,
 * then the request reason. GetResult maps cbRes2 to a status, where 0 is success and values just
 * below all ones name the rejection.
 */
using System;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.DaciFunctions.DipDown
{
    public sealed class RequestDipDownTest : BaseDaciFunction
    {
        public override bool IsReturnBufferRequired => false;

        public class Result : IBaseDaciResult
        {
            public RequestDipDownTestStatus RequestedDipDownTestSuccess { get; init; }
        }

        public enum RequestDipDownTestStatus : uint
        {
            Success = 0x00000000,
            InvalidDeviceSelection = 0xFFFFFFFF,
            InvalidRunLevel = 0xFFFFFFFE,
            InvalidApplicationVersion = 0xFFFFFFFD,
            InvalidRequestReason = 0xFFFFFFFC,
            DuplicateRequest = 0xFFFFFFF9
        }

        public enum TestRunLevel : byte
        {
            BasicTest = 0x01,
            AdvancedTest = 0x02,
            ThoroughTest = 0x03,
            ManufacturingTest = 0x04,
        }

        /// <summary>
        /// Each reason is a single bit of the byte sent as the third argument.
        /// </summary>
        public enum RequestReason : byte
        {
            MemoryBsodDetected = 0x01,
            GenericBsodDetected = 0x02,
            PreBootDiagnosticsNotRunSixMonths = 0x04,
            PreBootDiagnosticsNotRunOneYear = 0x08,
            OsDriverMisbehaviorDetected = 0x10,
            TestRequestedFromSAUser = 0x20,
            TestRequestedDueToDimmChange = 0x40,
            Reserved = 0x80,
        }

        public class Parameters : IBaseDaciParameters
        {
            public uint DesiredSupportedDevice { get; init; }
            public TestRunLevel TestRunLevelSelected { get; init; }
            public CallerIdentity Caller { get; init; }
            public RequestReason RequestReason { get; init; }
        }

        public override void SetParameters(IBaseDaciParameters parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }
            var deviceSelected = ((Parameters)parameters).DesiredSupportedDevice;
            // For example, ThoroughTest (0x03) with caller 0x05 gives 0x03 | 0x0500 = 0x0503. The
            // caller is cut to a byte first, so it cannot spill past bit 15.
            var levelSelectedAndCaller = (byte)((Parameters)parameters).TestRunLevelSelected |
                                         (uint)((byte)((Parameters)parameters).Caller << 8) ;
            var requestReason = (byte)((Parameters)parameters).RequestReason;
            SetDaciParameters(
                17,
                28,
                deviceSelected, levelSelectedAndCaller, requestReason, 0,
                0);
        }

        /// <summary>
        /// A cbRes2 value not listed in RequestDipDownTestStatus keeps its raw number after the
        /// cast.
        /// </summary>
        public override Result GetResult(DaCallStandardInterface standardInterface)
        {
            return new Result
            {
                RequestedDipDownTestSuccess = (RequestDipDownTestStatus)standardInterface.cbRes2,
            };

        }
    }
}
