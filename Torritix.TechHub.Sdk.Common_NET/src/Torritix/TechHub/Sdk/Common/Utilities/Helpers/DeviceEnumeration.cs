/*
 * Reads Plug and Play device properties through Windows SetupAPI and turns them into managed
 * values and DeviceInformation records. GetDeviceProperty is the single read primitive. Each other
 * method opens a device information set with SetupDiGetClassDevs, enumerates it by index with
 * SetupDiEnumDeviceInfo, and calls GetDeviceProperty once per key while the set is still open,
 * destroying the set after the reads. The two bulk methods add to a collection that the caller
 * owns and passes in, so repeated calls add to what is already there. The static keys and type
 * codes are shared, read-only lookup data: they decide which property is requested and how its
 * bytes are decoded.
 */
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;

using PInvoke;

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

using static PInvoke.Setupapi;

namespace Torritix.TechHub.Sdk.Common.Utilities.Helpers
{

    /// <summary>
    /// Reads device properties through SetupAPI and collects them into DeviceInformation records,
    /// either for one enumerator or for one setup class.
    /// </summary>
    public static class DeviceEnumeration
    {

        /// <summary>
        /// One device's properties; a field stays at its default (null, zero, false, MinValue) when
        /// the property could not be read.
        /// </summary>
        public class DeviceInformation
        {
            public string Name;
            public string FriendlyName;
            public string Description;
            public string DeviceId;
            public string Manufacturer;
            public string Location;
            public string BusReportedDeviceDesc;
            public string PDO;
            /// <summary>
            /// Parent, like ProblemCode, is filled only by GetAllDevInfoForEnumerator; records
            /// built by the class GUID method leave it null.
            /// </summary>
            public string Parent;
            /// <summary>
            /// HardwareIds, CompatibleIds and Children are null when the list is missing or empty;
            /// otherwise they hold the null-separated entries with empty ones dropped.
            /// </summary>
            public string[] HardwareIds;
            public string[] CompatibleIds;
            public string[] Children;
            public string Service;
            /// <summary>
            /// Decoded from a FILETIME with DateTime.FromFileTimeUtc, so its Kind is Utc;
            /// DateTime.MinValue when the property could not be read.
            /// </summary>
            public DateTime DriverDate;
            public string DriverProvider;
            public string DriverVersion;
            public string InfFile;
            public string Enumerator;
            public string PnPClass;
            /// <summary>
            /// Copied from SpDevInfoData rather than read as a property, so both enumeration
            /// methods set it on every record, in Guid.ToString() form: lowercase hex digits in
            /// 8-4-4-4-12 groups without braces.
            /// </summary>
            public string ClassGuid;
            /// <summary>
            /// Taken from the first byte of a boolean property; false both when that byte is zero
            /// and when the property is missing.
            /// </summary>
            public bool IsPresent;
            public uint ProblemCode;
            /// <summary>
            /// This and the following PCI fields are filled only by GetAllDevInfoForEnumerator, and
            /// only when its enumerator argument is exactly "PCI"; otherwise they stay zero.
            /// </summary>
            public uint PciBaseClass;
            public uint PciSubClass;
            public uint PciProgIf;
            public uint PciType;
            public uint PciCurrentLinkWidth;
            public uint PciMaxLinkWidth;
            public uint PciCurrentLinkSpeed;
            public uint PciMaxLinkSpeed;
            /// <summary>
            /// Filled, together with DeviceBusNumber, only by GetAllDevInfoForClassGuid; Guid.Empty
            /// when unread or when the record comes from the enumerator method.
            /// </summary>
            public Guid ContainerIdGuid;
            public uint DeviceBusNumber;
            public ulong Luid;
        }

        /// <summary>
        /// Key read into DeviceInformation.Name by both enumeration methods.
        /// </summary>
        public static readonly DevicePropertyKey DevPropKeyName = new()
        {
            FmtId = new Guid(0xb725f130, 0x47ef, 0x101a, 0xa5, 0xf1, 0x02, 0x60, 0x8c, 0x9e, 0xeb, 0xac),
            PId = 10
        };


        /// <summary>
        /// This GUID and DriverPropertyGroup hold the same value, so keys built from either one
        /// share a format ID.
        /// </summary>
        public static readonly Guid DevicePropertyGroup = new Guid(0xa45c254e, 0xdf1c, 0x4efd, 0x80,
                                                        0x20, 0x67, 0xd1, 0x46, 0xa8, 0x50, 0xE0);

