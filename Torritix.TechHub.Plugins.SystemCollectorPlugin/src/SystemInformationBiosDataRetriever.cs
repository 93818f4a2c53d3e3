/*
 * Reads firmware fields through the platform services' SMBIOS instance and the manufacturer
 * through WMI, all once in the constructor, and keeps them in readonly fields that the getters
 * return unchanged for the instance's lifetime. Two values are reshaped before storing: the
 * service tag gets a three-letter manufacturer code prefix unless the manufacturer is blank or
 * TORRITIX/CYBEREL, and a blank asset tag becomes null. Getting fresh values needs a new instance.
 */
using Torritix.TechHub.Datatypes;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Extensions;
using Torritix.TechHub.Sdk.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.TechHub.Plugins
{
    public class SystemInformationBiosDataRetriever : ISystemInformationBiosDataRetriever
    {
        /// <summary>
        /// Prefixes are matched by StartsWith in list order, ignoring case, so the first matching
        /// entry wins.
        /// </summary>
        private static readonly List<(string InitialName, string Prefix)> _manufacturerInitialNameToPrefix = new List<(string, string)>
        {
            ("Acer", "ACE"),
            ("ASUS", "ASU"),
            ("HP", "HPQ"),
            ("LENOVO", "LEN"),
            ("Microsoft", "MRS"),
            ("Panasonic", "PAN")
        };

        private readonly string _biosVersion;
        private readonly sbyte? _chassisType;
        private readonly string _systemProductName;
        private readonly string _systemServiceTag;
        private readonly string _skuNumber;
        private readonly string _baseboardProductName;
        private readonly string _baseboardSerialNumber;
        private readonly string _baseboardVersion;
        private readonly string _baseboardPpid;
        private readonly string _assetTag;
        private readonly string _manufacturer;
        private readonly DateTime? _manufactureDate;
        private readonly DateTime? _firstPowerOnDate;

        public SystemInformationBiosDataRetriever(ICommonPlatformServices cps)
        {
            var smBios = cps.SmBiosInstance;
            // The manufacturer must be read before the service tag below, since the tag's prefix
            // depends on it. GetManufacturer never returns null, so MapManufacturerCode cannot
            // throw on this path.
            _manufacturer = GetManufacturer();
            _biosVersion = smBios.GetBiosVersion();
            _chassisType = smBios.GetChassisType();
            _systemProductName = smBios.GetSystemProductName();
            _systemServiceTag = GetCustomServiceTagIfNonTorritix(_manufacturer, smBios.GetSystemServiceTag());
            _skuNumber = smBios.GetSkuNumber();
            _baseboardProductName = smBios.GetBaseboardProductName();
            _baseboardSerialNumber = smBios.GetBaseboardSerialNumber();
            _baseboardVersion = smBios.GetBaseboardVersion();
            _baseboardPpid = smBios.GetBaseboardPpid();
            _assetTag = ValidateAssetTag(smBios.GetAssetTag());
            _manufactureDate = smBios.GetManufactureDate();
            _firstPowerOnDate = smBios.GetFirstPowerOnDate();
        }

        public string GetBiosVersion() => _biosVersion;
        public sbyte? GetChassisType() => _chassisType;
        public string GetSystemProductName() => _systemProductName;
        public string GetSystemServiceTag() => _systemServiceTag;
        public string GetSkuNumber() => _skuNumber;
        public string GetBaseboardProductName() => _baseboardProductName;
        public string GetBaseboardSerialNumber() => _baseboardSerialNumber;
        public string GetBaseboardVersion() => _baseboardVersion;
        public string GetBaseboardPpid() => _baseboardPpid;
        public string GetAssetTag() => _assetTag;
        public DateTime? GetManufactureDate() => _manufactureDate;
        public DateTime? GetFirstPowerOnDate() => _firstPowerOnDate;
        public string GetSystemManufacturer() => _manufacturer;
        private static string GetManufacturer()
        {
            // Only the first Win32_ComputerSystem instance is read, and a null query result is
            // handled by the null-conditional chain. The using disposes the result once the method
            // returns.
            using var obj = new SmarterWmiHelper2("Win32_ComputerSystem").Get();
            var manufacturer = obj?.FirstOrDefault()?.GetValueOrDefault<string>(nameof(Datatypes.SystemInformation.Manufacturer));
            // A missing WMI object or property gives an empty string, never null.
            manufacturer ??= string.Empty;
            return manufacturer;
        }

        /// <summary>
        /// Example: "hp inc" starts with "HP" ignoring case and maps to "HPQ". "Hewlett-Packard"
        /// matches no entry and falls back to "MSC".
        /// </summary>
        private static string MapManufacturerCode(string manufacturer)
        {
            // For an unlisted manufacturer the default tuple has a null Prefix, which falls back
            // to "MSC". A null manufacturer would throw here.
            return _manufacturerInitialNameToPrefix.FirstOrDefault(item => manufacturer.StartsWith(item.InitialName, StringComparison.OrdinalIgnoreCase)).Prefix ?? "MSC";
        }

        /// <summary>
        /// Returns the serial number as is for blank or TORRITIX/CYBEREL manufacturers, and
        /// otherwise prefixes it with the manufacturer code, e.g. "LENOVO" and "ABC123" give
        /// "LEN-ABC123". With no serial number, only the code is returned.
        /// </summary>
        private static string GetCustomServiceTagIfNonTorritix(string manufacturer, string sysInfoSerialNumber)
        {
            // A null name makes each null-conditional call yield null, and the "== true"
            // comparisons turn that into false.
            bool IsTorritixMachine(string m) => m?.StartsWith("TORRITIX", StringComparison.InvariantCultureIgnoreCase) == true
                                             || m?.StartsWith("CYBEREL", StringComparison.InvariantCultureIgnoreCase) == true;

            // Both blank gives an empty string, even when the serial itself was null.
            if (string.IsNullOrWhiteSpace(sysInfoSerialNumber) &&
                string.IsNullOrWhiteSpace(manufacturer))
            {
                return string.Empty;
            }

            // With a TORRITIX or CYBEREL manufacturer, the serial passes through unchanged, so a
            // null serial stays null. A whitespace-only serial is also kept. A blank manufacturer
            // only reaches this point with a non-blank serial, which is returned unchanged.
            if (string.IsNullOrWhiteSpace(manufacturer) || IsTorritixMachine(manufacturer))
            {
                return sysInfoSerialNumber;
            }

            // Example: manufacturer "Dell" with serial " " gives just "MSC". With serial "XYZ9" it
            // gives "MSC-XYZ9".
            return string.IsNullOrWhiteSpace(sysInfoSerialNumber)
                ? MapManufacturerCode(manufacturer)
                : MapManufacturerCode(manufacturer) + "-" + sysInfoSerialNumber;
        }

        /// <summary>
        /// Blank or whitespace tags become null so they are treated as absent.
        /// </summary>
        private static string ValidateAssetTag(string assetTag) => !string.IsNullOrWhiteSpace(assetTag) ? assetTag : null;
    }
}
