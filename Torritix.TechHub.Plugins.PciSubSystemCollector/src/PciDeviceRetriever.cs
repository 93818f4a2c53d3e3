/*
 * Builds a tree of the machine's PCI devices, with class, ID, link and driver details and the
 * non-PCI devices that hang beneath them. GetPciSubSystemInfo first fills three case-insensitive
 * maps: PCI devices from DeviceEnumeration, every present device through SetupAPI, and system
 * drivers from WMI. It then starts a depth-first walk at each PCI device whose parent is not PCI.
 * CreatePciDeviceInfo decodes each node through SetPciDeviceInfo, recurses into PCI children,
 * hands other children to GetAllNonPciChildren, and removes each finished device from the PCI map
 * so later lookups treat it as absent. The dictionary fields turn numeric codes into readable
 * text.
 */
using Torritix.Client.Framework.Common;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using static Torritix.TechHub.Sdk.Common.Utilities.Helpers.DeviceEnumeration;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;
using System.Management;
using System.Runtime.InteropServices;
using static PInvoke.Setupapi;

namespace Torritix.TechHub.Plugins;
/// <summary>
/// The interface of PciSubsystemRetriever
/// </summary>
public interface IPciDeviceRetriever
{
    /// <summary>
    /// Get PCI subsystem information process
    /// </summary>
    PciSubsystemInfoEx GetPciSubSystemInfo();
}