        /// <summary>
        /// Holds the same GUID as DriverPropertyGroup, so the description and INF keys share a
        /// format ID with the driver date, version and provider keys and differ from them only by
        /// PId (4 and 5 against 2, 3 and 9).
        /// </summary>
        public static readonly Guid DevicePropertyDesc = new Guid(0xa8b865dd, 0x2e3d, 0x4094, 0xad,
                                                       0x97, 0xe5, 0x93, 0xa7, 0x0c, 0x75, 0xd6);

        public static readonly DevicePropertyKey DevPropKeyDeviceDeviceDesc = new DevicePropertyKey() { FmtId = DevicePropertyDesc, PId = 4 };
        /// <summary>
        /// Keys that share a FmtId are told apart only by PId, so reusing a PId with the same FmtId
        /// names the same property.
        /// </summary>
        public static readonly DevicePropertyKey DevPropKeyDeviceHardwareIds = new DevicePropertyKey() { FmtId = DevicePropertyGroup, PId = 3 };
        public static readonly DevicePropertyKey DevPropKeyDeviceCompatibleIds = new DevicePropertyKey() { FmtId = DevicePropertyGroup, PId = 4 };
        public static readonly DevicePropertyKey DevPropKeyDeviceService = new DevicePropertyKey() { FmtId = DevicePropertyGroup, PId = 6 };
        public static readonly DevicePropertyKey DevPropKeyDeviceClass = new DevicePropertyKey() { FmtId = DevicePropertyGroup, PId = 9 };
        public static readonly DevicePropertyKey DevPropKeyDeviceDriver = new DevicePropertyKey() { FmtId = DevicePropertyGroup, PId = 11 };
        public static readonly DevicePropertyKey DevPropKeyDeviceManufacturer = new() { FmtId = DevicePropertyGroup, PId = 13 };
        public static readonly DevicePropertyKey DevPropKeyDeviceFriendlyName = new() { FmtId = DevicePropertyGroup, PId = 14 };
        public static readonly DevicePropertyKey DevPropKeyDeviceLocationInfo = new() { FmtId = DevicePropertyGroup, PId = 15 };
        public static readonly DevicePropertyKey DevPropKeyDevicePDOName = new() { FmtId = DevicePropertyGroup, PId = 16 };
        /// <summary>
        /// Read into DeviceBusNumber only by GetAllDevInfoForClassGuid.
        /// </summary>
        public static readonly DevicePropertyKey DevPropKeyDeviceBusNumber = new() { FmtId = DevicePropertyGroup, PId = 23 };
        public static readonly DevicePropertyKey DevPropKeyDeviceEnumerator = new() { FmtId = DevicePropertyGroup, PId = 24 };
        public static readonly DevicePropertyKey DevPropKeyDeviceInf = new() { FmtId = DevicePropertyDesc, PId = 5 };
        /// <summary>
        /// DevPropKeyDeviceInstanceId and DevPropKeyDeviceModel are built from the same GUID
        /// literal and differ only by PId; Parent, Children and ProblemCode likewise share one
        /// literal.
        /// </summary>
        public static readonly DevicePropertyKey DevPropKeyDeviceInstanceId = new() { FmtId = new Guid(0x78C34FC8U, 0x104A, 0x4ACA, 0x9E, 0xA4, 0x52, 0x4D, 0x52, 0x99, 0x6E, 0x57), PId = 256 };
        public static readonly DevicePropertyKey DevPropKeyDeviceParent = new() { FmtId = new Guid(0x4340a6c5, 0x93fa, 0x4706, 0x97, 0x2c, 0x7b, 0x64, 0x80, 0x08, 0xa5, 0xa7), PId = 8 };
        /// <summary>
        /// Read as a string list and split on nulls into DeviceInformation.Children.
        /// </summary>
        public static readonly DevicePropertyKey DevPropKeyDeviceChildren = new() { FmtId = new Guid(0x4340a6c5, 0x93fa, 0x4706, 0x97, 0x2c, 0x7b, 0x64, 0x80, 0x08, 0xa5, 0xa7), PId = 9 };
        public static readonly DevicePropertyKey DevPropKeyDeviceModel = new() { FmtId = new Guid(0x78C34FC8U, 0x104A, 0x4ACA, 0x9E, 0xA4, 0x52, 0x4D, 0x52, 0x99, 0x6E, 0x57), PId = 39 };
        public static readonly DevicePropertyKey DevPropKeyDeviceInstallDate = new DevicePropertyKey() { FmtId = new Guid(0x83da6326, 0x97a6, 0x4088, 0x94, 0x53, 0xa1, 0x92, 0x3f, 0x57, 0x3b, 0x29), PId = 100 };
        public static readonly DevicePropertyKey DevPropKeyContainerId = new() { FmtId = new Guid(0x8c7ed206, 0x3f8a, 0x4827, 0xb3, 0xab, 0xae, 0x9e, 0x1f, 0xae, 0xfc, 0x6c), PId = 2 };


