using System.Text;
using Torritix.TechHub.Plugins.CommonPlatformServices;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.Tests.PlatformServices;

/// <summary>
/// The plugin's SMBIOS instance reads the raw table from WMI and cuts it into <see cref="SmBiosStructure"/>s: it
/// reads a structure's type byte, hands the reader to the structure, and stops after type 127.
/// </summary>
public class SmBiosTableTests
{
    [Fact]
    public void RawTableIsCutIntoStructuresWithTheirFormattedBytesAndOneBasedStrings()
    {
        byte[] table =
        [
            0, 10, 0x00, 0x00, 1, 2, 0x00, 0xE8, 3, 0x3F, .. Strings("Torritix Inc.", "1.2.3", "03/15/2025"),   // BIOS
            1, 8, 0x01, 0x01, 0, 0, 0, 0, 0, 0,                                                             // system, no strings
            2, 9, 0x02, 0x02, 1, 2, 3, 4, 0, .. Strings("Torritix", "0ABC12", "A00", "/7XJ2K13/CN1234567890AB/"), // baseboard
            127, 4, 0xFE, 0xFF, 0, 0,                                                                        // end of table
            0xDE, 0xAD,                                                                                      // not read
        ];

        var structures = Read(table);
        Assert.Equal([0, 1, 2, 127], structures.Select(s => (int)s.Type));
        Assert.Equal([0x0000, 0x0101, 0x0202, 0xFFFE], structures.Select(s => (int)s.Handle));

        var bios = structures[0];
        Assert.Equal("1.2.3", bios.GetStringByIndex(bios.Header[5]));
        Assert.Equal(0xE800, BitConverter.ToUInt16(bios.Header, 6));
        Assert.Equal(0x3F, bios.Header[9]);
        Assert.Empty(structures[1].Strings);
        Assert.Equal("/7XJ2K13/CN1234567890AB/", structures[2].GetStringByIndex(structures[2].Header[7]));
        Assert.Null(structures[2].GetStringByIndex(structures[2].Header[8])); // index 0: no string
        Assert.Null(structures[2].GetStringByIndex(5));

        // A formatted section cut short is an error; a string set cut short keeps the strings read.
        Assert.Throws<DtpException>(() => Read(table[..5]));
        Assert.Equal(["Torritix Inc."], Read(table[..28]).Single().Strings); // "1.2." has no end

        // The table itself comes from WMI, which holds none here.
        Assert.IsType<System.Management.ManagementException>(Assert.Throws<DtpException>(() => new WmiSmBios(Log.Silent)).InnerException);
    }

    private static List<SmBiosStructure> Read(byte[] table)
    {
        var structures = new List<SmBiosStructure>();
        using var reader = new BinaryReader(new MemoryStream(table));
        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            reader.ReadByte();
            structures.Add(new SmBiosStructure(reader));
            if (structures[^1].Type == 127)
            {
                break;
            }
        }

        return structures;
    }

    private static byte[] Strings(params string[] strings) =>
        [.. strings.SelectMany(s => Encoding.ASCII.GetBytes(s + "\0")), .. strings.Length == 0 ? new byte[] { 0, 0 } : new byte[] { 0 }];
}
