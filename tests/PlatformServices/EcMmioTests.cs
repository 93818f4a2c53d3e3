using System.Reflection;
using System.Runtime.InteropServices;
using Torritix.TechHub.Plugins.CommonPlatformServices;
using Torritix.TechHub.Plugins.CommonPlatformServices.Exceptions;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.Tests.PlatformServices;

/// <summary>
/// The embedded controller's MMIO mailbox: the plugin sends an <see cref="MmioBuffer"/> through WMI and reads the
/// reply the way <c>MmioCaller</c> does, parsing the returned bytes with the request's subcommand count. The WMI hop
/// is Windows'; <see cref="Ec"/> answers in its place, so the buffers, decoders, caches and handlers above it run.
/// </summary>
public class EcMmioTests
{
    [Fact]
    public void MmioBufferCarriesItsLengthsAndDigestAndRefusesATamperedOrShortReply()
    {
        var request = new MmioBuffer(1, [0, 1]);
        Assert.Equal((3, 16 + 3 + 32), (request.Header.DataLength, request.Header.PackageLength));
        var bytes = request.GetBytes();
        Assert.Equal(request.Header.PackageLength, bytes.Length);

        var read = new MmioBuffer(bytes, numSubCmds: 2);
        Assert.Equal((MmioHeader.MmioSource.Host, (byte)1), (read.Header.Originator, read.Data.CmdClass));
        Assert.Equal([0, 1], read.Data.SubCmds);
        Assert.Empty(read.Data.Data);

        var tampered = (byte[])bytes.Clone();
        tampered[18]++; // the second subcommand: the digest no longer matches
        Assert.Throws<DtpException>(() => new MmioBuffer(tampered, numSubCmds: 2));
        Assert.Equal(2, new MmioBuffer(tampered, numSubCmds: 2, forceRehash: true).Data.SubCmds[1]);

        // A data length that cannot hold the class and the subcommands, or bytes too few for a header.
        Assert.Throws<DtpException>(() => new MmioBuffer(bytes, numSubCmds: 3));
        Assert.Throws<DtpException>(() => new MmioBuffer(bytes[..12], numSubCmds: 0));
    }

    /// <summary>
    /// A battery read through EC MMIO: one numeric-data request fills every numeric reading of that battery for a
    /// second; after that a read asks the controller again.
    /// </summary>
    [Fact]
    public void EcMmioBatteryDecodesTheControllerDataAndServesItFromTheCacheForASecond()
    {
        var numeric = new byte[31];
        numeric[1] = 87;                // relative state of charge
        Put(numeric, 2, -1500);         // current, signed
        Put(numeric, 4, 12100);         // voltage
        Put(numeric, 6, 3000);          // remaining capacity
        Put(numeric, 8, 2982);          // temperature
        Put(numeric, 12, 42);           // cycle count
        Put(numeric, 16, 4000);         // full charge capacity
        Put(numeric, 18, 4500);         // design capacity
        Put(numeric, 20, 11400);        // design voltage
        Put(numeric, 22, 0x5A6F);       // manufacture date: 45 years after 1980, month 3, day 15
        Put(numeric, 24, 0x1234);       // serial number
        byte[] strings = [.. Text("5XJ28"), .. Text("LiP "), .. Text("SMP"), .. Text("CN0ABC")];
        var ec = new Ec(request => request.Data.SubCmds[0] == 0 ? numeric : strings);
        var battery = new EcMmioBattery(BatteryLocation.LeftBayBattery, ec, Log.Silent);

        Assert.Equal(87, battery.GetRelativeStateOfCharge());
        Assert.Equal(-1500, battery.GetCurrent());
        Assert.Equal(12100, battery.GetVoltage());
        Assert.Equal(3000, battery.GetRemainingCapacity());
        Assert.Equal(2982, battery.GetTemperature());
        Assert.Equal(42, battery.GetCycleCount());
        Assert.Equal(4000, battery.GetFullChargeCapacity(CapacityUnits.mAh));
        Assert.Equal(4000 * 11400 / 1000, battery.GetFullChargeCapacity(CapacityUnits.mWh));
        Assert.Equal(4500, battery.GetDesignCapacity());
        Assert.Equal(new DateTime(2025, 3, 15), battery.GetManufactureDate());
        Assert.Equal(0x1234, battery.GetSerialNumber());
        Assert.Equal(("5XJ28", "LiP", "SMP", "CN0ABC"), (battery.GetDeviceName(), battery.GetDeviceChemistry(), battery.GetManufacturerName(), battery.GetEppid()));

        // Battery class, then the numeric-data subcommand and the battery's one-based id; then the string data.
        Assert.Equal(2, ec.Requests.Count);
        Assert.Equal([1, 0, 1], ec.Requests[0].Data.GetBytes());
        Assert.Equal([1, 1, 1], ec.Requests[1].Data.GetBytes());

        numeric[1] = 86;
        Thread.Sleep(TimeSpan.FromMilliseconds(CpsCache.BatteryDataExpiryInterval + 100));
        Assert.Equal(86, battery.GetRelativeStateOfCharge());
        Assert.Equal(3, ec.Requests.Count);

        // An all-zero reply is no data (the handler chain then asks the next transport); a failed status is an error.
        var right = new EcMmioBattery(BatteryLocation.RightBayBattery, new Ec(_ => new byte[31]), Log.Silent);
        Assert.Throws<RetrievalMethodNullResultException>(() => right.GetVoltage());
        right = new EcMmioBattery(BatteryLocation.RightBayBattery, new Ec(_ => numeric, MmioHeader.MmioStatus.CommandFailed), Log.Silent);
        Assert.Throws<DtpException>(() => right.GetVoltage());
    }

