/*
 * Queries which device classes support dip-down tests. The constructor fixes the call as 17 and 27
 * with all arguments zero, so SetParameters has nothing to do and throws. GetResult turns the set
 * bits of cbRes2 into SupportedDeviceFlag values through the table and copies cbRes3 as the
 * diagnostics version.
 */
using System.Collections.Generic;
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities.DaciFunctions.DipDown;

public sealed class GetSupportedDipDownTest : BaseDaciFunction
{
    public override bool IsReturnBufferRequired => false;

    /// <summary>
    /// Bits 0 to 16 each stand for one device class, from Audio at bit 0 to Video at bit 16. For
    /// example, cbRes2 = 0x12 has bits 1 and 4 set, which are the keys for Battery and Disk. Bits
    /// above 16 have no key.
    /// </summary>
    internal static IReadOnlyDictionary<int, SupportedDeviceFlag> _supportedDeviceTable = new Dictionary<int, SupportedDeviceFlag>()
        {
            { 0b0000_0000_0000_0000_0000_0000_0000_0001 , SupportedDeviceFlag.Audio },
            { 0b0000_0000_0000_0000_0000_0000_0000_0010 , SupportedDeviceFlag.Battery },
            { 0b0000_0000_0000_0000_0000_0000_0000_0100 , SupportedDeviceFlag.Charger },
            { 0b0000_0000_0000_0000_0000_0000_0000_1000 , SupportedDeviceFlag.Cables },
            { 0b0000_0000_0000_0000_0000_0000_0001_0000 , SupportedDeviceFlag.Disk },
            { 0b0000_0000_0000_0000_0000_0000_0010_0000 , SupportedDeviceFlag.OsBootPath },
            { 0b0000_0000_0000_0000_0000_0000_0100_0000 , SupportedDeviceFlag.Fan },
            { 0b0000_0000_0000_0000_0000_0000_1000_0000 , SupportedDeviceFlag.Keyboard },
            { 0b0000_0000_0000_0000_0000_0001_0000_0000 , SupportedDeviceFlag.LCD },
            { 0b0000_0000_0000_0000_0000_0010_0000_0000 , SupportedDeviceFlag.Memory },
            { 0b0000_0000_0000_0000_0000_0100_0000_0000 , SupportedDeviceFlag.NIC },
            { 0b0000_0000_0000_0000_0000_1000_0000_0000 , SupportedDeviceFlag.OpticalDisk },
            { 0b0000_0000_0000_0000_0001_0000_0000_0000 , SupportedDeviceFlag.PCIe },
            { 0b0000_0000_0000_0000_0010_0000_0000_0000 , SupportedDeviceFlag.Processor },
            { 0b0000_0000_0000_0000_0100_0000_0000_0000 , SupportedDeviceFlag.SystemManagement },
            { 0b0000_0000_0000_0000_1000_0000_0000_0000 , SupportedDeviceFlag.USB },
            { 0b0000_0000_0000_0001_0000_0000_0000_0000 , SupportedDeviceFlag.Video }
        };

    /// <summary>
    /// The parameters never vary, so they are set once at construction and the instance can be
    /// called without SetParameters.
    /// </summary>
    public GetSupportedDipDownTest()
    {
        // Constant parameters
        SetDaciParameters(
            17,
            27,
            0, 0, 0, 0, 0);
    }

    public class Result : IBaseDaciResult
    {
        /// <summary>
        /// Nullable because the bit-mask helper's result is passed on unchanged.
        /// </summary>
        public List<SupportedDeviceFlag>? SupportedDipDownTest { get; init; }
        public uint EDiagsVersion { get; init; }
    }

    public override Result GetResult(DaCallStandardInterface standardInterface)
    {
        return new Result
        {
            SupportedDipDownTest = GetSupportedDipDownDevice((int)standardInterface.cbRes2),
            EDiagsVersion = standardInterface.cbRes3
        };

    }

    private static List<SupportedDeviceFlag>? GetSupportedDipDownDevice(int cbRes2)
    {
        return BitMaskHelper.GetValuesFromBitMaskData(_supportedDeviceTable, cbRes2);
    }

    /// <summary>
    /// Parameters are fixed by the constructor, so this always throws; callers must not call it.
    /// </summary>
    public override void SetParameters(IBaseDaciParameters parameter)
    {
        throw new System.NotImplementedException();
    }
}