/// <summary>
/// The PCI SubSystem retriever
/// </summary>
public class PciDeviceRetriever : DebugExProperty, IPciDeviceRetriever
{
    /// <summary>
    /// Logger passed to the constructor; each failure path here writes the same error line and adds
    /// a debug detail through it.
    /// </summary>
    private readonly IDtpLog _log;
    private const string DevicePci = "Device Type Pci ";
    private const string BridgePci = "Bridge Type Pci ";
    /// <summary>
    /// Maps the device's PciType code to text; codes 0–5 are device types and 6–14 bridge types,
    /// and any code outside 0–14 leaves TypeDescription null in SetPciDeviceInfo.
    /// </summary>
    private readonly Dictionary<uint, string> _pciDeviceType = new()
    {
        { 0, "Device Type Pci Conventional" },
        { 1, "Device Type Pci X" },
        { 2, "Device Type Pci Express Endpoint" },
        { 3, "Device Type Pci Express Legacy Endpoint" },
        { 4, "Device Type Pci Express Root Complex Integrated Endpoint" },
        { 5, "Device Type Pci Express Treated As Pci" },
        { 6, "Bridge Type Pci Conventional" },
        { 7, "Bridge Type Pci X" },
        { 8, "Bridge Type Pci Express Root Port" },
        { 9, "Bridge Type Pci Express Upstream Switch Port" },
        { 10, "Bridge Type Pci Express Downstream Switch Port" },
        { 11, "Bridge Type Pci Express To Pci X Bridge" },
        { 12, "Bridge Type Pci X To Express Bridge" },
        { 13, "Bridge Type Pci Express Treated As Pci" },
        { 14, "Bridge Type Pci Express Event Collector" }
    };
    /// <summary>
    /// Decodes the current and maximum link speed codes; only 1–5 are known, so 0 or a larger code
    /// gives a null speed, and code 3 yields "8 GT/s".
    /// </summary>
    private readonly Dictionary<uint, string> _linkSpeed = new()
    {
        { 1, "2.5 GT/s" },
        { 2, "5 GT/s" },
        { 3, "8 GT/s" },
        { 4, "16 GT/s" },
        { 5, "32 GT/s" }
    };
    /// <summary>
    /// Keys are two-digit uppercase hex base class codes, matching ToString("X2") in
    /// SetPciDeviceInfo, so "0A" is found but "0a" would not be.
    /// </summary>
    private readonly Dictionary<string, string> _pciBaseClassType = new()
    {
        { "00", "Unclassified" },
        { "01", "Mass Storage Controller" },
        { "02", "Network Controller" },
        { "03", "Display Controller" },
        { "04", "Multimedia Controller" },
        { "05", "Memory Controller" },
        { "06", "Bridge Device" },
        { "07", "Simple Communication Controller" },
        { "08", "Base System Peripheral" },
        { "09", "Input Device Controller" },
        { "0A", "Docking Station" },
        { "0B", "Processor" },
        { "0C", "Serial Bus Controller" },
        { "0D", "Wireless Controller" },
        { "0E", "Intelligent Controller" },
        { "0F", "Satellite Communication Controller" },
        { "10", "Encryption Controller" },
        { "11", "Signal Processing Controller" },
        { "12", "Processing Accelerator" },
        { "13", "Non-Essential Instrumentation" },
        { "40", "Co-Processor" },
        { "FF", "Unassigned Class (Vendor specific)" }
    };
    /// <summary>
    /// Keys are base class and subclass as four uppercase hex digits, built in SetPciDeviceInfo by
    /// appending the subclass to the base key; base 0x01 with subclass 0x08 looks up "0108".
    /// </summary>
    private readonly Dictionary<string, string> _pciSubClassType = new()
    {
        { "0000", "Non-VGA-Compatible devices" },
        { "0001", "VGA-Compatible Device" },
        { "0100", "SCSI Bus Controller" },
        { "0101", "IDE Controller" },
        { "0102", "Floppy Disk Controller" },
        { "0103", "IPI Bus Controller" },
        { "0104", "RAID Controller" },
        { "0105", "ATA Controller" },
        { "0106", "Serial ATA" },
        { "0107", "Serial Attached SCSI" },
        { "0108", "Non-Volatile Memory Controller" },
        { "0180", "Mass Storage Controller (Other)" },
        { "0200", "Ethernet Controller" },
        { "0201", "Token Ring Controller" },
        { "0202", "FDDI Controller" },
        { "0203", "ATM Controller" },
        { "0204", "ISDN Controller" },
        { "0205", "WorldFip Controller" },
        { "0206", "PICMG 2.14 Multi Computing" },
        { "0207", "InfiniBand Controller" },
        { "0208", "Fabric Controller" },
        { "0280", "Network Controller (Others)" },
        { "0300", "VGA Compatible Controller" },
        { "0301", "XGA Controller" },
        { "0302", "3D Controller (Not VGA-Compatible)" },
        { "0380", "Display Controller (Other)" },
        { "0400", "Multimedia Video Controller" },
        { "0401", "Multimedia Audio Controller" },
        { "0402", "Computer Telephony Device" },
        { "0403", "Audio Device" },
        { "0480", "Multimedia Controller (Other)" },
        { "0500", "RAM Controller" },
        { "0501", "Flash Controller" },
        { "0580", "Memory Controller (Other)" },
        { "0600", "Host Bridge" },
        { "0601", "ISA Bridge" },
        { "0602", "EISA Bridge" },
        { "0603", "MCA Bridge" },
        { "0604", "PCI-to-PCI Bridge" },
        { "0605", "PCMCIA Bridge" },
        { "0606", "NuBus Bridge" },
        { "0607", "CardBus Bridge" },
        { "0608", "RACEway Bridge" },
        { "0609", "PCI-to-PCI Bridge" },
        { "060A", "InfiniBand-to-PCI Host Bridge" },
        { "0680", "Bridge Device (Other)" },
        { "0700", "Serial Controller" },
        { "0701", "Parallel Controller" },
        { "0702", "Multiport Serial Controller" },
        { "0703", "Modem" },
        { "0704", "IEEE 488.1/2 (GPIB) Controller" },
        { "0705", "Smart Card" },
        { "0780", "Simple Communication Controller (Other)" },
        { "0800", "PIC" },
        { "0801", "DMA Controller" },
        { "0802", "Timer" },
        { "0803", "RTC Controller" },
        { "0804", "PCI Hot-Plug Controller" },
        { "0805", "SD Host controller" },
        { "0806", "IOMMU" },
        { "0880", "Base System Peripheral (Other)" },
        { "0900", "Keyboard Controller" },
        { "0901", "Digitizer Pen" },
        { "0902", "Mouse Controller" },
        { "0903", "Scanner Controller" },
        { "0904", "Gameport Controller" },
        { "0980", "Input Device (Other)" },
        { "0A00", "Generic" },
        { "0A80", "Docking Station (Other)" },
        { "0B00", "386" },
        { "0B01", "486" },
        { "0B02", "Pentium" },
        { "0B03", "Pentium Pro" },
        { "0B10", "Alpha" },
        { "0B20", "PowerPC" },
        { "0B30", "MIPS" },
        { "0B40", "Co-Processor" },
        { "0B80", "Processor (Other)" },
        { "0C00", "FireWire (IEEE 1394) Controller" },
        { "0C01", "ACCESS Bus" },
        { "0C02", "SSA" },
        { "0C03", "USB Controller" },
        { "0C04", "Fibre Channel" },
        { "0C05", "SMBus" },
        { "0C06", "InfiniBand" },
        { "0C07", "IPMI Interface" },
        { "0C08", "SERCOS Interface (IEC 61491)" },
        { "0C09", "CANbus" },
        { "0C80", "Serial Bus Controllers (Other)" },
        { "0D00", "iRDA Compatible Controller" },
        { "0D01", "Consumer IR Controller" },
        { "0D10", "RF Controller" },
        { "0D11", "Bluetooth Controller" },
        { "0D12", "Broadband Controller" },
        { "0D20", "Ethernet Controller (802.1a)" },
        { "0D21", "Ethernet Controller (802.1b)" },
        { "0D80", "Wireless Controllers (Other)" },
        { "0E00", "I20" },
        { "0F01", "Satellite TV Controller" },
        { "0F02", "Satellite Audio Controller" },
        { "0F03", "Satellite Voice Controller" },
        { "0F04", "Satellite Data Controller" },
        { "1000", "Network and Computing Encryption/Decryption" },
        { "1010", "Entertainment Encryption/Decryption" },
        { "1080", "Other Encryption/Decryption" },
        { "1100", "DPIO Modules" },
        { "1101", "Performance Counters" },
        { "1110", "Communication Synchronizer" },
        { "1120", "Signal Processing Management" },
        { "1180", "Data Acquisition and Signal Processing Controller (Other)" }
    };
    /// <summary>
    /// Keys are six uppercase hex digits for base class, subclass and programming interface, so
    /// 0x0C, 0x03, 0x30 gives "0C0330"; a combination not listed adds no capability text.
    /// </summary>
    private readonly Dictionary<string, string> _pciProgInterfaceType = new()
    {
        { "010100", "ISA Compatibility mode-only controller" },
        { "010105", "PCI native mode-only controller" },
        { "01010A", "ISA Compatibility mode controller, supports both channels switched to PCI native mode" },
        { "01010F", "PCI native mode controller, supports both channels switched to ISA compatibility mode" },
        { "010180", "ISA Compatibility mode-only controller, supports bus mastering" },
        { "010185", "PCI native mode-only controller, supports bus mastering" },
        { "01018A", "ISA Compatibility mode controller, supports both channels switched to PCI native mode, supports bus mastering" },
        { "01018F", "PCI native mode controller, supports both channels switched to ISA compatibility mode, supports bus mastering" },
        { "010520", "Single DMA" },
        { "010530", "Chained DMA" },
        { "010600", "Vendor Specific Interface" },
        { "010601", "AHCI 1.0" },
        { "010602", "Serial Storage Bus" },
        { "010700", "SAS" },
        { "010701", "Serial Storage Bus" },
        { "010801", "NVMHCI" },
        { "010802", "NVM Express" },
        { "030000", "VGA Controller" },
        { "030001", "8514-Compatible Controller" },
        { "060400", "Normal Decode" },
        { "060401", "Subtractive Decode" },
        { "060800", "Transparent Mode" },
        { "060801", "Endpoint Mode" },
        { "060940", "Semi-Transparent, Primary bus towards host CPU" },
        { "060980", "Semi-Transparent, Secondary bus towards host CPU" },
        { "070000", "8250-Compatible (Generic XT)" },
        { "070001", "16450-Compatible" },
        { "070002", "16550-Compatible" },
        { "070003", "16650-Compatible" },
        { "070004", "16750-Compatible" },
        { "070005", "16850-Compatible" },
        { "070006", "16950-Compatible" },
        { "070100", "Standard Parallel Port" },
        { "070101", "Bi-Directional Parallel Port" },
        { "070102", "ECP 1.X Compliant Parallel Port" },
        { "070103", "IEEE 1284 Controller" },
        { "0701FE", "IEEE 1284 Target Device" },
        { "070300", "Generic Modem" },
        { "070301", "Hayes 16450-Compatible Interface" },
        { "070302", "Hayes 16550-Compatible Interface" },
        { "070303", "Hayes 16650-Compatible Interface" },
        { "070304", "Hayes 16750-Compatible Interface" },
        { "080000", "Generic 8259-Compatible" },
        { "080001", "ISA-Compatible" },
        { "080002", "EISA-Compatible" },
        { "080010", "I/O APIC Interrupt Controller" },
        { "080020", "I/O(x) APIC Interrupt Controller" },
        { "080100", "Generic 8237-Compatible" },
        { "080101", "ISA-Compatible" },
        { "080102", "EISA-Compatible" },
        { "080200", "Generic 8254-Compatible" },
        { "080201", "ISA-Compatible" },
        { "080202", "EISA-Compatible" },
        { "080203", "HPET" },
        { "080300", "Generic RTC" },
        { "080301", "ISA-Compatible" },
        { "090400", "Generic" },
        { "090410", "Extended" },
        { "0C0000", "Generic" },
        { "0C0010", "OHCI" },
        { "0C0300", "UHCI Controller" },
        { "0C0310", "OHCI Controller" },
        { "0C0320", "EHCI (USB2) Controller" },
        { "0C0330", "XHCI (USB3) Controller" },
        { "0C0380", "Unspecified" },
        { "0C03FE", "USB Device (Not a host controller)" },
        { "0C0700", "SMIC" },
        { "0C0701", "Keyboard Controller Style" },
        { "0C0702", "Block Transfer" }
    };

