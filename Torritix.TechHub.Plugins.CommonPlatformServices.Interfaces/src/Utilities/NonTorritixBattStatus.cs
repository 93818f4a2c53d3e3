/*
 * Parses five bytes of EC battery status data: one flag byte, then two little-endian 16-bit
 * detection counts. These become support flags and counts for a primary and a secondary battery.
 * NonTorritixBattStatus wraps the parsed object as its Data, with fixed scenario metadata.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using System.Collections;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// EcNonTorritixBattStatusData class inherits from ScenarioData. Parses the first 5 bytes of EC battery status data.
    /// </summary>
    public sealed class EcNonTorritixBattStatusData : ScenarioData
    {
        public bool PrimaryBatterySupported { get; }
        public bool SecondaryBatterySupported { get; }

        public ushort PrimaryBatteryDetectionCount { get; }
        public ushort SecondaryBatteryDetectionCount { get; }

        public EcNonTorritixBattStatusData(byte[] data) : base(data, 5)
        {
            try
            {
                using MemoryStream ms = new MemoryStream(data);
                using BinaryReader br = new BinaryReader(ms);
                // Only bits 0 and 1 of the first byte are used. Bit 0 is the primary battery and
                // bit 1 is the secondary battery.
                BitArray response = new BitArray(br.ReadBytes(1));
                PrimaryBatterySupported = response[0];
                SecondaryBatterySupported = response[1];
                // The counts come from offsets 1 to 2 and 3 to 4, low byte first. For example, the
                // bytes 01 0A 00 03 00 give a supported primary battery, an unsupported secondary
                // battery, a primary count of 10 and a secondary count of 3.
                PrimaryBatteryDetectionCount = br.ReadUInt16();
                SecondaryBatteryDetectionCount = br.ReadUInt16();
            }
            catch (Exception e)
            {
                throw new Sdk.Exceptions.DtpException("EcNonTorritixBattStatusData: Failed to parse EC Non-Torritix Battery Status data.", e);
            }
        }
    }

    /// <summary>
    /// NonTorritixBattStatus class inherits from BaseEcScenario.
    /// Holds the EcNonTorritixBattStatusData parsed from the given mmio data.
    /// </summary>
    public class NonTorritixBattStatus : BaseEcScenario
    {
        private readonly EcNonTorritixBattStatusData _data;

        public override EcNonTorritixBattStatusData Data
        {
            get
            {
                return _data;
            }
        }

        public NonTorritixBattStatus(MmioData mmioData) : base("BIOSIQ_EMBEDDED_CONTROLLER_EVENT", "Action", "EcNonTorritixBattStatus", "3.4", "EC", BiosIqCategory.Info, BiosIqPriority.High)
        {
            _data = new EcNonTorritixBattStatusData(mmioData.Data);
        }
    }
}