        /// <summary>
        /// Format ID shared by the bus-reported description and presence keys, which differ only by
        /// PId.
        /// </summary>
        public static readonly Guid OtherPropertyGroup = new Guid(0x540b947e, 0x8b40, 0x45bc, 0xa8,
                                                       0xa2, 0x6a, 0x0b, 0x89, 0x4c, 0xbd, 0xa2);

        public static readonly DevicePropertyKey DevPropKeyDeviceBusReportedDeviceDesc = new() { FmtId = OtherPropertyGroup, PId = 4 };
        public static readonly DevicePropertyKey DevPropKeyDeviceIsPresent = new() { FmtId = OtherPropertyGroup, PId = 5 };



        public static readonly Guid DriverPropertyGroup = new Guid(0xa8b865dd, 0x2e3d, 0x4094, 0xad,
                                                        0x97, 0xe5, 0x93, 0xa7, 0x0c, 0x75, 0xd6);

        /// <summary>
        /// The driver date goes through the FILETIME case into DriverDate; version and provider are
        /// read as strings.
        /// </summary>
        public static readonly DevicePropertyKey DevPropKeyDeviceDriverDate = new() { FmtId = DriverPropertyGroup, PId = 2 };
        public static readonly DevicePropertyKey DevPropKeyDeviceDriverVersion = new() { FmtId = DriverPropertyGroup, PId = 3 };
        public static readonly DevicePropertyKey DevPropKeyDeviceDriverProvider = new() { FmtId = DriverPropertyGroup, PId = 9 };



        /// <summary>
        /// Format ID shared by the eight PCI keys below, which are read only for the "PCI"
        /// enumerator.
        /// </summary>
        public static readonly Guid PciPropertyGroup = new Guid(0x3ab22e31, 0x8264, 0x4b4e, 0x9a,
                                                        0xf5, 0xa8, 0xd2, 0xd8, 0xe3, 0x3e, 0x62);

        public static readonly DevicePropertyKey DevPropKeyPciDeviceType = new() { FmtId = PciPropertyGroup, PId = 1 };
        public static readonly DevicePropertyKey DevPropKeyPciDeviceBaseClass = new() { FmtId = PciPropertyGroup, PId = 3 };
        public static readonly DevicePropertyKey DevPropKeyPciDeviceSubClass = new() { FmtId = PciPropertyGroup, PId = 4 };
        public static readonly DevicePropertyKey DevPropKeyPciDeviceProgIf = new() { FmtId = PciPropertyGroup, PId = 5 };
        public static readonly DevicePropertyKey DevPropKeyPciDeviceCurrentLinkSpeed = new() { FmtId = PciPropertyGroup, PId = 9 };
        public static readonly DevicePropertyKey DevPropKeyPciDeviceCurrentLinkWidth = new() { FmtId = PciPropertyGroup, PId = 10 };
        public static readonly DevicePropertyKey DevPropKeyPciDeviceMaxLinkSpeed = new() { FmtId = PciPropertyGroup, PId = 11 };
        public static readonly DevicePropertyKey DevPropKeyPciDeviceMaxLinkWidth = new() { FmtId = PciPropertyGroup, PId = 12 };
        
        /// <summary>
        /// Read as uint into ProblemCode, and only by GetAllDevInfoForEnumerator.
        /// </summary>
        public static readonly DevicePropertyKey DevPropKeyDeviceProblemCode = new() { FmtId = new Guid(0x4340a6c5, 0x93fa, 0x4706, 0x97, 0x2c, 0x7b, 0x64, 0x80, 0x08, 0xa5, 0xa7), PId = 3 };

