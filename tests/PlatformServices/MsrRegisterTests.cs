using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

namespace Torritix.Tests.PlatformServices;

/// <summary>
/// The SoC thermal and power readers read processor registers through <see cref="MsrTapp"/>, which wraps each
/// register in its typed view; a core's temperature is then TjMax less its thermal readout. Reading a register
/// needs the MSR driver; <see cref="Registers"/> holds the values a processor would give.
/// </summary>
public class MsrRegisterTests
{
    [Fact]
    public void ThermalAndPowerRegistersAreReadAtTheirAddressesAndDecodedBitByBit()
    {
        var tapp = new MsrTapp(new Registers
        {
            [0x19C] = 0x8825_0000,                  // thermal status: readout 37, reading valid, resolution 1
            [0x1A2] = 0x0A64_0000,                  // temperature target: TjMax 100, offset 10
            [0x1B1] = 0x0032_0000,                  // package thermal status: readout 50
            [0x610] = 0x0000_8118_0000_80C8,        // package power limits: PL1 on, 200; PL2 on, 280
            [0x606] = 0x000A_0E03,                  // RAPL units: power 1/2^3 W, energy 1/2^14 J
            [0x639] = 0x1_2345_6789,                // PP0 energy counter: 32 bits
        });

        var status = tapp.ThermalStatus;
        Assert.Equal((37, true, 1), (status.Temperature, status.ReadingValid, status.Resolution));
        Assert.Equal((100, 10), (tapp.TemperatureTarget.MaxTemperature, tapp.TemperatureTarget.Offset));
        Assert.Equal(50, tapp.PackageThermalStatus.PackageTemperature);

        var limit = tapp.PkgPowerLimit;
        Assert.Equal((true, 200u, true, 280u), (limit.PackagePowerLimit1Enabled, limit.PackagePowerLimit1, limit.PackagePowerLimit2Enabled, limit.PackagePowerLimit2));
        Assert.Equal((3u, 14u), (tapp.RaplPowerUnit.PowerUnits, tapp.RaplPowerUnit.EnergyStatusUnits));
        Assert.Equal(0x2345_6789u, tapp.Pp0EnergyStatus);

        // A register view needs the four bytes it reads.
        Assert.Throws<ArgumentException>(() => new ThermalStatus(new byte[3]));
    }

    private sealed class Registers : Dictionary<int, long>, IMsrCaller
    {
        public long ReadMsr(int reg) => this[reg];
    }
}