    /// <summary>
    /// The initializer of PciSubsystemRetriever
    /// </summary>
    public PciDeviceRetriever(IDtpLog log) : base(log)
    {
        _log = log;
    }

    /// <summary>
    /// Get PCI subsystem information process
    /// </summary>
    public PciSubsystemInfoEx GetPciSubSystemInfo()
    {
        // Contains PCI and PCIe device information
        var pciDevices = new Dictionary<string, DeviceInformation>(StringComparer.OrdinalIgnoreCase);
        // Contains all system devices: i.e USB, PCI, ACPI etc
        var allDevices = new Dictionary<string, NonPciDeviceInformation>(StringComparer.OrdinalIgnoreCase);
        // Contains all system drivers
        var allDrivers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // Get all the pci devices in system
        DeviceEnumeration.GetAllDevInfoForEnumerator("PCI", pciDevices);
        // Get all the system devices in system
        GetAllDevicesInfo(allDevices);
        // Get all the system drivers in system
        GetAllSystemDrivers(allDrivers);

        // TotalPciDevices is read before the walk below removes entries from pciDevices, so it
        // counts every enumerated PCI device, roots and children alike.
        var pciSubsystemInfo = new PciSubsystemInfoEx
        {
            ItemId = new ItemId("Pcie_0"),
            CollectionTime = DateTimeOffset.UtcNow,
            Info = new PciSubSystemInfo
            {
                Name = "PCI SubSystem",
                Description = "PCI Bus",
                TotalPciDevices = pciDevices.Count,
            }
        };

        // Devices reached as children are removed from pciDevices during the walk; a removed device
        // is not visited later, and an emptied map makes pciDevices[device.Key] throw
        // KeyNotFoundException.
        foreach (var device in pciDevices)
        {
            // If the deviceId does not have parents, means that the deviceId is root device
            // Need to collect information from a root device recursively for its children
            if (pciDevices[device.Key].Parent.StartsWith("PCI") == false)
            {
                // Builds the whole subtree under this root; null means this root's own decoding
                // threw, while a failure deeper down only drops that child.
                var pciDeviceInfo = CreatePciDeviceInfo(pciDevices, allDrivers, allDevices, device.Key);
                if (pciDeviceInfo != null)
                {
                    pciSubsystemInfo.Info.PciDevice.Add(pciDeviceInfo);
                }
                else
                {
                    _log.Error("Failure during the collection of Pci Subsystem information.")
                        .Debug("GetPciSubSystemInfo: Fail to get this pci device info, skip to next.");
                }
            }
        }

        return pciSubsystemInfo;
    }

