/*
 * Parses six bytes of EC PROCHOT data. Two 16-bit bitfields say which of five sources are
 * supported and which were triggered, and a little-endian 16-bit total trigger count follows. Both
 * bitfields use the same bit order: bit 0 Bpcc, bit 1 Ipcc, bit 2 PowerGuard, bit 3 Dptc, bit 4
 * Charger. The Prochot scenario wraps the result as its Data.
 */
using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;
using System.Collections;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// EcProchotData class inherits from ScenarioData. Parses the first 6 bytes of EC Prochot data.
    /// </summary>
    public sealed class EcProchotData : ScenarioData
    {
        public bool BpccSupported { get; }

        public bool IpccSupported { get; }

        public bool PowerGuardSupported { get; }

        public bool DptcSupported { get; }

        public bool ChargerSupported { get; }

        public bool BpccTriggered { get; }

        public bool IpccTriggered { get; }

        public bool PowerGuardTriggered { get; }

        public bool DptcTriggered { get; }

        public bool ChargerTriggered { get; }

        public ushort Total_Trigger_Count { get; }

        public EcProchotData(byte[] data) : base(data, 6)
        {
            try
            {
                using MemoryStream ms = new MemoryStream(data);
                using BinaryReader br = new BinaryReader(ms);
                // Each ReadBytes(2) consumes two bytes, but only bits 0 to 4 of the first byte are
                // mapped. The triggered bitfield therefore starts at offset 2 and the count at
                // offset 4.
                BitArray supportedBits = new BitArray(br.ReadBytes(2));
                BpccSupported = supportedBits[0];
                IpccSupported = supportedBits[1];
                PowerGuardSupported = supportedBits[2];
                DptcSupported = supportedBits[3];
                ChargerSupported = supportedBits[4];
                BitArray triggeredBits = new BitArray(br.ReadBytes(2));
                BpccTriggered = triggeredBits[0];
                IpccTriggered = triggeredBits[1];
                PowerGuardTriggered = triggeredBits[2];
                DptcTriggered = triggeredBits[3];
                ChargerTriggered = triggeredBits[4];
                // For example, the bytes 13 00 01 00 07 00 mark Bpcc, Ipcc and Charger as
                // supported, only Bpcc as triggered, and give Total_Trigger_Count 7. If fewer than
                // six bytes are present, this read throws and the exception is wrapped.
                Total_Trigger_Count = br.ReadUInt16();
            }
            catch (Exception e)
            {
                throw new Sdk.Exceptions.DtpException("EcProchotData: Failed to parse EC Prochot data.", e);
            }
        }
    }
    /// <summary>
    /// Prochot class inherits from BaseEcScenario.
    /// Holds the EcProchotData parsed from the given mmio data.
    /// </summary>
    public class Prochot : BaseEcScenario
    {
        private readonly EcProchotData _data;
        public override EcProchotData Data
        {
            get
            {
                return _data;
            }
        }

        public Prochot(MmioData mmioData) : base("BIOSIQ_EMBEDDED_CONTROLLER_EVENT", "Action", "EcProchot", "3.4", "EC", BiosIqCategory.Info, BiosIqPriority.High)
        {
            _data = new EcProchotData(mmioData.Data);
        }
    }
}