        /// <summary>
        /// Read as ulong into Luid by both enumeration methods; zero when the property cannot be
        /// read.
        /// </summary>
        public static readonly DevicePropertyKey DevPropKeyLuid = new() { FmtId = new Guid(0x60B193CB, 0x5276, 0x4D0F, 0x96, 0xFC, 0xF1, 0x73, 0xAB, 0xAD, 0x3E, 0xC6), PId = 2 };


        /// <summary>
        /// Size in bytes of the fixed buffer that every property read uses; a property that needs
        /// more than this is not read.
        /// </summary>
        public const uint DeviceInterfaceBufferSize = 2048;
        /// <summary>
        /// Makes SetupDiGetClassDevs ignore the class GUID argument and include devices of every
        /// setup class, which is why every caller here passes Guid.Empty.
        /// </summary>
        public const uint AllClassesFlag = 0x00000004;
        /// <summary>
        /// Used only by GetPropertyOfDevice.
        /// </summary>
        public const uint DeviceInterfaceFlag = 0x00000010;
        /// <summary>
        /// Limits the device list to devices that are present.
        /// </summary>
        public const uint DevicePresentFlag = 0x00000002;

        /// <summary>
        /// Type codes that SetupDiGetDeviceProperty reports through its type output;
        /// GetDeviceProperty switches on them to choose how the buffer is decoded.
        /// </summary>
        public const uint DevicePropertyTypeUint32 = 7;
        public const uint DevicePropertyTypeUint64 = 9;
        public const uint DevicePropertyTypeFileTime = 16;
        public const uint DevicePropertyTypeBoolean = 17;
        public const uint DevicePropertyTypeString = 18;
        /// <summary>
        /// A string list is a string-type value with the list flag set, so it is read through the
        /// same path as a single string.
        /// </summary>
        public const uint DevicePropertyTypeStringList = 8210;
        /// <summary>
        /// A value of this type is decoded from the first 16 bytes of the buffer.
        /// </summary>
        public const uint DevicePropertyTypeGuid = 13;

        /// <summary>
        /// Returns default(T) when the call fails, when the property is missing or larger than the
        /// buffer, or when its type is not one of the cases below.
        /// </summary>
        public static T GetDeviceProperty<T>(nint devInfo, SpDevInfoData deviceInfoData, DevicePropertyKey devPropKey)
        {
            // A new array on every call, so bytes from one read never carry into the next, at the
            // cost of one 2 KB allocation per property.
            byte[] buf = new byte[DeviceInterfaceBufferSize];
            // required_size is the byte count of the value, including the terminating UTF-16 null.
            bool result = SetupDiGetDeviceProperty(devInfo, ref deviceInfoData, ref devPropKey, out ulong prop_type, buf, DeviceInterfaceBufferSize, out var required_size, 0);
            
            // On failure neither prop_type nor buf is looked at, so a missing property and one too
            // large for the buffer look the same to callers.
            if (result)
            {
                // The case is chosen by the type SetupAPI reports, not by T; Convert.ChangeType
                // then converts to T, and a T it cannot convert to makes it throw rather than
                // return default.
                switch (prop_type)
                {
                    case DevicePropertyTypeUint32:
                        {
                            // Reads the first four bytes in machine byte order; on little-endian
                            // hardware the bytes 05 00 00 00 give 5.
                            return (T)Convert.ChangeType(BitConverter.ToUInt32(buf, 0), typeof(T));
                        }
                    case DevicePropertyTypeUint64:
                        {
                            // Same as above over eight bytes; with T as uint, Convert.ChangeType
                            // throws OverflowException for a value above uint.MaxValue.
                            return (T)Convert.ChangeType(BitConverter.ToUInt64(buf, 0), typeof(T));
                        }

                    case DevicePropertyTypeFileTime:
                        {
                            // FILETIME counts 100-nanosecond ticks; FromFileTimeUtc yields a
                            // DateTime whose Kind is Utc, with no conversion to local time.
                            return (T)Convert.ChangeType(DateTime.FromFileTimeUtc(BitConverter.ToInt64(buf, 0)), typeof(T));
                        }

                    case DevicePropertyTypeBoolean:
                        {
                            // Only the first byte is read, and Convert.ChangeType turns any
                            // nonzero byte into true when T is bool.
                            return (T)Convert.ChangeType(buf[0], typeof(T));
                        }
                    case DevicePropertyTypeGuid:
                        {
                            // The range copies bytes 0 to 15 into a new array. Guid is not
                            // IConvertible, so Convert.ChangeType succeeds here only when T is
                            // Guid itself.
                            return (T)Convert.ChangeType(new Guid(buf[..16]), typeof(T));
                        }
                    case DevicePropertyTypeString:
                    case DevicePropertyTypeStringList:
                        {
                            // Drops the final two-byte null. A string list keeps its inner nulls,
                            // and callers split on them. For example, "A\0B\0\0" takes 10 bytes
                            // and becomes "A\0B\0".
                            return (T)Convert.ChangeType(Encoding.Unicode.GetString(buf, 0, (int)required_size - 2), typeof(T));
                        }
                }
            }

            return default;

        }