    /// <summary>
    /// Turns one PCI entry into a node and recurses depth-first into its children. The entry is
    /// removed after its children are handled, whether it succeeds or fails. Any exception from
    /// decoding this device, such as a short SUBSYS value in SetPciDeviceInfo, is logged and turns
    /// into a null result instead of propagating.
    /// </summary>
    private PciDeviceInfo? CreatePciDeviceInfo(Dictionary<string, DeviceInformation> pciDevices, Dictionary<string, string> systemDrivers, Dictionary<string, NonPciDeviceInformation> allDevices, string deviceId)
    {
        try
        {
            var device = pciDevices[deviceId];

            // DriverDate is marked UTC without conversion because Timestamp.FromDateTime rejects
            // non-UTC kinds. DriverName gets the PathName that GetAllSystemDrivers stored under
            // the device's service name, or null when there is no service or no match.
            var pciDevInfo = new PciDeviceInfo
            {
                Name = device.Name,
                DeviceInstanceID = device.DeviceId,
                Location = device.Location,
                Description = device.Description,
                Manufacturer = device.Manufacturer,
                PDO = device.PDO,
                DriverVersion = device.DriverVersion,
                DriverDateTimeStamp = Timestamp.FromDateTime(DateTime.SpecifyKind(device.DriverDate, DateTimeKind.Utc)),
                DriverProvider = device.DriverProvider,
                DriverName = string.IsNullOrEmpty(device.Service) || !systemDrivers.TryGetValue(device.Service, out var driverName) ? null : driverName,
            };
            pciDevInfo.HardwareId.AddRange(device.HardwareIds);
            // Fills class, IDs, link data and capabilities from DeviceId and CompatibleIds, so a
            // malformed value there throws into the catch below.
            SetPciDeviceInfo(pciDevInfo, device);

            // If the device has children, we need to collect the information recursively from the children
            if (device.Children != null && device.Children.Any())
            {
                // Recursively collect information from children
                foreach (var childId in device.Children)
                {
                    // A child found here is a PCI device not yet built; any other child, including
                    // a PCI device already removed by an earlier branch, is looked up as a plain
                    // device.
                    if (pciDevices.ContainsKey(childId))
                    {
                        var child = CreatePciDeviceInfo(pciDevices, systemDrivers, allDevices, childId);
                        if (child != null)
                        {
                            pciDevInfo.ChildDevice.Add(child);
                        }
                    }
                    else
                    {
                        // Non-PCI descendants take this PCI device's Location, since none is read
                        // for them.
                        var selectedDevice = GetAllNonPciChildren(allDevices, childId, device.Location);
                        // A child missing from allDevices comes back without a Name and is
                        // dropped.
                        if (!string.IsNullOrEmpty(selectedDevice.Name))
                        {
                            pciDevInfo.ChildDevice.Add(selectedDevice);
                        }
                    }
                }
            }

            // Removing the finished device makes the root loop skip it, and any later parent that
            // lists it treats it as non-PCI.
            _ = pciDevices.Remove(deviceId);

            return pciDevInfo;
        }
        catch (Exception e)
        {
            _log.Error("Failure during the collection of Pci Subsystem information.")
                .Debug(e, "CreatePciDeviceInfo: An exception occurred while creating a child node in PciSubsystemInfoEx");
            // Removed on failure too, so the root loop and other parents do not rebuild a device
            // that already threw.
            _ = pciDevices.Remove(deviceId);
            return null;
        }
    }

