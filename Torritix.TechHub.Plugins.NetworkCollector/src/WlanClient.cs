/*
 * Wraps the native WLAN API so that interface radio state can be read. A WlanClient opens a client
 * handle in its constructor and closes it on Dispose. Interfaces enumerates the wireless
 * interfaces into WlanInterface objects that keep a reference to their client. Those objects use
 * the client's handle when RadioState is queried, so the client must stay undisposed while they
 * are used.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins;

public class WlanClient : IDisposable
{
    private readonly IDtpLog _log;

    public class WlanInterface

    {
        private readonly WlanClient _wlanclient;
        public PInvoke.WlanApi.WlanInterfaceInfo InterfaceInfo;
        internal WlanInterface(WlanClient client , PInvoke.WlanApi.WlanInterfaceInfo info)
        {
            _wlanclient = client;
            InterfaceInfo = info;
        }

        public PInvoke.WlanApi.WlanRadioState RadioState
        {
            get
            {
                IntPtr data = IntPtr.Zero;
                IntPtr opCode = IntPtr.Zero;
                uint dataSize;

                // A failed query throws with its status; otherwise the buffer is read as a
                // radio-state struct and freed with WlanFreeMemory.
                var result = PInvoke.WlanApi.WlanQueryInterface(_wlanclient._clientHandle, ref InterfaceInfo.InterfaceGuid, PInvoke.WlanApi.WlanIntfOpcode.WlanIntfOpcodeRadioState, IntPtr.Zero, out dataSize, ref data, opCode);
                if (result != 0)
                {
                    throw new Win32Exception((int)result);
                }
                var radioState = (PInvoke.WlanApi.WlanRadioState)Marshal.PtrToStructure(data, typeof(PInvoke.WlanApi.WlanRadioState));
                PInvoke.WlanApi.WlanFreeMemory(data);

                return radioState;
            }
        }
    }

    private IntPtr _clientHandle = IntPtr.Zero;
    private readonly uint _negotiatedVersion;    

    public WlanClient(IDtpLog log)
    {
        _log = log;

        // Requests client version 1. A failure is only logged, so construction never throws.
        var result = PInvoke.WlanApi.WlanOpenHandle(1u, IntPtr.Zero, out _negotiatedVersion, out _clientHandle);
        if (result != 0)
        {
            _log.Error("Failure during the collection of Network information.").Debug($"Failed to obtain handle for wireless connection information, error = {result}");            
        }
    }

    void IDisposable.Dispose()
    {
        GC.SuppressFinalize(this);
        // Close resets the handle to zero, so repeated disposal closes the native handle only
        // once.
        this.Close();
    }

    private void Close()
    {
        if (_clientHandle != IntPtr.Zero)
        {
            PInvoke.WlanApi.WlanCloseHandle(_clientHandle, IntPtr.Zero);
            _clientHandle = IntPtr.Zero;
        }
    }
    
    public WlanInterface[] Interfaces
    {
        get
        {
            IntPtr interfaceList;
            var result = PInvoke.WlanApi.WlanEnumInterfaces(_clientHandle, IntPtr.Zero, out interfaceList);
            if (result != 0)
            {
                _log.Error("Failure during the collection of Network information.").Debug($"Failed to enumerates WLAN interfaces, error = {result}");
                // Returns null, not an empty array, when enumeration fails.
                return null;
            }
            try
            {
                var header = (PInvoke.WlanApi.WlanInterfaceInfoListHeader)Marshal.PtrToStructure(interfaceList, typeof(PInvoke.WlanApi.WlanInterfaceInfoListHeader));
                // The interface entries follow the header contiguously. Each one is read at the
                // running offset, which advances by the struct size after every entry.
                long listOffset = interfaceList.ToInt64() + Marshal.SizeOf(header);
                WlanInterface[] interfaces = new WlanInterface[header.NumberOfItems];
                for (int i = 0; i < header.NumberOfItems; i++)
                {
                    var interfaceInfo = (PInvoke.WlanApi.WlanInterfaceInfo)Marshal.PtrToStructure(new IntPtr(listOffset), typeof(PInvoke.WlanApi.WlanInterfaceInfo));
                    listOffset += Marshal.SizeOf(interfaceInfo);

                    WlanInterface wlanInterface = new WlanInterface(this, interfaceInfo);
                    interfaces[i] = wlanInterface;
                }
                return interfaces;
            }
            finally
            {
                // The native list is freed even if marshalling throws. The marshalled structs were
                // copied into managed objects, so they stay usable after the free.
                PInvoke.WlanApi.WlanFreeMemory(interfaceList);
            }
        }
    }

}