        /// <summary>
        /// Opens a device set filtered by deviceId and reads the property from the first device
        /// only; returns default when there is no match.
        /// </summary>
        public static T GetPropertyOfDevice<T>(string deviceId, DevicePropertyKey devPropKey)
        {

            // Passed by ref because the P/Invoke signature takes the class GUID by reference.
            var guid = Guid.Empty;

            // Together with the interface flag, the deviceId string is passed as the enumerator
            // filter and the class GUID is ignored.
            var flags = AllClassesFlag | DeviceInterfaceFlag;

            // The returned handle must stay open for the GetDeviceProperty call below, since the
            // read goes through it.
            nint devInfo = SetupDiGetClassDevs(ref guid, deviceId, IntPtr.Zero, flags);

            int invalid = -1;
            // Checks the handle against INVALID_HANDLE_VALUE.
            if (devInfo.ToInt64() != invalid || devInfo.ToInt32()!= invalid)
            {
                var infoData = new SpDevInfoData();
                // cbSize must hold the marshaled struct size before SetupDiEnumDeviceInfo runs;
                // Marshal.SizeOf gives that size for the bitness of the running process.
                infoData.Size = (uint)Marshal.SizeOf(infoData);

                if (SetupDiEnumDeviceInfo(devInfo, 0, ref infoData))
                {
                    var propertyValue = GetDeviceProperty<T>(devInfo, infoData, devPropKey);
                    // The list is freed before returning, because the value has already been
                    // copied out of the native buffer.
                    SetupDiDestroyDeviceInfoList(devInfo);
                    return propertyValue;
                }
            }

            // Runs on every path that did not return above, including when no device sits at index
            // 0.
            SetupDiDestroyDeviceInfoList(devInfo);

            return default;
        }

