/*
 * Reads the built-in panel's brightness and the machine's power source through Win32 calls and
 * packs them into a single-entry list for the collector. GetBuiltInDisplayInfo is the only public
 * entry. It calls GetPanelBrightness every time, and calls GetCurrentPowerStatus only when the
 * caller's power state is unknown. The helpers log failures under MonitorCollector.ErrorMessage
 * and fall back to null or UnknownPowerStatus instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using PInvoke;

namespace Torritix.TechHub.Plugins
{
    /// <summary>
    /// Pairs one BuiltInDisplayInfo with the instance id and UTC time it was collected; the
    /// collector turns these into an ItemId and timestamp.
    /// </summary>
    public class BuiltInDisplayInfoEx
    {
        public string InstanceId { get; set; }
        public DateTimeOffset CollectionTime { get; set; }
        public BuiltInDisplayInfo Info { get; set; }
    }

    public class BuiltInDisplayInfoRetriever : IBuiltInDisplayInfoRetriever
    {
        private const int VideoQueryDisplayBrightnessIoctl = 0x230498;

        private readonly IDtpLog _log;
        public BuiltInDisplayInfoRetriever(IDtpLog log)
        {
            _log = log;
        }

        /// <summary>
        /// Returns null when the device cannot be opened, when the control call fails, or when
        /// anything throws. The using declarations release both the handle and the unmanaged buffer
        /// on every path.
        /// </summary>
        private uint? GetPanelBrightness()
        {
            try
            {
                using var fileHandle = Kernel32.CreateFile("\\\\.\\LCD",
                    Kernel32.FileAccess.GenericRead,
                    Kernel32.FileShare.Read | Kernel32.FileShare.Write, IntPtr.Zero, Kernel32.CreationDisposition.OpenExisting, 0,
                    IntPtr.Zero);

                if (fileHandle.IsInvalid)
                {
                    // The CreateFile error code must be read right after the failed call, before
                    // logging can overwrite it.
                    int createFileErrorCode = Marshal.GetLastPInvokeError();

                    _log.Error(MonitorCollector.ErrorMessage).Debug($"{nameof(GetPanelBrightness)}: CreateFile fails with system error code {createFileErrorCode}");
                    return null;
                }

                Type db_Type = typeof(Kernel32.DisplayBrightness);
                // The buffer is sized from the marshalled struct, so DeviceIoControl can fill it
                // and PtrToStructure can read it back.
                int db_Size = Marshal.SizeOf(typeof(Kernel32.DisplayBrightness));
                int db_BytesTransferred = 0;
                // The Disposable on the next line frees this buffer when the method leaves scope,
                // including on early return or exception.
                var db_Ptr = Marshal.AllocHGlobal(db_Size);

                using Disposable _ = new(() => Marshal.FreeHGlobal(db_Ptr));
                if (Kernel32.DeviceIoControl(fileHandle, VideoQueryDisplayBrightnessIoctl, IntPtr.Zero, 0, db_Ptr, db_Size,
                        out db_BytesTransferred, IntPtr.Zero))
                {
                    var displayBrightness = (Kernel32.DisplayBrightness)Marshal.PtrToStructure(db_Ptr, db_Type);
                    // The AC brightness is used only when Power reports AC; any other flag, such
                    // as running on battery, selects DCBrightness.
                    var brightness = displayBrightness.Power == Kernel32.DisplayPowerFlags.AC
                        ? displayBrightness.ACBrightness
                        : displayBrightness.DCBrightness;

                    return brightness;
                }

                // Reached only when DeviceIoControl returns false; control then falls through to
                // return null.
                int deviceIoControlErrorCode = Marshal.GetLastPInvokeError();

                _log.Error(MonitorCollector.ErrorMessage).Debug($"{nameof(GetPanelBrightness)}: DeviceIoControl fails with system error code {deviceIoControlErrorCode}");
            }
            catch (Exception e)
            {
                _log.Error(MonitorCollector.ErrorMessage).Debug(e, $"{nameof(GetPanelBrightness)}: An exception occurred while trying IOCTL_VIDEO_QUERY_DISPLAY_BRIGHTNESS");
            }

            return null;
        }

        /// <summary>
        /// Online maps to AdapterConnected and any other known status maps to OnBattery. A failed
        /// call, an Unknown status or an exception gives UnknownPowerStatus.
        /// </summary>
        private PowerStatus GetCurrentPowerStatus()
        {
            try
            {
                Kernel32.SystemPowerStatus status = new();

                if (!Kernel32.GetSystemPowerStatus(status) || status.ACLineStatus == Kernel32.ACLineStatus.Unknown)
                {
                    int errorCode = Marshal.GetLastPInvokeError();
                    _log.Error(MonitorCollector.ErrorMessage).Debug($"{nameof(GetCurrentPowerStatus)}: GetSystemPowerStatus fails with system error code {errorCode}");
                    return PowerStatus.UnknownPowerStatus;
                }

                return ((status.ACLineStatus == Kernel32.ACLineStatus.Online) ? PowerStatus.AdapterConnected : PowerStatus.OnBattery);
            }
            catch (Exception e)
            {
                _log.Error(MonitorCollector.ErrorMessage).Debug(e, $"{nameof(GetCurrentPowerStatus)}: An exception occurred while calling GetSystemPowerStatus");
                return PowerStatus.UnknownPowerStatus;
            }
        }

        /// <summary>
        /// Returns one entry whose InstanceId is "Monitor". A knownState other than
        /// UnknownPowerStatus is used as is, so the Win32 power query runs only as a fallback.
        /// </summary>
        public List<BuiltInDisplayInfoEx> GetBuiltInDisplayInfo(PowerStatus knownState)
        {
            return new List<BuiltInDisplayInfoEx>()
            {
                new BuiltInDisplayInfoEx()
                {
                    InstanceId = "Monitor",
                    CollectionTime = DateTimeOffset.UtcNow,
                    Info = new BuiltInDisplayInfo()
                    {
                        Brightness = GetPanelBrightness(),
                        PowerStatus = (knownState == PowerStatus.UnknownPowerStatus) ? GetCurrentPowerStatus() : knownState
                    }
                }
            };
        }
    }
}
