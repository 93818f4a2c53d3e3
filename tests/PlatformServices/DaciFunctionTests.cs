using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.DaciFunctions.BatteryInfo;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.DaciFunctions.BatteryInfoEx;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.DaciFunctions.DipDown;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.DaciFunctions.USTT;
using Torritix.TechHub.Sdk.Exceptions;

namespace Torritix.Tests.PlatformServices;

/// <summary>
/// A DACI function is what a caller hands to <c>CallDaciFunction</c>: the plugin sends the function's
/// <see cref="IBaseDaciFunction.StandardInterface"/> to the BIOS and gives the returned interface to
/// <see cref="IBaseDaciFunction.GetResult"/>. The BIOS call needs Windows; the packing and decoding around it do not.
/// </summary>
public class DaciFunctionTests
{
    [Fact]
    public void BatteryInfoAsksClass8ForTheBatteryAndDecodesTheResultRegisters()
    {
        var function = new GetBatteryInfo();
        function.SetParameters(new GetBatteryInfo.Parameters { BatteryNumber = 2 });
        Assert.Equal((8, 2, 0u, DaCbArgAttributeEnum.GetResult), (function.StandardInterface.Class, function.StandardInterface.Selector, function.StandardInterface.cbArg1, function.StandardInterface.ArgAttrib));
        Assert.False(function.IsReturnBufferRequired);

        // cbRes2 low to high: status, AC line, option bits, failure; cbRes3: charge %, flags, health, health %.
        var result = (GetBatteryInfo.Result)function.GetResult(new DaCallStandardInterface { cbRes2 = 0x02_03_01_03, cbRes3 = 0x5F_02_09_50, cbRes4 = 0x800A });
        Assert.Equal(GetBatteryInfo.BatteryStatus.Charging, result.BatteryStatus);
        Assert.Equal(GetBatteryInfo.AcLineStatus.Online, result.AcLineStatus);
        Assert.Equal([GetBatteryInfo.InfoOption.ContainsBatteryHealthInfo, GetBatteryInfo.InfoOption.ContainsPermanentFailure], result.Options);
        Assert.Equal(GetBatteryInfo.PermanentFailureCode.CellImbalance, result.PermanentFailureCode);
        Assert.Equal((short)80, result.BatteryChargeRemaining);
        Assert.Equal([GetBatteryInfo.BatteryFlag.High, GetBatteryInfo.BatteryFlag.Charging], result.BatteryFlag);
        Assert.Equal(GetBatteryInfo.BatteryHealthInformation.Caution1, result.BatteryHealthInformation);
        Assert.Equal((short)95, result.BatteryHealthAsPercentage);
        Assert.Equal(TimeSpan.FromMinutes(10), result.BatteryChargeRemainingTime); // bit 15 set: minutes

        // 0xFF bytes and a 0xFFFF time mean unknown; without bit 15 the time is in seconds.
        var absent = (GetBatteryInfo.Result)function.GetResult(new DaCallStandardInterface { cbRes3 = 0xFF_FF_80_FF, cbRes4 = 0xFFFF });
        Assert.Null(absent.BatteryChargeRemaining);
        Assert.Equal([GetBatteryInfo.BatteryFlag.NoBatteryInstalled], absent.BatteryFlag);
        Assert.Equal(GetBatteryInfo.BatteryHealthInformation.UnknownOrBatteryNotPresent, absent.BatteryHealthInformation);
        Assert.Null(absent.BatteryHealthAsPercentage);
        Assert.Null(absent.BatteryChargeRemainingTime);
        Assert.Equal(TimeSpan.FromSeconds(60), ((GetBatteryInfo.Result)function.GetResult(new DaCallStandardInterface { cbRes4 = 0x003C })).BatteryChargeRemainingTime);

        // Batteries are numbered 1 to 15; parameters whose number was never set are refused too.
        Assert.Throws<ArgumentOutOfRangeException>(() => new GetBatteryInfo.Parameters { BatteryNumber = 16 });
        Assert.Throws<ArgumentOutOfRangeException>(() => function.SetParameters(new GetBatteryInfo.Parameters()));
    }

    [Fact]
    public void BatteryInfoExPacksCommandAndBatteryAndAsksForAReturnBuffer()
    {
        var function = new GetBatteryInfoEx();
        function.SetParameters(new GetBatteryInfoEx.Parameters { Command = BatteryInfoExCommand.BatteryProperty, BatteryNumber = 2 });
        var sent = function.StandardInterface;
        Assert.Equal((8, 18, 0x0203u, BaseDaciFunction.DaciInterfaceSize), (sent.Class, sent.Selector, sent.cbArg1, sent.cbArg2));
        Assert.Equal(DaCbArgAttributeEnum.ArgAttribCbarg2AddressByte, sent.ArgAttrib);
        Assert.True(function.IsReturnBufferRequired);

        sent.cbRes2 = (uint)ChargingMode.AdvancedChargingMode;
        Assert.Equal(ChargingMode.AdvancedChargingMode, ((GetBatteryInfoEx.BatteryPropertyResult)function.GetResult(sent)).CurrentChargingMode);

        Assert.Throws<NotImplementedException>(() => function.SetParameters(new GetBatteryInfoEx.Parameters { Command = (BatteryInfoExCommand)9, BatteryNumber = 1 }));
        Assert.Throws<DtpException>(() => function.GetResult(new DaCallStandardInterface { cbArg1 = 0x0209 }));
    }

