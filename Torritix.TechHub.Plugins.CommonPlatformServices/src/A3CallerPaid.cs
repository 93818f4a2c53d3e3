/*
 * Runs PAID queries by putting a PaidRequest in AH next to the diagnostic call in AL, then reading
 * three 32-bit registers back as one bit set. Each public getter is a one-line wrapper over
 * ProcessPaidCommand with a fixed request, so they all share its null-on-failure behavior.
 */
using System.Collections;
using System.Runtime.Versioning;
using Torritix.TechHub.Common.Constants;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

[SupportedOSPlatform("windows")]
public class A3CallerPaid : IPaid
{
    private readonly IA3Caller _caller;
    private readonly IDtpLog _log;

    public A3CallerPaid(IA3Caller caller, IDtpLog log)
    {
        _caller = caller;
        _log = log;
    }

    public BitArray ProcessPaidCommand(PaidRequest paidTest)
    {
        Regs r = new Regs();
        r.H.Al = (byte)A3Request.TorritixDiagCall;
        r.H.Ah = (byte)paidTest;
        _caller.ExecSmi(ref r);

        if (!_caller.IsCommandSuccess(r.W.Ax))
        {
            _log.Debug($"{nameof(ProcessPaidCommand)}: PAID is not supported (AX is 0x{r.W.Ax:X})");
            // Failure is logged at debug level and returned as null, so callers must test the
            // result for null.
            return null;
        }

        // BitArray takes the ints in order, least significant bit first, giving 96 bits: EBX fills
        // bits 0–31, ECX 32–63 and EDX 64–95. For example, EBX = 0x5 with ECX and EDX zero sets
        // only bits 0 and 2.
        return new BitArray(new int[] { (int)r.D.Ebx, (int)r.D.Ecx, (int)r.D.Edx });
    }

    public BitArray GetTestsResults()
    {
        return ProcessPaidCommand(PaidRequest.TestResults);
    }

    public BitArray GetTestsBlocked()
    {
        return ProcessPaidCommand(PaidRequest.TestsBlocked);
    }

    public BitArray GetTestsSupported()
    {
        return ProcessPaidCommand(PaidRequest.TestsSupported);
    }

    public BitArray GetTestsResultsHistory()
    {
        return ProcessPaidCommand(PaidRequest.TestsResultsHistory);
    }

    public BitArray GetFeaturesSupported()
    {
        return ProcessPaidCommand(PaidRequest.FeaturesSupported);
    }

    public BitArray GetFeaturesStatus()
    {
        return ProcessPaidCommand(PaidRequest.FeaturesStatus);
    }
}
