using Torritix.TechHub.Plugins.CommonPlatformServices.Interfaces;

namespace Torritix.TechHub.Plugins.CommonPlatformServices.Utilities
{
    /// <summary>
    /// EcTypeCTotalPortData class inherits from ScenarioData. Parses the first byte of EC Type-C total port data.
    /// </summary>
    public sealed class EcTypeCTotalPortData : ScenarioData
    {
        public byte PowerDeliveryTypeCPortCount { get; }

        /// <summary>
        /// One byte holding the number of ports, from 0 to 255.
        /// </summary>
        public EcTypeCTotalPortData(byte[] data) : base(data, 1)
        {
            try
            {
                using MemoryStream ms = new MemoryStream(data);
                using BinaryReader br = new BinaryReader(ms);
                PowerDeliveryTypeCPortCount = br.ReadByte();
            }
            catch (Exception e)
            {
                throw new Sdk.Exceptions.DtpException("EcTypeCTotalPortData: Failed to parse EC Type-C Total Port Data", e);
            }
        }
    }

    /// <summary>
    /// TypeCTotalPort class inherits from BaseEcScenario.
    /// Holds the EcTypeCTotalPortData parsed from the given mmio data.
    /// </summary>
    public class TypeCTotalPort : BaseEcScenario
    {
        private readonly EcTypeCTotalPortData _data;
        public override EcTypeCTotalPortData Data
        {
            get
            {
                return _data;
            }
        }

        public TypeCTotalPort(MmioData mmioData) : base("BIOSIQ_EMBEDDED_CONTROLLER_EVENT", "Action", "EcTypeCTotalPort", "3.4", "EC", BiosIqCategory.Info, BiosIqPriority.High)
        {
            _data = new EcTypeCTotalPortData(mmioData.Data);
        }
    }
}