    /// <summary>
    /// Fans found through EC MMIO get item ids numbered per fan type, the same on every enumeration, so that
    /// <c>GetFan(itemId)</c> finds a fan again.
    /// </summary>
    [Fact]
    public void EcMmioFanEnumerationNumbersItemIdsPerFanTypeTheSameEachTime()
    {
        var ec = new Ec(_ => [4, 0x00, 0x02, 0x00, 0x42]); // four fans: CPU, video, CPU, a class no table knows
        var handler = new ECMmioFanRequestHandler(new DataRetrieverMethodsSet { EcMmioCaller = ec }, Log.Silent);
        var node = new LinkedList<BaseDataRetrieveRequestHandler>([handler]).First!;

        foreach (var _ in new[] { 1, 2 })
        {
            var fans = handler.GetInstances(node).Cast<IFan>().ToList();
            Assert.Equal(["Fan_Cpu_0", "Fan_Video_0", "Fan_Cpu_1", "Fan_Unknown_0"], fans.Select(f => f.ItemId.ToString()));
            Assert.Equal([FanType.Cpu, FanType.Video, FanType.Cpu, FanType.Unknown], fans.Select(f => f.Type));
            Assert.Equal([0, 1, 2, 3], fans.Select(f => f.Index));
            Assert.Equal("Processor Fan", fans[0].Name);
        }

        Assert.Equal([3, 0], ec.Requests[0].Data.GetBytes()); // thermal class, install-check subcommand

        // A controller that fails the install check gives no fans; a missing caller is "no data" for the chain.
        Assert.Empty(new ECMmioFanRequestHandler(new DataRetrieverMethodsSet { EcMmioCaller = new Ec(_ => [1, 0], MmioHeader.MmioStatus.InvalidSubcommand) }, Log.Silent).GetInstances(node));
        var without = new ECMmioFanRequestHandler(new DataRetrieverMethodsSet(), Log.Silent);
        Assert.Throws<RetrievalMethodNullResultException>(() => without.GetInstances(new LinkedList<BaseDataRetrieveRequestHandler>([without]).First!));
    }

    /// <summary>
    /// A Type-C PD mode status reply is filed under its own scenario, named after it as the other EC scenarios are.
    /// </summary>
    [Fact]
    public void EcTypeCPdModeStatusReplyIsFiledUnderItsOwnScenario()
    {
        var reply = new Ec(_ => [0x01, 0x00]).SendRequestBuffer(new MmioBuffer((byte)MmioData.MmioCmdClass.MmioEcTorritixDiag, [0x02, 0x01]));
        using var json = System.Text.Json.JsonDocument.Parse(reply.GetTelemetryJson());
        Assert.Equal("EcTypeCPdModeStatus", json.RootElement.GetProperty("ScenarioName").GetString());
    }

    /// <summary>
    /// The native library invoker's P/Invoke wrapper keeps the error a call leaves when its method asks for
    /// SetLastError, as a DllImport does: libc's close of no descriptor fails with EBADF (9).
    /// </summary>
    [Fact]
    public void NativeMethodAskingForSetLastErrorKeepsTheErrorTheCallLeft()
    {
        Torritix.TechHub.Plugins.CommonPlatformServices.NativeLibraryInvoker.DelegateHelper.CreateDelegate(
            new DllImportAttribute("libc") { EntryPoint = "close", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, SetLastError = true },
            out Close close);
        Marshal.SetLastPInvokeError(0);
        int result = close(-1);
        Assert.Equal((-1, 9), (result, Marshal.GetLastPInvokeError()));
    }

    private delegate int Close(int fd);

    private static void Put(byte[] bytes, int offset, int value) => BitConverter.GetBytes((short)value).CopyTo(bytes, offset);

    private static byte[] Text(string text) => [(byte)text.Length, .. System.Text.Encoding.ASCII.GetBytes(text)];

    /// <summary>
    /// Answers each request as the controller does: an EC-originated buffer echoing the class and subcommands,
    /// followed by the payload, returned as bytes and read back as <c>MmioCaller</c> reads them.
    /// </summary>
    private sealed class Ec(Func<MmioBuffer, byte[]> payload, MmioHeader.MmioStatus status = MmioHeader.MmioStatus.Success) : IMmioCaller
    {
        public List<MmioBuffer> Requests { get; } = [];

        public bool IsEcMmioWmiInstancePresent => true;

        public MmioBuffer SendRequestBuffer(MmioBuffer inBuffer)
        {
            Requests.Add(inBuffer);
            var data = new MmioData(inBuffer.Data.CmdClass, inBuffer.Data.SubCmds, payload(inBuffer));
            var reply = new MmioBuffer(new MmioHeader(0, (ushort)data.GetSize(), MmioHeader.MmioSource.EC, status), data);
            return new MmioBuffer(reply.GetBytes(), inBuffer.Data.SubCmds.Length, false);
        }
    }
}

/// <summary>A log that drops every line (the SDK's own log needs Windows' configuration manager).</summary>
public class Log : DispatchProxy
{
    public static readonly IDtpLog Silent = Create<IDtpLog, Log>();

    protected override object? Invoke(MethodInfo? targetMethod, object?[]? args) =>
        targetMethod!.ReturnType == typeof(IDtpLog) ? this : targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? Activator.CreateInstance(targetMethod.ReturnType) : null;
}
