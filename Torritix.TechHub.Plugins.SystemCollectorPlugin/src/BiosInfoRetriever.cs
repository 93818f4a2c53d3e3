/*
 * Reads the single Win32_Bios WMI instance and turns it into a BiosInfoEx. The release date,
 * manufacturer, language and characteristic codes come from WMI. Version, ROM size and address
 * segment come from the SMBIOS instance held by the platform services. Characteristic codes are
 * stored as raw numbers and also translated through a fixed lookup table. Any exception is logged
 * and returned as null, and so is a query that yields no instance or more than one, so callers
 * must treat null as "not collected".
 */
using System.Management;
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Identifiers;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Common.Utilities.Helpers;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Google.Protobuf.WellKnownTypes;

namespace Torritix.TechHub.Plugins
{
    public class BiosInfoRetriever : DebugExProperty, IBiosInfoRetriever
    {
        #region Private Fields
        private readonly IDtpLog _log;
        private readonly ICommonPlatformServices _cps;
        /// <summary>
        /// Maps BIOS characteristic codes 1 to 43 to readable text; codes outside this table are
        /// still recorded as numbers but get no text.
        /// </summary>
        private readonly Dictionary<ushort, string> _biosCharacteristics = new()
        {
            { 1, "Reserved" },
            { 2, "Unknown" },
            { 3, "BIOS Characteristics Not Supported" },
            { 4, "ISA is supported" },
            { 5, "MCA is supported" },
            { 6, "EISA is supported" },
            { 7, "PCI is supported" },
            { 8, "PC Card (PCMCIA) is supported" },
            { 9, "Plug and Play is supported" },
            { 10, "APM is supported" },
            { 11, "BIOS is Upgradeable (Flash)" },
            { 12, "BIOS shadowing is allowed" },
            { 13, "VL-VESA is supported" },
            { 14, "ESCD support is available" },
            { 15, "Boot from CD is supported" },
            { 16, "Selectable Boot is supported" },
            { 17, "BIOS ROM is socketed" },
            { 18, "Boot From PC Card (PCMCIA) is supported" },
            { 19, "EDD (Enhanced Disk Drive) Specification is supported" },
            { 20, "Int 13h - Japanese Floppy for NEC 9800 1.2mb (3.5\", 1k Bytes/Sector, 360 RPM) is supported" },
            { 21, "Int 13h - Japanese Floppy for Toshiba 1.2mb (3.5\", 360 RPM) is supported" },
            { 22, "Int 13h - 5.25\" / 360 KB Floppy Services are supported" },
            { 23, "Int 13h - 5.25\" /1.2MB Floppy Services are supported" },
            { 24, "Int 13h - 3.5\" / 720 KB Floppy Services are supported" },
            { 25, "Int 13h - 3.5\" / 2.88 MB Floppy Services are supported" },
            { 26, "Int 5h, Print Screen Service is supported" },
            { 27, "Int 9h, 8042 Keyboard services are supported" },
            { 28, "Int 14h, Serial Services are supported" },
            { 29, "Int 17h, printer services are supported" },
            { 30, "Int 10h, CGA/Mono Video Services are supported" },
            { 31, "NEC PC-98" },
            { 32, "ACPI supported" },
            { 33, "USB Legacy is supported" },
            { 34, "AGP is supported" },
            { 35, "I2O boot is supported" },
            { 36, "LS-120 boot is supported" },
            { 37, "ATAPI ZIP Drive boot is supported" },
            { 38, "1394 boot is supported" },
            { 39, "Smart Battery supported" },
            { 40, "BIOS Boot Specification supported" },
            { 41, "Function key-initiated network boot supported" },
            { 42, "Enable Targeted Content Distribution" },
            { 43, "UEFI Specification Supported" }
        };
        #endregion

        #region Constructor
        public BiosInfoRetriever(IDtpLog log, ICommonPlatformServices cps) : base(log)
        {
            _log = log;
            _cps = cps;
        }
        #endregion

        #region Public Methods
        /// <inheritdoc/>
        public BiosInfoEx? GetBiosInfo()
        {
            try
            {
                
                // Tags attached to the returned record through Capability.
                string[] capability = { "BIOS", "Firmware" };

                // The helper result is disposed when the block ends, including on the early return
                // below.
                using (var enumBios = new SmarterWmiHelper("Win32_Bios").Get())
                {
                    // Exactly one BIOS instance is required; zero or several instances yield null
                    // without any log entry.
                    if (enumBios is null || enumBios.Count() != 1)
                        return null;

                    // The ManagementObject is disposed on leaving the block, after all its
                    // properties have been read.
                    using var mo = enumBios.Cast<ManagementObject>().First();

                    if (mo == null)
                    {
                        _log.Error("Failure during the collection of Operating System information.").Debug($"Unknown error during Win32_bios WMI query");
                        throw new NotSupportedException("Unknown error during WMI query");
                    }

                    // The SMBIOS fields use null propagation. With no SmBiosInstance,
                    // BiosFullVersion and RomSizeInMegaBytes are null and AddressSegment becomes
                    // just "0x". ROM size is divided by 1024 twice, so 16777216 gives 16.0. When
                    // ReleaseDate is absent, an empty string is passed to the date converter.
                    var info = new BiosInfoEx()
                    {
                        ItemId = new ItemId("Bios"),
                        CollectionTime = DateTimeOffset.UtcNow,
                        Info = new BiosInfo
                        {
                            Name = "BIOS",
                            Description = "Gets the details of the BIOS",
                            BiosFullVersion = _cps.SmBiosInstance?.GetBiosVersion(),
                            RomSizeInMegaBytes = (_cps.SmBiosInstance?.GetBiosRomSize() / 1024.0) / 1024.0,
                            AddressSegment = "0x" + _cps.SmBiosInstance?.GetBiosAddressSegment(),
                            ReleaseDate = mo.GetValueOrDefault("ReleaseDate", string.Empty).ConvertToUtcDateTime().ToTimestamp(),
                            Vendor = mo.GetValueOrDefault<string>("Manufacturer"),
                            CurrentLanguage = mo.GetValueOrDefault<string>("CurrentLanguage"),
                        },
                    };

                    // BiosCharacteristics holds an array of codes; a null value leaves both
                    // characteristic lists empty.
                    var val = mo.Properties["BiosCharacteristics"].Value;
                    if (val is not null)
                    {
                        // Each element is cast to ushort; an element of another type throws, and
                        // the catch below then makes the method return null. For codes [7, 99],
                        // CharacteristicValues gets 7 and 99 while Characteristics gets only "PCI
                        // is supported", so the two lists can differ in length.
                        foreach (ushort key in (System.Array)val)
                        {
                            info.Info.CharacteristicValues.Add(key);
                            if (_biosCharacteristics.TryGetValue(key, out var biosCharKeyValue))
                            {
                                info.Info.Characteristics.Add(biosCharKeyValue);
                            }
                        }
                    }
                   
                    // Adds both tags as separate entries.
                    info.Info.Capability.Add(capability);

                    return info;

                }
            }
            catch (Exception ex)
            {
                // Exceptions from WMI, from SMBIOS reads or from date conversion all end here and
                // become a null result.
                _log.Error("Failure during the collection of Operating System information.").Debug(ex, $"GetBiosInfo: An exception occurred while creating BiosInfoEx.");
                return null;
            }
        }
        #endregion
    }
}
