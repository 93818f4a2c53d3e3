/*
 * Wraps one native BIOS interface handle, shared by the whole process, for DACI calls.
 * Constructing an instance creates and initializes the handle through a BiosIntfApiInvoker. On
 * success the handle is stored in static state that every instance shares. ExecuteDACI and
 * ExecuteDACIUSB then forward calls on that handle under a static lock. If initialization failed,
 * or a forwarded call throws, they return BIOS_INTF_UNINITIALIZED_INTERFACE instead of throwing.
 */
using System;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

/// <summary>
/// For DACI calls only, not intended to be used for SMM BIOS changes
/// </summary>
public class DaciCallerBiosIntf
{
    private readonly IDtpLog _log;
    private BiosIntfApiInvoker _nativeInvoker;
    /// <summary>
    /// Static, so a handle stored by any instance is used by all of them, and a later successful
    /// construction replaces it.
    /// </summary>
    private static IntPtr _BiosIntf = IntPtr.Zero;
    private static readonly object _BiosIntfLock = new();
    public static bool IsInitialized { get; private set; }

    public DaciCallerBiosIntf(IDtpLog log)
    {
        _log = log;
        _nativeInvoker = new BiosIntfApiInvoker(log, false);
        Initialize();
    }

    /// <summary>
    /// Initialize library
    /// </summary>
    private void Initialize()
    {
        try
        {
            var intfPtr = _nativeInvoker.CreateBiosIntf();
            var result = _nativeInvoker.InitializeBiosIntf(intfPtr);
            if (result != BiosIntfStatus.BIOS_INTF_SUCCESS)
            {
                // A handle that fails to initialize is deleted and not kept, and _BiosIntf and
                // IsInitialized keep whatever values they had before.
                _nativeInvoker.DeleteBiosIntf(intfPtr);
                _log.Error($"Failed to initialize BiosIntf: {result}");
                return;
            }

            _BiosIntf = intfPtr;
            IsInitialized = true;
        }
        catch (Exception ex)
        {
            _log.Error($"Failed to initialize DACI Caller ARM: {ex.Message}");
        }
    }

    /// <summary>
    /// Performs the execute daci operation.
    /// </summary>
    /// <param name="cbClass"></param>
    /// <param name="cbSelect"></param>
    /// <param name="biosData"></param>
    /// <param name="pwd"></param>
    /// <param name="pwdType"></param>
    /// <returns></returns>
    public BiosIntfStatus ExecuteDACI(ushort cbClass, ushort cbSelect, ref MarshalBiosData biosData, string pwd = "", PwdType pwdType = PwdType.None)
    {
        // Both the stored handle and the flag must be set, so a call made after a failed
        // initialization never reaches native code.
        if (_BiosIntf == IntPtr.Zero || !IsInitialized)
            return BiosIntfStatus.BIOS_INTF_UNINITIALIZED_INTERFACE;
        try
        {
            // The lock is static, so native calls on the shared handle run one at a time across
            // all instances and threads.
            lock (_BiosIntfLock)
                return _nativeInvoker.ExecuteDACI(_BiosIntf, cbClass, cbSelect, ref biosData, pwd, pwdType);
        }
        catch (Exception e)
        {
            _log.Error($"ExecuteDACI failed: {e.Message}");
        }
        // Reached only after an exception, so callers get the same status as for an uninitialized
        // interface and the cause appears only in the log.
        return BiosIntfStatus.BIOS_INTF_UNINITIALIZED_INTERFACE;
    }

    /// <summary>
    /// Performs the exec daci by usb operation.
    /// </summary>
    /// <param name="cbClass"></param>
    /// <param name="cbSelect"></param>
    /// <param name="biosData"></param>
    /// <param name="pwd"></param>
    /// <param name="pwdType"></param>
    /// <returns></returns>
    public BiosIntfStatus ExecuteDACIUSB(ushort cbClass, ushort cbSelect, ref MarshalBiosDataUSB biosData, string pwd = "", PwdType pwdType = PwdType.None)
    {
        if (_BiosIntf == IntPtr.Zero || !IsInitialized)
            return BiosIntfStatus.BIOS_INTF_UNINITIALIZED_INTERFACE;
        try
        {
            lock (_BiosIntfLock)
                return _nativeInvoker.ExecuteDACIUSB(_BiosIntf, cbClass, cbSelect, ref biosData, pwd, pwdType);
        }
        catch (Exception e)
        {
            _log.Error($"ExecuteDACI failed: {e.Message}");
        }
        return BiosIntfStatus.BIOS_INTF_UNINITIALIZED_INTERFACE;
    }
}
