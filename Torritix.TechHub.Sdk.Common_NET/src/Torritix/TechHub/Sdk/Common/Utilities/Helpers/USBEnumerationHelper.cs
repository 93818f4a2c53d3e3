using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

using Microsoft.Win32.SafeHandles;

using static PInvoke.Setupapi;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers
{
    /// <summary>
    /// Walks the USB tree: the host controllers (SetupAPI device interfaces), their root hubs and
    /// the ports of each hub, through the USB hub IOCTLs.
    /// </summary>
    public static class USBEnumerationHelper
    {
        private static readonly Guid HostControllerInterface = new("3ABF6F2D-71C4-462A-8A92-1E6861E6AF27");

        private const uint IoctlGetRootHubName = 0x220408;
        private const uint IoctlGetNodeInformation = 0x220408;
        private const uint IoctlGetDescriptorFromNodeConnection = 0x220410;
        private const uint IoctlGetNodeConnectionName = 0x220414;
        private const uint IoctlGetNodeConnectionDriverKeyName = 0x220420;
        private const uint IoctlGetNodeConnectionInformationEx = 0x220448;

        private static readonly string[] SpeedNames = { "UsbLowSpeed", "UsbFullSpeed", "UsbHighSpeed", "UsbSuperSpeed" };

        private static readonly string[] StatusNames =
        {
            "NoDeviceConnected", "DeviceConnected", "DeviceFailedEnumeration", "DeviceGeneralFailure",
            "DeviceCausedOvercurrent", "DeviceNotEnoughPower", "DeviceNotEnoughBandwidth",
            "DeviceHubNestedTooDeeply", "DeviceInLegacyHub", "DeviceEnumerating", "DeviceReset"
        };

        /// <summary>A USB host controller.</summary>
        public class USBController
        {
            public string DevicePath { get; init; }

            /// <summary>The root hub of the controller, or null when it cannot be opened.</summary>
            public USBHub GetRootHub()
            {
                using var handle = OpenDevice(DevicePath);
                var name = ReadName(handle, IoctlGetRootHubName, Array.Empty<byte>(), 4);
                return name == null ? null : USBHub.Open(name);
            }
        }

        /// <summary>A hub; its name is the device interface name that the hub IOCTLs return.</summary>
        public class USBHub
        {
            public string HubName { get; init; }

            /// <summary>The device instance id followed by the interface guid.</summary>
            public string InstanceID => HubName.Replace('#', '\\');

            public int PortCount { get; init; }

            internal static USBHub Open(string hubName)
            {
                using var handle = OpenDevice(@"\\.\" + hubName);
                var info = Ioctl(handle, IoctlGetNodeInformation, new byte[80], 80);
                return new USBHub { HubName = hubName, PortCount = info == null ? 0 : info[6] };
            }

            /// <summary>Every port of the hub, numbered from 1.</summary>
            public IEnumerable<USBPort> GetPorts()
            {
                var ports = new List<USBPort>();
                using var handle = OpenDevice(@"\\.\" + HubName);
                for (var i = 1; i <= PortCount; i++)
                {
                    var info = Ioctl(handle, IoctlGetNodeConnectionInformationEx, BitConverter.GetBytes(i), 512);
                    if (info == null)
                    {
                        continue;
                    }

                    var status = BitConverter.ToInt32(info, 31);
                    ports.Add(new USBPort
                    {
                        HubName = HubName,
                        PortNumber = i,
                        Speed = info[23] < SpeedNames.Length ? SpeedNames[info[23]] : info[23].ToString(),
                        IsHub = info[24] != 0,
                        Status = status >= 0 && status < StatusNames.Length ? StatusNames[status] : status.ToString(),
                        Descriptor = info[4..22],
                    });
                }

                return ports;
            }
        }

        /// <summary>A port of a hub, with the device descriptor of what is connected to it.</summary>
        public class USBPort
        {
            internal string HubName { get; init; }
            internal byte[] Descriptor { get; init; }

            public int PortNumber { get; init; }
            public bool IsHub { get; init; }
            public string Status { get; init; }
            public string Speed { get; init; }

            /// <summary>The hub connected to this port, or null.</summary>
            public USBHub GetUsbHub()
            {
                if (!IsHub)
                {
                    return null;
                }

                using var handle = OpenDevice(@"\\.\" + HubName);
                var name = ReadName(handle, IoctlGetNodeConnectionName, BitConverter.GetBytes(PortNumber), 8);
                return name == null ? null : USBHub.Open(name);
            }

            /// <summary>The device connected to this port, or null when none is.</summary>
            public USBDevice GetDevice()
            {
                if (Status != "DeviceConnected")
                {
                    return null;
                }

                using var handle = OpenDevice(@"\\.\" + HubName);
                var driverKey = ReadName(handle, IoctlGetNodeConnectionDriverKeyName, BitConverter.GetBytes(PortNumber), 8);
                return new USBDevice
                {
                    PortNumber = PortNumber,
                    DevInstanceID = driverKey == null ? null : FindInstanceId(driverKey),
                    UsbSpecVersion = BitConverter.ToUInt16(Descriptor, 2).ToString("X"),
                    VendorId = BitConverter.ToUInt16(Descriptor, 8),
                    ProductId = BitConverter.ToUInt16(Descriptor, 10),
                    DevVersion = BitConverter.ToUInt16(Descriptor, 12).ToString("X4"),
                    Manufacturer = ReadString(handle, PortNumber, Descriptor[14]),
                    Product = ReadString(handle, PortNumber, Descriptor[15]),
                    SerialNumber = ReadString(handle, PortNumber, Descriptor[16]),
                };
            }
        }

        /// <summary>A device on a port: its device descriptor and string descriptors.</summary>
        public class USBDevice
        {
            public int PortNumber { get; init; }
            public string DevInstanceID { get; init; }
            /// <summary>bcdUSB in hex without leading zeros, e.g. "210".</summary>
            public string UsbSpecVersion { get; init; }
            public ushort VendorId { get; init; }
            public ushort ProductId { get; init; }
            /// <summary>bcdDevice as four hex digits.</summary>
            public string DevVersion { get; init; }
            public string Manufacturer { get; init; }
            public string Product { get; init; }
            public string SerialNumber { get; init; }
        }

        /// <summary>Every present USB host controller.</summary>
        public static IEnumerable<USBController> GetHostControllers()
        {
            var controllers = new List<USBController>();
            var guid = HostControllerInterface;
            var devInfo = SetupDiGetClassDevs(ref guid, null, IntPtr.Zero, DIGCF_PRESENT | DIGCF_DEVICEINTERFACE);
            if (devInfo == new IntPtr(-1))
            {
                return controllers;
            }

            try
            {
                var interfaceData = new SpDeviceInterfaceData { Size = (uint)Marshal.SizeOf<SpDeviceInterfaceData>() };
                for (uint i = 0; SetupDiEnumDeviceInterfaces(devInfo, IntPtr.Zero, ref guid, i, ref interfaceData); i++)
                {
                    var deviceData = new SpDevInfoData { Size = (uint)Marshal.SizeOf<SpDevInfoData>() };
                    var detail = Marshal.AllocHGlobal(1024);
                    try
                    {
                        // cbSize of SP_DEVICE_INTERFACE_DETAIL_DATA_W: 8 on 64-bit, 6 on 32-bit.
                        Marshal.WriteInt32(detail, IntPtr.Size == 8 ? 8 : 6);
                        uint required = 0;
                        if (SetupDiGetDeviceInterfaceDetail(devInfo, ref interfaceData, detail, 1024, ref required, ref deviceData))
                        {
                            controllers.Add(new USBController { DevicePath = Marshal.PtrToStringUni(detail + 4) });
                        }
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(detail);
                    }
                }
            }
            finally
            {
                SetupDiDestroyDeviceInfoList(devInfo);
            }

            return controllers;
        }

        /// <summary>The instance id of the present USB device whose driver key is the given one.</summary>
        private static string FindInstanceId(string driverKey)
        {
            var guid = Guid.Empty;
            var devInfo = SetupDiGetClassDevs(ref guid, "USB", IntPtr.Zero, DeviceEnumeration.AllClassesFlag | DIGCF_PRESENT);
            if (devInfo == new IntPtr(-1))
            {
                return null;
            }

            try
            {
                var deviceData = new SpDevInfoData { Size = (uint)Marshal.SizeOf<SpDevInfoData>() };
                for (uint i = 0; SetupDiEnumDeviceInfo(devInfo, i, ref deviceData); i++)
                {
                    var key = DeviceEnumeration.GetDeviceProperty<string>(devInfo, deviceData, DeviceEnumeration.DevPropKeyDeviceDriver);
                    if (string.Equals(key, driverKey, StringComparison.OrdinalIgnoreCase))
                    {
                        return DeviceEnumeration.GetDeviceProperty<string>(devInfo, deviceData, DeviceEnumeration.DevPropKeyDeviceInstanceId);
                    }
                }
            }
            finally
            {
                SetupDiDestroyDeviceInfoList(devInfo);
            }

            return null;
        }

        /// <summary>A string descriptor of the device on a port, in US English; null for index 0 or on failure.</summary>
        private static string ReadString(SafeFileHandle hub, int port, byte index)
        {
            if (index == 0)
            {
                return null;
            }

            // USB_DESCRIPTOR_REQUEST: port, then the setup packet (GET_DESCRIPTOR of a string).
            var request = new byte[12 + 255];
            BitConverter.GetBytes(port).CopyTo(request, 0);
            request[4] = 0x80;
            request[5] = 6;
            BitConverter.GetBytes((ushort)(0x0300 | index)).CopyTo(request, 6);
            BitConverter.GetBytes((ushort)0x0409).CopyTo(request, 8);
            BitConverter.GetBytes((ushort)255).CopyTo(request, 10);
            var reply = Ioctl(hub, IoctlGetDescriptorFromNodeConnection, request, request.Length);
            if (reply == null || reply[12] < 2 || reply[13] != 3)
            {
                return null;
            }

            return Encoding.Unicode.GetString(reply, 14, Math.Min(reply[12], reply.Length - 12) - 2);
        }

        /// <summary>Reads a name that an IOCTL returns after a header of the given size.</summary>
        private static string ReadName(SafeFileHandle handle, uint code, byte[] input, int header)
        {
            var buffer = new byte[1024];
            input.CopyTo(buffer, 0);
            var reply = Ioctl(handle, code, buffer, buffer.Length);
            if (reply == null)
            {
                return null;
            }

            return Encoding.Unicode.GetString(reply, header, reply.Length - header).Split('\0')[0];
        }

        private static byte[] Ioctl(SafeFileHandle handle, uint code, byte[] input, int outSize)
        {
            var output = new byte[Math.Max(outSize, input.Length)];
            return DeviceIoControl(handle, code, input, (uint)input.Length, output, (uint)output.Length, out _, IntPtr.Zero) ? output : null;
        }

        private static SafeFileHandle OpenDevice(string path)
        {
            // GENERIC_WRITE, FILE_SHARE_WRITE, OPEN_EXISTING
            return CreateFile(path, 0x40000000, 2, IntPtr.Zero, 3, 0, IntPtr.Zero);
        }

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("kernel32.dll", EntryPoint = "CreateFileW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern SafeFileHandle CreateFile(string fileName, uint access, uint share, IntPtr security, uint creation, uint flags, IntPtr template);

        [DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeviceIoControl(SafeFileHandle device, uint code, byte[] inBuffer, uint inSize, byte[] outBuffer, uint outSize, out uint returned, IntPtr overlapped);
    }
}
