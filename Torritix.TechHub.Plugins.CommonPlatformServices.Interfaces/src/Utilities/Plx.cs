/*
 * Parses four bytes of EC PLx data into eight event flags and a trigger count, and wraps them in
 * the Plx scenario. The first two bytes are loaded as a 16-bit BitArray, but only the eight bits
 * of the first byte are mapped. The last two bytes hold a little-endian count. Parse errors are
 * rethrown as DtpException.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using System.Collections;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// EcPlxData class inherits from ScenarioData. Parses the first 4 bytes of EC PLx data.
    /// </summary>
    public sealed class EcPlxData : ScenarioData
    {
        public bool IPCC { get; }
        public bool BPCC { get; }

        public bool HighThermal { get; }

        public bool BatteryThermal { get; }

        public bool BatteryAuthFailure { get; }

        public bool BatteryCriticalCondition { get; }

        public bool UnknownAdapter { get; }

        public bool PowerGuard { get; }

        public ushort Total_Trigger_Count { get; }

        public EcPlxData(byte[] data) : base(data, 4)
        {
            try
            {
                using MemoryStream ms = new MemoryStream(data);
                using BinaryReader br = new BinaryReader(ms);
                // ReadBytes(2) advances the stream past both flag bytes, so the count read below
                // starts at offset 2. Bits 8 to 15, which come from the second byte, are not read.
                BitArray response = new BitArray(br.ReadBytes(2));
                IPCC = response[0];
                BPCC = response[1];
                HighThermal = response[2];
                BatteryThermal = response[3];
                BatteryAuthFailure = response[4];
                BatteryCriticalCondition = response[5];
                UnknownAdapter = response[6];
                PowerGuard = response[7];
                // For example, the bytes 81 00 10 00 set IPCC (bit 0) and PowerGuard (bit 7), and
                // give Total_Trigger_Count 16.
                Total_Trigger_Count = br.ReadUInt16();
            }
            catch (Exception e)
            {
                throw new Sdk.Exceptions.DtpException("EcPlxData: Failed to parse EC PLx data.", e);
            }
        }
    }

    /// <summary>
    /// Plx class inherits from BaseEcScenario.
    /// Holds the EcPlxData parsed from the given mmio data.
    /// </summary>
    public class Plx : BaseEcScenario
    {
        private readonly EcPlxData _data;
        public override EcPlxData Data
        {
            get
            {
                return _data;
            }
        }

        public Plx(MmioData mmioData) : base("BIOSIQ_EMBEDDED_CONTROLLER_EVENT", "Action", "EcPlx", "3.4", "EC", BiosIqCategory.Info, BiosIqPriority.High)
        {
            _data = new EcPlxData(mmioData.Data);
        }
    }
}