    /// <summary>
    /// Get and set of the thermal mode share one table of mode bits: each mode set is read back as itself.
    /// </summary>
    [Fact]
    public void ThermalModeSetIsReadBackByGetAndFanFailuresAreDecoded()
    {
        var get = new GetUSTT();
        Assert.Equal((17, 19), (get.StandardInterface.Class, get.StandardInterface.Selector));
        foreach (var mode in Enum.GetValues<ThermalMode>())
        {
            var set = new SetUSTT();
            set.SetParameters(new SetUSTT.Parameters { DesiredThermalMode = mode });
            Assert.Equal((17, 19, 1u), (set.StandardInterface.Class, set.StandardInterface.Selector, set.StandardInterface.cbArg1));
            Assert.Equal(mode, get.GetResult(new DaCallStandardInterface { cbRes3 = set.StandardInterface.cbArg2 }).CurrentThermalMode);
        }

        var result = get.GetResult(new DaCallStandardInterface { cbRes2 = 0b10_1001, cbRes3 = 0x02_00_00_02 });
        Assert.Equal([ThermalMode.Optimized, ThermalMode.Performance, ThermalMode.GraphicsOptimized], result.SupportedThermalModes);
        Assert.Equal(ThermalMode.Cool, result.CurrentThermalMode);
        Assert.Equal([FanFailureMode.MinimalFanFailure], result.CurrentFanFailureMode);
        Assert.Equal([FanFailureMode.NoFailure], get.GetResult(new DaCallStandardInterface { cbRes3 = 1 }).CurrentFanFailureMode);

        // The current mode is one bit: none or two are refused, as is a mode without a bit.
        Assert.Throws<DtpException>(() => get.GetResult(new DaCallStandardInterface { cbRes3 = 0b11 }));
        Assert.Throws<DtpException>(() => get.GetResult(new DaCallStandardInterface { cbRes3 = 0 }));
        Assert.Throws<DtpException>(() => new SetUSTT().SetParameters(new SetUSTT.Parameters { DesiredThermalMode = (ThermalMode)7 }));
    }

    /// <summary>
    /// The plugin's dip-down calls: which pre-boot tests are supported, is one pending, request one.
    /// </summary>
    [Fact]
    public void DipDownCallsPackDeviceRunLevelCallerAndReasonAndDecodeTheSupportedDevices()
    {
        var supported = new GetSupportedDipDownTest();
        Assert.Equal((17, 27), (supported.StandardInterface.Class, supported.StandardInterface.Selector));
        var result = supported.GetResult(new DaCallStandardInterface { cbRes2 = 0x0011_0002, cbRes3 = 0x0102 });
        Assert.Equal([SupportedDeviceFlag.Battery, SupportedDeviceFlag.Video], result.SupportedDipDownTest); // bit 20 has no device
        Assert.Equal(0x0102u, result.EDiagsVersion);

        var request = new RequestDipDownTest();
        request.SetParameters(new RequestDipDownTest.Parameters
        {
            DesiredSupportedDevice = (uint)SupportedDeviceFlag.Memory,
            TestRunLevelSelected = RequestDipDownTest.TestRunLevel.AdvancedTest,
            Caller = CallerIdentity.iDiagsMvp1_1,
            RequestReason = RequestDipDownTest.RequestReason.GenericBsodDetected,
        });
        var sent = request.StandardInterface;
        Assert.Equal((17, 28, 0x200u, 0x0202u, 0x02u), (sent.Class, sent.Selector, sent.cbArg1, sent.cbArg2, sent.cbArg3));
        Assert.Equal(RequestDipDownTest.RequestDipDownTestStatus.DuplicateRequest, request.GetResult(new DaCallStandardInterface { cbRes2 = 0xFFFFFFF9 }).RequestedDipDownTestSuccess);

        var pending = new GetPendingDipDownTest();
        pending.SetParameters(new GetPendingDipDownTest.Parameters { DesiredSupportedDevice = (uint)SupportedDeviceFlag.Video, Caller = CallerIdentity.iDiagsMvp1_0 });
        Assert.Equal((17, 29, 0x10000u, 0x0100u), (pending.StandardInterface.Class, pending.StandardInterface.Selector, pending.StandardInterface.cbArg1, pending.StandardInterface.cbArg2));
        Assert.Equal(GetPendingDipDownTest.PendingTestStaus.PendingTest, pending.GetResult(new DaCallStandardInterface { cbRes2 = 1 }).GetPendingDipDownTestStatus);
        Assert.Throws<ArgumentNullException>(() => request.SetParameters(null!));
    }
}
