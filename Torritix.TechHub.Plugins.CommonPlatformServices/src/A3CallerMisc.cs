/*
 * Groups platform calls made through IA3Caller: hardware handling on and off, a one-time boot
 * device, device-table walks, the installed-item list and a revision probe. The enumerating
 * methods repeat a diagnostic request until AX comes back as 0xFFFF, which they treat as the end
 * of the data rather than as an error, and they cap the loop at a fixed count. Apart from
 * SetOneTimeBootDevice, these methods log failures and return -1 or null instead of throwing, so
 * callers must check for those values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Torritix.TechHub.Common.Constants;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

internal class A3CallerMisc : IMisc
{
    private readonly IA3Caller _caller;
    private readonly IDtpLog? _log;

    public A3CallerMisc(IA3Caller caller, IDtpLog? log)
    {
        _caller = caller;
        _log = log;
    }

    public void DisableHardwareSMIs()
    {
        // Sends ControlDriving with zero arguments and reads no reply; RestoreHardwareSMIs sends
        // the matching ControlDrivingRestore request.
        _caller.SendA3Cmd((byte)A3Request.ControlDriving, 0, 0);
    }

    public void RestoreHardwareSMIs()
    {
        _caller.SendA3Cmd((byte)A3Request.ControlDrivingRestore, 0, 0);
    }

    public bool SetOneTimeBootDevice(BootDevice bootDevice)
    {
        // The device goes in the first argument and ExecuteBootSetting in the second. A rejected
        // result throws; among accepted results only 0 returns true, and any other accepted code
        // returns false.
        ushort result = _caller.SendA3CmdRetVal((byte)A3Request.OneTimeBoot, (byte)bootDevice, (byte)PartialToggle.ExecuteBootSetting);

        if (!_caller.IsCommandSuccess(result))
        {
            throw new DtpException($"Invalid Device or Permission Denied or Function is not supported (AX is 0x{result:X})");
        }

        if (result == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Walks the table for deviceType by sending entry index 0, 1, 2 and so on in BH, keeping the
    /// value from the last entry that answered: BX when deviceId is true, AX otherwise. The first
    /// 0xFFFF reply ends the walk. If entries 0 and 1 answer and entry 2 returns 0xFFFF, entry 1's
    /// value is returned; if entry 0 already returns 0xFFFF, the result is -1. Running all 256
    /// indices without reaching the end marker, or any exception, also gives -1 after logging.
    /// </summary>
    public int GetDeviceIdAndVendorId(int deviceType, bool deviceId = false)
    {
        try
        {
            int index = 0;
            int result = -1;

            while (index < 0x100)
            {
                Regs regs = new Regs();
                regs.H.Al = (byte)A3Request.TorritixDiagCall;
                regs.H.Ah = 0x56;
                regs.H.Bl = (byte)deviceType;
                regs.H.Bh = (byte)index;
                // ECX and the buffer length passed to SendA3WithRetBuff are both 32; the returned
                // buffer is not read here.
                regs.D.Ecx = 32;
                _caller.SendA3WithRetBuff(ref regs, 32);

                index++;

                if (regs.W.Ax == 0xFFFF)
                {
                    return result;
                }

                if (deviceId)
                {
                    result = regs.W.Bx;
                }
                else
                {
                    result = regs.W.Ax;
                }
            }

            _log?.Warning($"{nameof(GetDeviceIdAndVendorId)} exceeded the expected number of iterations, so it was terminated intentionally to avoid infinite loop.");
        }
        catch (Exception ex)
        {
            _log?.Error($"Failure during {nameof(GetDeviceIdAndVendorId)}.").Debug(ex);
        }

        return -1;
    }

    /// <summary>
    /// Same table walk as GetDeviceIdAndVendorId, returning CX from the last entry before the
    /// 0xFFFF end marker. It returns -1 if no entry answered, if the 256-entry cap was reached or
    /// if a call threw.
    /// </summary>
    public int GetDeviceStatus(int deviceType)
    {
        try
        {
            int index = 0;
            int result = -1;

            while (index < 0x100)
            {
                Regs regs = new Regs();
                regs.H.Al = (byte)A3Request.TorritixDiagCall;
                regs.H.Ah = 0x56;
                regs.H.Bl = (byte)deviceType;
                regs.H.Bh = (byte)index;
                regs.D.Ecx = 32;
                _caller.SendA3WithRetBuff(ref regs, 32);

                index++;
                if (regs.W.Ax == 0xFFFF)
                {
                    return result;
                }

                result = regs.W.Cx;
            }

            _log?.Warning($"{nameof(GetDeviceStatus)} exceeded the expected number of iterations, so it was terminated intentionally to avoid infinite loop.");
        }
        catch (Exception ex)
        {
            _log?.Error($"Failure during {nameof(GetDeviceStatus)}.").Debug(ex);
        }

        return -1;
    }

    /// <summary>
    /// Repeats the InstalledItemStatus request, which carries no index in the registers, and turns
    /// each answer into an item built from BL, BH, ECX and the returned text. A 0xFFFF reply ends
    /// with the collected list, and any other rejected AX also returns the list after a warning. An
    /// exception returns null, so an empty list and null mean different things.
    /// </summary>
    public List<InstalledItemStatus>? InstalledItemStatusCheck()
    {
        List<InstalledItemStatus> list = new ();
        try
        {
            int index = 0;
            Regs regs;
            while (true)
            {
                regs = new Regs();
                regs.H.Al = (byte)A3Request.TorritixDiagCall;
                regs.H.Ah = (byte)ExtendedOperation.InstalledItemStatus;
                regs.D.Ecx = 32;
                byte[] dataTableBytes = _caller.SendA3WithRetBuff(ref regs, 32);

                // 0xFFFF is tested before IsCommandSuccess and is taken as the normal end of the
                // list.
                if (regs.W.Ax == 0xFFFF)
                {
                    _log?.Trace($"{nameof(InstalledItemStatusCheck)} loop terminated : {list.Count} items found.");
                    return list;
                }

                if (!_caller.IsCommandSuccess(regs.W.Ax))
                {
                    break;
                }

                // The count rises before the cap test, so items 1 to 32 are added and the 33rd
                // successful reply returns the 32-item list without being added.
                index++;
                if (index > 32)
                {
                    _log?.Warning($"Exceeded {32} items. Returning the list with {list.Count} items in case of infinite loop.");
                    return list;
                }

                // The text ends at the first zero byte; if there is none, the whole buffer is
                // decoded as UTF-8.
                int nullTerminatorIndex = Array.IndexOf<byte>(dataTableBytes, 0x00);
                if (nullTerminatorIndex < 0)
                {
                    nullTerminatorIndex = dataTableBytes.Length;
                }

                // Get the string without the null terminating character
                string dataString = Encoding.UTF8.GetString(dataTableBytes, 0, nullTerminatorIndex);
                InstalledItemStatus item = new InstalledItemStatus(regs.H.Bl, regs.H.Bh, regs.D.Ecx, dataString);
                list.Add(item);
            }

            _log?.Warning($"Got unexpected r.W.Ax value {regs.W.Ax}, returning the list with {list.Count} items.");
            return list;
        }
        catch (Exception ex)
        {
            _log?.Error($"Failure during {nameof(InstalledItemStatusCheck)}.").Debug(ex);
        }

        return null;
    }

    /// <summary>
    /// Sends request 0xFE with ECX set to 32, and an AX of 0xFEA3 is logged as a failed check.
    /// Otherwise the four bytes of EDX and of EAX, in BitConverter order, are read as ASCII and
    /// must match two fixed strings before CX is returned as the revision. A mismatch or an
    /// exception gives null.
    /// </summary>
    public ushort? RevisionCheck()
    {
        try
        {
            Regs r = new Regs();
            r.H.Al = (byte)A3Request.TorritixDiagCall;
            r.H.Ah = 0xFE;
            r.D.Ecx = 32;
            _caller.ExecSmi(ref r);

            if (r.W.Ax == 0xFEA3)
            {
                _log?.Debug("revision check failed");
                return null;
            }

            string edxText = Encoding.ASCII.GetString(BitConverter.GetBytes(r.D.Edx));
            string eaxText = Encoding.ASCII.GetString(BitConverter.GetBytes(r.D.Eax));

            if (edxText.Equals("LLED") && eaxText.Equals("GAID"))
            {
                return r.W.Cx;
            }
        }
        catch (Exception ex)
        {
            _log?.Error($"Failure during {nameof(RevisionCheck)}.").Debug(ex);
        }

        return null;
    }
}
