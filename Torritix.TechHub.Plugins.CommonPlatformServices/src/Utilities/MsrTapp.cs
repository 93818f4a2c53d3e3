/*
 * Exposes processor model-specific registers as properties. Each property reads its register
 * through the supplied IMsrCaller on every access, with no caching, so two reads of one property
 * may differ. The three thermal properties pass the value's bytes to their structures. The others
 * cast the raw value to uint or ulong, either wrapping it in a typed structure or returning it
 * directly.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;

public class MsrTapp : IMsrTapp, ITappMarker
{
    private IMsrCaller msrCaller;

    public MsrTapp(IMsrCaller msrCaller)
    {
        this.msrCaller = msrCaller;
    }

    /// <summary>
    /// BitConverter.GetBytes lays out the value in the machine's byte order, and ThermalStatus
    /// decodes fields from those bytes.
    /// </summary>
    public ThermalStatus ThermalStatus => new ThermalStatus(BitConverter.GetBytes(msrCaller.ReadMsr(0x19c)));

    public TemperatureTarget TemperatureTarget => new TemperatureTarget(BitConverter.GetBytes(msrCaller.ReadMsr(0x1A2)));

    public PackageThermalStatus PackageThermalStatus => new PackageThermalStatus(BitConverter.GetBytes(msrCaller.ReadMsr(0x1b1)));

    /// <summary>
    /// The cast to uint keeps only the low 32 bits of the register value before RaplPowerUnit
    /// decodes it.
    /// </summary>
    public RaplPowerUnit RaplPowerUnit => new RaplPowerUnit((uint)msrCaller.ReadMsr(0x606));
    //Uint32= energyStatus & 0xFFFFFFFF

    public uint PlatformEnergyCounter => (uint)msrCaller.ReadMsr(0x64D) & 0xFFFFFFFF;

    public uint Pp0EnergyStatus => (uint)msrCaller.ReadMsr(0x639) & 0xFFFFFFFF;

    public uint Pp1EnergyStatus => (uint)msrCaller.ReadMsr(0x641) & 0xFFFFFFFF;

    public uint PkgEnergyStatus => (uint)msrCaller.ReadMsr(0x611) & 0xFFFFFFFF;

    /// <summary>
    /// Only the low 32 bits reach CorePerfLimitReasons, because of the uint cast.
    /// </summary>
    public CorePerfLimitReasons CorePerfLimitReasons => new CorePerfLimitReasons((uint)msrCaller.ReadMsr(0x64F));

    //PkgPowerLimit is 64bits uint
    public PackagePowerLimit PkgPowerLimit => new PackagePowerLimit((ulong)msrCaller.ReadMsr(0x610));

    public VrCurrentConfig VrCurrentConfig => new VrCurrentConfig((uint)msrCaller.ReadMsr(0x601));
}
