/*
 * Wraps the native WLAN client API. The constructor opens a client handle, Interfaces enumerates
 * the wireless interfaces through that handle, and each returned WlanInterface keeps a reference
 * back to the client so it can query its own radio state. Native buffers are copied into managed
 * structures and then released with WlanFreeMemory, so returned objects do not point into native
 * memory. Close releases the handle and zeroes it.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins;

#pragma warning disable CA1401 // P/Invokes should not be visible

public class WlanClient : IDisposable {
    private readonly IDtpLog _log;
    private readonly uint _negotiatedVersion;
    /// <summary>
    /// Starts as zero and is written by WlanOpenHandle; Close resets it to zero so a second Close
    /// does nothing.
    /// </summary>
    private IntPtr _clientHandle = IntPtr.Zero;

    public WlanClient(IDtpLog log) {
        _log = log;
        uint result = PInvoke.WlanApi.WlanOpenHandle(
                1,
                IntPtr.Zero,
                out _negotiatedVersion,
                out _clientHandle);
        // A non-zero result is only logged, so the object is still constructed and later native
        // calls use whatever handle value was returned.
        if (result != 0) {
            _log.Error(WLANPlugin.ErrorMessage).Debug($"Failed to obtain handle for wireless connection information, error = {result}");
            return;
        }
    }

    /// <summary>
    /// Reachable only through an IDisposable reference, because the interface is implemented
    /// explicitly.
    /// </summary>
    void IDisposable.Dispose() {
        GC.SuppressFinalize(this);
        Close();
    }

    private void Close() {
        if (_clientHandle != IntPtr.Zero) {
            PInvoke.WlanApi.WlanCloseHandle(_clientHandle, IntPtr.Zero);
            _clientHandle = IntPtr.Zero;
        }
    }
    public WlanInterface[] Interfaces {
        get {
            IntPtr ifaceList;

            // Every read of this property runs a fresh native enumeration and returns a new array.
            int result = PInvoke.WlanApi.WlanEnumInterfaces(_clientHandle, IntPtr.Zero, out ifaceList);
            if (result != 0) {
                _log.Error(WLANPlugin.ErrorMessage).Debug($"Failed to enumerates WLAN interfaces, error = {result}");
                return null;
            }

            try {
                PInvoke.WlanApi.WlanInterfaceInfoListHeader header = (PInvoke.WlanApi.WlanInterfaceInfoListHeader)Marshal.PtrToStructure(ifaceList, typeof(PInvoke.WlanApi.WlanInterfaceInfoListHeader));

                // Items sit contiguously after the header, so item i is read at base plus header
                // size plus i times item size.
                long listIterator = ifaceList.ToInt64() + Marshal.SizeOf(header);

                WlanInterface[] interfaceInfoList = new WlanInterface[(int)header.NumberOfItems];
                for (int i = 0; i < header.NumberOfItems; i++) {
                    PInvoke.WlanApi.WlanInterfaceInfo info = (PInvoke.WlanApi.WlanInterfaceInfo)Marshal.PtrToStructure(new IntPtr(listIterator), typeof(PInvoke.WlanApi.WlanInterfaceInfo));
                    listIterator += Marshal.SizeOf(info);

                    // The struct is copied into the wrapper here, so it stays valid after the list
                    // is freed below.
                    WlanInterface wlanIfaceInfo = new(this, info);
                    interfaceInfoList[i] = wlanIfaceInfo;
                }
                return interfaceInfoList;
            }
            finally {
                // The finally block frees the native list even if marshalling an entry throws.
                PInvoke.WlanApi.WlanFreeMemory(ifaceList);
            }
        }
    }

    /// <summary>
    /// Provides information about a wireless LAN interface.
    /// </summary>
    public class WlanInterface {
        private readonly WlanClient _wlanclient;
        /// <summary>
        /// A public field rather than a property, because its GUID is passed by ref to
        /// WlanQueryInterface.
        /// </summary>
        public PInvoke.WlanApi.WlanInterfaceInfo InterfaceInfo;

        internal WlanInterface(WlanClient client, PInvoke.WlanApi.WlanInterfaceInfo info) {
            _wlanclient = client;
            InterfaceInfo = info;
        }

        /// <summary>
        /// Each read queries the driver again. A non-zero status throws Win32Exception, which
        /// GetDynamicData catches and turns into a skipped adapter.
        /// </summary>
        public PInvoke.WlanApi.WlanRadioState RadioState {
            get {
                uint dataSize = 0;
                IntPtr result = IntPtr.Zero;
                IntPtr ptr = IntPtr.Zero;
                // A failed query throws with its status, before the zero ptr would be marshalled.
                uint status = PInvoke.WlanApi.WlanQueryInterface(_wlanclient._clientHandle, ref InterfaceInfo.InterfaceGuid, PInvoke.WlanApi.WlanIntfOpcode.WlanIntfOpcodeRadioState, IntPtr.Zero, out dataSize, ref ptr, result);
                if (status != 0) {
                    throw new Win32Exception((int)status);
                }
                // The radio state is copied out before the native buffer is freed on the next
                // line.
                PInvoke.WlanApi.WlanRadioState state = (PInvoke.WlanApi.WlanRadioState)Marshal.PtrToStructure(ptr, typeof(PInvoke.WlanApi.WlanRadioState));
                PInvoke.WlanApi.WlanFreeMemory(ptr);
                return state;
            }
        }
    }
}
#pragma warning restore CA1401 // P/Invokes should not be visible
