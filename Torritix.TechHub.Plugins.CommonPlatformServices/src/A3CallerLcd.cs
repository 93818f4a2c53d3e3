/*
 * Drives an LCD panel and its backlight inverter. Each call fills a Regs block with the diagnostic
 * call in AL, LcdControl in AH and a subfunction code in BX or BL, then hands it to
 * IA3Caller.ExecSmi. Most members go through the two SendA3Call overloads: the one-argument form
 * reads its answer back from BX, and the two-argument form also passes a value in CX and returns
 * nothing. Both throw DtpException when IsCommandSuccess rejects AX. The fault-status and
 * ALS-limit reads build their own Regs because they read more than BX, and the self-test pair uses
 * SendA3Cmd without checking a result.
 */
using Torritix.TechHub.Common.Constants;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

public class A3CallerLcd : ILcd
{
    private readonly IA3Caller _caller;

    public A3CallerLcd(IA3Caller caller)
    {
        _caller = caller;
    }

    /// <summary>
    /// Subfunction codes placed in BX by SendA3Call; read codes get their answer back in BX and set
    /// codes carry their value in CX.
    /// </summary>
    private const int _RetrievePanelId = 0;
    private const int _RetrieveMaxLcdBrightnessLevel = 2;
    private const int _RetrieveLcdCurrentBrightnessLevel = 3;
    private const int _SetLcdCurrentBrightnessLevel = 4;
    private const int _LcdLidCurrentState = 5;
    private const int _RetrieveInverterLampStatus = 8;
    private const int _ReadInverterType = 9;
    private const int _ReadInverterMode = 10;
    private const int _SetInverterMode = 11;
    private const int _RetrieveInverterVendorId = 13;
    private const int _RetrieveInverterALSBrightness = 14;
    private const int _SetInverterALSLowLimit = 16;
    private const int _SetInverterALSHighLimit = 18;
    private const int _LampControl = 19;

    /// <summary>
    /// Single-value read: the subfunction code goes into BX and the same register carries the
    /// answer back, so the result is BX as ExecSmi leaves it. A rejected AX throws, so an error
    /// code never reaches a caller as data.
    /// </summary>
    private ushort SendA3Call(ushort bx)
    {
        Regs r = new Regs();
        r.H.Al = (byte)A3Request.TorritixDiagCall;
        r.H.Ah = (byte)LcdRequest.LcdControl;
        r.W.Bx = bx;
        _caller.ExecSmi(ref r);

        if (!_caller.IsCommandSuccess(r.W.Ax))
        {
            throw new DtpException($"No panel detected or function is not supported (AX is 0x{r.W.Ax:X})");
        }

        return r.W.Bx;
    }

    /// <summary>
    /// Write form: the code goes in BX and the new value in CX. Success returns nothing, and
    /// failure throws the same DtpException as the read form.
    /// </summary>
    private void SendA3Call(ushort bx, ushort cx)
    {
        Regs r = new Regs();
        r.H.Al = (byte)A3Request.TorritixDiagCall;
        r.H.Ah = (byte)LcdRequest.LcdControl;
        r.W.Bx = bx;
        r.W.Cx = cx;
        _caller.ExecSmi(ref r);

        if (!_caller.IsCommandSuccess(r.W.Ax))
        {
            throw new DtpException($"No panel detected or function is not supported (AX is 0x{r.W.Ax:X})");
        }
    }

    public ushort RetrievePanelId()
    {
        return SendA3Call(_RetrievePanelId);
    }

    public ushort RetrieveMaxLcdBrightnessLevel()
    {
        return SendA3Call(_RetrieveMaxLcdBrightnessLevel);
    }

    public ushort RetrieveLcdCurrentBrightnessLevel()
    {
        return SendA3Call(_RetrieveLcdCurrentBrightnessLevel);
    }

    public void SetLcdCurrentBrightnessLevel(ushort brightnessLevel)
    {
        SendA3Call(_SetLcdCurrentBrightnessLevel, brightnessLevel);
    }

    public LidSwitchState GetLcdLidCurrentState()
    {
        ushort result = SendA3Call(_LcdLidCurrentState);
        // The BX value is cast unchecked, so a value with no matching member becomes an unnamed
        // LidSwitchState.
        return (LidSwitchState)result;
    }

    public void StartPanelSelfTest()
    {
        // Subfunction 6 starts the self test and 7 stops it. Both go through SendA3Cmd with a zero
        // argument and their outcome is not checked, so an unsupported panel does not throw from
        // these two methods.
        _caller.SendA3Cmd((byte)LcdRequest.LcdControl, 6, 0);
    }

    public void StopPanelSelfTest()
    {
        _caller.SendA3Cmd((byte)LcdRequest.LcdControl, 7, 0);
    }

