/*
 * Reads the raw SMBIOS table blob from the WMI class in root/WMI once, in the constructor, and
 * splits it into SmBiosStructure records kept in a list. While parsing, it indexes
 * portable-battery structures by a numeric serial and records a battery-active flag from type 126
 * handles. Public getters pick structures by type through GetStructsByType and pull fields through
 * GetValueByOffset, which either copies raw header bytes or resolves a one-byte string index.
 * Battery getters go through GetBatteryValue, keyed by the serial that GetBatterySerialNumber
 * derived during parsing, so they only reach batteries whose serial was nonzero. Dates come either
 * from yyyyMMdd strings or from a packed two-byte battery date.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;
using System.Globalization;
using System.Management;
using System.Runtime.Versioning;
using BitConverter=System.BitConverter;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

/// <summary>
/// Class for VPM SMBios WMI commands
/// </summary>
[SupportedOSPlatform("windows")]
public class WmiSmBios : ISmBios
{

    /// <summary>
    /// Delimiters that may wrap the parts of the baseboard serial number
    /// </summary>
    private readonly char[] _serialNumberDelimiters = { '/', '.', '!', '$', '@' };

    /// <summary>
    /// Dmi revision being fetch from MSSmBios_RawSmbiosTables
    /// </summary>
    private readonly int _dmiRevision;

    /// <summary>
    /// Size of bios table in byte
    /// </summary>
    private readonly int _size;

    /// <summary>
    /// structure list of parsed tables
    /// </summary>
    private readonly List<SmBiosStructure> _structures;

    /// <summary>
    /// SmBios major version
    /// </summary>
    private readonly int _smBiosMajorVersion;

    /// <summary>
    /// SmBios minor version
    /// </summary>
    private readonly int _smBiosMinorVersion;

    /// <summary>
    /// Raw SM bios table data byte array
    /// </summary>
    private readonly byte[] _rawSmBiosTableData;

    /// <summary>
    /// Dictionary of table 22 of Portable Batteries with further key being the serial number, which is KeyValuePair(BatterySerialNumber, Table Type 22)
    /// </summary>
    private readonly Dictionary<int, SmBiosStructure> _batterySmBiosTable = new();

    /// <summary>
    /// LoggingHelper for this app
    /// </summary>
    private readonly IDtpLog? _log;

    /// <summary>
    /// Portable Battery active status based on handle of type 126
    /// </summary>
    private readonly bool _isPortableBatteryActive;

    /// <summary>
    /// WMI namespace and class holding the raw SMBIOS tables
    /// </summary>
    private const string WmiNamespace = @"root/WMI";
    private const string SmBiosTablesWmiClassPath = @"MSSmBios_RawSMBiosTables";
    /// <summary>
    ///  Cache Information - DMTF Reserved Index = 7
    /// Handle = xxxx01111xxxxxxx b
    /// </summary>
    private const ushort CacheInfoHandleMask = 0b0000011100000000;
    /// <summary>
    /// Port Connector Information - DMTF Reserved Index = 8
    /// Handle = xxxx1000xxxxxxxx b
    /// </summary>
    private const ushort PortConnectorInfoHandleMask = 0b0000100000000000;
    /// <summary>
    /// System Slot Information - DMTF Reserved Index = 9
    /// Handle = xxxx1001xxxxxxxx b
    /// </summary>
    private const ushort SystemSlotInfoHandleMask = 0b0000100100000000;
    /// <summary>
    /// Group Associations - DMTF Reserved Index = 14
    /// Handle = xxxx1110xxxxxxxx b
    /// </summary>
    private const ushort GroupAssociationsHandleMask = 0b0000111000000000;
    /// <summary>
    /// Memory Device - DMTF Reserved Index = 17
    /// Handle = xxxx10001xxxxxxx b
    /// </summary>
    private const ushort MemoryDeviceHandleMask = 0b0001000100000000;
    /// <summary>
    /// Portable Battery - DMTF Reserved Index = 22
    /// Handle = xxxx10110xxxxxxx b
    /// </summary>
    private const ushort PortableBatteryHandleMask = 0b0001011000000000;
    /// <summary>
    /// Cooling Device - DMTF Reserved Index = 27
    /// Handle = xxx11011xxxxxxxx b
    /// </summary>
    private const ushort CoolingDeviceHandleMask = 0b0001101100000000;
    /// <summary>
    /// Temperature Probe - DMTF Reserved Index = 28
    /// Handle = xxxx11100xxxxxxx b
    /// </summary>
    private const ushort TemperatureProbeHandleMask = 0b0001110000000000;
    /// <summary>
    /// On Board Devices Extended Information - DMTF Reserved Index = 41
    /// Handle = xxxx101001xxxxxx b
    /// </summary>
    private const ushort OnBoardDevicesExtendedInfoHandleMask = 0b0010100100000000;
    /// <summary>
    /// Probe Customization - DMTF Defined Index = 220
    /// Handle = xxxxxx11011100xx b
    /// </summary>
    private const ushort ProbeCustomizationHandleMask = 0b1101110000000000;
    /// <summary>
    /// Cooling Device Customization - DMTF Defined Index = 221
    /// Handle = xxxxxx11011101xx b
    /// </summary>
    private const ushort CoolingDeviceCustomizationHandleMask = 0b1101110100000000;

    /// <summary>
    /// Dmi revision of the SMBIOS tables
    /// </summary>
    public int DmiRevision => _dmiRevision;

    /// <summary>
    /// Size of bios table in byte
    /// </summary>
    public int Size => _size;

    /// <summary>
    /// Parsed SMBIOS structures
    /// </summary>
    public List<SmBiosStructure> Structures => _structures;

    /// <summary>
    /// SmBios major version
    /// </summary>
    public int SmBiosMajorVersion => _smBiosMajorVersion;

    /// <summary>
    /// SmBios minor version
    /// </summary>
    public int SmBiosMinorVersion => _smBiosMinorVersion;

    /// <summary>
    /// Raw SM bios table data byte array
    /// </summary>
    public byte[] RawSmBiosTableData => _rawSmBiosTableData;

    /// <summary>
    /// Reads the raw SMBIOS tables from WMI and parses their structures
    /// </summary>
    /// <param name="log"></param>
    /// <exception cref="DtpException"></exception>
    public WmiSmBios(IDtpLog log)
    {
        // _log is set first because the parse loop below traces and logs through it, and
        // GetBatterySerialNumber logs during parsing.
        _log = log;
        try
        {
            // Only the first object of the query result is read. A null result and an empty one
            // both end in the DtpException below, and the result is disposed when the constructor
            // returns.
            using var wmi = new SmarterWmiHelper(WmiNamespace, SmBiosTablesWmiClassPath).Get();

            var smBiosTables = wmi?.FirstOrDefault();
            if (smBiosTables == null)
            {
                throw new DtpException($@"{WmiNamespace}:{SmBiosTablesWmiClassPath} not found in WMI.");
            }

            // WMI values arrive boxed, and unboxing needs the exact stored type. Size is therefore
            // unboxed as uint and only then narrowed to int, because unboxing a boxed uint
            // straight to int throws InvalidCastException, which neither catch below handles.
            _dmiRevision = (byte)smBiosTables[@"DmiRevision"];
            _size = (int)(uint)smBiosTables[@"Size"];
            _smBiosMajorVersion = (byte)smBiosTables[@"SmbiosMajorVersion"];
            _smBiosMinorVersion = (byte)smBiosTables[@"SmbiosMinorVersion"];
            _rawSmBiosTableData = (byte[])smBiosTables[@"SMBiosData"];
            using var memoryStream = new MemoryStream(_rawSmBiosTableData);
            using var reader = new BinaryReader(memoryStream);
            _structures = new List<SmBiosStructure>();

            // CanRead stays true while the stream is open. The loop therefore ends at the type 127
            // break, or when an exception other than DtpException leaves it.
            while (reader.BaseStream.CanRead)
            {
                SmBiosStructure? table = null;

                // This byte only feeds the trace line; the branches below test table.Type from the
                // parsed structure.
                byte type = reader.ReadByte(); // Type
                _log.Trace($"Parsing SMBIOS type {type}");

                // A DtpException from one structure is logged, and the loop goes on reading from
                // the reader's current position.
                try
                {
                    table = new SmBiosStructure(reader);
                    _structures.Add(table);

                    // type 127 is end of table - exit loop
                    if (table.Type == 127)
                    {
                        // The end-of-table structure is added to the list before the loop stops,
                        // so Structures includes it.
                        break;
                    }
                    else if (table.Type == 22)
                    {
                        // A battery whose serial resolves to 0 is parsed but not indexed, so
                        // battery getters cannot reach it. Two batteries with the same nonzero
                        // serial make Add throw ArgumentException, which the outer handler turns
                        // into DtpException, ending construction.
                        var serialNumber = GetBatterySerialNumber(table);
                        if (serialNumber !=0)
                            _batterySmBiosTable.Add(serialNumber, table);
                    }
                    else if (table.Type == 126)
                    {
                        var handle = table.Handle;
                        // Each type 126 structure overwrites the flag, so the last one decides.
                        // The test needs every mask bit set in the handle: with mask 0x1600,
                        // handle 0x1623 gives 0x1600 and true, while 0x1223 gives 0x1200 and
                        // false.
                        _isPortableBatteryActive = (handle & PortableBatteryHandleMask) == PortableBatteryHandleMask;
                    }
                }
                //unset handling for structure types other than SMBiosStructure type
                catch (DtpException parserException)
                {
                    _log.Error("Error in parsing: " + parserException.Message);
                }
            }
        }
        catch (ManagementException e)
        {
            // WMI failures leave the constructor as DtpException, with the original exception kept
            // as the inner exception.
            throw new DtpException("Error getting table from WMI.", e);
        }
        catch (ArgumentException e)
        {
            // Argument errors raised while parsing also surface as DtpException, including
            // duplicate battery keys and header copies that run out of range.
            throw new DtpException("Error parsing structures from table.", e);
        }
    }
    /// <summary>
    /// Scans every parsed structure in table order and keeps those whose Type equals the enum
    /// value, so FirstOrDefault or ElementAt in callers picks by position in the blob. An empty
    /// match throws DtpException instead of returning an empty list, so every caller gets at least
    /// one structure or the exception.
    /// </summary>
    public List<SmBiosStructure> GetStructsByType(SupportedStructureTypes type)
    {
        var structsByType = new List<SmBiosStructure>();
        foreach (var structure in _structures)
        {
            if (structure.Type == (int)type)
            {
                structsByType.Add(structure);
            }
        }

        return !structsByType.Any() ? throw new DtpException($@"No tables found for type: {type}") : structsByType;
    }

    /// <summary>
    /// Gets a field from the actual row of data
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="structure"></param>
    /// <param name="offset"></param>
    /// <param name="length"></param>
    /// <returns>string, int, byte[]</returns>
    /// <exception cref="DtpException"></exception>
    public T GetValueByOffset<T>(SmBiosStructure structure, byte offset, uint length)
    {
        // Only string and byte[] work for T. Strings take the one-byte index branch, and byte[]
        // passes Convert.ChangeType because the value already has that type. Any other T makes
        // ChangeType throw InvalidCastException, since byte[] is not IConvertible.
        if (typeof(T) == typeof(string))
        {
            if (length == 1)
            {
                // For string fields the header byte at offset is a string index, not text; it is
                // handed to GetStringByIndex to get the text.
                byte index = structure.Header[offset];
                var val = structure.GetStringByIndex(index);
                return (T)Convert.ChangeType(val, typeof(T));
            }
            else
            {
                throw new DtpException("Length not of byte, fetching string failed");
            }

        }

        var result = new byte[length];
        // Copies length bytes starting at offset. A range past the end of Header makes BlockCopy
        // throw ArgumentException, which during construction becomes DtpException.
        Buffer.BlockCopy(structure.Header!, offset, result, 0, (int)length);

        return (T)Convert.ChangeType(result, typeof(T));
    }

    public int GetBiosRomSize()
    {
        var structure = GetStructsByType(SupportedStructureTypes.BiosInformationStructure).FirstOrDefault();
        var romSize = GetValueByOffset<byte[]>(structure, 9, 1);
        var extendedRomSize = GetValueByOffset<byte[]>(structure, 24, 16); // 18h is extension bytes and 9h is size
        // A raw 0xFF at offset 9 hands off to the extended field read from offset 24 (0x18). Its
        // unit selector picks megabyte or gigabyte scaling, and any other selector throws
        // DtpException.
        if (romSize.First() == 0xFF)
        {
            return (extendedRomSize.First() >> 12) switch
            {
                // MB
                0x0 => (extendedRomSize.First() & 0xFFF) * 1024 * 1024,
                // GB
                0x1 => (extendedRomSize.First() & 0xFFF) * 1024 * 1024 * 1024,
                _ => throw new DtpException("Rom Size is empty."),
            };
        }
        else
        {
            // Offset 9 holds the size in 64 KiB units minus one: a raw 0x0F gives (15 + 1) * 64 *
            // 1024 = 1,048,576 bytes.
            return ((romSize.First() + 1) * 64 * 1024);
        }
    }

    public string GetBiosAddressSegment()
    {
        var structure = GetStructsByType(SupportedStructureTypes.BiosInformationStructure).FirstOrDefault();
        // The two bytes at offset 6 are read by BitConverter in machine byte order, little-endian
        // on Windows, and printed as four uppercase hex digits: bytes 00 F0 give 0xF000 and
        // "F000".
        var host = BitConverter.ToUInt16(GetValueByOffset<byte[]>(structure, 6, 2),0);

        return host.ToString(@"X4");
    }


    public int GetDimmCount()
    {
        // Counts every memory device structure. With none present, GetStructsByType throws before
        // the null fallback is reached.
        return GetStructsByType(SupportedStructureTypes.MemoryDeviceStructure)?.Count ?? 0;
    }

    public DateTime? GetFirstPowerOnDate()
    {
        var structure = GetStructsByType(SupportedStructureTypes.RevisionsAndIdsStructure).FirstOrDefault();
        // The string at offset 11 is parsed as yyyyMMdd; text that does not match, or a missing
        // string, yields null.
        return parseDataTimeUTC(GetValueByOffset<string>(structure, 11, 1));
    }

    public DateTime? GetManufactureDate()
    {
        var structure = GetStructsByType(SupportedStructureTypes.RevisionsAndIdsStructure).FirstOrDefault();
        // Same parsing as GetFirstPowerOnDate, but for the string whose index sits at offset 10.
        return parseDataTimeUTC(GetValueByOffset<string>(structure, 10, 1));
    }

    /// <summary>
    /// Strips one delimiter from each end of the baseboard serial and splits the rest on it, but
    /// only when both ends carry the same delimiter from _serialNumberDelimiters. For example,
    /// "/A/B/" becomes "A/B" and then ["A", "B"]. A serial of two characters or fewer, one not
    /// wrapped this way, or one that splits into more than three parts gives null.
    /// </summary>
    private List<string> GetSerialNumberParts()
    {
        var structure = GetStructsByType(SupportedStructureTypes.BaseBoardInformationStructure).FirstOrDefault();
        var sn = GetValueByOffset<string>(structure, 7, 1);

        if (string.IsNullOrEmpty(sn) || sn.Length <= 2)
        {
            return null;
        }

        // Since sn.First() is a single character, at most one delimiter can pass the Where, so the
        // order of the delimiter array does not change the result.
        var parts = _serialNumberDelimiters
            .Where(delimiter => sn.First() == delimiter && sn.Last() == delimiter)
            .Select(delimiter => sn[1..^1].Split(delimiter))
            .FirstOrDefault(parts => parts.Length >= 1 && parts.Length <= 3);

        return parts?.ToList();
    }

    public string GetBaseboardPpid()
    {
        var parts = GetSerialNumberParts();
        // Part 1 of the split serial. Null comes back when the serial did not split or has no
        // second part, e.g. "/A/" yields only ["A"].
        return parts?.ElementAtOrDefault(1);
    }

    public string GetSystemServiceTag()
    {
        var parts = GetSerialNumberParts();
        // Part 0 exists whenever parts is non-null, because Split returns at least one element.
        return parts?.ElementAtOrDefault(0);
    }

    public string GetSystemProductName()
    {
        var structure = GetStructsByType(SupportedStructureTypes.SystemInformationStructure).FirstOrDefault();
        return GetValueByOffset<string>(structure, 5, 1);
    }

    public string GetSkuNumber()
    {
        var structure = GetStructsByType(SupportedStructureTypes.SystemInformationStructure).FirstOrDefault();
        return GetValueByOffset<string>(structure, 25, 1);
    }

    public string GetBiosVersion()
    {
        var structure = GetStructsByType(SupportedStructureTypes.BiosInformationStructure).FirstOrDefault();
        return GetValueByOffset<string>(structure, 5, 1);
    }

    public string GetBaseboardSerialNumber()
    {
        var structure = GetStructsByType(SupportedStructureTypes.BaseBoardInformationStructure).FirstOrDefault();
        // Returns the raw serial with any wrapping delimiters still in place; GetSerialNumberParts
        // reads the same field and splits it.
        return GetValueByOffset<string>(structure, 7, 1);
    }

    public string GetBaseboardProductName()
    {
        var baseboardInformation = GetStructsByType(SupportedStructureTypes.BaseBoardInformationStructure).FirstOrDefault();
        return GetValueByOffset<string>(baseboardInformation, 5, 1);
    }

    public string GetBaseboardVersion()
    {
        var baseboardInformation = GetStructsByType(SupportedStructureTypes.BaseBoardInformationStructure).FirstOrDefault();
        return GetValueByOffset<string>(baseboardInformation, 6, 1);
    }

    public string GetAssetTag()
    {
        // The chassis structure's tag at offset 8 wins. Only a null or empty value falls back to
        // the baseboard field at the same offset, and that fallback may itself be null or empty.
        var systemEnclosureStructure = GetStructsByType(SupportedStructureTypes.ChassisTypeStructure).FirstOrDefault();
        var assetTag = GetValueByOffset<string>(systemEnclosureStructure, 8, 1);

        if (string.IsNullOrEmpty(assetTag))
        {
            var baseboardInformation = GetStructsByType(SupportedStructureTypes.BaseBoardInformationStructure).FirstOrDefault();
            assetTag = GetValueByOffset<string>(baseboardInformation, 8, 1);
        }

        return assetTag;
    }

    public sbyte? GetChassisType()
    {
        var systemEnclosureStructure = GetStructsByType(SupportedStructureTypes.ChassisTypeStructure).FirstOrDefault();
        var chassisType = GetValueByOffset<byte[]>(systemEnclosureStructure, 5, 1);


        // The byte is cast to sbyte, so raw values of 128 and above turn negative and are reported
        // as 0. For example, 0x0A gives 10, while 0x83 becomes -125 and returns 0.
        return (sbyte?)chassisType?.First() is >= 0 and var chassisTypeVal
            ? chassisTypeVal
            : (sbyte)0;
    }

    public int? GetNumberOfExtendedCores(int cpuIndex)
    {
        try
        {
            // cpuIndex follows the order of processor structures in the table. Any failure is
            // logged at debug level and gives null, since default for int? is null rather than 0.
            // Such failures include an index outside the list or no processor structures at all.
            var structsByType = GetStructsByType(SupportedStructureTypes.ProcessorInformationStructure);
            return GetValueByOffset<byte[]>(structsByType.ElementAt(cpuIndex), 42, 1)
                .First();
        }
        catch (Exception ex)
        {
            _log.Debug($"{nameof(GetNumberOfExtendedCores)}: An exception occurred as the index is {cpuIndex}: {ex}");
        }

        return default;
    }

    public int? GetNumberOfEnabledExtendedCores(int cpuIndex)
    {
        try
        {
            // Same lookup and failure handling as GetNumberOfExtendedCores, reading the byte at
            // offset 44.
            var structsByType = GetStructsByType(SupportedStructureTypes.ProcessorInformationStructure);
            return GetValueByOffset<byte[]>(structsByType.ElementAt(cpuIndex), 44, 1)
                .First();
        }
        catch (Exception ex)
        {
            _log.Debug($"{nameof(GetNumberOfEnabledExtendedCores)}: An exception occurred as the index is {cpuIndex}: {ex}");
        }

        return default;
    }

    public int? GetNumberOfExtendedLogicalProcessors(int cpuIndex)
    {
        try
        {
            // Same lookup and failure handling as GetNumberOfExtendedCores, reading the byte at
            // offset 37.
            var structsByType = GetStructsByType(SupportedStructureTypes.ProcessorInformationStructure);
            return GetValueByOffset<byte[]>(structsByType.ElementAt(cpuIndex), 37, 1)
                .First();
        }
        catch (Exception ex)
        {
            _log.Debug($"{nameof(GetNumberOfExtendedLogicalProcessors)}: An exception occurred as the index is {cpuIndex}: {ex}");
        }

        return default;
    }

    public int GetSocketCount()
    {
        // One per processor structure in the table; none present throws from GetStructsByType.
        return GetStructsByType(SupportedStructureTypes.ProcessorInformationStructure)?.Count ?? 0;
    }

    public List<string> GetOemStrings()
    {
        var oemStructure = GetStructsByType(SupportedStructureTypes.OemStringStructure).FirstOrDefault();
        // Only the first OEM string structure is used; strings of any further OEM structures are
        // not returned.
        return oemStructure?.Strings;
    }

    public string GetSystemSerialNumber()
    {
        // First() and the FirstOrDefault() used elsewhere behave alike here, because
        // GetStructsByType never returns an empty list.
        var systemInformation = GetStructsByType(SupportedStructureTypes.SystemInformationStructure).First();
        return GetValueByOffset<string>(systemInformation, 7, 1);
    }

    /// <summary>
    /// With AssumeUniversal alone, the parsed value comes back converted to local time, so
    /// ToUniversalTime brings it back to UTC: "20190719" gives 2019-07-19 00:00 UTC. Surrounding
    /// white space is allowed, and null, empty or other formats yield null.
    /// </summary>
    private static DateTime? parseDataTimeUTC(string s)
    {
        if (!DateTime.TryParseExact(
            s,
            "yyyyMMdd",
            CultureInfo.InvariantCulture,
            DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.AssumeUniversal,
            out var result))
        {
            return null;
        }

        return result.ToUniversalTime();
    }

    /// <summary>
    /// Looks up the battery indexed during construction by its serial and reads the field at the
    /// enum's offset. An unknown serial is logged and gives default, which is null for string and
    /// byte[].
    /// </summary>
    private T? GetBatteryValue<T>(int serialNumber, PortableBatteryTableOffset offset, uint length = 1)
    {
        if (!_batterySmBiosTable.TryGetValue(serialNumber, out var table))
        {
            _log?.Debug($"{nameof(GetBatteryValue)}: ({serialNumber}) not found for request {offset} with type {typeof(T).Name}");
            return default;
        }

        return GetValueByOffset<T>(table, (byte)offset, length);
    }

    /// <summary>
    /// Prefers the serial string, read as hexadecimal: "1A2B" gives 6699. When that string is
    /// blank, it falls back to the two SBDS bytes combined little-endian, so bytes 34 12 give
    /// 0x1234, or 4660. A hex string that fails to parse leaves the result at 0, which the
    /// constructor treats as no serial.
    /// </summary>
    private int GetBatterySerialNumber(SmBiosStructure table)
    {
        string smbiosResultString;
        var smbiosResultValue = 0;

        smbiosResultString = GetValueByOffset<string>(table, (byte)PortableBatteryTableOffset.SerialNumber, 1);
        if (string.IsNullOrWhiteSpace(smbiosResultString))
        {
            _log.Debug($"{nameof(GetBatterySerialNumber)}: no string being fetched by SerialNumber request, try SBDSSerialNumber request");
            var batterySerialNumberArray =
                GetValueByOffset<byte[]>(table, (byte)PortableBatteryTableOffset.SBDSSerialNumber, 2);

            // The pattern also rejects a null array.
            if (batterySerialNumberArray is not {Length: 2})
            {
                _log.Debug(
                    $"{nameof(GetBatterySerialNumber)}: byte[] for {PortableBatteryTableOffset.SBDSSerialNumber} is not as expected : Length is {batterySerialNumberArray?.Length}");
                return 0;
            }

            smbiosResultValue = batterySerialNumberArray[1] << 8 | batterySerialNumberArray[0];
        }
        else
        {
            try
            {
                smbiosResultValue = Convert.ToInt32(smbiosResultString, 16);
            }
            catch (Exception e) when (e is FormatException or OverflowException)
            {
                _log?.Debug($"{nameof(GetBatterySerialNumber)}: Conversion failure with serial number from SMBIOS");
            }
        }

        return smbiosResultValue;
    }

    public string GetBatteryLocation(int serialNumber)
    {
        return GetBatteryValue<string>(serialNumber, PortableBatteryTableOffset.Location);
    }

    public uint? GetBatteryNumber(int serialNumber)
    {
        var batteryNumberFromTable = GetBatteryValue<byte[]>(serialNumber, PortableBatteryTableOffset.BatteryNumber);

        // Yields the first byte of the battery number field, widened to uint, or 0 when the array
        // is empty.
        return batteryNumberFromTable.FirstOrDefault();
    }

    public string GetBatteryManufacturer(int serialNumber)
    {
        return GetBatteryValue<string>(serialNumber, PortableBatteryTableOffset.Manufacturer);
    }

    public DateTime? GetBatteryManufactureDate(int serialNumber)
    {
        var manufactureDateString = GetBatteryValue<string>(serialNumber, PortableBatteryTableOffset.ManufactureDate);
        byte[] manufactureDateBytes;
        if (string.IsNullOrWhiteSpace(manufactureDateString))
        {
            manufactureDateBytes = GetBatteryValue<byte[]>(serialNumber, PortableBatteryTableOffset.SBDSManufactureDate, 2);
            if (manufactureDateBytes.Length != 2)
            {
                _log.Debug($"{nameof(GetBatteryManufactureDate)}: byte[] for {PortableBatteryTableOffset.SBDSManufactureDate} is not as expected : {manufactureDateBytes.Length}");
                return default;
            }

            // The SBDS date packs day in bits 0-4, month in bits 5-8 and years since 1980 in bits
            // 9-15 of a little-endian word. Bytes F3 4E give month 7, day 19 and year 39 + 1980,
            // so the string is "7/19/2019".
            manufactureDateString = $@"{((manufactureDateBytes[1] & 0b00000001) << 3) | ((manufactureDateBytes[0] & 0b11100000) >> 5)}/{manufactureDateBytes[0] & 0b00011111}/{((manufactureDateBytes[1] & 0b11111110) >> 1) + 1980}";
        }

        try
        {
            // InvariantCulture reads the text month first, which matches the M/d/yyyy string built
            // above. A date string taken directly from the table must also fit that culture, or
            // null is returned.
            return Convert.ToDateTime(manufactureDateString,
                CultureInfo.InvariantCulture); //Ex. 7/19/2019 12:00:00 AM
        }
        catch (FormatException)
        {
            _log.Error($@"{nameof(GetBatteryManufactureDate)}: cannot convert result({manufactureDateString}) to type DataTime");
            return default;
        }
    }

    public string? GetBatteryDeviceName(int serialNumber)
    {
        return GetBatteryValue<string>(serialNumber, PortableBatteryTableOffset.DeviceName);
    }

    public string GetBatteryChemistry(int serialNumber)
    {
        string chemistry;
        // Code 2 defers to the SBDS chemistry string, and codes 1 and 3 to 8 map to fixed names.
        // Anything else gives "Unknown", including 0 from an empty array.
        switch (GetBatteryValue<byte[]>(serialNumber, PortableBatteryTableOffset.DeviceChemistry).FirstOrDefault())
        {
            case 1:
                chemistry = @"Other";
                break;
            case 2:
                chemistry = GetBatteryValue<string>(serialNumber, PortableBatteryTableOffset.SBDSDeviceChmistry);
                break;
            case 3:
                chemistry = @"Lead";
                break;
            case 4:
                chemistry = @"NiCD";
                break;
            case 5:
                chemistry = @"NiMH";
                break;
            case 6:
                chemistry = @"LiON";
                break;
            case 7:
                chemistry = @"ZnAir";
                break;
            case 8:
                chemistry = @"Li-Pol";
                break;
            default:
                chemistry = @"Unknown";
                break;
        }

        return chemistry;
    }

    public string GetBatteryEppid(int serialNumber)
    {
        return GetBatteryValue<string>(serialNumber, PortableBatteryTableOffset.BatteryEppid);
    }

    public uint? GetBatteryMaximumErrorPercentInBatteryData(int serialNumber)
    {
        // Returns the first byte of the field, widened to uint.
        return GetBatteryValue<byte[]>(serialNumber, PortableBatteryTableOffset.MaximumError).FirstOrDefault();
    }

    public uint? GetBatteryDesignCapacityMultiplier(int serialNumber)
    {
        return GetBatteryValue<byte[]>(serialNumber, PortableBatteryTableOffset.DesignCapacityMultiplier).FirstOrDefault();
    }

    public bool? IsPortableBatteryActive(int serialNumber)
    {
        // Reads this battery's own two-byte handle in machine byte order and applies the same mask
        // test as the constructor.
        var result = BitConverter.ToUInt16(GetBatteryValue<byte[]>(serialNumber, PortableBatteryTableOffset.Handle, 2), 0);

        // The result is also true whenever a type 126 handle set the shared flag during parsing,
        // whatever serial is asked for.
        return (result & PortableBatteryHandleMask) == PortableBatteryHandleMask || _isPortableBatteryActive;
    }
}
