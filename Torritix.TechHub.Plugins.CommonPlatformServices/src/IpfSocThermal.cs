/*
 * Reads SoC temperature values and TCC offset settings for one socket from the IPF client. It
 * builds keys under the Platform.SOC.Thermal domain and fetches them through the inherited
 * GetValue helper. When the inherited throwIfValueIsNotPresent flag is set, each implemented
 * getter first calls ThrowIfNotFirstSocSocketId with the socket Id. Unlike the power reader, none
 * of them throws on a missing value; a null read is returned as null. Package temperature and
 * TjMax are converted from raw integers, and the other values are returned as read.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using Torritix.TechHub.Plugins.CommonPlatformServices.Utilities;
using Torritix.TechHub.Sdk.Common.Utilities.Logging;

namespace Torritix.TechHub.Plugins.CommonPlatformServices;

public class IpfSocThermal : IpfBase, ISocThermal
{
    private const string IpfSocThermalDomain = "Platform.SOC.Thermal";

    public IpfSocThermal(uint socketId, IIntelIpfClient ipfClient, IDtpLog log, bool throwIfValueIsNotPresent = true) :
        base(ipfClient, log, throwIfValueIsNotPresent)
    {
        // Only the socket number is kept here; the client, log and flag stay with the base class,
        // and the getters consult its inherited throwIfValueIsNotPresent.
        Id = socketId;
    }

    public uint Id { get; }

    private static string Path(string name) { return $"{IpfSocThermalDomain}.{name}"; }

    public int? GetPackageTemp()
    {
        if (throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        var value  = GetValue<uint>(Path("PackageTemp"));
        // Subtracts 2732 and divides by 10 using integer division, which truncates toward zero. A
        // raw 3237 gives 505 / 10 = 50, and a raw 2700 gives -32 / 10 = -3.
        var offset = 2732;
        return value is null ? null : (int)(value - offset) / 10;
    }

    public uint? GetTCCOffset()
    {
        if (throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        return GetValue<uint>(Path("TCCOffset"));
    }

    public int? GetTjMax()
    {
        if (throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        var value = GetValue<uint>(Path("TjMax"));
        // Same conversion as GetPackageTemp, with the offset written inline: a raw 3732 gives 1000
        // / 10 = 100.
        return value is null ? null : (int)(value - 2732) / 10;
    }

    public uint? GetGraphicsTCCOffset()
    {
        if (throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        return GetValue<uint>(Path("GraphicsTCCOffset"));
    }

    public bool? GetGraphicsTCCOffsetValid()
    {
        if (throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        // Reads the GraphicsTemperatureValid key, so the result reflects that flag rather than a
        // key named after the method.
        return GetValue<bool>(Path("GraphicsTemperatureValid"));
    }

    public bool? IsTCCOffsetProgrammable()
    {
        if (throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        return GetValue<bool>(Path("IsTCCOffsetProgrammable"));
    }

    #region CoreTemperatures

    /// <summary>
    /// The CurrentTemperature readings are returned as floats exactly as read, without the offset
    /// conversion used for package temperature and TjMax. The Max and Min variants sit under nested
    /// keys such as GT.Max.
    /// </summary>
    public float? GetDRAMTemperature()
    {
        if (throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        return GetValue<float>(Path("CurrentTemperature.DRAM"));
    }

    public float? GetDisplayTemperature()
    {
        if (throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        return GetValue<float>(Path("CurrentTemperature.Display"));
    }

    public float? GetGTMaxTemperature()
    {
        if (throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        return GetValue<float>(Path("CurrentTemperature.GT.Max"));
    }

    public float? GetGTMinTemperature()
    {
        if (throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        return GetValue<float>(Path("CurrentTemperature.GT.Min"));
    }

    public float? GetIATemperature()
    {
        if (throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        return GetValue<float>(Path("CurrentTemperature.IA"));
    }

    public float? GetIPUTemperature()
    {
        if (throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        return GetValue<float>(Path("CurrentTemperature.IPU"));
    }

    public float? GetLLCMaxTemperature()
    {
        if (throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        return GetValue<float>(Path("CurrentTemperature.LLC.Max"));
    }

    public float? GetLLCMinTemperature()
    {
        if (throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        return GetValue<float>(Path("CurrentTemperature.LLC.Min"));
    }

    public float? GetMediaTemperature()
    {
        if (throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        return GetValue<float>(Path("CurrentTemperature.Media"));
    }

    public float? GetNPUTemperature()
    {
        if (throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        return GetValue<float>(Path("CurrentTemperature.NPU"));
    }

    public float? GetPCHTemperature()
    {
        if (throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        return GetValue<float>(Path("CurrentTemperature.PCH"));
    }

    public float? GetSATemperature()
    {
        if (throwIfValueIsNotPresent)
            ThrowIfNotFirstSocSocketId(Id);

        return GetValue<float>(Path("CurrentTemperature.SA"));
    }

    #endregion

    public float? GetGTTemperature() => throw new NotImplementedException();
    public List<(string, float?)> GetCoreTemperatures() => throw new NotImplementedException();
    public List<(string, float?)> GetCoreTemperaturesByOffset(int? tjMax) => throw new NotImplementedException();
    public uint? GetPackageTemperatureBelowOffset() => throw new NotImplementedException();
    public uint? GetGTTemperatureBelowOffset() => throw new NotImplementedException();
}