    /// <summary>
    /// Builds a node for a device outside the PCI map, recursing through its Children from
    /// allDevices. Only Name and the setup class are filled; when childId is not found, the node
    /// keeps DeviceInstanceID and Location but no Name, which callers take as the signal to drop
    /// it.
    /// </summary>
    private PciDeviceInfo GetAllNonPciChildren(Dictionary<string, NonPciDeviceInformation> allDevices, string childId, string location)
    {
        // Uppercasing affects only the stored DeviceInstanceID; the lookup ignores case because
        // allDevices uses OrdinalIgnoreCase.
        childId = childId.ToUpper();
        PciDeviceInfo pciDevInfo = new()
        {
            DeviceInstanceID = childId,
            Location = location
        };

        if (allDevices.TryGetValue(childId, out NonPciDeviceInformation device) && device != null)
        {
            pciDevInfo.Name = device.Name;
            if (!string.IsNullOrEmpty(device.Class))
            {
                // The setup class name is the only capability a non-PCI node gets.
                pciDevInfo.Capability.Add(device.Class);
            }

            // Children is null when the device reported none, since GetAllDevicesInfo sets it only
            // from a nonempty property.
            if (device.Children != null && device.Children.Length > 0)
            {
                // Recursively collect information from children
                foreach (var child in device.Children)
                {
                    // Every level passes down the same PCI ancestor Location.
                    var childDevice = GetAllNonPciChildren(allDevices, child, location);
                    if (!string.IsNullOrEmpty(childDevice.Name))
                    {
                        pciDevInfo.ChildDevice.Add(childDevice);
                    }
                }
            }
        }

        return pciDevInfo;
    }