        /// <summary>
        /// Adds every present device under the given enumerator to deviceList, keyed by instance
        /// ID; a key already in the dictionary makes Add throw.
        /// </summary>
        public static void GetAllDevInfoForEnumerator(string enumerator, Dictionary<string, DeviceInformation> deviceList)
        {
            var guid = Guid.Empty;

            var invalid = -1;

            // Searches all classes, so the enumerator string is the only filter.
            ulong flags = AllClassesFlag | DevicePresentFlag;
            // The ulong flags are narrowed to uint for the call; both flags fit in the low bits,
            // so nothing is lost.
            nint devInfo = SetupDiGetClassDevs(ref guid, enumerator, IntPtr.Zero,  (uint)flags);

            // The || short-circuits: ToInt32 runs only when ToInt64 already equals -1, where it
            // cannot overflow, so the test amounts to "handle is not -1".
            if (devInfo.ToInt64() != invalid || devInfo.ToInt32() != invalid)
            {
                // Created once with Size set, then passed by ref to each SetupDiEnumDeviceInfo
                // call, which fills in the current device.
                SpDevInfoData deviceInfoData = new SpDevInfoData()
                {
                    Size = (uint)Marshal.SizeOf<SpDevInfoData>()
                };
                


                // Enumeration ends when SetupDiEnumDeviceInfo returns false, which happens past
                // the last index.
                for (int i = 0; SetupDiEnumDeviceInfo(devInfo, (uint)i, ref deviceInfoData); i++)
                {
                    
                    // Each initializer entry is a separate native read against the open set; a
                    // property that fails keeps the field's default, so one missing property never
                    // drops the device.
                    DeviceInformation device = new DeviceInformation()
                    {
                        Name                     = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyName),
                        FriendlyName             = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceFriendlyName),
                        DeviceId                 = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceInstanceId),
                        Description              = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceDeviceDesc),
                        BusReportedDeviceDesc    = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceBusReportedDeviceDesc),
                        Manufacturer             = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceManufacturer),
                        Location                 = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceLocationInfo),
                        PDO                      = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDevicePDOName),
                        Service                  = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceService),
                        DriverDate               = GetDeviceProperty<DateTime>(devInfo, deviceInfoData, DevPropKeyDeviceDriverDate),
                        DriverProvider           = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceDriverProvider),
                        DriverVersion            = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceDriverVersion),
                        InfFile                  = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceInf),
                        Enumerator               = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceEnumerator),
                        PnPClass                 = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceClass),
                        Parent                   = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceParent),
                        IsPresent                = GetDeviceProperty<bool>(devInfo, deviceInfoData, DevPropKeyDeviceIsPresent),
                        ProblemCode              = GetDeviceProperty<uint>(devInfo, deviceInfoData, DevPropKeyDeviceProblemCode),
                        Luid                     = GetDeviceProperty<ulong>(devInfo, deviceInfoData, DevPropKeyLuid),
                        ClassGuid                = deviceInfoData.ClassGuid.ToString(),
                    }; 

                    // A device with no instance ID is skipped, since its ID is the dictionary key.
                    if (!string.IsNullOrEmpty(device.DeviceId))
                    {

                        // The children, hardware ID and compatible ID lists are read only for
                        // devices that passed the instance ID check. For example, a value of
                        // "A\0B\0" splits into ["A", "B"].
                        string propertyValue = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceChildren);
                        
                        // A missing or empty list leaves Children null rather than an empty array;
                        // HardwareIds and CompatibleIds below behave the same way.
                        if (!string.IsNullOrEmpty(propertyValue))
                        {
                            // Splits the list on nulls; RemoveEmptyEntries drops the empty entries
                            // left by trailing nulls.
                            device.Children = propertyValue.Split('\0', StringSplitOptions.RemoveEmptyEntries);
                        }
                        propertyValue = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceHardwareIds);
                       
                        if (!string.IsNullOrEmpty(propertyValue))
                        {
                            device.HardwareIds = propertyValue.Split('\0', StringSplitOptions.RemoveEmptyEntries);
                        }

                        propertyValue = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceCompatibleIds);

                        if (!string.IsNullOrEmpty(propertyValue))
                        {
                            device.CompatibleIds = propertyValue.Split('\0', StringSplitOptions.RemoveEmptyEntries);
                        }
                      
                        // The comparison is ordinal and case-sensitive, so "pci" skips the PCI
                        // link fields.
                        if (enumerator == "PCI")
                        {
                            // Each PCI value is read through the uint path; one that cannot be
                            // read stays zero.
                            device.PciBaseClass = GetDeviceProperty<uint>(devInfo, deviceInfoData, DevPropKeyPciDeviceBaseClass);
                            device.PciSubClass = GetDeviceProperty<uint>(devInfo, deviceInfoData, DevPropKeyPciDeviceSubClass);
                            device.PciProgIf = GetDeviceProperty<uint>(devInfo, deviceInfoData, DevPropKeyPciDeviceProgIf);

                            device.PciType = GetDeviceProperty<uint>(devInfo, deviceInfoData, DevPropKeyPciDeviceType);
                            device.PciCurrentLinkWidth = GetDeviceProperty<uint>(devInfo, deviceInfoData, DevPropKeyPciDeviceCurrentLinkWidth);
                            device.PciMaxLinkWidth = GetDeviceProperty<uint>(devInfo, deviceInfoData, DevPropKeyPciDeviceMaxLinkWidth);
                            device.PciCurrentLinkSpeed = GetDeviceProperty<uint>(devInfo, deviceInfoData, DevPropKeyPciDeviceCurrentLinkSpeed);
                            device.PciMaxLinkSpeed = GetDeviceProperty<uint>(devInfo, deviceInfoData, DevPropKeyPciDeviceMaxLinkSpeed);

                        }

                        // Keys are compared with the comparer the caller gave the dictionary, so
                        // instance IDs that differ only in case collide only under a
                        // case-insensitive comparer.
                        deviceList.Add(device.DeviceId, device);
                    }
                }

                // Destroyed only inside the handle check, after the loop has read every device.
                SetupDiDestroyDeviceInfoList(devInfo);
            }
        }

        /// <summary>
        /// Lists every present device in all classes and keeps only those whose class GUID matches;
        /// an unparseable classGuid throws FormatException before any SetupAPI call.
        /// </summary>
        public static void GetAllDevInfoForClassGuid(string classGuid, List<DeviceInformation> deviceList)
        {
            // Parsed before the set is opened. Guid(string) accepts several formats, with or
            // without braces, and a null string throws ArgumentNullException. The later match
            // compares Guid values, so the case or brace style of classGuid does not affect it.
            Guid guid = new Guid(classGuid);

            var emptyGuid = Guid.Empty;

            var invalid = -1;

            ulong flags = AllClassesFlag | DevicePresentFlag;
            // Passes an empty GUID together with the all-classes flag, so filtering happens in the
            // loop below rather than in SetupAPI.
            nint devInfo = SetupDiGetClassDevs(ref emptyGuid, null, IntPtr.Zero,  (uint)flags);

            
            // Same short-circuit handle test as in GetAllDevInfoForEnumerator: true exactly when
            // the handle is not -1.
            if (devInfo.ToInt64() != invalid || devInfo.ToInt32() != invalid)
            {
                SpDevInfoData deviceInfoData = new SpDevInfoData()
                {
                    Size = (uint)Marshal.SizeOf<SpDevInfoData>()
                };
                
                // Walks every present device on the system, not only the wanted class, so the cost
                // grows with the total device count even when few devices match.
                for (int i = 0; SetupDiEnumDeviceInfo(devInfo, (uint)i, ref deviceInfoData); i++)
                {
                    // Unlike the enumerator variant, this one reads ContainerIdGuid and
                    // DeviceBusNumber but not Parent, ProblemCode or the PCI fields.
                    if (deviceInfoData.ClassGuid == guid)
                    {
                        // ContainerIdGuid goes through the Guid case and DeviceBusNumber through
                        // the uint case; both stay at their defaults when the property is missing.
                        DeviceInformation device = new DeviceInformation()
                        {
                            Name                  = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyName),
                            FriendlyName          = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceFriendlyName),
                            DeviceId              = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceInstanceId),
                            BusReportedDeviceDesc = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceBusReportedDeviceDesc),
                            Description           = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceDeviceDesc),
                            Manufacturer          = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceManufacturer),
                            Location              = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceLocationInfo),
                            PDO                   = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDevicePDOName),
                            Service               = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceService),
                            DriverDate            = GetDeviceProperty<DateTime>(devInfo, deviceInfoData, DevPropKeyDeviceDriverDate),
                            DriverProvider        = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceDriverProvider),
                            DriverVersion         = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceDriverVersion),
                            InfFile               = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceInf),
                            Enumerator            = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceEnumerator),
                            PnPClass              = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceClass),
                            IsPresent             = GetDeviceProperty<bool>(devInfo, deviceInfoData, DevPropKeyDeviceIsPresent),
                            ContainerIdGuid       = GetDeviceProperty<Guid>(devInfo, deviceInfoData, DevPropKeyContainerId),
                            DeviceBusNumber       = GetDeviceProperty<uint>(devInfo, deviceInfoData, DevPropKeyDeviceBusNumber),
                            Luid                  = GetDeviceProperty<ulong>(devInfo, deviceInfoData, DevPropKeyLuid),
                            ClassGuid             = deviceInfoData.ClassGuid.ToString(),
                        }; 

                        // A device with no instance ID is left out of the result.
                        if (!string.IsNullOrEmpty(device.DeviceId))
                        {

                            // Same list handling as in the enumerator method: a list that is
                            // missing or empty leaves its array null.
                            string test = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceChildren);

                            if (!string.IsNullOrEmpty(test))
                            {
                                device.Children = test.Split('\0', StringSplitOptions.RemoveEmptyEntries);
                            }
                            test = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceHardwareIds);

                            if (!string.IsNullOrEmpty(test))
                            {
                                device.HardwareIds = test.Split('\0', StringSplitOptions.RemoveEmptyEntries);
                            }

                            test = GetDeviceProperty<string>(devInfo, deviceInfoData, DevPropKeyDeviceCompatibleIds);

                            if (!string.IsNullOrEmpty(test))
                            {
                                device.CompatibleIds = test.Split('\0', StringSplitOptions.RemoveEmptyEntries);
                            }
                            

                            // The list keeps duplicates and the enumeration order.
                            deviceList.Add(device);
                        }
                    }
                }    

                // Destroyed only after every device has been examined; the records hold managed
                // strings and arrays, so they stay usable afterwards.
                SetupDiDestroyDeviceInfoList(devInfo);
            }
        }
    }
}