    public InverterLampStatus ReadInverterLampStatus()
    {
        ushort result = SendA3Call(_RetrieveInverterLampStatus);
        return (InverterLampStatus)result;
    }

    public InverterType ReadInverterType()
    {
        ushort result = SendA3Call(_ReadInverterType);
        return (InverterType)result;
    }

    public InverterMode RetrieveInverterMode()
    {
        ushort result = SendA3Call(_ReadInverterMode);
        return (InverterMode)result;
    }

    public void SetInverterMode(InverterMode inverterMode)
    {
        SendA3Call(_SetInverterMode, (ushort)inverterMode);
    }

    /// <summary>
    /// Subfunction 12 goes into BL because BX is needed for the reply. Each flag is taken by
    /// masking one bit of BX and shifting it down to 0 or 1; for example, BX = 0x000B gives
    /// SomeFault 1, ThermalFault 1, OverCurrentFailure 0 and LampStatus 1.
    /// </summary>
    public FaultStatusFlag RetrieveInverterFaultStatus()
    {
        Regs r = new Regs();
        r.H.Al = (byte)A3Request.TorritixDiagCall;
        r.H.Ah = (byte)LcdRequest.LcdControl;
        r.H.Bl = 12;
        _caller.ExecSmi(ref r);

        if (!_caller.IsCommandSuccess(r.W.Ax))
        {
            throw new DtpException($"{nameof(RetrieveInverterFaultStatus)}: No panel detected or function is not supported (AX is 0x{r.W.Ax:X})");
        }

        // R,W BX: Fault status of backlight inverter board
        //  Bit 0: any fault detected
        //  Bit 1: Thermal Fault
        //  Bit 2: Overcurrent Failure
        //  Bit 3: Backlight status - 0: Off, 1: On
        //  Bit 4-15: Reserved
        return new FaultStatusFlag()
        {
            SomeFault = r.W.Bx & 0x01,
            ThermalFault = (r.W.Bx & 0x02) >> 1,
            OverCurrentFailure = (r.W.Bx & 0x04) >> 2,
            LampStatus = (InverterLampStatus)((r.W.Bx & 0x08) >> 3),
        };
    }

    public InverterVendorId RetrieveInverterVendorId()
    {
        ushort result = SendA3Call(_RetrieveInverterVendorId);
        return (InverterVendorId)result;
    }

    public ushort RetrieveInverterALSBrightness()
    {
        return SendA3Call(_RetrieveInverterALSBrightness);
    }

    /// <summary>
    /// Subfunction 15 returns both values in one call, the current one in BX and the absolute one
    /// in CX, which is why this method does not use SendA3Call.
    /// </summary>
    public InverterALSLimit RetrieveInverterALSLowLimit()
    {
        Regs r = new Regs();
        r.H.Al = (byte)A3Request.TorritixDiagCall;
        r.H.Ah = (byte)LcdRequest.LcdControl;
        r.H.Bl = 15;
        _caller.ExecSmi(ref r);

        if (!_caller.IsCommandSuccess(r.W.Ax))
        {
            throw new DtpException($"{nameof(RetrieveInverterALSLowLimit)}: No panel detected or function is not supported (AX is 0x{r.W.Ax:X})");
        }

        return new InverterALSLimit()
        {
            CurrentLowHighBrightnessValue = r.W.Bx,
            AbsoluteLowHighBrightnessValue = r.W.Cx,
        };
    }

    /// <summary>
    /// Subfunction 16 carries the new low limit in CX; the matching read is subfunction 15.
    /// </summary>
    public void SetInverterALSLowLimit(ushort limit)
    {
        SendA3Call(_SetInverterALSLowLimit, limit);
    }

    /// <summary>
    /// Same register layout as the low-limit read, using subfunction 17.
    /// </summary>
    public InverterALSLimit RetrieveInverterALSHighLimit()
    {
        Regs r = new Regs();
        r.H.Al = (byte)A3Request.TorritixDiagCall;
        r.H.Ah = (byte)LcdRequest.LcdControl;
        r.H.Bl = 17;
        _caller.ExecSmi(ref r);

        if (!_caller.IsCommandSuccess(r.W.Ax))
        {
            throw new DtpException($"{nameof(RetrieveInverterALSHighLimit)}: No panel detected or function is not supported (AX is 0x{r.W.Ax:X})");
        }

        return new InverterALSLimit()
        {
            CurrentLowHighBrightnessValue = r.W.Bx,
            AbsoluteLowHighBrightnessValue = r.W.Cx,
        };
    }

    public void SetInverterALSHighLimit(ushort limit)
    {
        SendA3Call(_SetInverterALSHighLimit, limit);
    }

    /// <summary>
    /// Sends value unchanged in CX under subfunction 19; failure throws like the other writes.
    /// </summary>
    public void LampControl(ushort value)
    {
        SendA3Call(_LampControl, value);
    }
}