    /// <summary>
    /// Reports PCI Express when any compatible ID contains "DT_", the marker quoted below; without
    /// such an ID the device is treated as conventional PCI even if link data exists.
    /// </summary>
    private static bool CheckIfPciExpress(string[] compatibleIds)
    {
        foreach (var id in compatibleIds)
        {
            // Per MS doc: "SM-SPEC Thunderbolt-3 Protocol DT: DT\<TBT3.BL.PCIe.LegacyDevice.Or.BridgeCapability>\<TBT3.Vendor.PCIeSwitch.PortNumber>", such as DT_Device_Port_1.
            if (id.Contains("DT_"))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Decodes type, class codes, IDs and PCIe link data into pciDevInfo. Capability is filled in a
    /// fixed order: "PCI", optionally "PCI Express", then base class, subclass and programming
    /// interface names. DeviceType takes the last entry, so the most specific match wins.
    /// </summary>
    private void SetPciDeviceInfo(PciDeviceInfo pciDevInfo, DeviceInformation device)
    {
        pciDevInfo.TypeDescription = _pciDeviceType.ContainsKey(device.PciType) ? _pciDeviceType[device.PciType] : null;

        // Base 0x01, subclass 0x08, interface 0x02 gives "01:08:02".
        pciDevInfo.Classification = $"{device.PciBaseClass:X2}:{device.PciSubClass:X2}:{device.PciProgIf:X2}";
        // For an ID like PCI\VEN_AAAA&DEV_BBBB&SUBSYS_11112222&REV_01\..., this yields "AAAA"; an
        // ID without VEN_ falls back to VID_.
        pciDevInfo.PciVendorId = ExtractInfoTillDelimiter(device.DeviceId, "VEN_", "&") ?? ExtractInfoTillDelimiter(device.DeviceId, "VID_", "&");
        pciDevInfo.PciDeviceId = ExtractInfoTillDelimiter(device.DeviceId, "DEV_", "&");
        // The revision runs up to the backslash that ends the hardware part of the instance ID, so
        // with no backslash after it the value is null.
        pciDevInfo.PciRevision = ExtractInfoTillDelimiter(device.DeviceId, "REV_", @"\");
        pciDevInfo.PciSubsystemId = ExtractInfoTillDelimiter(device.DeviceId, "SUBSYS_", "&");
        // The vendor half must be taken first, from characters 4–7, before the next line cuts the
        // value to its first four: "11112222" gives vendor "2222" and subsystem "1111". A SUBSYS
        // value shorter than eight characters throws here.
        pciDevInfo.PciSubsystemVendorId = pciDevInfo.PciSubsystemId?.Substring(4, 4);
        pciDevInfo.PciSubsystemId = pciDevInfo.PciSubsystemId?.Substring(0, 4);
        pciDevInfo.Capability.Add("PCI");

        if (CheckIfPciExpress(device.CompatibleIds))
        {
            pciDevInfo.Capability.Add("PCI Express");
            // A width of 4 gives Interface "PCI Express x4" and CurrentLinkWidth "x4"; zero leaves
            // CurrentLinkWidth unset.
            if (device.PciCurrentLinkWidth > 0)
            {
                pciDevInfo.Interface = $"PCI Express x{device.PciCurrentLinkWidth}";
                pciDevInfo.CurrentLinkWidth = $"x{device.PciCurrentLinkWidth}";
            }
            else
            {
                pciDevInfo.Interface = "PCI Express";
            }

            if (device.PciMaxLinkWidth > 0)
            {
                pciDevInfo.MaxLinkWidth = $"x{device.PciMaxLinkWidth}";
                // Slot power is inferred from the maximum width only; widths not listed, such as
                // x12 or x32, leave SlotPowerLimit unset.
                switch (device.PciMaxLinkWidth)
                {
                    case 1:
                        pciDevInfo.SlotPowerLimit = "10W"; break;
                    case 2:
                    case 4:
                        pciDevInfo.SlotPowerLimit = "25W"; break;
                    case 8:
                    case 16:
                        pciDevInfo.SlotPowerLimit = "75W"; break;
                    default:
                        break;
                }
            }

            // Speeds are decoded only on the PCI Express path, so conventional PCI devices leave
            // both unset.
            pciDevInfo.CurrentLinkSpeed = _linkSpeed.ContainsKey(device.PciCurrentLinkSpeed) ? _linkSpeed[device.PciCurrentLinkSpeed] : null;
            pciDevInfo.MaxLinkSpeed = _linkSpeed.ContainsKey(device.PciMaxLinkSpeed) ? _linkSpeed[device.PciMaxLinkSpeed] : null;
        }
        else
        {
            pciDevInfo.Interface = "PCI";
        }

        // The key grows across the three lookups, "01", then "0108", then "010802", and each step
        // needs uppercase X2 digits to match the tables.
        var pciBaseClass = device.PciBaseClass.ToString("X2");
        if (_pciBaseClassType.ContainsKey(pciBaseClass))
        {
            pciDevInfo.Capability.Add(_pciBaseClassType[pciBaseClass]);
        }

        pciBaseClass += device.PciSubClass.ToString("X2");
        if (_pciSubClassType.ContainsKey(pciBaseClass))
        {
            pciDevInfo.Capability.Add(_pciSubClassType[pciBaseClass]);
        }

        pciBaseClass += device.PciProgIf.ToString("X2");
        if (_pciProgInterfaceType.ContainsKey(pciBaseClass))
        {
            pciDevInfo.Capability.Add(_pciProgInterfaceType[pciBaseClass]);
        }
        // Because "PCI" is always added above, the list is never empty here and DeviceType is at
        // least "PCI"; for the 01:08:02 example it is "NVM Express".
        pciDevInfo.DeviceType = pciDevInfo.Capability.Any() ? pciDevInfo.Capability.Last() : null;
    }

    /// <summary>
    /// Returns the text between infoName and the next delimiter after it. With "VEN_" at index 4 of
    /// "PCI\VEN_AAAA&amp;...", begin is 8 and the &amp; is at 12, giving "AAAA". A missing marker,
    /// a marker at index 0, a missing delimiter or an empty value all return null.
    /// </summary>
    private static string? ExtractInfoTillDelimiter(string inputId, string infoName, string delimiter)
    {
        var start = inputId.IndexOf(infoName);
        var begin = start + infoName.Length;
        var end = inputId.IndexOf(delimiter, begin);
        return start > 0 && end > begin ? inputId[begin..end] : null;
    }

    /// <summary>
    /// Fills allDevices with every device present in any setup class, keyed by instance ID. A
    /// repeated ID keeps its first entry and a device without an ID is skipped. The SetupAPI list
    /// is walked by index until SetupDiEnumDeviceInfo fails, then destroyed.
    /// </summary>
    private static void GetAllDevicesInfo(Dictionary<string, NonPciDeviceInformation> allDevices)
    {
        var classGuid = Guid.Empty;
        const int error = -1;
        //The value of DIGCF_ALLCLASSES or DIGCF_PRESENT. Calling SetupDiGetClassDevs with these flags returns handles to the device instances of all setup classes that are currently present in the system
        var flags = (uint)(0x00000004 | 0x00000002);
        var classDevices = SetupDiGetClassDevs(classGuid: ref classGuid, flags: flags);
        // -1 is the invalid handle value; on failure allDevices stays empty, so every non-PCI
        // child is later dropped.
        if (classDevices.ToInt64() != error || classDevices.ToInt32() != error)
        {
            // SetupAPI expects Size to hold the structure's size before enumeration.
            var deviceInfoData = new SpDevInfoData
            {
                Size = (uint)Marshal.SizeOf<SpDevInfoData>()
            };
            // Get every device
            for (var i = 0; SetupDiEnumDeviceInfo(classDevices, (uint)i, ref deviceInfoData); i++)
            {
                // Instance Id is unique
                var instanceId = DeviceEnumeration.GetDeviceProperty<string>(classDevices, deviceInfoData, DeviceEnumeration.DevPropKeyDeviceInstanceId);
                if (!string.IsNullOrEmpty(instanceId) && !allDevices.ContainsKey(instanceId))
                {
                    var deviceInfo = new NonPciDeviceInformation()
                    {
                        Name = DeviceEnumeration.GetDeviceProperty<string>(classDevices, deviceInfoData, DeviceEnumeration.DevPropKeyName),
                        Class = DeviceEnumeration.GetDeviceProperty<string>(classDevices, deviceInfoData, DeviceEnumeration.DevPropKeyDeviceClass)
                    };
                    var children = DeviceEnumeration.GetDeviceProperty<string>(classDevices, deviceInfoData, DeviceEnumeration.DevPropKeyDeviceChildren);
                    if (!string.IsNullOrEmpty(children))
                    {
                        // The children property holds several IDs separated by NUL characters; new
                        // char[1] is a single NUL, and RemoveEmptyEntries drops the empty pieces
                        // left by the terminators.
                        deviceInfo.Children = children.Split(new char[1], StringSplitOptions.RemoveEmptyEntries);
                    }
                    allDevices.Add(instanceId, deviceInfo);
                }
            }
            _ = SetupDiDestroyDeviceInfoList(classDevices);
        }
    }
    /// <summary>
    /// Maps each WMI Win32_SystemDriver Name to its PathName, which CreatePciDeviceInfo matches
    /// against a device's service. Dictionary.Add throws on a null name or on one already present,
    /// ignoring case, and nothing here or in GetPciSubSystemInfo catches it.
    /// </summary>
    private void GetAllSystemDrivers(Dictionary<string, string> systemDrivers)
    {
        using WmiHelper helper = new("ROOT\\CIMV2", "Win32_SystemDriver");
        var list = helper.Collection?.OfType<ManagementObject>().ToList();
        // With no WMI collection the map stays empty, so every DriverName is null while collection
        // continues.
        if (list is null)
        {
            _log.Error("Failure during the collection of Pci Subsystem information.")
                .Debug("Unknown error during SystemDriver WMI query");
            return;
        }

        foreach (var driver in list)
        {
            systemDrivers.Add(driver.GetValueOrDefault("Name", (string?)null), driver.GetValueOrDefault("PathName", (string?)null));
        }
    }

    /// <summary>
    /// Holder for devices outside the PCI map; Children stays null when the device reports none.
    /// </summary>
    public class NonPciDeviceInformation
    {
        public string Name = default!;
        public string[] Children = default!;
        public string Class = default!;
    }
}
