/*
 * Reads the SEEPROM through request 0x50 in AH, with an SEepromRequest code in CH choosing the
 * operation. The two size queries share GetSEeprom, which returns BX, or 0 on failure.
 * ReadSEepromPage uses the page-size query to set the length of its read buffer.
 */
using System.Collections;
using Torritix.TechHub.Common.Constants;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

public class A3CallerSEeprom : ISEeprom
{
    private readonly IA3Caller _caller;
    private readonly IDtpLog _log;

    public A3CallerSEeprom(IA3Caller caller, IDtpLog log)
    {
        _caller = caller;
        _log = log;
    }

    /// <summary>
    /// Operation codes written to CH.
    /// </summary>
    public enum SEepromRequest
    {
        ReservedBlockSize = 0x0,
        PageSize = 0x3,
        ReadPage = 0x4,
    }

    private ushort GetSEeprom(byte request)
    {
        Regs r = new Regs();
        r.H.Al = (byte)A3Request.TorritixDiagCall;
        r.H.Ah = 0x50;
        r.H.Ch = request;
        _caller.ExecSmi(ref r);

        if (!_caller.IsCommandSuccess(r.W.Ax))
        {
            _log.Debug($"{nameof(GetSEeprom)}: Error occurred while reading/writing SEEPROM data (AX is 0x{r.W.Ax:X})");
            // Failure is reported as 0 after a debug log rather than thrown.
            return 0;
        }

        return r.W.Bx;
    }

    public ushort GetSEepromReservedBlockSize()
    {
        return GetSEeprom((byte)SEepromRequest.ReservedBlockSize);
    }

    public ushort GetSEepromPageSize()
    {
        return GetSEeprom((byte)SEepromRequest.PageSize);
    }

    public BitArray ReadSEepromPage(ushort page)
    {
        Regs r = new Regs();
        r.H.Al = (byte)A3Request.TorritixDiagCall;
        r.H.Ah = 0x50;
        r.W.Bx = page;
        r.H.Ch = (byte)SEepromRequest.ReadPage;

        // GetSEepromPageSize runs its own request with a separate Regs before SendA3WithRetBuff,
        // so r is left as built. Each returned byte becomes eight bits, least significant first,
        // so a 32-byte page gives 256 bits.
        return new BitArray(_caller.SendA3WithRetBuff(ref r, GetSEepromPageSize()));
    }
}
