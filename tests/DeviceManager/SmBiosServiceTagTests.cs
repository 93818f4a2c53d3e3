using System.Text;
using Torritix.Client.Framework.Common;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery;
using Torritix.Client.Framework.Plugin.DeviceManager.Common.Discovery.Interfaces;

namespace Torritix.Tests.DeviceManager;

public class SmBiosServiceTagTests
{
    private sealed class Table(byte[] bytes) : ISmBiosReader
    {
        public byte[] GetBytes() => bytes;
    }

    private static byte[] Bytes(params object[] parts) =>
        parts.SelectMany(p => p is string s ? Encoding.ASCII.GetBytes(s) : ((int[])p).Select(b => (byte)b)).ToArray();

    // A system structure with strings, a structure with no strings, then the baseboard, whose
    // third string is its serial number.
    private static byte[] TableWithBaseboardSerial(string serial) => Bytes(
        new[] { 1, 8, 1, 0, 1, 2, 0, 3 }, "Maker\0Model\0SYSTEM-SERIAL/X\0\0",
        new[] { 32, 4, 2, 0 }, new[] { 0, 0 },
        new[] { 2, 8, 3, 0, 1, 2, 0, 3 }, "Maker\0Board\0" + serial + "\0\0",
        new[] { 127, 4, 4, 0 }, new[] { 0, 0 });

    private static (string Tag, string Log) ServiceTag(byte[] table)
    {
        var directory = Path.Combine(Path.GetTempPath(), "smbios-tests-" + Guid.NewGuid());
        var tag = new SmBiosServiceTag(new Table(table)).GetServiceTag(new Log(new LogFile(directory, "tests", LogFile.RolloverScheme.UniqueFile), "SmBios"));
        var log = Directory.GetFiles(directory).Select(File.ReadAllText).SingleOrDefault() ?? "";
        return (tag, log);
    }

    [Fact]
    public void ServiceTagIsTheFirstPartOfTheBaseboardSerial()
    {
        Assert.Equal("ABC1234", ServiceTag(TableWithBaseboardSerial("/ABC1234/CN1296359B01RT/")).Tag);
    }

    [Fact]
    public void TableWithoutAUsableBaseboardSerialGivesNoTag()
    {
        var (tag, log) = ServiceTag(TableWithBaseboardSerial("ABC1234"));
        Assert.Equal("", tag);
        Assert.Contains("Failed to locate service tag in SMBIOS data: ABC1234", log);

        var whole = TableWithBaseboardSerial("/ABC1234/CN1296359B01RT/");
        (tag, log) = ServiceTag(whole[..20]);
        Assert.Equal("", tag);
        Assert.Contains("end of string not found", log);

        var badTerminator = (byte[])whole.Clone();
        badTerminator[Array.IndexOf(whole, (byte)32) + 5] = 1;
        (tag, log) = ServiceTag(badTerminator);
        Assert.Equal("", tag);
        Assert.Contains("corrupt structure terminator", log);

        (tag, log) = ServiceTag(Bytes(new[] { 1, 8, 1, 0, 1, 2, 0, 3 }, "Maker\0Model\0Serial\0\0", new[] { 127, 4, 4, 0 }, new[] { 0, 0 }));
        Assert.Equal("", tag);
        Assert.Contains("Failed to locate the SMBIOS service tag", log);
    }
}
